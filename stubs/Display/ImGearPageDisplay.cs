// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the zoom and scroll position of a page view.
using System;
using System.Drawing;
using ImageGear.Core;
using ImageGear.Windows.Forms;

namespace ImageGear.Display
{
    /// <summary>
    /// Zoom and scroll position of one ImGearPageView. The scroll position is in view pixels, so
    /// view point (0, 0) shows logical point (scroll / zoom).
    /// </summary>
    public class ImGearPageDisplay
    {
        private int scrollX;
        private int scrollY;
        private readonly ImGearDisplayLayout layout = new ImGearDisplayLayout();

        public ImGearDisplayLayout Layout
        {
            get { return layout; }
        }

        /// <summary>
        /// Scrolls so that view pixel (0, 0) shows the given position of the zoomed page. Neither
        /// position goes below 0.
        /// </summary>
        public void ScrollTo(ImGearPageView view, int x, int y)
        {
            x = Math.Max(0, x);
            y = Math.Max(0, y);
            if (x != scrollX || y != scrollY)
            {
                scrollX = x;
                scrollY = y;
                view.Invalidate();
            }
        }

        public ImGearScrollInfo GetScrollInfo(ImGearPageView view)
        {
            return new ImGearScrollInfo(scrollX, scrollY);
        }

        /// <summary>
        /// Maps the points in place between the view's client pixels and page pixels. One view
        /// pixel is one device pixel of the graphics, so only the zoom and the scroll position
        /// take part.
        /// </summary>
        public void ConvertCoordinates(ImGearPageView view, Graphics graphics, ImGearCoordConvModes mode, ImGearPoint[] points)
        {
            double zoom = GetZoom(view);
            for (int index = 0; index < points.Length; index++)
            {
                if (mode == ImGearCoordConvModes.FromViewToLogical)
                {
                    points[index].X = (int)Math.Floor((points[index].X + scrollX) / zoom);
                    points[index].Y = (int)Math.Floor((points[index].Y + scrollY) / zoom);
                }
                else
                {
                    points[index].X = (int)Math.Round(points[index].X * zoom) - scrollX;
                    points[index].Y = (int)Math.Round(points[index].Y * zoom) - scrollY;
                }
            }
        }

        /// <summary>
        /// 1 unless the layout fits the whole page, then the smaller of the two ratios between the
        /// client size and the page size. A view or page without area keeps 1.
        /// </summary>
        internal double GetZoom(ImGearPageView view)
        {
            ImGearPage page = view.Page;
            Size client = view.ClientSize;
            if (layout.FitMode != ImGearFitModes.FitBestAll || page == null)
                return 1;
            if (page.DIB.Width <= 0 || page.DIB.Height <= 0 || client.Width <= 0 || client.Height <= 0)
                return 1;
            return Math.Min((double)client.Width / page.DIB.Width, (double)client.Height / page.DIB.Height);
        }
    }
}
