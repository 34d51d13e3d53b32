/*
 * Encodes a bool as one byte, 0x01 for true and 0x00 for false; the instance methods forward to
 * the static Write and Read, which the factory locates by reflection.
 */
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化bool类型
    internal sealed class BooleanSerializer : PrimitiveTypeSerializer<bool>
    {
        public BooleanSerializer()
            : base(typeof(bool))
        {
        }

        public override void Serialize(Stream stream, bool value)
        {
            Write(stream, value);
        }

        public override bool Deserialize(Stream stream)
        {
            return Read(stream);
        }

        /// <summary>
        /// 序列化bool的关键方法
        /// </summary>
        /// <param name="stream">待序列化字节流对象</param>
        /// <param name="value">待序列化的bool值</param>
        public static void Write(Stream stream, bool value)
        {
            stream.WriteByte(value ? (byte)0x01 : (byte)0x00);
        }

        //反序列化bool类型的关键方法
        public static bool Read(Stream stream)
        {
            // Any byte other than 0x00 decodes as true, not only 0x01.
            return stream.ReadByte() == 0x00 ? false : true;
        }
    }
}
