/*
 * Exchanges channel 0 and channel 2 of every pixel in a row. ConvertPixels copies the source into
 * a freshly sized working buffer, swaps the two channels in place, and copies the result to the
 * destination, so channel 1 and any later channels are left as they were.
 */
using ImageGear.Core;

namespace App.Imaging
{
    internal sealed class ChannelSwapTransform : PixelConverter
    {
        ImGearPixelArray buffer;
        private uint bitDepth;
        private uint channelCount;

        public ChannelSwapTransform(uint channelCount, uint bitDepth)
        {
            this.channelCount = channelCount;
            this.bitDepth = bitDepth;
        }

        public override void ConvertPixels(ImGearPixelArray source, ImGearPixelArray destination, uint width)
        {
            // The buffer is rebuilt on every call, so rows of different widths can share one
            // instance.
            AllocateBuffer(width);
            source.Data.CopyTo(buffer.Data, 0);
            SwapChannels(width);
            buffer.Data.CopyTo(destination.Data, 0);
        }

        private void AllocateBuffer(uint width)
        {
            buffer = new ImGearPixelArray((int)width, (int)channelCount, (int)bitDepth);
        }

        private void SwapChannels(uint width)
        {
            int pixel;

            for (pixel = 0; pixel < width; pixel++)
            {
                int temp;

                temp = buffer[pixel, 0];
                buffer[pixel, 0] = buffer[pixel, 2];
                buffer[pixel, 2] = temp;
            }
        }
    }
}
