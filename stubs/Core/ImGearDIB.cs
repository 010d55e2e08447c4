// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): a page's bitmap, its resolution and its extra channels.
using System;

namespace ImageGear.Core
{
    /// <summary>
    /// A page's bitmap: its size, colour space, channels, palette and resolution, and, unless it
    /// was made to describe a page only, its rows of pixels, kept in memory.
    /// </summary>
    public class ImGearDIB
    {
        // Null for a DIB without pixels; a row stays null, reading as zeros, until it is written.
        private readonly ImGearPixelArray[] rows;

        private ImGearDIB(int width, int height, ImGearColorSpace colorSpace, int channelCount, int bitsPerChannel, bool allocatePixels)
        {
            Width = width;
            Height = height;
            ColorSpace = colorSpace;
            ChannelCount = channelCount;
            BitsPerChannel = bitsPerChannel;
            // 96 dots per inch, the library's own default, until a resolution is set.
            ImageResolution = new ImGearResolution(96, 1, 96, 1, ImGearResolutionUnits.INCHES);
            if (allocatePixels)
            {
                rows = new ImGearPixelArray[height];
            }
        }

        /// <summary>
        /// A DIB whose channels all have the depth of the first. Without allocatePixels it only
        /// describes a page whose pixels come from elsewhere, and reading or writing its rows is an
        /// ImGearException.
        /// </summary>
        public static ImGearDIB Create(int width, int height, ImGearColorSpace colorSpace, int[] channelDepths, bool allocatePixels)
        {
            return new ImGearDIB(width, height, colorSpace, channelDepths.Length, channelDepths[0], allocatePixels);
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int ChannelCount { get; private set; }

        public int BitsPerChannel { get; private set; }

        /// <summary>
        /// Bits per pixel, over all channels.
        /// </summary>
        public int BitDepth
        {
            get { return ChannelCount * BitsPerChannel; }
        }

        public ImGearColorSpace ColorSpace { get; private set; }

        /// <summary>
        /// The colour table of an indexed bitmap; null when there is none.
        /// </summary>
        public ImGearRGBQuad[] Palette { get; set; }

        public ImGearResolution ImageResolution { get; set; }

        public ImGearExtraChannelInfo[] ExtraChannelInfo { get; set; }

        /// <summary>
        /// Writes the pixels into row y from pixel x on, as many as fit in the row.
        /// </summary>
        public void UpdateRowFrom(int x, int y, ImGearPixelArray pixels)
        {
            ImGearPixelArray row = GetRow(y);
            int count = Math.Min(pixels.Data.Length, (Width - x) * ChannelCount);
            Array.Copy(pixels.Data, 0, row.Data, x * ChannelCount, count);
        }

        /// <summary>
        /// A copy of count pixels of row y from pixel x on; pixels past the row's end stay zero.
        /// </summary>
        public ImGearPixelArray GetRowCopy(int x, int y, int count)
        {
            ImGearPixelArray copy = new ImGearPixelArray(count, ChannelCount, BitsPerChannel);
            Array.Copy(GetRow(y).Data, x * ChannelCount, copy.Data, 0, Math.Min(count, Width - x) * ChannelCount);
            return copy;
        }

        /// <summary>
        /// A DIB with the same description and a copy of its pixels.
        /// </summary>
        internal ImGearDIB Copy()
        {
            ImGearDIB copy = new ImGearDIB(Width, Height, ColorSpace, ChannelCount, BitsPerChannel, rows != null);
            copy.Palette = Palette == null ? null : (ImGearRGBQuad[])Palette.Clone();
            copy.ImageResolution = new ImGearResolution(ImageResolution.XNumerator, ImageResolution.XDenominator, ImageResolution.YNumerator, ImageResolution.YDenominator, ImageResolution.Units);
            copy.ExtraChannelInfo = ExtraChannelInfo;
            for (int y = 0; rows != null && y < Height; y++)
            {
                if (rows[y] != null)
                {
                    copy.UpdateRowFrom(0, y, rows[y]);
                }
            }
            return copy;
        }

        private ImGearPixelArray GetRow(int y)
        {
            if (rows == null)
            {
                ImGearException.ThrowError(ImGearErrorCodes.NOT_SUPPORTED, "This DIB describes a page whose pixels are kept elsewhere.");
            }
            if (rows[y] == null)
            {
                rows[y] = new ImGearPixelArray(Width, ChannelCount, BitsPerChannel);
            }
            return rows[y];
        }
    }

    public enum ImGearResolutionUnits
    {
        INCHES,
        CENTIMETERS
    }

    /// <summary>
    /// Dots per unit on each axis, as fractions.
    /// </summary>
    public class ImGearResolution
    {
        public ImGearResolution(int xNumerator, int xDenominator, int yNumerator, int yDenominator, ImGearResolutionUnits units)
        {
            XNumerator = xNumerator;
            XDenominator = xDenominator;
            YNumerator = yNumerator;
            YDenominator = yDenominator;
            Units = units;
        }

        public int XNumerator { get; set; }

        public int XDenominator { get; set; }

        public int YNumerator { get; set; }

        public int YDenominator { get; set; }

        public ImGearResolutionUnits Units { get; set; }

        /// <summary>
        /// Restates the resolution in the given units, at 2.54 centimetres to the inch.
        /// </summary>
        public void ConvertUnits(ImGearResolutionUnits units)
        {
            if (units == Units)
            {
                return;
            }
            int multiplier = units == ImGearResolutionUnits.INCHES ? 254 : 100;
            int divisor = units == ImGearResolutionUnits.INCHES ? 100 : 254;
            XNumerator *= multiplier;
            XDenominator *= divisor;
            YNumerator *= multiplier;
            YDenominator *= divisor;
            Units = units;
        }
    }

    /// <summary>
    /// A channel beyond the colour channels.
    /// </summary>
    public class ImGearExtraChannelInfo
    {
        public string Name { get; set; }
    }

    public enum ImGearMaskChannelModes
    {
        INVERTED
    }

    /// <summary>
    /// An extra channel shown as a mask of one colour.
    /// </summary>
    public class ImGearMaskColorChannelInfo : ImGearExtraChannelInfo
    {
        public ImGearMaskColorChannelInfo(ImGearMaskChannelModes mode, ImGearColorSpace colorSpace, ImGearPixel color)
        {
            Mode = mode;
            ColorSpace = colorSpace;
            Color = color;
        }

        public ImGearMaskChannelModes Mode { get; private set; }

        public ImGearColorSpace ColorSpace { get; private set; }

        public ImGearPixel Color { get; private set; }

        public int Opacity { get; set; }
    }
}
