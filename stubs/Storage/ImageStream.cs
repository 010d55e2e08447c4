// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the stream the format filters read and write, and the licence kinds.
using System.IO;
using App;

namespace Storage
{
    /// <summary>
    /// The products a licence can be asked for.
    /// </summary>
    public enum LicenseType
    {
        Xps,
        HDPhoto
    }

    /// <summary>
    /// Wraps a System.IO.Stream for the format filters. Multi-byte values are written
    /// little-endian.
    /// </summary>
    public class ImageStream
    {
        private readonly Stream stream;

        private ImageStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Wraps the stream without copying it; closing stays with the caller.
        /// </summary>
        public static ImageStream FromStream(Stream stream)
        {
            return new ImageStream(stream);
        }

        public Stream GetStream()
        {
            return stream;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        /// <summary>
        /// Past the end of the stream there is no byte to give, and 0 is returned, so probing a
        /// short stream fails the probe's test rather than throwing.
        /// </summary>
        public byte ReadByte()
        {
            int value = stream.ReadByte();
            return value < 0 ? (byte)0 : (byte)value;
        }

        public void WriteByte(byte value)
        {
            stream.WriteByte(value);
        }

        public void WriteInt16(short value)
        {
            stream.WriteByte((byte)value);
            stream.WriteByte((byte)(value >> 8));
        }

        public void WriteInt32(int value)
        {
            for (int shift = 0; shift < 32; shift += 8)
            {
                stream.WriteByte((byte)(value >> shift));
            }
        }

        public void Seek(long offset, SeekMode mode)
        {
            // SeekMode.Begin is SeekOrigin.Begin.
            stream.Seek(offset, (SeekOrigin)mode);
        }
    }
}
