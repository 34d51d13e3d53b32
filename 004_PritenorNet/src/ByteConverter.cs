/*
 * Encodes and decodes signed and unsigned 16-, 32- and 64-bit integers in an explicit byte order.
 * Each ToByteArray takes BitConverter's machine-order bytes and passes them through Order. Each
 * ToXxx method copies the wanted slice through Read, reorders that copy and lets BitConverter read
 * it from index 0.
 */
using System;

namespace Pritenor.Net
{
    /// <summary>
    /// Converts integers to and from bytes in the byte order the caller names, whatever the
    /// machine's own order is.
    /// </summary>
    public static class ByteConverter
    {
        /// <summary>
        /// Example: 0x0102 with littleEndian false gives {0x01, 0x02} on any machine, and with true
        /// it gives {0x02, 0x01}.
        /// </summary>
        public static byte[] ToByteArray(short value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] ToByteArray(ushort value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] ToByteArray(int value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] ToByteArray(uint value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] ToByteArray(long value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] ToByteArray(ulong value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }

        /// <summary>
        /// startIndex plus the width (2, 4 or 8) must fit inside value, or Buffer.BlockCopy throws.
        /// The caller's array is never altered, because only the copy is reordered.
        /// </summary>
        public static short ToInt16(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToInt16(Read(value, startIndex, 2, littleEndian), 0); }
        public static ushort ToUInt16(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToUInt16(Read(value, startIndex, 2, littleEndian), 0); }
        public static int ToInt32(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToInt32(Read(value, startIndex, 4, littleEndian), 0); }
        public static uint ToUInt32(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToUInt32(Read(value, startIndex, 4, littleEndian), 0); }
        public static long ToInt64(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToInt64(Read(value, startIndex, 8, littleEndian), 0); }
        public static ulong ToUInt64(byte[] value, int startIndex, bool littleEndian) { return BitConverter.ToUInt64(Read(value, startIndex, 8, littleEndian), 0); }

        // BitConverter works in the machine's order; the bytes are reversed when the wanted order differs.
        private static byte[] Order(byte[] bytes, bool littleEndian)
        {
            // Reverses in place and returns the same array. Callers pass only fresh arrays: a
            // GetBytes result or Read's copy.
            if (littleEndian != BitConverter.IsLittleEndian)
                System.Array.Reverse(bytes);
            return bytes;
        }

        private static byte[] Read(byte[] value, int startIndex, int count, bool littleEndian)
        {
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(value, startIndex, bytes, 0, count);
            return Order(bytes, littleEndian);
        }
    }
}
