/*
 * A simple holder that pairs a reflected field or property with its PacketMember attribute, for
 * use by DynamicTypeSerializer<T>.
 */
using System;
using System.Reflection;

namespace Pritenor.Serialization
{
    internal class PacketMemberInfo
    {
        public PacketMemberInfo()
        {
        }

        public PacketMemberInfo(MemberInfo member, PacketMemberAttribute attribute)
        {
            this.Member = member;
            this.Attribute = attribute;
        }

        public MemberInfo Member { get; set; }
        public PacketMemberAttribute Attribute { get; set; }
    }
}
