/*
 * Builds serializers for packet types by reflection. The static class passes Read and Write to the
 * factory's serializer for T. It also exposes the factory's read and write methods and creates
 * instances without running a constructor. DynamicTypeSerializer<T> collects T's PacketMember
 * fields and properties in its constructor. It sorts them by Order and keeps three parallel
 * arrays: members, their types and one serializer for each. Serialize and Deserialize walk these
 * arrays in the same index order, so the bytes follow the sorted member order. Enum members travel
 * as their underlying integral type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Runtime.Serialization;
using Pritenor.Serialization.Configuration;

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
            // The instance is created without running any constructor or field initializer, so
            // every field starts as zero or null.
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }
    }
}

namespace Pritenor.Serialization
{
    /// <summary>
    /// 按 [PacketMember] 序号顺序序列化类型T的字段和属性。
    /// </summary>
    /// <typeparam name="T">带有 PacketContract 定义的类型。</typeparam>
    public class DynamicTypeSerializer<T> : TypeSerializer<T>
    {
        private readonly PacketMemberInfo[] members;
        private readonly Type[] memberTypes;
        private readonly ITypeSerializer[] serializers;

        public DynamicTypeSerializer()
        {
            // Public and non-public instance fields and properties are included. OrderBy is
            // stable, so members with equal Order keep the order in which GetMembers returned
            // them. Duplicate orders are not rejected.
            members = (from m in typeof(T).GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                       where m is FieldInfo || m is PropertyInfo
                       let att = (PacketMemberAttribute)Attribute.GetCustomAttribute(m, typeof(PacketMemberAttribute))
                       where att != null
                       orderby att.Order
                       select new PacketMemberInfo(m, att)).ToArray();
            // Index i in memberTypes and serializers always refers to members[i]. The loops below
            // depend on this alignment.
            memberTypes = members.Select(m => GetMemberType(m.Member)).ToArray();
            serializers = members.Select((m, i) => CreateSerializer(m, memberTypes[i])).ToArray();
        }

        private static ITypeSerializer CreateSerializer(PacketMemberInfo info, Type memberType)
        {
            // For example, an enum declared as byte is handed to the byte serializer. Serialize
            // and Deserialize convert the values to match.
            if (memberType.IsEnum)
                memberType = Enum.GetUnderlyingType(memberType);

            // A serializer created for this member is tried first. The factory's shared serializer
            // for the type is used only when that returns null.
            ITypeSerializer serializer = TypeSerializerFactory.CreateMemberTypeSerializer(memberType) ?? TypeSerializerFactory.GetTypeSerializer(memberType);
            if (serializer == null)
                throw new SerializationException(string.Format("类型 {0} 的成员 {1} 不支持序列化。", typeof(T), info.Member.Name));

            IConfigurable configurable = serializer as IConfigurable;
            // Length settings are attached only when the attribute asks for a fixed length or a
            // positive MaxLength. Otherwise the serializer keeps its own defaults.
            if (configurable != null && (info.Attribute.IsFixedLength || info.Attribute.MaxLength > 0))
                configurable.Configuration = new ArrayMemberConfiguration { Configuration = info.Attribute };
            return serializer;
        }

        private static Type GetMemberType(MemberInfo member)
        {
            FieldInfo field = member as FieldInfo;
            return field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
        }

        public override void Serialize(Stream stream, T value)
        {
            // 空对象按未初始化的实例写入，与数组补位的做法一致。
            object target = value == null ? DynamicTypeSerializer.CreateInstance<T>() : value;
            for (int i = 0; i < members.Length; i++)
            {
                FieldInfo field = members[i].Member as FieldInfo;
                // Properties are read through their getter with no index arguments, so indexed
                // properties are not supported here.
                object memberValue = field != null ? field.GetValue(target) : ((PropertyInfo)members[i].Member).GetValue(target, null);
                // The boxed enum is converted to its underlying integral type so that it matches
                // the serializer chosen in CreateSerializer.
                if (memberTypes[i].IsEnum)
                    memberValue = Convert.ChangeType(memberValue, Enum.GetUnderlyingType(memberTypes[i]));
                // Each member is written in sorted order. Deserialize must read them back in
                // exactly this sequence.
                serializers[i].Serialize(stream, memberValue);
            }
        }

        public override T Deserialize(Stream stream)
        {
            // 值类型先装箱，成员才能写回同一个实例。
            object target = DynamicTypeSerializer.CreateInstance<T>();
            for (int i = 0; i < members.Length; i++)
            {
                object memberValue = serializers[i].Deserialize(stream);
                // Enum.ToObject turns the integral value read from the stream back into the
                // member's enum type.
                if (memberTypes[i].IsEnum)
                    memberValue = Enum.ToObject(memberTypes[i], memberValue);
                FieldInfo field = members[i].Member as FieldInfo;
                if (field != null)
                    field.SetValue(target, memberValue);
                else
                    ((PropertyInfo)members[i].Member).SetValue(target, memberValue, null);
            }
            // For value types this cast unboxes a copy of the populated boxed instance.
            return (T)target;
        }
    }
}
