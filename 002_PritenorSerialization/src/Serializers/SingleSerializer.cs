/*
 * Writes a float as its four IEEE 754 bytes and reads them back, reversing them when
 * BinarySerializer.IsLittleEndian is false. Serialize and Deserialize only forward to the static
 * Write and Read, which can be called without an instance.
 */
using System;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化float类型
    internal sealed class SingleSerializer : PrimitiveTypeSerializer<float>
    {
        public SingleSerializer()
            : base(typeof(float))
        {
        }

        public override void Serialize(Stream stream, float value)
        {
            Write(stream, value);
        }

        public override float Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static float Read(Stream stream)
        {
            byte[] buffer = new byte[4];
            ReadFully(stream, buffer, 4);
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(buffer);
            return BitConverter.ToSingle(buffer, 0);
        }

        public static void Write(Stream stream, float value)
        {
            // On a little-endian machine with big-endian wire order, 1.0f gives 00 00 80 3F and is
            // sent reversed as 3F 80 00 00.
            byte[] buffer = BitConverter.GetBytes(value);
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(buffer);
            stream.Write(buffer, 0, 4);
        }
    }
}
