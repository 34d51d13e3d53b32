/*
 * Writes integers and DateTime values to a Stream and reads them back, either as 7-bit
 * variable-length unsigned integers or as fixed-width bytes. The fixed-width bytes are reversed
 * whenever the machine's byte order differs from BinarySerializer.IsLittleEndian. Reads go through
 * ReadFully, so data that arrives in several chunks still fills the buffer. The generic subclass
 * ties these helpers to one struct type and routes the object-based ISerializer calls to the typed
 * abstract Serialize and Deserialize.
 */
using System.IO;
using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 基本类型序列化器的公共方法：变长整数与按 BinarySerializer.IsLittleEndian 排列的定长整数。
    /// </summary>
    public abstract class PrimitiveTypeSerializer
    {
        /// <summary>
        /// 变长整数：每字节7位，低位组在前，最高位为1表示后面还有字节。
        /// </summary>
        public static void WriteVariableInt32(Stream stream, uint value)
        {
            // Example: 300 is written as 0xAC then 0x02, and any value below 128 takes a single
            // byte.
            while (value >= 0x80)
            {
                // The byte cast keeps the low 8 bits, which are the current 7-bit group plus the
                // continuation flag set by the OR.
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        public static uint ReadVariableInt32(Stream stream)
        {
            uint value = 0;
            // At most five bytes are read, at shifts 0 to 28; if the fifth byte still has its
            // continuation bit set, the loop ends and throws.
            for (int shift = 0; shift < 35; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                value |= (uint)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return value;
            }
            throw new InvalidDataException("变长整数超过5个字节。");
        }

        public static void WriteValue(Stream stream, Int16 value) { WriteBytes(stream, BitConverter.GetBytes(value)); }

        public static void WriteValue(Stream stream, Int32 value) { WriteBytes(stream, BitConverter.GetBytes(value)); }

        public static void WriteValue(Stream stream, Int64 value) { WriteBytes(stream, BitConverter.GetBytes(value)); }

        /// <summary>
        /// ToBinary packs ticks and Kind into one Int64, so FromBinary in ReadValue restores the
        /// Kind as well.
        /// </summary>
        public static void WriteValue(Stream stream, DateTime value) { WriteValue(stream, value.ToBinary()); }

        public static void ReadValue(Stream stream, out Int16 value) { value = BitConverter.ToInt16(ReadBytes(stream, 2), 0); }

        public static void ReadValue(Stream stream, out Int32 value) { value = BitConverter.ToInt32(ReadBytes(stream, 4), 0); }

        public static void ReadValue(Stream stream, out Int64 value) { value = BitConverter.ToInt64(ReadBytes(stream, 8), 0); }

        public static void ReadValue(Stream stream, out DateTime value)
        {
            Int64 binary;
            ReadValue(stream, out binary);
            value = DateTime.FromBinary(binary);
        }

        private static void WriteBytes(Stream stream, byte[] bytes)
        {
            // BitConverter yields bytes in machine order; for example, Int32 1 on a little-endian
            // machine with a big-endian setting is written as 00 00 00 01.
            if (BitConverter.IsLittleEndian != BinarySerializer.IsLittleEndian)
                Array.Reverse(bytes);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            ReadFully(stream, bytes, count);
            if (BitConverter.IsLittleEndian != BinarySerializer.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        //读满count个字节：流可能分几次送达，提前结束时抛出EndOfStreamException
        internal static void ReadFully(Stream stream, byte[] buffer, int count)
        {
            // Stream.Read may return fewer bytes than asked for, so the offset advances until
            // count is reached; a return of 0 means the stream ended.
            for (int offset = 0, read; offset < count; offset += read)
                if ((read = stream.Read(buffer, offset, count - offset)) <= 0)
                    throw new EndOfStreamException();
        }
    }

    public abstract class PrimitiveTypeSerializer<T> : PrimitiveTypeSerializer, ITypeSerializer<T>
        where T : struct
    {
        public abstract void Serialize(Stream stream, T value);

        public abstract T Deserialize(Stream stream);

        protected PrimitiveTypeSerializer() { }
        /// <summary>
        /// The Type argument is accepted but not stored: the supported type is T.
        /// </summary>
        protected PrimitiveTypeSerializer(Type supportedType) { }

        public Type SupportedType
        {
            get { return typeof(T); }
        }

        public virtual bool IsStaticMethodSupported
        {
            get { return true; }
        }

        void ISerializer.Serialize(Stream stream, object value)
        {
            // Unboxing throws if value is not a boxed T, including when value is null.
            this.Serialize(stream, (T)value);
        }

        object ISerializer.Deserialize(Stream stream)
        {
            return this.Deserialize(stream);
        }
    }
}
