/*
 * Serializes a 64-bit integer by delegating to PrimitiveTypeSerializer.WriteValue and ReadValue.
 * The instance overrides call the static Write and Read that the factory looks up by reflection,
 * so either route yields the same bytes.
 */
using System;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化long(Int64)类型
    internal sealed class Int64Serializer : PrimitiveTypeSerializer<Int64>
    {
        public Int64Serializer()
            : base(typeof(Int64))
        {
        }

        public override void Serialize(Stream stream, Int64 value)
        {
            Write(stream, value);
        }

        public override Int64 Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, Int64 value)
        {
            WriteValue(stream, value);
        }

        public static Int64 Read(Stream stream)
        {
            Int64 value;
            ReadValue(stream, out value);
            return value;
        }
    }
}
