// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): rectangles and points, and the requests that crop, rotate and render a vector page.
using System.Drawing;

namespace ImageGear.Core
{
    public interface IImGearRectangle
    {
        int Left { get; }

        int Top { get; }

        int Width { get; }

        int Height { get; }
    }

    public class ImGearRectangle : IImGearRectangle
    {
        /// <summary>
        /// A rectangle of the given size at (0, 0).
        /// </summary>
        public ImGearRectangle(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public ImGearRectangle(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int Right
        {
            get { return Left + Width; }
        }

        public int Bottom
        {
            get { return Top + Height; }
        }
    }

    public struct ImGearPoint
    {
        public int X { get; set; }

        public int Y { get; set; }
    }

    /// <summary>
    /// Where a rendered page's first row and first column go: the first word names the side of
    /// the target the first row lies along, the second the side the first column lies along, so
    /// TopLeft draws the page as it is.
    /// </summary>
    public enum ImGearOrientationModes
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft,
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }

    public enum ImageKind
    {
        Raster,
        Xps
    }

    /// <summary>
    /// Asks a vector page to keep the part inside PageBorder, in pixels of its DIB.
    /// </summary>
    public class PageRequest
    {
        public PageRequest(IImGearRectangle pageBorder)
        {
            PageBorder = pageBorder;
        }

        public IImGearRectangle PageBorder { get; private set; }
    }

    /// <summary>
    /// Asks a vector page to turn by RotateAngle degrees.
    /// </summary>
    public class RotationRequest
    {
        public RotationRequest(int rotateAngle)
        {
            RotateAngle = rotateAngle;
        }

        public int RotateAngle { get; private set; }
    }

    /// <summary>
    /// The surface a render draws on.
    /// </summary>
    public class RenderBuffer
    {
        internal RenderBuffer(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }

    /// <summary>
    /// Asks a vector page to draw itself into a buffer of SrcBufferCX × SrcBufferCY pixels at
    /// PixelsPerX × PixelsPerY pixels per metre, over the background colour. ModifyBorder is
    /// where the whole page lands in the buffer, in its pixels.
    /// </summary>
    public class BitmapTarget
    {
        public BitmapTarget(Graphics graphics, int srcBufferCX, int srcBufferCY, double pixelsPerX, double pixelsPerY, IImGearRectangle modifyBorder, ImGearOrientationModes orientation, ImGearRGBQuad background)
        {
            ImageBuffer = new RenderBuffer(graphics);
            SrcBufferCX = srcBufferCX;
            SrcBufferCY = srcBufferCY;
            PixelsPerX = pixelsPerX;
            PixelsPerY = pixelsPerY;
            ModifyBorder = modifyBorder;
            Orientation = orientation;
            ChrominanceR = background.Red;
            ChrominanceG = background.Green;
            ChrominanceB = background.Blue;
        }

        public RenderBuffer ImageBuffer { get; private set; }

        public int SrcBufferCX { get; private set; }

        public int SrcBufferCY { get; private set; }

        public double PixelsPerX { get; private set; }

        public double PixelsPerY { get; private set; }

        public IImGearRectangle ModifyBorder { get; private set; }

        public ImGearOrientationModes Orientation { get; private set; }

        public byte ChrominanceR { get; private set; }

        public byte ChrominanceG { get; private set; }

        public byte ChrominanceB { get; private set; }
    }
}
