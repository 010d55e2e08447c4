// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): colour spaces, pixels, rows of pixels, colours, layouts and colour profiles.
using System;

namespace ImageGear.Core
{
    /// <summary>
    /// The low byte is the base space (1 RGB, 2 grey, 3 palette indices, 9 CMYK); 256 adds an
    /// alpha channel, 512 a premultiplied one and 1024 extra channels.
    /// </summary>
    public enum ImGearColorSpaceIDs
    {
        RGB = 1,
        I = 2,
        IP = 3
    }

    public class ImGearColorSpace
    {
        public ImGearColorSpace(ImGearColorSpaceIDs value)
        {
            Value = value;
        }

        public ImGearColorSpaceIDs Value { get; private set; }
    }

    public struct ImGearRGBQuad
    {
        public ImGearRGBQuad(byte red, byte green, byte blue)
            : this()
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public byte Reserved { get; set; }
    }

    /// <summary>
    /// A row of pixels, channel by channel: Data holds width × channels samples, as bytes up to
    /// 8 bits per channel, shorts up to 16 and ints above, zero to begin with.
    /// </summary>
    public class ImGearPixelArray
    {
        private readonly int channelCount;

        public ImGearPixelArray(int width, int channelCount, int bitsPerChannel)
        {
            this.channelCount = channelCount;
            int length = width * channelCount;
            if (bitsPerChannel <= 8)
            {
                Data = new byte[length];
            }
            else if (bitsPerChannel <= 16)
            {
                Data = new short[length];
            }
            else
            {
                Data = new int[length];
            }
        }

        public Array Data { get; private set; }

        /// <summary>
        /// A sample as an unsigned value. The row ends at Data's last sample; a sample past it is
        /// out of range.
        /// </summary>
        public int this[int pixel, int channel]
        {
            get
            {
                int index = pixel * channelCount + channel;
                if (Data is byte[])
                {
                    return ((byte[])Data)[index];
                }
                if (Data is short[])
                {
                    return (ushort)((short[])Data)[index];
                }
                return ((int[])Data)[index];
            }
            set
            {
                int index = pixel * channelCount + channel;
                if (Data is byte[])
                {
                    ((byte[])Data)[index] = (byte)value;
                }
                else if (Data is short[])
                {
                    ((short[])Data)[index] = (short)value;
                }
                else
                {
                    ((int[])Data)[index] = value;
                }
            }
        }
    }

    /// <summary>
    /// One pixel's channel values, each kept to the pixel's depth.
    /// </summary>
    public class ImGearPixel
    {
        private readonly uint[] channels;
        private readonly uint mask;

        public ImGearPixel(int channelCount, int depth)
        {
            channels = new uint[channelCount];
            mask = depth >= 32 ? uint.MaxValue : (1u << depth) - 1;
        }

        public uint this[int channel]
        {
            get { return channels[channel]; }
            set { channels[channel] = value & mask; }
        }
    }

    /// <summary>
    /// A colour space and bit depth that a format can store. The last two arguments describe a
    /// layout further than the stand-in's match on colour space and depth looks, and are not
    /// kept.
    /// </summary>
    public class ImageLayout
    {
        public ImageLayout(ImGearColorSpaceIDs colorSpace, int bitDepth, int options, object extra)
        {
            ColorSpace = colorSpace;
            BitDepth = bitDepth;
        }

        public ImGearColorSpaceIDs ColorSpace { get; private set; }

        /// <summary>
        /// Bits per pixel, over all channels.
        /// </summary>
        public int BitDepth { get; private set; }
    }

    /// <summary>
    /// An ICC colour profile, as its bytes.
    /// </summary>
    public class ImGearColorProfile
    {
        public ImGearColorProfile(byte[] profileData)
        {
            ProfileData = profileData;
        }

        public byte[] ProfileData { get; private set; }
    }
}
