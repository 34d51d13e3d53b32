/*
 * Encodes one char with a chosen text encoding, UTF-8 unless another is passed in. Decoding feeds
 * bytes into a decoder one at a time, or two at a time for UnicodeEncoding, until it yields a
 * character. The scratch buffers are created lazily and kept on the instance, so the serializer
 * carries mutable state between calls.
 */
using System;
using System.Text;
using System.IO;

namespace Pritenor.Serialization.Serializers
{
    //序列化和反序列化char类型
    internal sealed class CharSerializer : PrimitiveTypeSerializer<char>
    {
        private byte[] m_buffer;
        private byte[] m_charBytes;
        private char[] m_singleChar;
        private Encoding m_encoding = Encoding.UTF8;
        private bool m_unicoding = false;
        /// <summary>
        /// Bytes handed to the decoder per pass: 2 for UnicodeEncoding, otherwise 1.
        /// </summary>
        private int m_byteCount = 1;

        public CharSerializer()
            : base(typeof(char))
        {
        }

        //编码指定字符
        //此处主要处理unicode编码和非unicode编码方法
        public CharSerializer(Encoding encoding)
            : this()
        {
            m_encoding = encoding;
            m_buffer = new byte[encoding.GetMaxByteCount(1)];

            //编码模式
            m_unicoding = encoding is UnicodeEncoding;

            //几个字节
            m_byteCount = m_unicoding ? 2 : 1;
        }

        /// <summary>
        /// The encoding is instance state, so no static Write/Read can stand in for these methods.
        /// </summary>
        public override bool IsStaticMethodSupported { get { return false; } }

        public override void Serialize(Stream stream, char value)
        {
            //按给定的编码写字节流，读取时由同一编码的解码器逐字节拼回字符
            byte[] bytes = m_encoding.GetBytes(new[] { value });
            stream.Write(bytes, 0, bytes.Length);
        }

        public override char Deserialize(Stream stream)
        {
            //反序列化字符
            return (char)this.InternalReadOneChar(stream);
        }

        private int InternalReadOneChar(Stream stream)
        {
            //读取字符的方法返回一个int，因为末尾出要返回-1表示流到末尾了，即从流中读不到
            //byte类型无法返回-1
            int charCount = 0;
            // The starting position lets a decoding failure rewind a seekable stream to where this
            // char began.
            long position = 0L;
            if (stream.CanSeek)
            {
                position = stream.Position;
            }
            if (this.m_charBytes == null)
            {
                this.m_charBytes = new byte[0x80];
            }
            if (this.m_singleChar == null)
            {
                this.m_singleChar = new char[1];
            }
            // A new decoder per call keeps bytes from earlier chars out of this one; within the
            // call it holds incomplete sequences between passes. In UTF-8, 'é' is 0xC3 0xA9: the
            // first pass yields 0 chars, the second yields 'é'.
            Decoder decoder = this.m_encoding.GetDecoder();
            while (charCount == 0)
            {
                int numBytes = this.m_byteCount;
                int nextByte = stream.ReadByte();
                this.m_charBytes[0] = (byte)nextByte;
                if (nextByte == -1)
                {
                    numBytes = 0;
                }
                // For UnicodeEncoding the second byte of the code unit is read in the same pass;
                // if it is missing, only the first byte goes to the decoder.
                if (numBytes == 2)
                {
                    nextByte = stream.ReadByte();
                    this.m_charBytes[1] = (byte)nextByte;
                    if (nextByte == -1)
                    {
                        numBytes = 1;
                    }
                }
                if (numBytes == 0)
                {
                    return -1;
                }
                try
                {
                    charCount = decoder.GetChars(this.m_charBytes, 0, numBytes, this.m_singleChar, 0);
                }
                catch
                {
                    if (stream.CanSeek)
                    {
                        // Seeks by the offset back to the saved start, then rethrows the original
                        // exception.
                        stream.Seek(position - stream.Position, SeekOrigin.Current);
                    }
                    throw;
                }
            }
            if (charCount == 0)
            {
                return -1;
            }
            return this.m_singleChar[0];
        }
    }
}
