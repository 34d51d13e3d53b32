/*
 * Exercises the binary packet serializer: round trips of hand-built and reflection-filled message
 * contracts, exact byte layouts of members, primitives and varints, null and unknown-type
 * handling, fixed-length array padding, and reading from a stream that hands out one byte per
 * call. The static constructor switches the serializer to big-endian before any test runs, and
 * every literal byte expectation below depends on that. Fill, Dump, Members and Set work together:
 * Fill gives every packet member of a contract a distinct value by reflection, and Dump flattens
 * an object into a string, so a round trip is checked without per-type assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Commmon.Enum;
using Message.Class;
using Message.Message;
using Pritenor.Serialization;
using Xunit;

public class SerializationTests
{
    /// <summary>
    /// Runs once, before any test in this class uses the serializer; IsLittleEndian is set through
    /// the type name, so it applies to every test here.
    /// </summary>
    static SerializationTests()
    {
        BinarySerializer.IsLittleEndian = false;
    }

    [Fact]
    public void MessageRoundTripsThroughBinarySerializer()
    {
        var msg = new SingleEyeStartGame { userAccount = "user1", userPassword = "pw", currentTaskNum = 3, vision = ClientVision.CommonFunPC, UniqueIdentification = "dev", pixelLength = 0.25, taskButtonID = TaskButtonID.Two };
        byte[] data = BinarySerializer.Serialize(msg);
        var back = BinarySerializer.Deserialize<SingleEyeStartGame>(data);
        Assert.Equal("user1", back.userAccount);
        Assert.Equal("pw", back.userPassword);
        Assert.Equal(3, back.currentTaskNum);
        Assert.Equal(ClientVision.CommonFunPC, back.vision);
        Assert.Equal("dev", back.UniqueIdentification);
        Assert.Equal(0.25, back.pixelLength);
        Assert.Equal(TaskButtonID.Two, back.taskButtonID);
    }

    [Fact]
    public void EveryMessageRoundTripsAndIsFoundByItsCode()
    {
        // The lower bound makes the test fail if the scan finds fewer contracts than expected,
        // instead of passing over an empty or shrunken set.
        var types = typeof(CustomMessage).Assembly.GetTypes().Where(t => t.IsDefined(typeof(PacketContractAttribute), false)).ToArray();
        Assert.True(types.Length >= 33);
        // seed is carried through every type by ref, so each member of each message gets a
        // different value and a swapped or misread member shows up in the Dump comparison.
        int seed = 1;
        foreach (var type in types)
        {
            object msg = Fill(type, ref seed);
            object back = BinarySerializer.Deserialize(BinarySerializer.Serialize(msg), type);
            Assert.Equal(Dump(msg), Dump(back));
            // The code must map back to the very same Type object, and a code that parses as an
            // integer must also be accepted by the numeric check.
            string code = TypeSerializerFactory.GetTypeCode(type);
            Assert.Same(type, TypeSerializerFactory.GetTypeByCode(code));
            int number;
            if (int.TryParse(code, out number))
                Assert.True(TypeSerializerFactory.CanDeserialize(number));
        }
    }

    [Fact]
    public void MembersAreWrittenInPacketMemberOrderBigEndian()
    {
        var msg = new UserLoginNotice { UserID = "A", GameType = (GameType)2 };
        // member 1: string "A" as varint length + UTF-8; member 2: enum as big-endian Int32
        Assert.Equal(new byte[] { 1, (byte)'A', 0, 0, 0, 2 }, BinarySerializer.Serialize(msg));
        // A negative float checks that the sign survives, and an empty string must come back as
        // empty rather than null.
        var res = new SingleEyeRes { ImageName = "", ImageLr = 1, imageRotate = -10f };
        var back = BinarySerializer.Deserialize<SingleEyeRes>(BinarySerializer.Serialize(res));
        Assert.Equal(-10f, back.imageRotate);
        Assert.Equal("", back.ImageName);
    }

    [Fact]
    public void PrimitiveValuesRoundTripAndVarintsUseSevenBitGroups()
    {
        Assert.Equal((short)-2, BinarySerializer.Deserialize<short>(BinarySerializer.Serialize((short)-2)));
        // -2 as 16-bit two's complement is 0xFFFE, written high byte first.
        Assert.Equal(new byte[] { 0xFF, 0xFE }, BinarySerializer.Serialize((short)-2));
        var when = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        Assert.Equal(when, BinarySerializer.Deserialize<DateTime>(BinarySerializer.Serialize(when)));
        Assert.Equal(12.5m, BinarySerializer.Deserialize<decimal>(BinarySerializer.Serialize(12.5m)));
        // A byte array is prefixed with its length as a varint: 3, then the three bytes.
        Assert.Equal(new byte[] { 3, 1, 2, 3 }, BinarySerializer.Serialize(new byte[] { 1, 2, 3 }));

        var ms = new MemoryStream();
        // 300 is binary 100101100: the low seven bits 0101100 (0x2C) get the continuation bit,
        // giving 0xAC, and the remaining bits 10 form the last byte 0x02.
        PrimitiveTypeSerializer.WriteVariableInt32(ms, 300);
        Assert.Equal(new byte[] { 0xAC, 0x02 }, ms.ToArray());
        ms.Position = 0;
        Assert.Equal(300u, PrimitiveTypeSerializer.ReadVariableInt32(ms));
        // 0x80 sets the continuation bit but no byte follows, so the read must throw instead of
        // returning a partial value.
        Assert.Throws<EndOfStreamException>(() => PrimitiveTypeSerializer.ReadVariableInt32(new MemoryStream(new byte[] { 0x80 })));
    }

    [Fact]
    public void NullsAndUnknownTypesAreReported()
    {
        Assert.Throws<ArgumentNullException>(() => BinarySerializer.Serialize(null));
        // Empty input yields null rather than an exception.
        Assert.Null(BinarySerializer.Deserialize<SingleEyeStartGame>(new byte[0]));
        // A plain object carries no PacketContractAttribute, so it is refused.
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => BinarySerializer.Serialize(new object()));
        Assert.Null(TypeSerializerFactory.GetTypeByCode(99999));
        // a null nested contract is written as an empty one
        var back = BinarySerializer.Deserialize<DownLoadSingleEyeResBack>(BinarySerializer.Serialize(new DownLoadSingleEyeResBack { TotleCount = 5 }));
        Assert.Equal(5, back.TotleCount);
        Assert.Equal(0, back.datas.ImageLr);
    }

    /// <summary>
    /// Members 1 and 2 declare fixed lengths of 3 bytes and 2 ints; member 3 comes after them, so
    /// any wrong padding shifts After and shows up as a wrong value.
    /// </summary>
    [PacketContract]
    public class FixedArrays
    {
        [PacketMember(1, IsFixedLength = true, MaxLength = 3)] public byte[] Bytes;
        [PacketMember(2, IsFixedLength = true, MaxLength = 2)] public int[] Ints;
        [PacketMember(3)] public int After;
    }

    // Returns at most one byte per Read, as a network stream may.
    class TrickleStream : MemoryStream
    {
        public TrickleStream(byte[] data) : base(data) { }
        /// <summary>
        /// Capping count at 1 makes every caller loop until it has all the bytes it asked for.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 1)); }
    }

    [Fact]
    public void EmptyFixedLengthArraysArePaddedToTheirLength()
    {
        // An empty Bytes comes back as three zero bytes, and After still reads as 7, which shows
        // exactly three bytes were written.
        var bytes = BinarySerializer.Deserialize<FixedArrays>(BinarySerializer.Serialize(new FixedArrays { Bytes = new byte[0], After = 7 }));
        Assert.Equal(new byte[3], bytes.Bytes);
        Assert.Equal(7, bytes.After);
        var ints = BinarySerializer.Deserialize<FixedArrays>(BinarySerializer.Serialize(new FixedArrays { Ints = new int[0], After = 7 }));
        Assert.Equal(new int[2], ints.Ints);
        Assert.Equal(7, ints.After);
    }

    [Fact]
    public void ByteArraysAreReadWholeFromAStreamThatDeliversFewerBytes()
    {
        // Length prefix 3 followed by three bytes, delivered one per Read.
        Assert.Equal(new byte[] { 1, 2, 3 }, TypeSerializerFactory.GetTypeSerializer<byte[]>().Deserialize(new TrickleStream(new byte[] { 3, 1, 2, 3 })));
        var data = BinarySerializer.Serialize(new FixedArrays { Bytes = new byte[] { 1, 2, 3 }, After = 7 });
        var back = TypeSerializerFactory.GetTypeSerializer<FixedArrays>().Deserialize(new TrickleStream(data));
        Assert.Equal(new byte[] { 1, 2, 3 }, back.Bytes);
        Assert.Equal(7, back.After);
    }

    [Fact]
    public void CharsAboveOneByteRoundTrip()
    {
        // Both chars are above 0x7F, and 0x4E2D does not fit in a single byte, so a char written
        // as one byte could not come back unchanged.
        Assert.Equal('\u00e9', BinarySerializer.Deserialize<char>(BinarySerializer.Serialize('\u00e9')));
        Assert.Equal('\u4e2d', BinarySerializer.Deserialize<char>(BinarySerializer.Serialize('\u4e2d')));
    }

    /// <summary>
    /// Creates the contract with its parameterless constructor and sets each packet member from
    /// seed, which is incremented before use. Strings get a non-ASCII suffix, ints negative
    /// thousands, doubles and floats fractions, enums the value at seed modulo their count, and any
    /// other type is filled recursively. For example, a member reached with seed 3 gets "s4é",
    /// -4000, 4.5 or 4.25.
    /// </summary>
    static object Fill(Type type, ref int seed)
    {
        object obj = Activator.CreateInstance(type);
        foreach (var m in Members(type))
        {
            Type t = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
            object v;
            seed++;
            if (t == typeof(string)) v = "s" + seed + "\u00e9";
            else if (t == typeof(int)) v = -seed * 1000;
            else if (t == typeof(double)) v = seed + 0.5;
            else if (t == typeof(float)) v = seed + 0.25f;
            else if (t.IsEnum) v = Enum.GetValues(t).GetValue(seed % Enum.GetValues(t).Length);
            else v = Fill(t, ref seed);
            Set(m, obj, v);
        }
        return obj;
    }

    /// <summary>
    /// Joins the member values with "|" and recurses into nested contracts inside braces, so two
    /// objects match only when every member matches in the same order.
    /// </summary>
    static string Dump(object obj)
    {
        return string.Join("|", Members(obj.GetType()).Select(m =>
        {
            object v = m is FieldInfo ? ((FieldInfo)m).GetValue(obj) : ((PropertyInfo)m).GetValue(obj, null);
            return v != null && v.GetType().IsDefined(typeof(PacketContractAttribute), false) ? "{" + Dump(v) + "}" : Convert.ToString(v);
        }));
    }

    /// <summary>
    /// Public fields and properties that carry PacketMemberAttribute, in reflection order;
    /// attributes inherited from a base member count too.
    /// </summary>
    static MemberInfo[] Members(Type type)
    {
        return type.GetMembers().Where(m => m.IsDefined(typeof(PacketMemberAttribute), true)).ToArray();
    }

    static void Set(MemberInfo m, object obj, object v)
    {
        if (m is FieldInfo) ((FieldInfo)m).SetValue(obj, v); else ((PropertyInfo)m).SetValue(obj, v, null);
    }
}
