/*
 * Holds the raw bytes of one communication packet with a flag saying whether it was judged valid,
 * and renders them as a hex dump for logging.
 */
using System;

namespace Pritenor.Net
{
    /// <summary>
    /// 原始数据包
    /// </summary>
    public class OriginalPacket
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OriginalPacket(byte[] data, bool valid)
        {
            // The caller's array is stored as is, so later changes to it show through Buffer.
            this.Buffer = data;
            this.IsValid = valid;
        }

        public OriginalPacket(byte[] buffer, int offset, int count, bool valid)
        {
            // Copies count bytes starting at offset; for example, offset 4 and count 3 take source
            // bytes 4 to 6 into a new 3-byte array.
            this.Buffer = new byte[count];
            Array.Copy(buffer, offset, this.Buffer, 0, count);

            this.IsValid = valid;
        }

        /// <summary>
        /// 原始数据缓冲区
        /// </summary>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// 原始数据长度
        /// </summary>
        public Int32 Length { get { return Buffer == null ? 0 : Buffer.Length; } }

        /// <summary>
        /// 通信包是否有效
        /// </summary>
        public bool IsValid { get; private set; }

        public override String ToString()
        {
            // Both branches dump every byte as hex pairs separated by spaces, so bytes 0x01 0xAB
            // give "01 AB"; only the label depends on IsValid.
            if (IsValid)
                return "【通信包-未知消息】包长：" + Length + "。原始数据：" + BitConverter.ToString(Buffer, 0).Replace('-', ' ');
            else
                return "【通信包-无效消息】包长：" + Length + "。原始数据：" + BitConverter.ToString(Buffer, 0).Replace('-', ' ');
        }
    }
}
