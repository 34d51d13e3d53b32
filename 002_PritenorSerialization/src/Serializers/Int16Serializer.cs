/*
 * Serializes a 16-bit integer through PrimitiveTypeSerializer.WriteValue and ReadValue. The
 * instance methods forward to the static Write and Read, which the factory finds by reflection by
 * their Stream signatures, so both routes produce the same bytes.
 */
using System;
using System.Text;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化short(Int16)类型
    internal sealed class Int16Serializer : PrimitiveTypeSerializer<Int16>
    {
        public Int16Serializer()
            : base(typeof(Int16))
        {
        }

        public override void Serialize(Stream stream, Int16 value)
        {
            Write(stream, value);
        }

        public override Int16 Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, Int16 value)
        {
            WriteValue(stream, value);
        }

        public static Int16 Read(Stream stream)
        {
            Int16 value;
            ReadValue(stream, out value);
            return value;
        }
    }
}
