/*
 * Writes a double as the eight IEEE 754 bytes from BitConverter and reads them back the same way.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化double类型
    internal sealed class DoubleSerializer : PrimitiveTypeSerializer<double>
    {
        public DoubleSerializer()
            : base(typeof(double))
        {
        }

        public override void Serialize(Stream stream, double value)
        {
            Write(stream, value);
        }

        public override double Deserialize(Stream stream)
        {
            return Read(stream);
        }

        public static double Read(Stream stream)
        {
            byte[] buffer = new byte[8];
            ReadFully(stream, buffer, 8);
            // The reversal mirrors Write, so a value round-trips whatever IsLittleEndian is,
            // provided both sides share the setting.
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(buffer);
            return BitConverter.ToDouble(buffer, 0);
        }

        public static void Write(Stream stream, double value)
        {
            // For 1.0 on a little-endian machine, GetBytes gives 00 00 00 00 00 00 F0 3F.
            byte[] buffer = BitConverter.GetBytes(value);
            if (!BinarySerializer.IsLittleEndian)
                Array.Reverse(buffer);
            stream.Write(buffer, 0, 8);
        }
    }
}
