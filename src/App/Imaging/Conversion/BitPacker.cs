/*
 * Packs a row of one-value-per-byte samples into 1, 2 or 4 bits per pixel. ConvertPixels copies
 * the source into a zero-padded buffer, and PackPixels writes the packed bytes with the first
 * pixel in the highest bits. The packed buffer is then copied to the destination.
 */
using System;
using ImageGear.Core;

namespace App.Imaging.Conversion
{
    internal sealed class BitPacker : PixelConverter
    {
        private uint bitsPerPixel;
        private ImGearPixelArray sourceBuffer;
        private ImGearPixelArray destinationBuffer;

        public BitPacker(uint bitsPerPixel)
        {
            this.bitsPerPixel = bitsPerPixel;
        }

        public override void ConvertPixels(ImGearPixelArray source, ImGearPixelArray destination, uint width)
        {
            AllocateBuffers(width);
            source.Data.CopyTo(sourceBuffer.Data, 0);
            PackPixels(width);
            destinationBuffer.Data.CopyTo(destination.Data, 0);
        }

        private void AllocateBuffers(uint width)
        {
            uint stride = PixelConverter.ComputeStride(bitsPerPixel, width);
            // The input is padded with zeros past the width, so a final partial byte reads whole.
            sourceBuffer = new ImGearPixelArray((int)width + 7, 1, 8);
            destinationBuffer = new ImGearPixelArray((int)stride, 1, 8);
        }

        private void PackPixels(uint width)
        {
            int byteCount;
            byte accumulator, mask;
            int bitPosition, pixelIndex, targetIndex, byteIndex;

            // Rounds up so that a partial last byte is still written. For example, width 5 at 2
            // bits gives ceil(1.25) = 2 bytes, which reads source indices up to 7; those fall in
            // the zero padding.
            byteCount = (int)Math.Ceiling((float)width * (float)bitsPerPixel / 8);
            if (bitsPerPixel == 1)
            {
                accumulator = 0;
                mask = 128;
                bitPosition = 0;
                pixelIndex = 0;
                while (pixelIndex < width)
                {
                    // Any nonzero sample becomes a set bit.
                    if (sourceBuffer[pixelIndex, 0] > 0)
                    {
                        accumulator |= mask;
                    }
                    // At the last pixel, the index jumps to the end of its byte and the mask is
                    // forced to 1, so the partial byte is flushed. With width 10, pixel 9 sits at
                    // bit 1, the index jumps to 15, and the byte is written to index 15 >> 3 = 1.
                    if (pixelIndex == (width - 1))
                    {
                        pixelIndex += 7 - bitPosition;
                        mask = 1;
                    }
                    if (mask == 1)
                    {
                        targetIndex = pixelIndex >> 3;
                        destinationBuffer[targetIndex, 0] = accumulator;
                        mask = 128;
                        bitPosition = 0;
                        accumulator = 0;
                    }
                    else
                    {
                        mask /= 2;
                        bitPosition++;
                    }

                    pixelIndex++;
                }

            }
            else if (bitsPerPixel == 2)
            {
                byteIndex = 0;
                while (byteIndex < byteCount)
                {
                    // Samples are not masked, so each must already be in the range 0 to 3, or it
                    // spills into its neighbor's bits.
                    destinationBuffer[byteIndex, 0] = sourceBuffer[byteIndex * 4 + 3, 0] | sourceBuffer[byteIndex * 4 + 2, 0] << 2 | sourceBuffer[byteIndex * 4 + 1, 0] << 4 | sourceBuffer[byteIndex * 4, 0] << 6;
                    byteIndex++;
                }
            }
            else if (bitsPerPixel == 4)
            {
                byteIndex = 0;
                while (byteIndex < byteCount)
                {
                    destinationBuffer[byteIndex, 0] = sourceBuffer[byteIndex * 2 + 1, 0] | sourceBuffer[byteIndex * 2, 0] << 4;
                    byteIndex++;
                }
            }
        }
    }
}
