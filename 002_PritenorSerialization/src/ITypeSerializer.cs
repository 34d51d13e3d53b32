using System;
using System.IO;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 定义指定类型的序列化器。
    /// </summary>
    public interface ITypeSerializer : ISerializer
    {
        /// <summary>
        /// 获取支持的类型。
        /// </summary>
        Type SupportedType { get; }

        /// <summary>
        /// 获取是否支持静态方法。
        /// </summary>
        bool IsStaticMethodSupported { get; }
    }

    /// <summary>
    /// 定义类型T的序列化器。
    /// </summary>
    public interface ITypeSerializer<T> : ITypeSerializer
    {
        void Serialize(Stream stream, T value);

        new T Deserialize(Stream stream);
    }
}
