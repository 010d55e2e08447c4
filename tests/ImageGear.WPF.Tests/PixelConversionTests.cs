/*
 * Drives the library's pixel converters through reflection on small rows. Each converter is
 * created from its constructor arguments, and its ConvertPixels is then given a source row, a
 * destination row and a width in pixels. The tests cover packing round trips and bit order,
 * swapping channels 0 and 2, widening and narrowing the channel count at several depths, and a
 * straight copy. They also check the row stride, which is computed in bytes and padded to 32 bits.
 */
using ImageGear.Core;
using Xunit;

namespace ImageGear.WPF.Tests
{
    public class PixelConversionTests
    {
        /// <summary>
        /// Builds an 8-bit, channel-interleaved row: sample i goes to pixel i / channels, channel i
        /// % channels. For example, Row(3, 1, 2, 3, 4, 5, 6) gives pixels (1,2,3) and (4,5,6).
        /// </summary>
        private static ImGearPixelArray Row(int channels, params int[] samples)
        {
            ImGearPixelArray row = new ImGearPixelArray(samples.Length / channels, channels, 8);
            for (int i = 0; i < samples.Length; i++)
                row[i / channels, i % channels] = samples[i];
            return row;
        }

        [Theory]
        [InlineData(1, new[] { 1, 0, 1, 1, 0, 0, 1, 0, 1, 1 })]
        [InlineData(2, new[] { 3, 0, 2, 1, 1, 2, 0, 3, 2, 1 })]
        [InlineData(4, new[] { 15, 0, 10, 5, 7 })]
        public void PackThenUnpackGivesThePixelsBack(int bits, int[] pixels)
        {
            uint width = (uint)pixels.Length;
            // The packed row holds one 8-bit byte per element, as many bytes as the stride gives;
            // for example, ten 1-bit pixels take 4 bytes.
            ImGearPixelArray packed = new ImGearPixelArray((int)Stride(width, (uint)bits), 1, 8);
            ImGearPixelArray unpacked = new ImGearPixelArray(pixels.Length, 1, 8);

            // Each pixel value fits its depth, at most 1, 3 or 15, so packing then unpacking at
            // the same width and depth must return each value unchanged.
            Convert("App.Imaging.Conversion.BitPacker", Row(1, pixels), packed, width, (uint)bits);
            Convert("App.Imaging.Conversion.BitUnpacker", packed, unpacked, width, (uint)bits);

            for (int i = 0; i < pixels.Length; i++)
                Assert.Equal(pixels[i], unpacked[i, 0]);
        }

        [Fact]
        public void PackedBitsStartAtTheMostSignificantEnd()
        {
            ImGearPixelArray packed = new ImGearPixelArray(4, 1, 8);
            // Ten 1-bit pixels: the first byte takes 1,0,0,0,0,0,0,0, setting only its top bit
            // (0x80). The second byte takes the last two 1s in its top two bits (0xC0).
            Convert("App.Imaging.Conversion.BitPacker", Row(1, 1, 0, 0, 0, 0, 0, 0, 0, 1, 1), packed, 10, 1u);
            Assert.Equal(0x80, packed[0, 0]);
            Assert.Equal(0xC0, packed[1, 0]);
        }

        [Fact]
        public void ChannelSwapSwapsChannelsZeroAndTwoOnly()
        {
            ImGearPixelArray result = new ImGearPixelArray(2, 4, 8);
            // The arguments 4 and 8 match the rows' four channels and 8-bit depth; the fourth
            // channel passes through untouched.
            Convert("App.Imaging.ChannelSwapTransform", Row(4, 1, 2, 3, 4, 5, 6, 7, 8), result, 2, 4u, 8u);
            Assert.Equal(new[] { 3, 2, 1, 4, 7, 6, 5, 8 }, Samples(result, 2, 4));
        }

