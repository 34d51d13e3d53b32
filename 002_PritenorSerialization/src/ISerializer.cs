using System.IO;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 定义序列化器的基本方法。
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// 序列化对象到流。
        /// </summary>
        void Serialize(Stream stream, object value);

        /// <summary>
        /// 从流中反序列化对象。
        /// </summary>
        object Deserialize(Stream stream);
    }
}
