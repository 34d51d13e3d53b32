using System;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 数据报文成员定义，按序号顺序序列化。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PacketMemberAttribute : Attribute
    {
        /// <summary>
        /// 成员序号。
        /// </summary>
        public int Order { get; private set; }

        /// <summary>
        /// 数组成员是否为固定长度。
        /// </summary>
        public bool IsFixedLength { get; set; }

        /// <summary>
        /// 数组成员的最大长度。
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// 数组成员是否以变长方式（带长度前缀）序列化。
        /// </summary>
        public bool IsVariableLength { get { return !IsFixedLength; } }

        /// <summary>
        /// 构造一个新的数据报文成员定义。
        /// </summary>
        /// <param name="order">成员序号。</param>
        public PacketMemberAttribute(int order)
        {
            this.Order = order;
        }
    }
}
