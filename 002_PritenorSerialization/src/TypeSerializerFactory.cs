/*
 * Keeps a process-wide registry that maps types to serializers, to string type codes and to each
 * serializer's static Read/Write methods. The static constructor seeds it with built-in
 * serializers. It then registers every type marked with PacketContractAttribute, both in
 * already-loaded assemblies whose name contains "Message" and in every assembly loaded afterwards.
 * Lookups by type or code return the cached serializer or create one on first use. The first
 * choice is the serializer named by PacketTypeSerializerAttribute, otherwise a
 * DynamicTypeSerializer<T> for contract types; unsupported types yield null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Pritenor.Serialization.Serializers;
using System.Runtime.Serialization;

namespace Pritenor.Serialization
{
    /// <summary>
    /// 封包序列化器工厂类型。提供了对各种类型进行序列化和反序列化的能力，以及注册新的类型序列化器能力
    /// </summary>
    public class TypeSerializerFactory : ITypeSerializerFactory
    {
        /// <summary>
        /// Static maps shared by every caller; RegisterTypeSerializer writes all four together,
        /// while GetTypeCode may add to TypeAndTypeCodes alone.
        /// </summary>
        private static Dictionary<Type, string> TypeAndTypeCodes = new Dictionary<Type, string>();
        private static Dictionary<string, Type> TypeCodeAndTypes = new Dictionary<string, Type>();
        private static Dictionary<Type, TypeSerializerInfo> TypeAndSerializerInfos = new Dictionary<Type, TypeSerializerInfo>();
        private static Dictionary<string, TypeSerializerInfo> TypeCodeAndSerializerInfos = new Dictionary<string, TypeSerializerInfo>();

        /// <summary>
        /// Per-type registry entry; ReadMethod and WriteMethod are null when the serializer has no
        /// public static Read(Stream) or Write(Stream, T).
        /// </summary>
        private class TypeSerializerInfo
        {
            public Type SupportedType { get; set; }
            public string SupportedTypeCode { get; set; }
            public ITypeSerializer Serializer { get; set; }
            public MethodInfo ReadMethod { get; set; }
            public MethodInfo WriteMethod { get; set; }
        }

        static TypeSerializerFactory()
        {
            // Collects every non-generic type in this assembly deriving, directly or not, from
            // PrimitiveTypeSerializer, plus the byte[] and string serializers; each needs a
            // parameterless constructor for Activator.CreateInstance.
            var serializerTypes = (from t in typeof(ITypeSerializer).Assembly.GetTypes()
                                   where !t.IsGenericType && t.IsSubclassOf(typeof(PrimitiveTypeSerializer))
                                   select t).Concat(new[] { typeof(ByteArraySerializer), typeof(StringSerializer) }).ToArray();

            ITypeSerializer serializer = null;
            string supportedTypeCode = string.Empty;

            foreach (var serializerType in serializerTypes)
            {
                serializer = Activator.CreateInstance(serializerType) as ITypeSerializer;
                // Arrays get "array-" plus the element's full name, so byte[] becomes
                // "array-System.Byte"; other types use their full name, e.g. "System.Int32".
                if (serializer.SupportedType.IsArray)
                    supportedTypeCode = "array-" + serializer.SupportedType.GetElementType().FullName;
                else
                    supportedTypeCode = serializer.SupportedType.FullName;

                TypeSerializerInfo info = new TypeSerializerInfo
                {
                    SupportedType = serializer.SupportedType,
                    SupportedTypeCode = supportedTypeCode,
                    Serializer = serializer,
                    ReadMethod = serializerType.GetMethod("Read", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(Stream) }, null),
                    WriteMethod = serializerType.GetMethod("Write", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(Stream), serializer.SupportedType }, null)
                };

                // Keyed by supported type, so a later serializer for the same type replaces an
                // earlier one.
                TypeAndSerializerInfos[serializer.SupportedType] = info;
            }

            // The code-keyed maps are derived from the type map; ToDictionary throws if two
            // entries share a code.
            TypeCodeAndSerializerInfos = TypeAndSerializerInfos.ToDictionary(kvp => kvp.Value.SupportedTypeCode, kvp => kvp.Value);
            TypeCodeAndTypes = TypeAndSerializerInfos.ToDictionary(kvp => kvp.Value.SupportedTypeCode, kvp => kvp.Value.SupportedType);
            TypeAndTypeCodes = TypeAndSerializerInfos.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.SupportedTypeCode);


            // Later-loaded assemblies are scanned as they load; the loop covers loaded assemblies
            // whose full name contains "Message".
            AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => { CreateTypeSerializerFromAssembly(e.LoadedAssembly); };
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.FullName.Contains("Message"))
                    CreateTypeSerializerFromAssembly(asm);
            }
        }

        public static void CreateTypeSerializer(Type commandType)
        {
            RegisterSerializableType(commandType);
        }

        /// <summary>
        /// Registers each type carrying PacketContractAttribute directly; types already registered
        /// are skipped.
        /// </summary>
        public static void CreateTypeSerializerFromAssembly(Assembly asm)
        {
            foreach (var commandType in asm.GetTypes().Where(t => IsSupported(t)))
            {
                CreateTypeSerializer(commandType);
            }
        }

        private static TypeSerializerInfo GetTypeSerializerInfo(Type messageType)
        {
            return TypeAndSerializerInfos[messageType];
        }

        /// <summary>
        /// Integer codes are matched by their decimal string, so 101 finds the key "101"; an
        /// unknown code throws KeyNotFoundException from the indexer.
        /// </summary>
        private static TypeSerializerInfo GetTypeSerializerInfo(int messageTypeCode)
        {
            return TypeCodeAndSerializerInfos[messageTypeCode.ToString()];
        }

        private static TypeSerializerInfo GetTypeSerializerInfo(string messageTypeCode)
        {
            return TypeCodeAndSerializerInfos[messageTypeCode];
        }

        /// <summary>
        /// Returns null when the serializer has no public static Read(Stream); an unregistered type
        /// throws KeyNotFoundException.
        /// </summary>
        internal static MethodInfo GetSerializerReadMethod(Type messageType)
        {
            //注意 序列化器Read方法为静态方法
            return GetTypeSerializerInfo(messageType).ReadMethod;
        }

        internal static MethodInfo GetSerializerWriteMethod(Type messageType)
        {
            //注意 序列化器Write方法为静态方法
            return GetTypeSerializerInfo(messageType).WriteMethod;
        }

        /// <summary>
        /// A null result passes through the cast, so an unsupported T yields null.
        /// </summary>
        public static ITypeSerializer<T> GetTypeSerializer<T>()
        {
            return (ITypeSerializer<T>)GetTypeSerializer(typeof(T));
        }

        /// <summary>
        /// A miss creates and registers a serializer so the next call hits the cache; a type with
        /// neither attribute gets null and stays unregistered.
        /// </summary>
        public static ITypeSerializer GetTypeSerializer(Type type)
        {
            if (TypeAndSerializerInfos.ContainsKey(type))
                return TypeAndSerializerInfos[type].Serializer;
            else
                return CreateTypeSerializerInternal(type);
        }

        /// <summary>
        /// Both code-keyed maps are only ever written together, so an unknown code also misses in
        /// GetTypeByCode, and the result is null.
        /// </summary>
        public static ITypeSerializer GetTypeSerializer(int typeCode)
        {
            if (TypeCodeAndSerializerInfos.ContainsKey(typeCode.ToString()))
                return TypeCodeAndSerializerInfos[typeCode.ToString()].Serializer;
            else
                return CreateTypeSerializerInternal(GetTypeByCode(typeCode));
        }

        public static ITypeSerializer GetTypeSerializer(string typeCode)
        {
            if (TypeCodeAndSerializerInfos.ContainsKey(typeCode))
                return TypeCodeAndSerializerInfos[typeCode].Serializer;
            else
                return CreateTypeSerializerInternal(GetTypeByCode(typeCode));
        }

        /// <summary>
        /// Returns a new instance per member, so configuring it leaves the registered serializer
        /// untouched. Registered types reuse their serializer's class, and an unregistered string[]
        /// gets ArraySerializer&lt;string&gt;; anything else yields null.
        /// </summary>
        public static ITypeSerializer CreateMemberTypeSerializer(Type memberType)
        {
            //消息成员为基本类型(基元类型、数组)
            ITypeSerializer serializer = null;
            if (TypeAndSerializerInfos.ContainsKey(memberType))
            {
                TypeSerializerInfo info = TypeAndSerializerInfos[memberType];
                Type type = info.Serializer.GetType();
                serializer = Activator.CreateInstance(type) as ITypeSerializer;
            }
            else if (memberType.IsArray)
            {
                Type serializerType = typeof(ArraySerializer<>).MakeGenericType(new[] { memberType.GetElementType() });
                serializer = Activator.CreateInstance(serializerType) as ITypeSerializer;
            }
            return serializer;
        }

        //指定用于序列化和反序列的类型及命令类型
        private static ITypeSerializer CreateTypeSerializerInternal(Type messageType)
        {
            //未注册的类型编码找不到类型，与不支持的类型一样返回null
            if (messageType == null)
                return null;
            ITypeSerializer serializer = null;
            string typeCode = string.Empty;
            // An explicit serializer from PacketTypeSerializerAttribute takes precedence, and its
            // TypeCode, when non-empty, becomes the registry code.
            PacketTypeSerializerAttribute serializerAttribute = GetSingleOrDefaultPacketAttribute<PacketTypeSerializerAttribute>(messageType);
            if (serializerAttribute != null)
            {
                typeCode = serializerAttribute.TypeCode;
                serializer = Activator.CreateInstance(serializerAttribute.Type) as ITypeSerializer;
                // The explicit serializer must report exactly the requested type; a base or
                // derived type is rejected.
                if (serializer == null || serializer.SupportedType != messageType)
                    throw new ArgumentException(string.Format("指定用于序列化类型 {0} 的序列化器不支持对该类型的序列化。", messageType), "type");
            }
            else
            {
                serializer = CreateDynamicTypeSerializerInternal(messageType);
            }
            // Without an attribute code, GetTypeCode supplies the PacketContract code or the
            // type's full name.
            if (string.IsNullOrEmpty(typeCode))
                typeCode = GetTypeCode(messageType);

            if (serializer != null)
                RegisterTypeSerializer(typeCode, serializer);
            return serializer;
        }

        private static ITypeSerializer CreateDynamicTypeSerializerInternal(Type messageType)
        {
            ITypeSerializer serializer = null;

            // The generic type is closed over the message type at run time, giving
            // DynamicTypeSerializer<X> for a contract type X.
            if (IsSupported(messageType))
            {
                //采用动态方式创建序列化器
                serializer = (ITypeSerializer)Activator.CreateInstance(typeof(DynamicTypeSerializer<>).MakeGenericType(new[] { messageType }));
            }

            return serializer;
        }

        public static void RegisterSerializableType(Type messageType)
        {
            // Already registered types return at once, so repeated assembly scans do not recreate
            // serializers.
            if (TypeAndSerializerInfos.ContainsKey(messageType)) return;
            if (!IsSupported(messageType))
                throw new SerializationException(string.Format("类型 {0} 不支持序列化和反序列化。", messageType));

            CreateTypeSerializerInternal(messageType);
        }

        public static void RegisterTypeSerializer(ITypeSerializer serializer)
        {
            string typeCode = GetTypeCode(serializer.SupportedType);
            RegisterTypeSerializer(typeCode, serializer);
        }

        public static void RegisterTypeSerializer(int typeCode, ITypeSerializer serializer)
        {
            RegisterTypeSerializer(typeCode.ToString(), serializer);
        }

        /// <summary>
        /// Overwrites existing entries for this type and this code in all four maps, with the same
        /// Read/Write lookup as the static constructor.
        /// </summary>
        public static void RegisterTypeSerializer(string typeCode, ITypeSerializer serializer)
        {
            Type serializerType = serializer.GetType();
            TypeSerializerInfo info = new TypeSerializerInfo
            {
                SupportedType = serializer.SupportedType,
                SupportedTypeCode = typeCode,
                Serializer = serializer,
                ReadMethod = serializerType.GetMethod("Read", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(Stream) }, null),
                WriteMethod = serializerType.GetMethod("Write", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(Stream), serializer.SupportedType }, null)
            };
            TypeAndSerializerInfos[serializer.SupportedType] = info;
            TypeCodeAndSerializerInfos[typeCode] = info;
            TypeCodeAndTypes[typeCode] = serializer.SupportedType;
            TypeAndTypeCodes[serializer.SupportedType] = typeCode;
        }

        /// <summary>
        /// A computed code is cached in TypeAndTypeCodes only; CanSerialize and GetTypeByCode stay
        /// false or null until the type is registered.
        /// </summary>
        public static string GetTypeCode(Type type)
        {
            if (TypeAndTypeCodes.ContainsKey(type))
                return TypeAndTypeCodes[type];
            else
            {
                string typeCode = CreateTypeCode(type);
                TypeAndTypeCodes[type] = typeCode;
                return typeCode;
            }
        }

        /// <summary>
        /// A non-empty PacketContract TypeCode wins; otherwise int[] gives "array-System.Int32" and
        /// other types give their full name.
        /// </summary>
        public static string CreateTypeCode(Type type)
        {
            PacketContractAttribute packetAtt = GetSingleOrDefaultPacketAttribute<PacketContractAttribute>(type);
            if (packetAtt == null || string.IsNullOrEmpty(packetAtt.TypeCode))
            {
                if (type.IsArray)
                    return "array-" + type.GetElementType().FullName;
                else
                    return type.FullName;
            }
            else
                return packetAtt.TypeCode;
        }

        private static T GetSingleOrDefaultPacketAttribute<T>(Type type)
            where T : Attribute
        {
            // Inherited attributes are ignored; if several are declared, the first one reflection
            // returns is used.
            object[] sequencedAtts = type.GetCustomAttributes(typeof(T), false);
            if (sequencedAtts == null || sequencedAtts.Length == 0)
                return null;
            else
                return sequencedAtts[0] as T;
        }

        public static bool IsSupported(Type type)
        {
            // Only an attribute declared on the type itself counts, so a subclass of a contract
            // type needs its own.
            return type.IsDefined(typeof(PacketContractAttribute), false);
        }

        public static bool CanSerialize(int typeCode)
        {
            return CanSerialize(typeCode.ToString());
        }

        /// <summary>
        /// Only registered codes count; CanDeserialize runs the same check.
        /// </summary>
        public static bool CanSerialize(string typeCode)
        {
            return TypeCodeAndTypes.ContainsKey(typeCode);
        }

        public static bool CanDeserialize(int typeCode)
        {
            return CanDeserialize(typeCode.ToString());
        }

        public static bool CanDeserialize(string typeCode)
        {
            return TypeCodeAndTypes.ContainsKey(typeCode);
        }

        public static Type GetTypeByCode(int typeCode)
        {
            return GetTypeByCode(typeCode.ToString());
        }

        public static Type GetTypeByCode(string typeCode)
        {
            if (TypeCodeAndTypes.ContainsKey(typeCode))
                return TypeCodeAndTypes[typeCode];
            else
                return null;
        }

        /// <summary>
        /// Explicit interface members forward to the statics, so every factory instance shares one
        /// registry.
        /// </summary>
        ITypeSerializer ITypeSerializerFactory.GetTypeSerializer(Type type)
        {
            return GetTypeSerializer(type);
        }

        ITypeSerializer ITypeSerializerFactory.GetTypeSerializer(int typeCode)
        {
            return GetTypeSerializer(typeCode);
        }

        ITypeSerializer<T> ITypeSerializerFactory.GetTypeSerializer<T>()
        {
            return GetTypeSerializer<T>();
        }

        void ITypeSerializerFactory.RegisterTypeSerializer(ITypeSerializer serializer)
        {
            RegisterTypeSerializer(serializer);
        }
    }
}
