// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): reading numbers out of file headers.
namespace App.Binary
{
    public enum ByteOrder
    {
        BigEndian
    }

    public static class ImGearFormatUtils
    {
        /// <summary>
        /// The 32-bit value in the four bytes at offset, most significant byte first (the one order callers use).
        /// </summary>
        public static int LoadInt32(byte[] data, int offset, ByteOrder order)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }
}
