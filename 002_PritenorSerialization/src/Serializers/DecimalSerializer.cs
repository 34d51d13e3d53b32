/*
 * Writes a decimal as the 16 bytes of its four decimal.GetBits integers, each split low byte
 * first, and rebuilds the value from the same four integers.
 */
using System;
using System.Linq;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化decimal类型
    internal sealed class DecimalSerializer : PrimitiveTypeSerializer<decimal>
    {
        public DecimalSerializer()
            : base(typeof(decimal))
        {
        }

        public override void Serialize(Stream stream, decimal value)
        {
            Write(stream, value);
        }

        public override decimal Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, decimal value)
        {
            // GetBits returns the low, middle and high 32 bits of the 96-bit integer, then a flags
            // word holding scale and sign. For 1.5 that is {15, 0, 0, 0x00010000}, so the bytes
            // start 0F 00 00 00 and end 00 00 01 00.
            int[] parts = decimal.GetBits(value);
            byte[] bytes = new byte[16];

            bytes[0] = (byte)parts[0];
            bytes[1] = (byte)(parts[0] >> 8);
            bytes[2] = (byte)(parts[0] >> 16);
            bytes[3] = (byte)(parts[0] >> 24);

            bytes[4] = (byte)parts[1];
            bytes[5] = (byte)(parts[1] >> 8);
            bytes[6] = (byte)(parts[1] >> 16);
            bytes[7] = (byte)(parts[1] >> 24);

            bytes[8] = (byte)parts[2];
            bytes[9] = (byte)(parts[2] >> 8);
            bytes[10] = (byte)(parts[2] >> 16);
            bytes[11] = (byte)(parts[2] >> 24);

            bytes[12] = (byte)parts[3];
            bytes[13] = (byte)(parts[3] >> 8);
            bytes[14] = (byte)(parts[3] >> 16);
            bytes[15] = (byte)(parts[3] >> 24);
            // When IsLittleEndian is false the whole 16-byte block is reversed, flags word first;
            // Read reverses it back before splitting it into integers.
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(bytes);
            stream.Write(bytes, 0, 16);
        }

        public static decimal Read(Stream stream)
        {
            byte[] bytes = new byte[16];
            ReadFully(stream, bytes, 16);
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(bytes);
            int[] parts = new int[4];
            parts[0] = BitConverter.ToInt32(bytes, 0);
            parts[1] = BitConverter.ToInt32(bytes, 4);
            parts[2] = BitConverter.ToInt32(bytes, 8);
            parts[3] = BitConverter.ToInt32(bytes, 12);
            return new decimal(parts);
        }
    }
}
