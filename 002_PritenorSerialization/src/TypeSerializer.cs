/*
 * An abstract base for serializers of one type T. Subclasses implement the typed Serialize and
 * Deserialize methods. The explicit non-generic ISerializer members cast to and from object and
 * forward to them, so callers holding only an ITypeSerializer reach the typed code.
 */
using System;
using System.IO;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 定义基本类型序列化器的基本方法。
    /// </summary>
    public abstract class TypeSerializer<T> : ITypeSerializer<T>
    {
        /// <summary>
        /// 获取支持的类型。
        /// </summary>
        public Type SupportedType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// 获取是否支持静态方法。
        /// </summary>
        public virtual bool IsStaticMethodSupported
        {
            // Defaults to false, and subclasses may override it.
            get { return false; }
        }

        /// <summary>
        /// 序列化基本类型到流。
        /// </summary>
        /// <param name="stream">要写入的数据流。</param>
        /// <param name="value">要序列化的值。</param>
        public abstract void Serialize(Stream stream, T value);

        void ISerializer.Serialize(Stream stream, object value)
        {
            // The cast throws InvalidCastException when value is not a T. It throws
            // NullReferenceException for null when T is a non-nullable value type.
            this.Serialize(stream, (T)value);
        }

        /// <summary>
        /// 反序列化基本类型。
        /// </summary>
        /// <param name="stream">包含要反序列化的数据流。</param>
        /// <returns>反序列化的对象。</returns>
        public abstract T Deserialize(Stream stream);

        object ISerializer.Deserialize(Stream stream)
        {
            // A value-type result is boxed here.
            return this.Deserialize(stream);
        }
    }
}
