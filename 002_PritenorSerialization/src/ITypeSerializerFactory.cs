/*
 * Declares how to find a serializer by Type, by integer code or by generic type argument, and how
 * to register more.
 */
using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 定义封包序列化器工厂。
    /// </summary>
    public interface ITypeSerializerFactory
    {
        ITypeSerializer GetTypeSerializer(Type type);

        ITypeSerializer GetTypeSerializer(int typeCode);

        ITypeSerializer<T> GetTypeSerializer<T>();

        void RegisterTypeSerializer(ITypeSerializer serializer);
    }
}