        [Fact]
        public void ReplicatorZeroesExtraChannelsAndDropsSurplusOnes()
        {
            ImGearPixelArray widened = new ImGearPixelArray(2, 4, 8);
            // The first two arguments are the channel counts from and to. Going from 3 to 4
            // channels appends a 0 after each pixel's samples.
            Convert("App.Imaging.Conversion.PixelReplicator", Row(3, 1, 2, 3, 4, 5, 6), widened, 2, 3u, 4u, 8u);
            Assert.Equal(new[] { 1, 2, 3, 0, 4, 5, 6, 0 }, Samples(widened, 2, 4));

            ImGearPixelArray narrowed = new ImGearPixelArray(2, 3, 8);
            // Narrowing from 4 to 3 channels drops each pixel's fourth sample: (1,2,3,4) and
            // (5,6,7,8) become 1,2,3 and 5,6,7.
            Convert("App.Imaging.Conversion.PixelReplicator", Row(4, 1, 2, 3, 4, 5, 6, 7, 8), narrowed, 2, 4u, 3u, 8u);
            Assert.Equal(new[] { 1, 2, 3, 5, 6, 7 }, Samples(narrowed, 2, 3));

            ImGearPixelArray deep = new ImGearPixelArray(2, 3, 16);
            // Samples of 1000 to 6000 do not fit in a byte, so an exact result shows they are
            // carried whole rather than cut to 8 bits.
            for (int i = 0; i < 6; i++)
                deep[i / 3, i % 3] = 1000 * (i + 1);
            ImGearPixelArray deepWidened = new ImGearPixelArray(2, 4, 16);
            Convert("App.Imaging.Conversion.PixelReplicator", deep, deepWidened, 2, 3u, 4u, 16u);
            Assert.Equal(new[] { 1000, 2000, 3000, 0, 4000, 5000, 6000, 0 }, Samples(deepWidened, 2, 4));

            ImGearPixelArray shallowWidened = new ImGearPixelArray(2, 4, 4);
            // The source row is 8-bit while the destination and the last argument are 4-bit;
            // values this small come through unchanged.
            Convert("App.Imaging.Conversion.PixelReplicator", Row(3, 1, 2, 3, 4, 5, 6), shallowWidened, 2, 3u, 4u, 4u);
            Assert.Equal(new[] { 1, 2, 3, 0, 4, 5, 6, 0 }, Samples(shallowWidened, 2, 4));
        }

        [Fact]
        public void CopierCopiesTheRow()
        {
            ImGearPixelArray result = new ImGearPixelArray(2, 3, 8);
            Convert("App.Imaging.PixelArrayCopier", Row(3, 9, 8, 7, 6, 5, 4), result, 2, 3u, 8u);
            Assert.Equal(new[] { 9, 8, 7, 6, 5, 4 }, Samples(result, 2, 3));
        }

        [Theory]
        [InlineData(10u, 24u, 32u)]
        [InlineData(1u, 1u, 4u)]
        [InlineData(32u, 1u, 4u)]
        [InlineData(33u, 1u, 8u)]
        public void StrideIsPaddedToThirtyTwoBits(uint width, uint bitsPerPixel, uint expected)
        {
            Assert.Equal(expected, Stride(width, bitsPerPixel));
        }

        private static void Convert(string converter, ImGearPixelArray source, ImGearPixelArray destination, uint width, params object[] args)
        {
            // Internal.Create matches args against the converter's constructors by reflection.
            Internal.Call(Internal.Create(converter, args), "ConvertPixels", source, destination, width);
        }

        private static uint Stride(uint width, uint bitsPerPixel)
        {
            return (uint)Internal.CallStatic("App.Imaging.PixelConverter", "ComputeStride", width, bitsPerPixel);
        }

        /// <summary>
        /// Reads a row back in the same interleaved order that Row writes it.
        /// </summary>
        private static int[] Samples(ImGearPixelArray row, int width, int channels)
        {
            int[] result = new int[width * channels];
            for (int i = 0; i < result.Length; i++)
                result[i] = row[i / channels, i % channels];
            return result;
        }
    }
}
