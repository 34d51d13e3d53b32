/*
 * Serializes DateTime through PrimitiveTypeSerializer.WriteValue and ReadValue. The instance
 * methods forward to the static Write and Read, so the direct path and the reflection path the
 * factory sets up share one format.
 */
using System;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化时间类型
    internal sealed class DateTimeSerializer : PrimitiveTypeSerializer<DateTime>
    {
        public DateTimeSerializer()
            : base(typeof(DateTime))
        {
        }

        public override void Serialize(Stream stream, DateTime value)
        {
            Write(stream, value);
        }

        public override DateTime Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, DateTime value)
        {
            PrimitiveTypeSerializer.WriteValue(stream, value);
        }

        public static DateTime Read(Stream stream)
        {
            DateTime value;
            PrimitiveTypeSerializer.ReadValue(stream, out value);
            return value;
        }
    }
}
