// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): exporting part of a raster page to a System.Drawing bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ImageGear.Core;

namespace ImageGear.Processing
{
    public static class ImGearRasterProcessing
    {
        // Flags that the library's colour space ids carry over the base space in their low byte.
        private const int AlphaFlag = 256;
        private const int PremultipliedAlphaFlag = 512;
        private const int ExtraChannelFlag = 1024;

        private const int RgbSpace = 1;
        private const int IndexedSpace = 3;
        private const int CmykSpace = 9;

        /// <summary>
        /// Scales the source rectangle of the page into a new 24-bit bitmap of the target's size,
        /// sampling the nearest pixel. The bitmap covers the target rectangle; its pixels outside
        /// the clip rectangle, or whose source pixel falls outside the page, keep the fill colour,
        /// and transparent page pixels are blended over it. When ppmX and ppmY (pixels per metre)
        /// are both positive they set the bitmap's resolution; otherwise it keeps its own.
        /// </summary>
        public static Bitmap Export(ImGearRasterPage page, ImGearRectangle source, ImGearRectangle target, ImGearRectangle clip, ImGearInterpolationOptions interpolation, ImGearRGBQuad fill, int ppmX, int ppmY)
        {
            ImGearDIB dib = page.DIB;
            int width = target.Width;
            int height = target.Height;
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            if (ppmX > 0 && ppmY > 0)
            {
                bitmap.SetResolution(ppmX * 0.0254f, ppmY * 0.0254f);
            }

            // Source column of every target column, or -1 where the fill shows.
            int[] columns = new int[width];
            for (int x = 0; x < width; x++)
            {
                int sourceX = source.Left + (int)((x + 0.5) * source.Width / width);
                int targetX = target.Left + x;
                bool shown = targetX >= clip.Left && targetX < clip.Right && sourceX >= 0 && sourceX < dib.Width;
                columns[x] = shown ? sourceX : -1;
            }
            // Only the part of a page row that the source rectangle covers is read.
            int spanLeft = Math.Max(0, source.Left);
            int spanWidth = Math.Min(dib.Width, source.Right) - spanLeft;

            PixelReader reader = new PixelReader(dib, fill);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] line = new byte[data.Stride];
                ImGearPixelArray row = null;
                int rowY = -1;
                for (int y = 0; y < height; y++)
                {
                    int sourceY = source.Top + (int)((y + 0.5) * source.Height / height);
                    int targetY = target.Top + y;
                    bool rowShown = targetY >= clip.Top && targetY < clip.Bottom && sourceY >= 0 && sourceY < dib.Height && spanWidth > 0;
                    // Magnified rows repeat a source row, which is then read once.
                    if (rowShown && sourceY != rowY)
                    {
                        row = dib.GetRowCopy(spanLeft, sourceY, spanWidth);
                        rowY = sourceY;
                    }
                    for (int x = 0; x < width; x++)
                    {
                        Color color = rowShown && columns[x] >= 0 ? reader.Read(row, columns[x] - spanLeft) : reader.Fill;
                        // Format24bppRgb keeps each pixel as blue, green, red.
                        line[x * 3] = color.B;
                        line[x * 3 + 1] = color.G;
                        line[x * 3 + 2] = color.R;
                    }
                    Marshal.Copy(line, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), data.Stride);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        /// <summary>
        /// Turns one pixel of a page row into an opaque colour, following the layouts the library
        /// builds: RGB in red, green, blue order, grey, palette indices, CMYK, each optionally
        /// followed by an alpha channel (straight, premultiplied, or an extra channel), at any
        /// bits per channel.
        /// </summary>
        private sealed class PixelReader
        {
            private readonly int baseSpace;
            private readonly int alphaChannel;
            private readonly bool premultiplied;
            private readonly long maxSample;
            private readonly ImGearRGBQuad[] palette;
            internal readonly Color Fill;

            internal PixelReader(ImGearDIB dib, ImGearRGBQuad fill)
            {
                int space = (int)dib.ColorSpace.Value;
                baseSpace = space & 255;
                int colorChannels = baseSpace == RgbSpace ? 3 : (baseSpace == CmykSpace ? 4 : 1);
                bool hasAlpha = (space & (AlphaFlag | PremultipliedAlphaFlag | ExtraChannelFlag)) != 0 && dib.ChannelCount > colorChannels;
                alphaChannel = hasAlpha ? colorChannels : -1;
                premultiplied = (space & PremultipliedAlphaFlag) != 0;
                maxSample = (1L << dib.BitsPerChannel) - 1;
                palette = dib.Palette;
                Fill = Color.FromArgb(fill.Red, fill.Green, fill.Blue);
            }

            /// <summary>
            /// A sample, kept to the channel depth, scaled to 0-255.
            /// </summary>
            private int Sample(ImGearPixelArray row, int pixel, int channel)
            {
                return (int)((row[pixel, channel] & maxSample) * 255 / maxSample);
            }

            internal Color Read(ImGearPixelArray row, int pixel)
            {
                int red, green, blue;
                if (baseSpace == RgbSpace)
                {
                    red = Sample(row, pixel, 0);
                    green = Sample(row, pixel, 1);
                    blue = Sample(row, pixel, 2);
                }
                else if (baseSpace == CmykSpace)
                {
                    int black = 255 - Sample(row, pixel, 3);
                    red = (255 - Sample(row, pixel, 0)) * black / 255;
                    green = (255 - Sample(row, pixel, 1)) * black / 255;
                    blue = (255 - Sample(row, pixel, 2)) * black / 255;
                }
                else if (baseSpace == IndexedSpace && palette != null && (row[pixel, 0] & maxSample) < palette.Length)
                {
                    ImGearRGBQuad entry = palette[row[pixel, 0] & maxSample];
                    red = entry.Red;
                    green = entry.Green;
                    blue = entry.Blue;
                }
                else
                {
                    // Grey, and indices that have no palette entry, are read as levels.
                    red = green = blue = Sample(row, pixel, 0);
                }

                if (alphaChannel >= 0)
                {
                    int alpha = Sample(row, pixel, alphaChannel);
                    red = Blend(red, Fill.R, alpha);
                    green = Blend(green, Fill.G, alpha);
                    blue = Blend(blue, Fill.B, alpha);
                }
                return Color.FromArgb(red, green, blue);
            }

            private int Blend(int value, int background, int alpha)
            {
                int covered = background * (255 - alpha) / 255;
                if (premultiplied)
                    return Math.Min(255, value + covered);
                return value * alpha / 255 + covered;
            }
        }
    }
}
