/*
 * Writes and reads byte arrays in bulk, with the same length rules as the generic array
 * serializer. A variable-length count is written unless fixed-length configuration supplies the
 * size. Data is truncated to MaxLength, and in fixed mode it is padded with zero bytes up to
 * MaxLength. The static Write and Read ignore configuration and use the counted form. Read
 * allocates large arrays only as data actually arrives.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Pritenor.Serialization.Configuration;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化字节数组
    internal sealed class ByteArraySerializer : TypeSerializer<byte[]>, IConfigurable
    {
        /// <summary>
        /// Declared lengths up to this size are read into one exact buffer; larger ones are read in
        /// pieces of this size.
        /// </summary>
        private const int ReadChunkSize = 81920;

        #region IConfigurable Members

        public ArrayMemberConfiguration Configuration { get; set; }

        PacketMemberConfiguration IConfigurable.Configuration
        {
            get { return Configuration; }
            // A configuration of any other type becomes null here, leaving the serializer
            // unconfigured.
            set { Configuration = value as ArrayMemberConfiguration; }
        }

        #endregion

        #region ITypeSerializer Members

        public override bool IsStaticMethodSupported { get { return Configuration == null; } }

        public override void Serialize(Stream stream, byte[] value)
        {
            // Fixed-length mode needs a positive MaxLength, because Deserialize reads exactly that
            // many bytes.
            if (Configuration != null && Configuration.Configuration.IsFixedLength && !(Configuration.Configuration.MaxLength > 0))
                throw new SerializationException("序列化字节数组时发生异常。正在序列化的对象的属性(或字段)要求是固定字节长度的，但却未指定其最大有效长度。");

            int length = value == null ? 0 : value.Length;
            if (value == null || length == 0)
            {
                // A null or empty array in fixed-length mode is replaced by MaxLength zero bytes,
                // which then go through the normal write below.
                if (Configuration != null && Configuration.Configuration.IsFixedLength)
                {
                    length = Configuration.Configuration.MaxLength;
                    value = new byte[length];
                }
            }

            if (Configuration != null && Configuration.Configuration.MaxLength > 0 && length > Configuration.Configuration.MaxLength)
                length = Configuration.Configuration.MaxLength;

            // The count prefix is left out only for non-empty fixed-length data, unless
            // IsVariableLength is also set, because the reader then takes MaxLength bytes.
            if (length == 0 || Configuration == null || Configuration.Configuration.IsVariableLength)
            {
                PrimitiveTypeSerializer.WriteVariableInt32(stream, (uint)length);
            }
            if (length > 0)
            {
                stream.Write(value, 0, length);
                // With MaxLength 8 and a 5-byte value, three 0x00 bytes follow the data.
                if (Configuration != null && Configuration.Configuration.IsFixedLength && Configuration.Configuration.MaxLength > length)
                {
                    int count = Configuration.Configuration.MaxLength - length;
                    for (int i = 0; i < count; i++)
                    {
                        stream.WriteByte(0);
                    }
                }
            }
        }

        public override byte[] Deserialize(Stream stream)
        {
            if (Configuration == null || Configuration.Configuration.IsVariableLength)
                return Read(stream);
            else
            {

                // Fixed mode returns all MaxLength bytes, including any zero padding.
                byte[] buffer = new byte[Configuration.Configuration.MaxLength];
                PrimitiveTypeSerializer.ReadFully(stream, buffer, buffer.Length);
                return buffer;
            }
        }

        #endregion

        /// <summary>
        /// 将字节数组写到流中
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static void Write(Stream stream, byte[] value)
        {
            if (value == null || value.Length == 0)
            {
                // An empty array is written like null, and Read returns null for a zero count.
                stream.WriteByte(0);
            }
            else
            {
                PrimitiveTypeSerializer.WriteVariableInt32(stream, (uint)value.Length);
                stream.Write(value, 0, value.Length);
            }
        }

        //从流中读取字节数组
        public static byte[] Read(Stream stream)
        {
            uint length = PrimitiveTypeSerializer.ReadVariableInt32(stream);
            if (length == 0)
                return null;
            else
            {
                // On seekable streams, a declared length larger than the bytes left is rejected
                // before anything is allocated.
                if (stream.CanSeek && length > stream.Length - stream.Position)
                    throw new SerializationException("反序列化字节数组时发生异常。字节数组长度超出了流中剩余的数据长度。");

                if (length <= ReadChunkSize)
                {
                    byte[] buffer = new byte[length];
                    PrimitiveTypeSerializer.ReadFully(stream, buffer, (int)length);
                    return buffer;
                }

                //按块读取，数组只随实际读到的数据增长
                using (MemoryStream ms = new MemoryStream())
                {
                    // The MemoryStream grows only with bytes actually read; a 200000-byte array
                    // arrives in reads of at most 81920, 81920 and 36160 bytes.
                    byte[] chunk = new byte[ReadChunkSize];
                    uint remaining = length;
                    while (remaining > 0)
                    {
                        int read = stream.Read(chunk, 0, (int)Math.Min((uint)ReadChunkSize, remaining));
                        // A zero-byte read before the declared length is reached means the stream
                        // ended early.
                        if (read <= 0)
                            throw new SerializationException("反序列化字节数组时发生异常。流中的数据不足。");
                        ms.Write(chunk, 0, read);
                        remaining -= (uint)read;
                    }
                    return ms.ToArray();
                }
            }
        }
    }
}
