using System.IO;
using System.Runtime.Serialization;
using Message.Message;
using Pritenor.Serialization;

namespace Pritenor.Net.Protobuf
{
    /// <summary>
    /// Packet codec for both pipelines. A frame is a varint length, then the [PacketContract] code
    /// (main * 256 + sub) as two bytes, then the body from BinarySerializer; the length counts the
    /// code and the body.
    /// </summary>
    public class DelimitedPacketCodecHandler : IIncomingMessageHandler, IOutgoingMessageHandler
    {
        public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
        {
            if (message is ByteBuffer)
                Decode(context, (ByteBuffer)message);
            else if (message is CustomMessage)
                context.CallNextHandler(context, Encode((CustomMessage)message));
            else
                context.CallNextHandler(context, message);
        }

        private static byte[] Encode(CustomMessage message)
        {
            byte[] body = BinarySerializer.Serialize(message);
            var frame = new ByteBuffer(body.Length + 7);
            frame.AddVariableUInt32((uint)body.Length + 2);
            frame.Add(ushort.Parse(TypeSerializerFactory.GetTypeCode(message.GetType())), BinarySerializer.IsLittleEndian);
            frame.Add(body);
            return frame.ToByteArray();
        }

        /// <summary>
        /// Takes one whole frame off the buffer; a partial frame is left for the next read.
        /// </summary>
        private static void Decode(SocketHandlerContext context, ByteBuffer buffer)
        {
            uint length;
            try { length = buffer.ReadVariableInt32(0); }
            catch (EndOfStreamException) { return; }

            int header = buffer.GetVariableByteCount(length);
            if (buffer.Count < header + length)
                return;

            ushort code = buffer.ReadUInt16(header, BinarySerializer.IsLittleEndian);
            byte[] body = buffer.ReadBytes(header + 2, (int)length - 2);
            buffer.Remove(header + (int)length);

            var type = TypeSerializerFactory.GetTypeByCode(code);
            if (type == null)
                throw new SerializationException(string.Format("收到未知消息编码 {0} 的数据包，已丢弃。", code));

            var message = (CustomMessage)BinarySerializer.Deserialize(body, type);
            message.wMainCmdID = (byte)(code >> 8);
            message.wSubCmdID = (byte)code;
            context.CallNextHandler(context, message);
        }
    }
}
