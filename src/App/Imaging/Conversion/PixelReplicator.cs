using System;
using ImageGear.Core;

namespace App.Imaging.Conversion
{
    /// <summary>
    /// Copies the first bytes of each pixel between formats with different channel counts at the
    /// same depth. Extra destination channels stay zero, and extra source channels are dropped.
    /// </summary>
    internal sealed class PixelReplicator : PixelConverter
    {
        private uint sourceBitsPerPixel;
        private uint destinationBitsPerPixel;
        private uint bitDepth;
        ImGearPixelArray sourceBuffer;
        ImGearPixelArray destinationBuffer;

        public PixelReplicator(uint sourceChannels, uint destinationChannels, uint bitDepth)
        {
            // Bits per pixel are stored and divided back by bitDepth when buffers are allocated.
            // This gives the original channel counts back only because the multiplication is
            // exact.
            sourceBitsPerPixel = sourceChannels * bitDepth;
            destinationBitsPerPixel = destinationChannels * bitDepth;
            this.bitDepth = bitDepth;
        }

        ~PixelReplicator()
        {
        }

        public override void ConvertPixels(ImGearPixelArray source, ImGearPixelArray destination, uint width)
        {
            AllocateBuffers(width);
            source.Data.CopyTo(sourceBuffer.Data, 0);
            CopyPixels(width);
            destinationBuffer.Data.CopyTo(destination.Data, 0);
        }

        private void AllocateBuffers(uint width)
        {
            sourceBuffer = new ImGearPixelArray((int)width, (int)(sourceBitsPerPixel / bitDepth), (int)bitDepth);
            destinationBuffer = new ImGearPixelArray((int)width, (int)(destinationBitsPerPixel / bitDepth), (int)bitDepth);
        }

        private void CopyPixels(uint width)
        {
            uint sourceBytes, destinationBytes;
            uint bytesToCopy;
            int pixel = 0;

            // Bytes are counted as bits shifted right by 3. For example, 3 channels at 8 bits
            // gives 3 bytes.
            sourceBytes = sourceBitsPerPixel >> 3;
            destinationBytes = destinationBitsPerPixel >> 3;
            bytesToCopy = Math.Min(sourceBytes, destinationBytes);
            while (pixel < width)
            {
                int channel = 0;
                while (channel < bytesToCopy)
                {
                    // The channel index counts bytes, so the copy lines up with channels only at
                    // depth 8.
                    destinationBuffer[pixel, channel] = sourceBuffer[pixel, channel];
                    channel++;
                }
                pixel++;
            }
        }
    }
}
