/*
 * Serializes arrays element by element, using the serializer the factory returns for T for each
 * element. Without a configuration it writes a count and then the elements. An
 * ArrayMemberConfiguration can cut the array to MaxLength. In fixed-length mode it also drops the
 * count and pads to exactly MaxLength elements. Deserialize mirrors these rules, and the static
 * Write and Read ignore configuration and use the counted form.
 */
using System.IO;
using System.Collections.Generic;
using Pritenor.Serialization.Configuration;
using System.Runtime.Serialization;

namespace Pritenor.Serialization.Serializers
{
    //对数组类型进行序列化/反序列化，此处主要是针对非byte[]
    internal sealed class ArraySerializer<T> : TypeSerializer<T[]>, IConfigurable
    {
        #region IConfigurable Members

        public ArrayMemberConfiguration Configuration { get; set; }

        PacketMemberConfiguration IConfigurable.Configuration
        {
            get { return Configuration; }
            // The as-cast turns any configuration that is not an ArrayMemberConfiguration into
            // null, which leaves the serializer unconfigured.
            set { Configuration = value as ArrayMemberConfiguration; }
        }

        #endregion

        #region ITypeSerializer<T[]> Members
        /// <summary>
        /// Shared by every instance of the same closed ArraySerializer&lt;T&gt; and resolved once
        /// in the static constructor; the static Write and Read use it too.
        /// </summary>
        private static ITypeSerializer<T> elementSerializer;

        static ArraySerializer()
        {
            elementSerializer = TypeSerializerFactory.GetTypeSerializer<T>();
        }

        /// <summary>
        /// True only when no configuration is set, matching the static Write/Read, which ignore
        /// MaxLength and padding.
        /// </summary>
        public override bool IsStaticMethodSupported { get { return Configuration == null; } }

        public override void Serialize(Stream stream, T[] value)
        {
            // Fixed-length mode needs a positive MaxLength, since it sets both how many elements
            // are written and how many the reader consumes.
            if (Configuration != null && Configuration.Configuration.IsFixedLength && !(Configuration.Configuration.MaxLength > 0))
                throw new SerializationException("序列化对象数组时发生异常。正在序列化的对象的属性(或字段)要求是固定字节长度的，但却未指定其最大有效长度。");

            int length = value == null ? 0 : value.Length;
            //这里做个大的变动，为了支持数组初始化 并且固定长度的 只能这样做，不然无法知道是谁只能用null的方式
            //即以固定长度序列化的数组当作参数传入时使用null，实例化的空数组也同样按空元素补足
            if (value == null || length == 0)
            {
                // A null or empty array in fixed-length mode becomes MaxLength filler elements
                // with no count; with MaxLength 3, three fillers are written and the method
                // returns.
                if (Configuration != null && Configuration.Configuration.IsFixedLength)
                {
                    length = Configuration.Configuration.MaxLength;
                    value = new T[length];
                    T emptyInstance = default(T);
                    // For reference types the filler is built without running any constructor, so
                    // its fields hold defaults; one instance is serialized for every slot.
                    if (typeof(T).IsClass)
                        emptyInstance = (T)FormatterServices.GetUninitializedObject(typeof(T));
                    for (int i = 0; i < length; i++)
                    {
                        elementSerializer.Serialize(stream, emptyInstance);
                    }
                    return;
                }
            }

            // Longer arrays are truncated: with MaxLength 3, a five-element array writes only its
            // first three elements.
            if (Configuration != null && Configuration.Configuration.MaxLength > 0 && length > Configuration.Configuration.MaxLength)
                length = Configuration.Configuration.MaxLength;

            // The count is written only when the reader cannot infer it: an empty array, no
            // configuration, or variable-length mode.
            if (length == 0 || Configuration == null || Configuration.Configuration.IsVariableLength)
            {
                PrimitiveTypeSerializer.WriteVariableInt32(stream, (uint)length);
            }
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    elementSerializer.Serialize(stream, value[i]);
                }
                // With MaxLength 4 and two elements, two fillers follow, so fixed-length output
                // always holds four elements.
                if (Configuration != null && Configuration.Configuration.IsFixedLength && Configuration.Configuration.MaxLength > length)
                {
                    int count = Configuration.Configuration.MaxLength - length;
                    T emptyInstance = default(T);
                    if (typeof(T).IsClass)
                        emptyInstance = (T)FormatterServices.GetUninitializedObject(typeof(T));
                    for (int i = 0; i < count; i++)
                    {
                        elementSerializer.Serialize(stream, emptyInstance);
                    }
                }
            }
        }

        public override T[] Deserialize(Stream stream)
        {
            // Fixed-length mode reads exactly MaxLength elements, so padding comes back as filler
            // elements rather than being stripped.
            if (Configuration == null || Configuration.Configuration.IsVariableLength)
                return Read(stream);
            else
            {
                T[] array = new T[Configuration.Configuration.MaxLength];
                for (int i = 0; i < Configuration.Configuration.MaxLength; i++)
                {
                    array[i] = elementSerializer.Deserialize(stream);
                }
                return array;
            }
        }

        #endregion

        /// <summary>
        /// 将给定类型的数组写到流中
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        public static void Write(Stream stream, T[] value)
        {
            // An empty array is written like null, as one zero byte in place of the count.
            if (value == null || value.Length == 0)
            {
                stream.WriteByte(0);
            }
            else
            {
                PrimitiveTypeSerializer.WriteVariableInt32(stream, (uint)value.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    elementSerializer.Serialize(stream, value[i]);
                }
            }
        }

        //从流中读取数据组成类型为T[]的数组返回
        public static T[] Read(Stream stream)
        {
            uint length = PrimitiveTypeSerializer.ReadVariableInt32(stream);
            // A count of 0 yields null, not an empty array.
            if (length == 0)
                return null;
            else
            {
                List<T> list = new List<T>();

                for (uint i = 0; i < length; i++)
                {
                    list.Add(elementSerializer.Deserialize(stream));
                }
                return list.ToArray();
            }
        }
    }
}
