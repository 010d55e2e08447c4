/*
 * Chooses how pixels are converted for a WPF pixel format or a layout-and-depth key, and
 * subclasses do the work in ConvertPixels, which moves count pixels between two ImageGear pixel
 * arrays. Both factories take layout and depth from the mapper. They then pick a red/blue swap, a
 * bit packer or unpacker for sub-byte formats, or a plain copy, replicating channels when
 * normalization changed the key's layout.
 */
using App.Imaging.Conversion;
using System.Windows.Media;

namespace App.Imaging
{
    internal abstract class PixelConverter
    {
        public abstract void ConvertPixels(ImageGear.Core.ImGearPixelArray source, ImageGear.Core.ImGearPixelArray destination, uint count);

        protected PixelConverter() { }

        public static PixelConverter CreateConverter(PixelFormat format, PixelFormatMapper mapper)
        {
            ColorSpaceKey descriptor = mapper.GetDescriptor(format);
            if (GetConversionMode(format) == ConversionMode.SwapRedAndBlue)
                return new ChannelSwapTransform((uint)descriptor.layout, (uint)descriptor.depth);
            // The unpacker needs only the format's BitsPerPixel, so the mapper's layout and depth
            // are not passed to it.
            if (GetConversionMode(format) == ConversionMode.PackUnpack)
                return new BitUnpacker((uint)format.BitsPerPixel);
            return new PixelArrayCopier((uint)descriptor.layout, (uint)descriptor.depth);
        }

        public static PixelConverter CreateConverterForLayout(ColorSpaceKey key, PixelFormatMapper mapper)
        {
            ColorSpaceKey descriptor = mapper.NormalizeDescriptor(key);
            ConversionMode mode = GetConversionMode(mapper.GetPixelFormat(key));
            if (mode == ConversionMode.SwapRedAndBlue)
                return new ChannelSwapTransform((uint)descriptor.layout, (uint)descriptor.depth);
            if (mode == ConversionMode.PackUnpack)
                return new BitPacker((uint)key.depth);
            // When normalization changed the layout, pixels are replicated from the key's layout
            // into the normalized one, keeping the key's depth.
            if (key.layout != descriptor.layout)
                return new PixelReplicator((uint)key.layout, (uint)descriptor.layout, (uint)key.depth);
            return new PixelArrayCopier((uint)key.layout, (uint)key.depth);
        }

        /// <summary>
        /// Rows are padded to a 32-bit boundary. At 24 bpp and width 10 the row is 240 bits; adding
        /// 31 gives 271, masking gives 256, and shifting gives 32 bytes. The product wraps in uint
        /// arithmetic for very large inputs.
        /// </summary>
        internal static uint ComputeStride(uint bitsPerPixel, uint width)
        {
            return ((bitsPerPixel * width + 31u) & 0xFFFFFFE0) >> 3;
        }

        private static ConversionMode GetConversionMode(PixelFormat format)
        {
            return (format == PixelFormats.Bgr24 || format == PixelFormats.Bgra32 || format == PixelFormats.Pbgra32) ? ConversionMode.SwapRedAndBlue : ((format == PixelFormats.BlackWhite || format == PixelFormats.Indexed1 || format == PixelFormats.Indexed2 || format == PixelFormats.Indexed4 || format == PixelFormats.Gray2 || format == PixelFormats.Gray4) ? ConversionMode.PackUnpack : ConversionMode.Copy);
        }

        private enum ConversionMode
        {
            Copy,
            SwapRedAndBlue,
            PackUnpack
        }
    }
}
