// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a view that shows a scrollable page.
using ImageGear.Core;

namespace ImageGear.Display
{
    /// <summary>
    /// A view whose client area shows part of a page.
    /// </summary>
    public interface IImGearScrollableView
    {
        /// <summary>
        /// The view's client area, in view pixels.
        /// </summary>
        ImGearRectangle ClientRectangle { get; }
    }
}
