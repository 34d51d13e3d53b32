using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 提供动态的指定类型序列化和非序列化。
    /// </summary>
    public static class DynamicTypeSerializer
    {
        /// <summary>
        /// 反序列化指定的类型。
        /// </summary>
        /// <typeparam name="T">要反序列化的类型。</typeparam>
        /// <param name="stream">包含要反序列化的数据流。</param>
        /// <returns>反序列化的对象。</returns>
        public static T Read<T>(Stream stream)
        {
            // The lookup result is used without a null check, so T must have a registered
            // serializer.
            return TypeSerializerFactory.GetTypeSerializer<T>().Deserialize(stream);
        }

        /// <summary>
        /// 序列化指定的类型。
        /// </summary>
        /// <typeparam name="T">要序列化的类型。</typeparam>
        /// <param name="stream">要写入的数据流。</param>
        /// <param name="value">要序列化的值。</param>
        public static void Write<T>(Stream stream, T value)
        {
            // Same precondition as Read. The value is written at the stream's current position.
            TypeSerializerFactory.GetTypeSerializer<T>().Serialize(stream, value);
        }


        /// <summary>
        /// 获取指定类型的序列化方法。
        /// </summary>
        /// <param name="type">要获取序列化方法的类型。</param>
        /// <returns>指定类型的序列化器。</returns>
        public static MethodInfo GetStaticWriteMethod(Type type)
        {
            return TypeSerializerFactory.GetSerializerWriteMethod(type);
        }

        /// <summary>
        /// 获取指定类型的反序列化方法。
        /// </summary>
        /// <param name="type">要获取反序列化方法的类型。</param>
        /// <returns>指定类型的反序列化器。</returns>
        public static MethodInfo GetStaticReadMethod(Type type)
        {
            return TypeSerializerFactory.GetSerializerReadMethod(type);
        }

        /// <summary>
        /// 创建一个类型T的示例。
        /// 注意：该方法以反射的方式创建，因此构造函数不会被调用。
        /// </summary>
        /// <typeparam name="T">要创建的类型。</typeparam>
        /// <returns>类型T的实例。</returns>
        public static T CreateInstance<T>()
        {
            // No constructor or field initializer runs. Every field starts as zero or null, so
            // callers must set any state a constructor would normally set up.
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }
    }
}
