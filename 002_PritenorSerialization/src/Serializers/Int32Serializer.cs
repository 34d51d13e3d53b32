/*
 * Serializes a 32-bit integer by delegating to PrimitiveTypeSerializer.WriteValue and ReadValue.
 * The instance overrides call the static Write and Read that the factory looks up by reflection,
 * so both routes agree on the bytes.
 */
using System;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化int(Int32)类型
    internal sealed class Int32Serializer : PrimitiveTypeSerializer<Int32>
    {
        public Int32Serializer()
            : base(typeof(Int32))
        {
        }

        public override void Serialize(Stream stream, Int32 value)
        {
            Write(stream, value);
        }

        public override Int32 Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, Int32 value)
        {
            WriteValue(stream, value);
        }

        public static Int32 Read(Stream stream)
        {
            Int32 value;
            ReadValue(stream, out value);
            return value;
        }
    }
}
