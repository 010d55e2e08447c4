using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.Processing;
using System.Drawing;
using ImageGear.Windows.Forms;
using ImageGear.WPF.BitmapSourceConversion;
using System.ComponentModel;

namespace ImageGear.WPF
{
    /// <summary>
    /// The ImGearMagnifierCtl is a Control that shows an enlarged part of an ImGearPageView's page
    /// in a popup centred on the cursor while the left mouse button is held down in the view.
    /// </summary>
    public class ImGearMagnifierCtl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Open while the left button is held in the source view; null otherwise.
        /// </summary>
        Popup popup;

        /// <summary>
        /// The source page as a raster page, taken on the press so a vector page is rasterized
        /// once per magnification rather than on every move.
        /// </summary>
        ImGearRasterPage magnifiedPage;

        ImGearBitmapSourceConverter bitmapConverter = new ImGearBitmapSourceConverter();

        #region constructor | destructor

        public ImGearMagnifierCtl()
        {
            this.DataContext = this;
        }

        static ImGearMagnifierCtl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImGearMagnifierCtl), new FrameworkPropertyMetadata(typeof(ImGearMagnifierCtl)));
        }

        public static readonly DependencyProperty SourceViewProperty =
                DependencyProperty.Register("SourceView",
                                            typeof(ImGearPageView),
                                            typeof(ImGearMagnifierCtl),
                                            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The view whose page is magnified.
        /// </summary>
        [ReadOnly(true)]
        public ImGearPageView SourceView
        {
            get { return (ImGearPageView)GetValue(SourceViewProperty); }
            set
            {
                if (SourceView != null)
                {
                    SourceView.MouseMove -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseMove);
                    SourceView.MouseDown -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseDown);
                    SourceView.MouseUp -= new System.Windows.Forms.MouseEventHandler(sourceView_MouseUp);
                }

                if (value != null)
                {
                    value.MouseMove += new System.Windows.Forms.MouseEventHandler(sourceView_MouseMove);
                    value.MouseDown += new System.Windows.Forms.MouseEventHandler(sourceView_MouseDown);
                    value.MouseUp += new System.Windows.Forms.MouseEventHandler(sourceView_MouseUp);
                }
                SetValue(SourceViewProperty, value);
            }
        }

        public static readonly DependencyProperty PopupWidthProperty =
               DependencyProperty.Register("PopupWidth",
                                           typeof(int),
                                           typeof(ImGearMagnifierCtl),
                                           new FrameworkPropertyMetadata(200));

        /// <summary>
        /// Width of the popup, in pixels.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Width of the magnifier popup.")]
        public int PopupWidth
        {
            get { return (int)GetValue(PopupWidthProperty); }
            set { SetValue(PopupWidthProperty, value); }
        }

        public static readonly DependencyProperty PopupHeightProperty =
               DependencyProperty.Register("PopupHeight",
                                           typeof(int),
                                           typeof(ImGearMagnifierCtl),
                                           new FrameworkPropertyMetadata(200));

        /// <summary>
        /// Height of the popup, in pixels.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Height of the magnifier popup.")]
        public int PopupHeight
        {
            get { return (int)GetValue(PopupHeightProperty); }
            set { SetValue(PopupHeightProperty, value); }
        }

        public static readonly DependencyProperty BorderWidthProperty =
               DependencyProperty.Register("BorderWidth",
                                           typeof(int),
                                           typeof(ImGearMagnifierCtl),
                                           new FrameworkPropertyMetadata(2));

        /// <summary>
        /// Width of the border drawn around the magnified region, in pixels.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Border width of the magnifier popup.")]
        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public static readonly DependencyProperty ZoomFactorProperty =
               DependencyProperty.Register("ZoomFactor",
                                           typeof(double),
                                           typeof(ImGearMagnifierCtl),
                                           new FrameworkPropertyMetadata(2.0));

        /// <summary>
        /// Magnification: the popup shows a region of the page PopupWidth / ZoomFactor by
        /// PopupHeight / ZoomFactor in size.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Magnification factor.")]
        public double ZoomFactor
        {
            get { return (double)GetValue(ZoomFactorProperty); }
            set { SetValue(ZoomFactorProperty, value); }
        }

        public static readonly DependencyProperty ShapeTypeProperty =
               DependencyProperty.Register("ShapeType",
                                           typeof(ImGearMagnifierShapeType),
                                           typeof(ImGearMagnifierCtl),
                                           new FrameworkPropertyMetadata(ImGearMagnifierShapeType.Rectangle));

        /// <summary>
        /// Shape of the magnified region.
        /// </summary>
        [ImGearFilter("Default")]
        [Description("Shape of the magnified region.")]
        public ImGearMagnifierShapeType ShapeType
        {
            get { return (ImGearMagnifierShapeType)GetValue(ShapeTypeProperty); }
            set { SetValue(ShapeTypeProperty, value); }
        }

        static readonly DependencyPropertyKey MagnifiedImagePropertyKey =
               DependencyProperty.RegisterReadOnly("MagnifiedImage",
                                                   typeof(BitmapSource),
                                                   typeof(ImGearMagnifierCtl),
                                                   new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty MagnifiedImageProperty = MagnifiedImagePropertyKey.DependencyProperty;

        /// <summary>
        /// The magnified region the popup shows, PopupWidth by PopupHeight pixels.
        /// </summary>
        [Browsable(false)]
        public BitmapSource MagnifiedImage
        {
            get { return (BitmapSource)GetValue(MagnifiedImageProperty); }
            private set { SetValue(MagnifiedImagePropertyKey, value); }
        }

        private void sourceView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) != System.Windows.Forms.MouseButtons.Left)
                return;

            if (SourceView.Page == null || SourceView.Display == null)
                return;

            // A vector page is rasterized first; a page that is still not raster is not magnified.
            ImGearPage page = SourceView.Page;
            if (page is ImGearVectorPage)
                page = ((ImGearVectorPage)page).Rasterize();
            magnifiedPage = page as ImGearRasterPage;
            if (magnifiedPage == null)
                return;

            popup = new Popup();
            // The popup is placed at a screen point; AllowsTransparency leaves the corners
            // outside an elliptical shape clear.
            popup.Placement = PlacementMode.AbsolutePoint;
            popup.AllowsTransparency = true;
            popup.Child = new ImGearMagnifierPopUpCtl(this);
            Magnify(e.X, e.Y);
            popup.IsOpen = true;
            // With the capture, moves over the popup still reach the source view.
            SourceView.Capture = true;
        }

        private void sourceView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (popup == null)
                return;

            Magnify(e.X, e.Y);
        }

        private void sourceView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) != System.Windows.Forms.MouseButtons.Left)
                return;

            if (popup != null)
            {
                popup.IsOpen = false;
                popup = null;
            }
            magnifiedPage = null;
            MagnifiedImage = null;
            SourceView.Capture = false;
        }

        /// <summary>
        /// Centres the popup on the view point (X, Y) and shows the page region around it.
        /// </summary>
        /// <param name="X">X position of mouse in the source view.</param>
        /// <param name="Y">Y position of mouse in the source view.</param>
        private void Magnify(int X, int Y)
        {
            Graphics sourceViewGraphics = SourceView.CreateGraphics();
            // Absolute placement takes screen coordinates in 1/96 inch, so the screen point in
            // device pixels is converted with the view's DPI; half the popup size is subtracted so
            // the cursor sits at its centre.
            System.Drawing.Point screenPoint = SourceView.PointToScreen(new System.Drawing.Point(X, Y));
            popup.HorizontalOffset = screenPoint.X * 96.0 / sourceViewGraphics.DpiX - PopupWidth / 2;
            popup.VerticalOffset = screenPoint.Y * 96.0 / sourceViewGraphics.DpiY - PopupHeight / 2;

            ImGearPoint[] point = new ImGearPoint[1];
            point[0].X = X;
            point[0].Y = Y;

            SourceView.Display.ConvertCoordinates(
               SourceView,
               sourceViewGraphics,
               ImGearCoordConvModes.FromViewToLogical,
               point);
            // The exported bitmap carries the screen resolution, in pixels per metre.
            int ppmX = (int)Math.Round(sourceViewGraphics.DpiX / 0.0254);
            int ppmY = (int)Math.Round(sourceViewGraphics.DpiY / 0.0254);
            sourceViewGraphics.Dispose();

            // The region is centred on the logical point; with a 200 by 100 popup at a zoom of 2
            // it is 100 by 50, so a point at (500, 400) gives a region from (450, 375).
            int width = (int)(PopupWidth / ZoomFactor);
            int height = (int)(PopupHeight / ZoomFactor);
            // A rasterized vector page has its render resolution rather than one pixel per
            // logical unit, so the region is scaled from the view's page to it (1 for a raster page).
            double scaleX = (double)magnifiedPage.DIB.Width / SourceView.Page.DIB.Width;
            double scaleY = (double)magnifiedPage.DIB.Height / SourceView.Page.DIB.Height;
            ImGearRectangle sourceRect = new ImGearRectangle((int)((point[0].X - width / 2) * scaleX), (int)((point[0].Y - height / 2) * scaleY),
                (int)(width * scaleX), (int)(height * scaleY));
            ImGearRectangle targetRect = new ImGearRectangle(PopupWidth, PopupHeight);

            // Where the region passes the page edge it is filled with the view's background.
            System.Drawing.Color background = SourceView.BackColor;
            ImGearRGBQuad fill = new ImGearRGBQuad(background.R, background.G, background.B);

            Bitmap bitmap = ImGearRasterProcessing.Export(magnifiedPage, sourceRect, targetRect, targetRect, default(ImGearInterpolationOptions), fill, ppmX, ppmY);
            MagnifiedImage = bitmapConverter.BitmapSourceFromBitmap(bitmap);
            bitmap.Dispose();
        }
        #endregion
    }
}
