/*
 * An attribute that marks a class, struct, enum or interface as a packet contract and carries a
 * type code string. The parameterless constructor sets an empty code. The int constructor stores
 * the decimal text of the number. The string constructor stores the value as given.
 */
using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 数据报文定义。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class PacketContractAttribute : Attribute
    {
        /// <summary>
        /// 自定义的类型标识。
        /// </summary>
        public string TypeCode { get; internal set; }

        /// <summary>
        /// 构造一个新的数据报文定义。
        /// </summary>
        public PacketContractAttribute()
        {
            this.TypeCode = string.Empty;
        }

        /// <summary>
        /// 构造一个新的数据报文定义。
        /// </summary>
        /// <param name="typeCode">自定义的类型标识。</param>
        public PacketContractAttribute(int typeCode)
        {
            // A negative code assigns nothing, so TypeCode stays null rather than empty.
            if (typeCode >= 0)
                this.TypeCode = typeCode.ToString();
        }

        /// <summary>
        /// 构造一个新的数据报文定义。
        /// </summary>
        /// <param name="typeCode">自定义的类型标识。</param>
        public PacketContractAttribute(string typeCode)
        {
            this.TypeCode = typeCode;
        }
    }
}
