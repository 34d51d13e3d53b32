/*
 * Serialize and Deserialize forward to the static Write and Read, which leave the length prefix
 * and the byte copying to ByteArraySerializer; IsStaticMethodSupported returns true for this
 * static pair.
 */
using System.IO;
using System.Text;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化string类型：变长字节数 + UTF-8字节，null按空串写入
    internal sealed class StringSerializer : TypeSerializer<string>
    {
        public override bool IsStaticMethodSupported { get { return true; } }

        public override void Serialize(Stream stream, string value)
        {
            Write(stream, value);
        }

        public override string Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static void Write(Stream stream, string value)
        {
            ByteArraySerializer.Write(stream, Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        public static string Read(Stream stream)
        {
            byte[] bytes = ByteArraySerializer.Read(stream);
            // A null from ByteArraySerializer.Read also becomes empty, so null and "" cannot be
            // told apart after a round trip.
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
        }
    }
}
