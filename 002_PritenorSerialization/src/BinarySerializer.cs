/*
 * Static entry points that turn an object into a byte array and back. Each call asks
 * TypeSerializerFactory for the serializer of the relevant type, then runs it over a MemoryStream.
 * Serialize writes into a growable stream and returns its contents. The two Deserialize overloads
 * wrap the given array in a stream and let the serializer read from position zero. A missing
 * serializer raises SerializationException.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 表示二进制序列化器。
    /// </summary>
    public class BinarySerializer
    {
        static BinarySerializer()
        {
            // The static constructor sets the flag to false before any member of the class is
            // used.
            IsLittleEndian = false;
        }

        /// <summary>
        /// 获取或设置是否使用小尾数法序列化。
        /// </summary>
        public static bool IsLittleEndian { get; set; }

        #region 序列化

        /// <summary>
        /// 序列化数据包。
        /// </summary>
        /// <param name="message">要序列化的数据包。</param>
        /// <returns>序列化后的二进制数据。</returns>
        public static byte[] Serialize(object message)
        {
            if (message == null)
                throw new ArgumentNullException("message", "需要序列化的对象不能为空。");

            //获取类型序列化器。
            var typeSerializer = TypeSerializerFactory.GetTypeSerializer(message.GetType());
            // The lookup uses the runtime type, so an instance of a derived class is written by
            // the serializer for that derived class, not for the declared type.
            if (typeSerializer == null)
                throw new SerializationException(string.Format("序列化异常：未找到类型 {0} 的序列化组件。", message.GetType()));

            //序列化并转换为二进制数据。
            using (var stream = new MemoryStream())
            {
                typeSerializer.Serialize(stream, message);
                // ToArray returns only the bytes written, not the stream's larger internal buffer.
                return stream.ToArray();
            }
        }

        #endregion

        #region 反序列化

        /// <summary>
        /// 反序列化为数据包。
        /// </summary>
        /// <typeparam name="T">要序列化的类型。</typeparam>
        /// <param name="data">要反序列化的二进制消息数据。</param>
        /// <returns>反序列化后的数据包。</returns>
        public static T Deserialize<T>(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // An empty array returns default(T) without looking up a serializer: null for
            // reference types, a zeroed value for value types.
            if (data.Length == 0)
                return default(T);

            //获取类型序列化器。
            var typeSerializer = TypeSerializerFactory.GetTypeSerializer<T>();
            if (typeSerializer == null)
                throw new SerializationException(string.Format("反序列化异常：未找到类型 {0} 的序列化组件。", typeof(T)));

            //反序列化为数据包。
            using (var stream = new MemoryStream(data))
            {
                // The stream wraps the caller's array directly and starts reading at offset 0.
                return typeSerializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// 反序列化为数据包。
        /// </summary>
        /// <param name="data">要反序列化的二进制消息数据。</param>
        /// <param name="messageType">反序列化要转换的数据类型。</param>
        /// <returns>反序列化后的数据包。</returns>
        public static object Deserialize(byte[] data, Type messageType)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (messageType == null)
                throw new ArgumentNullException("messageType");

            if (data.Length == 0 && messageType != null && messageType.GetType() == null)
                return null;

            //获取类型序列化器。
            var typeSerializer = TypeSerializerFactory.GetTypeSerializer(messageType);
            if (typeSerializer == null)
                throw new SerializationException(string.Format("反序列化异常：未找到类型 {0} 的序列化组件。", messageType));

            //反序列化为数据包。
            using (var stream = new MemoryStream(data))
            {
                return typeSerializer.Deserialize(stream);
            }
        }

        #endregion
    }
}
