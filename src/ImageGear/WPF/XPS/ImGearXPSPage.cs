using ImageGear.Core;
using ImageGear.Formats;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.Drawing;
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using ImageGear.WPF.BitmapSourceConversion;
using Size = System.Windows.Size;
using Color = System.Windows.Media.Color;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace ImageGear.WPF.XPS
{
	///<summary>
	/// Represents a page of a multi-page document in XPS format.
	///</summary>
	///
	///<remarks>
	/// <para> The <b>ImGearXPSPage</b> class represents a page of a multi-page
	/// document in XPS format. This class provides the base implementation
	/// of the <b>ImGearPage</b> class for loading and manipulating pages in files
	/// in XPS format.
	/// To load a page in the XPS format, you can use the <b>ImGearXPS</b>
	/// object and call its <b>Load</b> method specifying a page number.
	/// Use the <b>ImGearXPS</b> object for loading, saving, and inserting pages
	/// in XPS-formatted files. For more information, see the
	/// descriptions of the <b>ImGearXPS.Load</b>, <b>ImGearXPS.Save</b>,
	/// and <b>ImGearXPS.InsertPage</b> methods.
	/// <P>
	/// To view the properties that describe this page, such as resolution,
	/// rotation, pixel type, notes, and page transformation, use the
	/// properties inherited from the <b>ImGearImage</b> class.
	/// For more information on the properties that describe this page,
	/// see the <b>Image Properties</b> help topic.
	/// </P></para>
	/// <para><b>What Information Does the ImageGear Document Contain?</b>
	/// <P>
	/// The ImageGear document contains one or more pages, which can be examined
	/// using the <b>GetPage</b> indexer of the <b>ImGearDocument</b> class.
	/// When using the result of the <b>GetPage</b> indexer method, the result is represented
	/// as an <b>ImGearDocumentPage</b>. This page either represents
	/// an XPS page created with the ImageGear Professional .NET API, or it represents a page of an existing multi-page
	/// document opened using one of the constructor methods. The
	/// returned page is an <b>ImGearDocumentPage</b> object, not a specific type of page
	/// (such as an ImGearXPSPage or ImGearRasterPage), which is necessary to set
	/// document features such as page transformation. The kind of page
	/// which is returned (<i>ImGearIFXPage</i>, <i>ImGearBitmapPage</i>, <i>ImGearXPSPage</i>) depends
	/// on the kind of document opened (<i>ImGearIFX</i>, <i>ImGearDICOM</i>, <i>ImGearXPS</i>).
	/// </P>
	/// <P>
	/// You can also insert new pages in a multi-page document or export pages from XPS documents using
	/// the methods <b>InsertPage</b>, <b>Save</b> and <b>SavePage</b> of the <b>ImGearXPS</b> class (<b>ImGearDocument.SaveAPI</b>).
	/// </P></para>
	///</remarks>
	// [Visual Basic]
    // Public Class ImGearXPSPage
	// [C#]
	// public class ImGearXPSPage : ImageGear.Core.ImGearVectorPage
	// [C++]
	// public __gc class ImGearXPSPage : public ImageGear.Core.ImGearVectorPage
	// [JScript]
	// public class ImGearXPSPage extends ImageGear.Core.ImGearVectorPage
    public class ImGearXPSPage : ImGearVectorPage, System.ICloneable
    {
        /// <summary>
        /// WPF layout wrapper for the page visual; it is rebuilt whenever the page size changes,
        /// because a DocumentPage's size cannot be changed after it is made.
        /// </summary>
        internal FixedPageDocumentPage DocumentPage;

        /// <summary>
        /// Exposes the protected DocumentPage constructor so a FixedPage can be wrapped with a
        /// chosen size; bleed and content boxes are left empty.
        /// </summary>
        internal class FixedPageDocumentPage : DocumentPage
        {
            internal FixedPageDocumentPage(FixedPage fixedPage, Size pageSize)
                : base(fixedPage, pageSize, Rect.Empty, Rect.Empty)
            {
            }
        }

		// [Visual Basic]
		// Friend Overloads Sub New(fixedPage As System.Windows.Documents.FixedPage, pageSize As Size)
		// [C#]
        internal ImGearXPSPage(FixedPage fixedPage, Size pageSize) 
        {
            // The DIB must follow the wrapper, because UpdateDIB reads its size.
            DocumentPage = new FixedPageDocumentPage(fixedPage, pageSize);
            UpdateDIB();
        }

		// [Visual Basic]
		// Private Sub New()
		// [C#]
        private ImGearXPSPage() { }

		// [Visual Basic]
		// Friend Shared Function FromSequence(XPSDocument As System.Windows.Documents.FixedDocumentSequence,
		// 	 pageNum As Integer) As ImGearXPSPage
		// [C#]
        internal static ImGearXPSPage FromSequence(FixedDocumentSequence XPSDocument, int pageNum)
        {
            // Page numbers are zero-based, as the WPF paginator expects.
            DocumentPage docPage = XPSDocument.DocumentPaginator.GetPage(pageNum);
            
            // Missing is returned when the page number is past the end of the sequence; callers
            // get null rather than an exception.
            if (docPage == System.Windows.Documents.DocumentPage.Missing)
            {
                return null;
            }

            // The visual of a page from a fixed document sequence is a FixedPage, which the cast
            // and all later transform code rely on.
            return new ImGearXPSPage((FixedPage)docPage.Visual, docPage.Size);
        }

		// [Visual Basic]
		// Protected Overrides Sub Finalize()
		// [C#]
        ~ImGearXPSPage()
        {
            // Drops the reference to the WPF page so the visual tree is not kept alive by this
            // object.
            DocumentPage = null;
        }

		// [Visual Basic]
		// Friend Overrides Sub Resize(infoForModify As PageRequest)
		// [C#]
        internal override void Resize(PageRequest infoForModify)
        {
            // A scale of 1 on both axes keeps the border in page units (1/96 inch).
            Rect pageBorder = GetPageBorder(infoForModify.PageBorder, 1, 1);
            // The origin is shifted before the page is rewrapped, so that the crop's top-left
            // corner lands at (0,0) of the new, smaller page.
            movePageOrigin(pageBorder);
            // The same FixedPage is reused with the cropped size; only its transform and the
            // wrapper size change.
            DocumentPage = new FixedPageDocumentPage((FixedPage)DocumentPage.Visual, pageBorder.Size);
            UpdateDIB();
        }

		// [Visual Basic]
		// Private Sub UpdateDIB()
		// [C#]
        private void UpdateDIB()
        {
			// cx and cy are captured only through the assignments inside the call below.
			int cx;
			int cy;

			// Adding 0.5 before truncating rounds the page size to the nearest pixel: 816.4
			// becomes 816 and 816.5 becomes 817. The DIB is 24-bit RGB (three 8-bit channels) with
			// no alpha, and it only describes the page size; the pixels come from RenderPage.
			base.DIB = ImGearDIB.Create( 
				cx = (int)(this.DocumentPage.Size.Width + 0.5),
				cy = (int)(this.DocumentPage.Size.Height + 0.5),
				new ImGearColorSpace( ImGearColorSpaceIDs.RGB ), 
                new int[3] { 8,8,8 }, false ); 
            
			// 96 DPI matches WPF device-independent units, so one page unit equals one DIB pixel.
			base.DIB.ImageResolution.Units = ImGearResolutionUnits.INCHES;
            base.DIB.ImageResolution.XNumerator = 96;
            base.DIB.ImageResolution.XDenominator = 1;
            base.DIB.ImageResolution.YNumerator = 96;
            base.DIB.ImageResolution.YDenominator = 1;
        }
        
		// [Visual Basic]
		// Private Function GetImagePageSize(orientation As ImGearOrientationModes) As Size

		// [C#]
        private Size GetImagePageSize(ImGearOrientationModes orientation)
        {
            // For the four upright or mirrored orientations the page keeps its width and height;
            // for the four quarter-turn orientations they are swapped.
            switch(orientation)
            {
                case ImGearOrientationModes.TopLeft:
                case ImGearOrientationModes.TopRight:
                case ImGearOrientationModes.BottomRight:
                case ImGearOrientationModes.BottomLeft:
                    return new Size(this.DocumentPage.Size.Width, this.DocumentPage.Size.Height);
                case ImGearOrientationModes.LeftTop:
                case ImGearOrientationModes.RightTop:
                case ImGearOrientationModes.LeftBottom:
			    case ImGearOrientationModes.RightBottom:
                    return new Size(this.DocumentPage.Size.Height, this.DocumentPage.Size.Width);
            }

            // Any other orientation value falls back to the unrotated size.
            return this.DocumentPage.Size;
        }

		// [Visual Basic]
		// Private Sub SetPageTransformForRotate(orientation As ImGearOrientationModes)

		// [C#]
        private void SetPageTransformForRotate(ImGearOrientationModes orientation)
        {
            // Each orientation maps to a mirror, flip and angle combination for matrixModifyPage.
            // An unlisted value adds no transform.
            switch(orientation)
            {
                case ImGearOrientationModes.LeftTop:
                    matrixModifyPage(true, false, 270);
                    break;
                case ImGearOrientationModes.LeftBottom:
                    matrixModifyPage(false, false, 270);
                    break;
                case ImGearOrientationModes.RightTop:
                    matrixModifyPage(false, false, 90);
                    break;
			    case ImGearOrientationModes.RightBottom:
                    matrixModifyPage(true, false, 90);
                    break;
                case ImGearOrientationModes.TopLeft:
                    matrixModifyPage(false, false, 0);
                    break;
                case ImGearOrientationModes.TopRight:
                    matrixModifyPage(true, false, 0);
                    break;
                case ImGearOrientationModes.BottomLeft:
                    matrixModifyPage(false, true, 0);
                    break;
			    case ImGearOrientationModes.BottomRight:
                    matrixModifyPage(true, true, 0);
                    break;
            }
        }

		// [Visual Basic]
		// Private Sub movePageOrigin(pageBorder As Rect)

		// [C#]
        private void movePageOrigin(Rect pageBorder)
        {
            // Appends a translation after the existing render transform, so earlier mirrors and
            // rotations are kept and the crop offset applies on top of them.
            FixedPage fp = (FixedPage)DocumentPage.Visual;

            TransformGroup tg = new TransformGroup();
            tg.Children.Add(fp.RenderTransform);
            tg.Children.Add(new TranslateTransform(-pageBorder.Left, -pageBorder.Top));

            fp.RenderTransform = tg;
        }

		// [Visual Basic]
		// Private Sub matrixModifyPage(isMirror As Boolean, isFlip As Boolean, rotateAngle As Double)

		// [C#]
        private void matrixModifyPage(bool isMirror, bool isFlip, double rotateAngle)
        {
            FixedPage xpsPage = (FixedPage)DocumentPage.Visual;
            // The % operator keeps the sign, so only 90, 180 and 270 match below; -90 or a
            // non-right angle adds no rotation.
            double norm360Angle = rotateAngle % 360;

            TransformGroup tg = new TransformGroup();
            // The current transform stays first in the group, so each call composes with earlier
            // ones instead of replacing them.
            tg.Children.Add(xpsPage.RenderTransform);

            if(isMirror)
            {
                // Mirroring across x=0 puts content at negative x; the following translation by
                // the width brings it back into [0, width].
                tg.Children.Add(new ScaleTransform(-1, 1));
                tg.Children.Add(new TranslateTransform(this.DocumentPage.Size.Width, 0));
            }

            if(isFlip)
            {
                // Flipping across y=0 is shifted back down by the height in the same way.
                tg.Children.Add(new ScaleTransform(1, -1));
                tg.Children.Add(new TranslateTransform(0, this.DocumentPage.Size.Height));
            }

            if(norm360Angle == 90)
            {
                // Rotating 90° about the origin moves content to negative x; shifting by the old
                // height puts it back in view. This uses the size from before the wrapper is
                // swapped.
                tg.Children.Add(new RotateTransform(90));
                tg.Children.Add(new TranslateTransform(this.DocumentPage.Size.Height, 0));
            }

            if(norm360Angle == 180)
            {
                // A half turn about the page centre keeps the page in place, so no translation is
                // needed.
                tg.Children.Add(new RotateTransform(180, this.DocumentPage.Size.Width / 2, this.DocumentPage.Size.Height / 2));
            }

            if(norm360Angle == 270)
            {
                // Rotating 270° moves content to negative y; shifting by the old width restores
                // it.
                tg.Children.Add(new RotateTransform(270));
                tg.Children.Add(new TranslateTransform(0, this.DocumentPage.Size.Width));
            }

            // This changes the page's FixedPage itself. A clone has a FixedPage of its own, which
            // shows this one through a brush.
            xpsPage.RenderTransform = tg;
        }        
        
		// [Visual Basic]
		// Friend Overrides Sub RenderPage(infoForModify As BitmapTarget)

		// [C#]
        internal override void RenderPage(BitmapTarget infoForModify)
        {
            // Dividing by 39.37 (inches per metre) turns the per-metre input into the per-inch DPI
            // that RenderTargetBitmap takes, rounded to the nearest whole DPI: 3780 gives 96.
            // Inputs below about 19.7 give 0.
            int dstBufferPpmX = (int)(infoForModify.PixelsPerX / 39.37 + 0.5);//pixel per meter
            int dstBufferPpmY = (int)(infoForModify.PixelsPerY / 39.37 + 0.5);

            RenderTargetBitmap targetBitmap =
                new RenderTargetBitmap(infoForModify.SrcBufferCX, infoForModify.SrcBufferCY,
                 dstBufferPpmX, dstBufferPpmY, System.Windows.Media.PixelFormats.Default);

            System.Windows.Shapes.Rectangle BGrectangle = new System.Windows.Shapes.Rectangle();
            SolidColorBrush solidBrush = new SolidColorBrush(Color.FromArgb(255, infoForModify.ChrominanceR, 
                infoForModify.ChrominanceG, infoForModify.ChrominanceB));
            
            Visual pageVisual = this.DocumentPage.Visual;
            // A snapshot of the current transform is taken before the orientation transform is
            // added, and it is restored once rendering ends, so rendering does not change the
            // page.
            Transform defaultTransform = ((FixedPage)pageVisual).RenderTransform.CloneCurrentValue();

            // Orientation is applied to the shared visual, and the brush captures it while
            // rendering.
            SetPageTransformForRotate(infoForModify.Orientation);

            VisualBrush brush = new VisualBrush(pageVisual);
            System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();

            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.ViewportUnits = BrushMappingMode.Absolute;
            // The viewbox spans the page after orientation, so with a quarter turn width and
            // height are swapped.
            brush.Viewbox = new Rect(GetImagePageSize(infoForModify.Orientation));
            // The border is in source pixels at the target DPI; scaling by 96/dpi converts it to
            // WPF units. At 192 DPI a 200-pixel border edge becomes 100 units.
            double scaleX = 96.0 / dstBufferPpmX;
            double scaleY = 96.0 / dstBufferPpmY;

            brush.Viewport = GetPageBorder(infoForModify.ModifyBorder, scaleX, scaleY);

			// The background rectangle is drawn first and the page over it, so areas not covered
			// by the page show the requested colour.
			BGrectangle.Fill = solidBrush;
            rectangle.Fill = brush;

            Size sizeViewPort = new Size(infoForModify.SrcBufferCX, infoForModify.SrcBufferCY);
            
            // Shapes must be measured and arranged before Render, or they draw at zero size.
            BGrectangle.Measure(sizeViewPort);
            rectangle.Measure(sizeViewPort);
            
            Rect rectBorder = new Rect(new System.Windows.Point(0,0), sizeViewPort);

            BGrectangle.Arrange(rectBorder);
            rectangle.Arrange(rectBorder);
            
            rectangle.UpdateLayout();
            BGrectangle.UpdateLayout();

            targetBitmap.Render(BGrectangle);
            targetBitmap.Render(rectangle);

            // Default maps to Pbgra32, four bytes per pixel, so a row is width × 4 bytes with no
            // padding.
            int maxBitmapStride = targetBitmap.PixelWidth * 4;
            int pixelHeight = targetBitmap.PixelHeight;
            byte[] pixels = new byte[maxBitmapStride * pixelHeight];
            
            targetBitmap.CopyPixels(pixels, maxBitmapStride, 0);

            // 32bppRgb also uses four bytes per pixel and ignores the fourth byte, so the buffer
            // fits without conversion; copying it as one block relies on the locked stride being
            // exactly width × 4.
            using (Bitmap bitmapRender = new Bitmap(targetBitmap.PixelWidth, targetBitmap.PixelHeight, PixelFormat.Format32bppRgb)) 
            {
                BitmapData bmpData = bitmapRender.LockBits(new Rectangle(0, 0, targetBitmap.PixelWidth, 
                    targetBitmap.PixelHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);

                Marshal.Copy(pixels, 0, bmpData.Scan0, pixels.Length);
                
                bitmapRender.UnlockBits(bmpData);

                // The resolution is set before drawing so that DrawImage scales by DPI against the
                // target graphics.
                bitmapRender.SetResolution(dstBufferPpmX, dstBufferPpmY);

                infoForModify.ImageBuffer.Graphics.DrawImage(bitmapRender, 0, 0);
            }

            ((FixedPage)pageVisual).RenderTransform = defaultTransform;
        }

		// [Visual Basic]
		// Private Function GetPageBorder(modifyBorder As ImGearRectangle, scaleX As Double, scaleY As Double) As Rect

		// [C#]
        private Rect GetPageBorder(IImGearRectangle modifyBorder, double scaleX, double scaleY)
        {
            // Each coordinate goes through float first, so the values are rounded to single
            // precision before scaling.
            Rect result = new Rect(
                (float)modifyBorder.Left * scaleX, 
                (float)modifyBorder.Top * scaleY, 
                (float)modifyBorder.Width * scaleX,
                (float)modifyBorder.Height * scaleY
                ); 

            return result;
        }

		// [Visual Basic]
		// Public Overrides Function Rasterize() As ImGearRasterPage

		// [C#]
        public override ImGearRasterPage Rasterize()
        {
            // Render resolution comes from the XPS filter's global parameters, so the page is
            // sized from them: a page 816 units wide at 300 DPI becomes 816 × 300 / 96 = 2550
            // pixels.
            int dpiX = (int)ImGearFileFormats.Filters.Get(ImGearFormats.XPS).Parameters.GetByName(ImGearXPS.RenderHorResolutionParamName).Value;
            int dpiY = (int)ImGearFileFormats.Filters.Get(ImGearFormats.XPS).Parameters.GetByName(ImGearXPS.RenderVerResolutionParamName).Value;

            double scaleX = dpiX / 96.0;
            double scaleY = dpiY / 96.0;

            RenderTargetBitmap renderPageBmp = new RenderTargetBitmap((int)(DocumentPage.Size.Width * scaleX),
                (int)(DocumentPage.Size.Height * scaleY), dpiX, dpiY, System.Windows.Media.PixelFormats.Default);

            // The page is rendered with its current render transform, so earlier rotations and
            // crops are included.
            renderPageBmp.Render(DocumentPage.Visual);

            ImGearBitmapSourceConverter converter = new ImGearBitmapSourceConverter();

            return (ImGearRasterPage)converter.ImGearPageFromBitmapSource(renderPageBmp);
        }

		// [Visual Basic]
		// Friend Overrides Sub Rotate(infoForModify As RotationRequest)

		// [C#]
        internal override void Rotate(RotationRequest infoForModify)
        {
            Size pageSize = this.DocumentPage.Size;

            // Only odd multiples of 90° swap the page dimensions; 180° and 360° keep them.
            if(infoForModify.RotateAngle % 180 != 0)
            {
                double temp = pageSize.Width;
                pageSize.Width = pageSize.Height;
                pageSize.Height = temp;
            }

            // matrixModifyPage reads DocumentPage.Size, so it has to run before the wrapper gets
            // the swapped size.
            matrixModifyPage(false, false, infoForModify.RotateAngle);            
            
            DocumentPage = new FixedPageDocumentPage((FixedPage)DocumentPage.Visual, pageSize);

            UpdateDIB();
        }

        internal override ImageKind GetKind()
        {
            return ImageKind.Xps;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

		// [Visual Basic]
		// Public Overrides Function Clone() As ImGearPage

		// [C#]
        public override ImGearPage Clone()
        {
            // The clone shows the page through a brush on a FixedPage of its own, so rotating or
            // cropping the clone changes only its own visual's transform, not the original's.
            Size pageSize = DocumentPage.Size;
            VisualBrush brush = new VisualBrush(DocumentPage.Visual);
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.Viewbox = new Rect(pageSize);
            System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();
            rectangle.Width = pageSize.Width;
            rectangle.Height = pageSize.Height;
            rectangle.Fill = brush;

            FixedPage fixedPage = new FixedPage();
            fixedPage.Width = pageSize.Width;
            fixedPage.Height = pageSize.Height;
            fixedPage.Children.Add(rectangle);
            // Laid out at its size, as pages made in code are before they render or save.
            fixedPage.Measure(pageSize);
            fixedPage.Arrange(new Rect(pageSize));
            fixedPage.UpdateLayout();

            ImGearXPSPage imgearXPSPage = new ImGearXPSPage(fixedPage, pageSize);
            return imgearXPSPage;
        }
    }
}
