// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the arguments of a page view's after-draw event.
using System;
using System.Drawing;

namespace ImageGear.Display
{
    /// <summary>
    /// Raised by ImGearPageView once its page is painted, so handlers can draw over it.
    /// </summary>
    public class ImGearAfterDrawEventArgs : EventArgs
    {
        /// <summary>
        /// The graphics the view painted with.
        /// </summary>
        public readonly Graphics graphics;

        public ImGearAfterDrawEventArgs(Graphics graphics)
        {
            this.graphics = graphics;
        }
    }
}
