// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a snapshot of a display's scroll position.
namespace ImageGear.Display
{
    /// <summary>
    /// Scroll position of a display at the time it was asked for, in view pixels. Later scrolling
    /// does not change an instance.
    /// </summary>
    public class ImGearScrollInfo
    {
        internal ImGearScrollInfo(int horizontalPos, int verticalPos)
        {
            Horizontal = new ScrollBarInfo(horizontalPos);
            Vertical = new ScrollBarInfo(verticalPos);
        }

        public ScrollBarInfo Horizontal { get; private set; }

        public ScrollBarInfo Vertical { get; private set; }

        /// <summary>
        /// One axis of the scroll position.
        /// </summary>
        public class ScrollBarInfo
        {
            internal ScrollBarInfo(int pos)
            {
                Pos = pos;
            }

            public int Pos { get; private set; }
        }
    }
}
