/*
 * An attribute that names a custom serializer type for a packet type. Its constructor checks that
 * the type is non-null, implements ITypeSerializer and has a public parameterless constructor. It
 * throws otherwise, which happens when the attribute is constructed through reflection. TypeCode
 * starts empty and can be set as a named argument.
 */
using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 为扩展的数据报文指定序列化组件。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public class PacketTypeSerializerAttribute : Attribute
    {
        public Type Type { get; private set; }
        public string TypeCode { get; set; }

        /// <summary>
        /// 构造新的序列化器特性。
        /// </summary>
        /// <param name="serializerType">自定义的序列化器类型。</param>
        public PacketTypeSerializerAttribute(Type serializerType)
        {
            if (serializerType == null)
                throw new ArgumentNullException("serializerType", "指定的序列化器类型不能为空。");

            if (!typeof(ITypeSerializer).IsAssignableFrom(serializerType))
                throw new ArgumentException("指定的序列化器类型没有实现 ITypeSerializer 接口。", "serializerType");

            // GetConstructor with EmptyTypes finds only a public parameterless constructor.
            var con = serializerType.GetConstructor(Type.EmptyTypes);
            if (con == null)
                throw new ArgumentException("应用于类型的序列化器必须包含默认构造函数（即无参数构造函数）。", "serializerType");

            TypeCode = string.Empty;
            Type = serializerType;
        }
    }
}
