using System;
using ImageGear.Core;

namespace App.Imaging.Conversion
{
    /// <summary>
    /// Copies the first channels of each pixel between formats with different channel counts at the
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
            uint sourceChannels, destinationChannels;
            uint channelsToCopy;
            int pixel = 0;

            // Channels are counted as bits per pixel over the depth. For example, 3 channels at 16
            // bits gives 48 bits, which is 3 channels.
            sourceChannels = sourceBitsPerPixel / bitDepth;
            destinationChannels = destinationBitsPerPixel / bitDepth;
            channelsToCopy = Math.Min(sourceChannels, destinationChannels);
            while (pixel < width)
            {
                int channel = 0;
                while (channel < channelsToCopy)
                {
                    destinationBuffer[pixel, channel] = sourceBuffer[pixel, channel];
                    channel++;
                }
                pixel++;
            }
        }
    }
}
