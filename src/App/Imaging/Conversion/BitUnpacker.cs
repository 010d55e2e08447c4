using System;
using ImageGear.Core;

namespace App.Imaging.Conversion
{
    /// <summary>
    /// Expands a row packed at 1, 2 or 4 bits per pixel into one byte per pixel. For any other
    /// depth the destination is filled with zeros.
    /// </summary>
    internal sealed class BitUnpacker : PixelConverter
    {
        uint bitsPerPixel;
        ImGearPixelArray sourceBuffer;
        ImGearPixelArray destinationBuffer;

        public BitUnpacker(uint bitsPerPixel)
        {
            this.bitsPerPixel = bitsPerPixel;
        }

        public override void ConvertPixels(ImGearPixelArray source, ImGearPixelArray destination, uint width)
        {
            AllocateBuffers(width);
            source.Data.CopyTo(sourceBuffer.Data, 0);
            UnpackPixels(width);
            Array.Copy(destinationBuffer.Data, destination.Data, (int)width);
        }

        private void AllocateBuffers(uint width)
        {
            // Both buffers are one byte per pixel. The source is sized to the width, which is
            // enough for the packed input, as it never needs more bytes than there are pixels. The
            // destination has room for a whole last byte, of which only the width is copied out.
            sourceBuffer = new ImGearPixelArray((int)width, 1, 8);
            destinationBuffer = new ImGearPixelArray((int)width + 7, 1, 8);
        }

        private void UnpackPixels(uint width)
        {
            uint byteCount;
            int byteIndex;
            int bit;
            byte packed;

            if (bitsPerPixel == 1)
            {
                // The count rounds up, so a final partial byte is still unpacked. For example,
                // width 10 gives 2 bytes, which expand to 16 outputs in the padded buffer.
                byteCount = (uint)Math.Ceiling((float)width / 8);
                for (byteIndex = 0; byteIndex < byteCount; byteIndex++)
                {
                    packed = (byte)sourceBuffer[byteIndex, 0];
                    for (bit = 0; bit < 8; bit++)
                    {
                        // The most significant bit belongs to the leftmost pixel. Bits are read
                        // from the low end, so they are written from slot 7 down to slot 0.
                        destinationBuffer[byteIndex * 8 + 7 - bit, 0] = packed % 2 == 1 ? 1 : 0;
                        packed >>= 1;
                    }
                }
            }
            else if (bitsPerPixel == 2)
            {
                byteCount = (uint)Math.Ceiling((float)width / 4);
                for (byteIndex = 0; byteIndex < byteCount; byteIndex++)
                {
                    packed = (byte)sourceBuffer[byteIndex, 0];
                    // Two-bit fields also run from high to low. The top two bits go to pixel 0,
                    // and the mask 3 goes to pixel 3.
                    destinationBuffer[byteIndex * 4 + 3, 0] = packed & 3;
                    destinationBuffer[byteIndex * 4 + 2, 0] = (packed & 12) >> 2;
                    destinationBuffer[byteIndex * 4 + 1, 0] = (packed & 48) >> 4;
                    destinationBuffer[byteIndex * 4, 0] = (packed & 192) >> 6;
                }
            }
            else if (bitsPerPixel == 4)
            {
                byteCount = (uint)Math.Ceiling((float)width / 2);
                for (byteIndex = 0; byteIndex < byteCount; byteIndex++)
                {
                    packed = (byte)sourceBuffer[byteIndex, 0];
                    // The high nibble is the left pixel and the low nibble the right one. For
                    // example, 0xA5 becomes 10, 5.
                    destinationBuffer[byteIndex * 2 + 1, 0] = packed & 15;
                    destinationBuffer[byteIndex * 2, 0] = (packed & 240) >> 4;
                }
            }
        }
    }
}
