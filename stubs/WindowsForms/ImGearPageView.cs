// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a Windows Forms control that shows one page.
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.Processing;

namespace ImageGear.Windows.Forms
{
    /// <summary>
    /// Shows a page at the zoom and scroll position of its Display, over the control's BackColor.
    /// Raster pages are drawn through ImGearRasterProcessing.Export, vector pages render
    /// themselves.
    /// </summary>
    public class ImGearPageView : Control, IImGearScrollableView
    {
        private ImGearPage page;
        private readonly ImGearPageDisplay display = new ImGearPageDisplay();

        public ImGearPageView()
        {
            // The fitted zoom depends on the client size.
            ResizeRedraw = true;
        }

        /// <summary>
        /// Raised at the end of every paint, with the graphics the page was drawn on.
        /// </summary>
        public event EventHandler<ImGearAfterDrawEventArgs> AfterDrawEvent;

        public ImGearPage Page
        {
            get { return page; }
            set
            {
                page = value;
                Invalidate();
            }
        }

        public ImGearPageDisplay Display
        {
            get { return display; }
        }

        ImGearRectangle IImGearScrollableView.ClientRectangle
        {
            get
            {
                Rectangle client = ClientRectangle;
                return new ImGearRectangle(client.Left, client.Top, client.Width, client.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (page is ImGearVectorPage)
                DrawVectorPage(e.Graphics, (ImGearVectorPage)page);
            else if (page is ImGearRasterPage)
                DrawRasterPage(e.Graphics, (ImGearRasterPage)page);
            base.OnPaint(e);

            EventHandler<ImGearAfterDrawEventArgs> handler = AfterDrawEvent;
            if (handler != null)
                handler(this, new ImGearAfterDrawEventArgs(e.Graphics));
        }

        private ImGearRGBQuad Background
        {
            get { return new ImGearRGBQuad(BackColor.R, BackColor.G, BackColor.B); }
        }

        /// <summary>
        /// Exports only the page pixels that the client area shows, widened to whole pixels, and
        /// draws them where the zoom and scroll position put them.
        /// </summary>
        private void DrawRasterPage(Graphics graphics, ImGearRasterPage rasterPage)
        {
            double zoom = display.GetZoom(this);
            ImGearScrollInfo scroll = display.GetScrollInfo(this);
            int scrollX = scroll.Horizontal.Pos;
            int scrollY = scroll.Vertical.Pos;
            Size client = ClientSize;

            int left = Math.Max(0, (int)Math.Floor(scrollX / zoom));
            int top = Math.Max(0, (int)Math.Floor(scrollY / zoom));
            int right = Math.Min(rasterPage.DIB.Width, (int)Math.Ceiling((scrollX + client.Width) / zoom));
            int bottom = Math.Min(rasterPage.DIB.Height, (int)Math.Ceiling((scrollY + client.Height) / zoom));
            if (right <= left || bottom <= top)
                return;

            int viewLeft = (int)Math.Round(left * zoom);
            int viewTop = (int)Math.Round(top * zoom);
            int width = Math.Max(1, (int)Math.Round(right * zoom) - viewLeft);
            int height = Math.Max(1, (int)Math.Round(bottom * zoom) - viewTop);

            ImGearRectangle source = new ImGearRectangle(left, top, right - left, bottom - top);
            ImGearRectangle target = new ImGearRectangle(width, height);
            // No resolution is given, and the destination rectangle keeps DrawImage from scaling
            // by it: one bitmap pixel is one view pixel.
            using (Bitmap bitmap = ImGearRasterProcessing.Export(rasterPage, source, target, target, null, Background, 0, 0))
            {
                graphics.DrawImage(bitmap, new Rectangle(viewLeft - scrollX, viewTop - scrollY, width, height));
            }
        }

        /// <summary>
        /// The page renders into a buffer the size of the client area, placed at its zoomed size
        /// and shifted by the scroll position.
        /// </summary>
        private void DrawVectorPage(Graphics graphics, ImGearVectorPage vectorPage)
        {
            double zoom = display.GetZoom(this);
            ImGearScrollInfo scroll = display.GetScrollInfo(this);
            Size client = ClientSize;
            ImGearRectangle border = new ImGearRectangle(-scroll.Horizontal.Pos, -scroll.Vertical.Pos,
                (int)Math.Round(vectorPage.DIB.Width * zoom), (int)Math.Round(vectorPage.DIB.Height * zoom));

            // Pixels per metre from the device's dots per inch.
            vectorPage.RenderPage(new BitmapTarget(graphics, client.Width, client.Height,
                graphics.DpiX / 0.0254, graphics.DpiY / 0.0254, border, ImGearOrientationModes.TopLeft, Background));
        }
    }
}
