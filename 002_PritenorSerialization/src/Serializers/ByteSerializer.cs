/*
 * Writes a byte as itself with no framing and reads it back with one ReadByte call; the instance
 * and static methods produce the same single byte.
 */
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化byte类型
    internal sealed class ByteSerializer : PrimitiveTypeSerializer<byte>
    {
        public ByteSerializer()
            : base(typeof(byte))
        {
        }

        public override void Serialize(Stream stream, byte value)
        {
            Write(stream, value);
        }

        public override byte Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, byte value)
        {
            stream.WriteByte(value);
        }

        public static byte Read(Stream stream)
        {
            // The cast keeps the low eight bits of the int that ReadByte returns.
            return (byte)stream.ReadByte();
        }
    }
}
