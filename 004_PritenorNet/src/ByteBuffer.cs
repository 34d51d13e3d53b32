using System;
using System.IO;

namespace Pritenor.Net
{
    /// <summary>
    /// 一个类，用于存储字节信息。
    /// </summary>
    public class ByteBuffer
    {
        /// <summary>
        /// 初始化 <see cref="ByteBuffer"/> 类的新实例，该缓冲区的容量为 256 字节。
        /// </summary>
        public ByteBuffer() : this(256)
        { }

        /// <summary>
        /// 初始化 <see cref="ByteBuffer"/> 类的新实例，并指定该缓冲区的容量。
        /// </summary>
        /// <param name="capacity">要使用的该缓冲区的初始容量（以字节为单位）。</param>
        public ByteBuffer(int capacity)
        {
            // A capacity of zero falls back to 256, because the doubling in Add and Write could
            // never grow it (0 * 2 stays 0).
            Capacity = capacity == 0 ? 256 : capacity;
            Array = new byte[Capacity];
            SyncRoot = new object();
        }

        /// <summary>
        /// 初始化 <see cref="ByteBuffer"/> 类的新实例，并将指定的字节数组存储在当前实例中。
        /// </summary>
        /// <param name="data">存储实例信息的字节数组。</param>
        public ByteBuffer(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data", "参数不能为空。");
            Count = data.Length;
            // An empty input array falls back to 256 bytes so that later doubling starts from a
            // non-zero capacity.
            Capacity = Count > 0 ? Count : 256;
            Array = new byte[Capacity];
            // The data is copied, so later changes to the caller's array do not affect this
            // buffer.
            Buffer.BlockCopy(data, 0, Array, 0, Count);
            SyncRoot = new object();
        }

        /// <summary>
        /// 获取或设置该实例中当前容量分配的字节数组大小（以字节为单位）。
        /// </summary>
        public int Capacity { get; private set; }

        /// <summary>
        /// 获取当前实例的当前大小（以字节为单位）。
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// 获取或设置用于存储实例数据的字节数组。
        /// </summary>
        public byte[] Array { get; set; }

        /// <summary>
        /// 获取一个对象，该对象可用于对当前实例的访问进行同步。
        /// </summary>
        public object SyncRoot { get; private set; }

        /// <summary>
        /// 获取或设置位于指定索引处的字节。
        /// </summary>
        /// <param name="index">从零开始的索引，用于指定要返回的字节位置。</param>
        public byte this[int index]
        {
            // The indexer reaches the whole backing array, including bytes past Count.
            get { return Array[index]; }
            set { Array[index] = value; }
        }

        /// <summary>
        /// 向当前缓冲区追加指定的值。
        /// </summary>
        /// <param name="value">要追加的字节。</param>
        public void Add(byte value)
        {
            Add(new[] { value });
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(short value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(ushort value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(int value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(uint value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        public void AddVariableUInt32(uint value)
        {
            // Base-128 varint encoding, least significant group first, high bit set on every byte
            // except the last. For example, 300 is written as 0xAC 0x02.
            while (value >= 0x80u)
            {
                // The byte cast keeps only the low 8 bits: 7 data bits plus the continuation bit.
                Add((byte)(value | 0x80u));
                value >>= 7;
            }
            Add((byte)value);
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(long value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        /// <summary>
        /// 将指定的值转换为相应的字节表示形式，并将该信息追加到当前缓冲区。
        /// </summary>
        /// <param name="value">要转换的数字。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Add(ulong value, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Add(buffer);
        }

        /// <summary>
        /// 向当前缓冲区追加指定的字节数组中的字节。
        /// </summary>
        /// <param name="value">要追加的字节数组。</param>
        public void Add(byte[] value)
        {
            // A null or empty array is a no-op, not an error.
            if (value == null || value.Length == 0)
                return;
            Add(value, 0, value.Length);
        }

        /// <summary>
        /// 向当前缓冲区追加指定的字节数组中的字节。
        /// </summary>
        /// <param name="value">要追加的字节数组。</param>
        /// <param name="offset">数组内开始复制的位置（从零开始）。</param>
        /// <param name="count">要复制的字节数。</param>
        public void Add(byte[] value, int offset, int count)
        {
            if (value == null || value.Length == 0)
                return;

            // count is trusted as given and not checked against value.Length - offset.
            int newLength = Count + count;

            // 若长度已超过数组长度则自动将数组大小扩展至原数组长度的两倍
            if (newLength > Capacity)
            {
                // Capacity doubles until the data fits. For example, with capacity 256, Count 250
                // and count 600, newLength is 850, so capacity goes 256 → 512 → 1024.
                while (newLength > Capacity)
                {
                    Capacity *= 2;
                }
                byte[] retBytes = new byte[Capacity];
                // The whole old array is copied, not just Count bytes, so indexer-written bytes
                // beyond Count survive the growth.
                Buffer.BlockCopy(Array, 0, retBytes, 0, Array.Length);
                Array = retBytes;
            }

            Buffer.BlockCopy(value, offset, Array, Count, count);
            // Count grows only after the copy succeeds.
            Count = newLength;
        }

        /// <summary>
        /// 从当前缓冲区的起始位置移除若干个字节。
        /// </summary>
        /// <param name="count">要移除的字节数。</param>
        public void Remove(int count)
        {
            Remove(0, count);
        }

        /// <summary>
        /// 从当前缓冲区中移除指定的索引位置开始的若干个字节。
        /// </summary>
        /// <param name="offset">从该索引位置开始移除字节。</param>
        /// <param name="count">所要移除的字节长度。</param>
        public void Remove(int offset, int count)
        {
            // Count shrinks by count; removing past the end keeps only the bytes before offset. For
            // example, with Count 10, Remove(2, 4) leaves Count 6 and moves the bytes at 6..9 down
            // to 2..5.
            Count = offset + count < Count ? Count - count : Math.Min(offset, Count);
            if (Count > offset)
                Buffer.BlockCopy(Array, offset + count, Array, offset, Count - offset);
        }

        /// <summary>
        /// 清空缓冲区的字节序列。
        /// </summary>
        public void Clear()
        {
            // Only the length is reset; the array and capacity are kept for reuse.
            Count = 0;
        }

        /// <summary>
        /// 将的当前缓冲区中的字节数据复制到指定的目标数组中。
        /// </summary>
        /// <param name="dstArray">从当前缓冲区复制的字节数据的目标数组。</param>
        /// <param name="dstStartIndex">目标数组中的起始位置。</param>
        /// <param name="count">要复制的字节数。</param>
        public void CopyTo(byte[] dstArray, int dstStartIndex, int count)
        {
            // Copies from the start of the buffer; count is not limited to Count.
            Buffer.BlockCopy(Array, 0, dstArray, dstStartIndex, count);
        }

        /// <summary>
        /// 将的当前缓冲区中的字节数据移动到指定的目标数组中。
        /// </summary>
        /// <param name="dstArray">从当前缓冲区复制的字节数据的目标数组。</param>
        /// <param name="dstStartIndex">目标数组中的起始位置。</param>
        /// <param name="count">要复制的字节数。</param>
        public void MoveTo(byte[] dstArray, int dstStartIndex, int count)
        {
            // The copy must happen before the removal, because Remove shifts the remaining bytes
            // down over the copied ones.
            CopyTo(dstArray, dstStartIndex, count);
            Remove(count);
        }

        /// <summary>
        /// 将一个字节写入缓冲区中指定位置。
        /// </summary>
        /// <param name="value">要写入的字节。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        public void Write(byte value, int startIndex)
        {
            Write(new[] { value }, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(short value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(ushort value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(int value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(uint value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// Same varint layout as AddVariableUInt32, but it overwrites bytes starting at startIndex
        /// instead of appending.
        /// </summary>
        public void WriteVariableUInt32(uint value, int startIndex)
        {
            while (value >= 0x80u)
            {
                // startIndex must stay below Count for each byte, because every single-byte Write
                // checks this.
                Write((byte)(value | 0x80u), startIndex++);
                value >>= 7;
            }
            Write((byte)value, startIndex);
        }

        /// <summary>
        /// Bytes the varint encoding needs: 1 for values up to 127, 2 up to 16383, and so on, up to
        /// 5 for the full uint range.
        /// </summary>
        public int GetVariableByteCount(uint value)
        {
            if (value <= 0x7fu)
                return 1;
            if (value <= 0x3fffu)
                return 2;
            if (value <= 0x1fffffu)
                return 3;
            if (value <= 0xfffffffu)
                return 4;
            if (value <= 0xffffffffu)
                return 5;
            return 1;
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(long value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="value">要写入的数字。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public void Write(ulong value, int startIndex, bool littleEndian)
        {
            byte[] buffer = ByteConverter.ToByteArray(value, littleEndian);
            Write(buffer, startIndex);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="src">要写入的字节。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <remarks>
        /// 会自动判断当前缓冲区容量，若容量不足，则增加二倍集合。
        /// </remarks>
        public void Write(byte[] src, int startIndex)
        {
            if (src == null || src.Length == 0)
                return;
            Write(src, startIndex, 0, src.Length);
        }

        /// <summary>
        /// 向缓冲区中的指定位置写入指定的值。
        /// </summary>
        /// <param name="src">要写入的字节。</param>
        /// <param name="startIndex">该缓冲区写入的起始位置。</param>
        /// <param name="srcOffset">src 内开始复制的位置（从零开始）。</param>
        /// <param name="count">要复制的字节数。</param>
        /// <remarks>
        /// 会自动判断当前缓冲区容量，若容量不足，则增加二倍集合。
        /// </remarks>
        public void Write(byte[] src, int startIndex, int srcOffset, int count)
        {
            // Writes must start inside the existing data, so an empty buffer rejects every Write.
            // Appending goes through Add.
            if (startIndex > Count - 1)
                throw new ArgumentException("索引超出了缓冲区的有效范围。", "startIndex");

            if (src == null || src.Length == 0)
                return;
            int newLength = Count;

            // A write that runs past the end extends the buffer. For example, with Count 10,
            // writing 4 bytes at index 8 gives Count 12.
            if (startIndex + count > Count)
                newLength = startIndex + count;

            //累加后的总数组大小若大于原数据大小，则扩展原数据数组
            if (newLength > Capacity)
            {
                while (newLength > Capacity)
                {
                    Capacity *= 2;
                }
                byte[] retBytes = new byte[Capacity];
                Buffer.BlockCopy(Array, 0, retBytes, 0, Array.Length);
                Array = retBytes;
            }
            // Overlapping bytes are overwritten in place; nothing is inserted.
            Buffer.BlockCopy(src, srcOffset, Array, startIndex, count);
            // Count never shrinks on a write that lands inside existing data.
            if (newLength > Count)
                Count = newLength;
        }

        /// <summary>
        /// 对当前缓冲区的指定字节位置的字节进行读取，并转换为相应的字节表示形式。
        /// </summary>
        /// <param name="index">要转换的字节。</param>
        public byte ReadByte(int index)
        {
            return Array[index];
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 16 位带符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public short ReadInt16(int index, bool littleEndian)
        {
            return ByteConverter.ToInt16(Array, index, littleEndian);
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 16 位无符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public ushort ReadUInt16(int index, bool littleEndian)
        {
            return ByteConverter.ToUInt16(Array, index, littleEndian);
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 32 位带符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public int ReadInt32(int index, bool littleEndian)
        {
            return ByteConverter.ToInt32(Array, index, littleEndian);
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 32 位无符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public uint ReadUInt32(int index, bool littleEndian)
        {
            return ByteConverter.ToUInt32(Array, index, littleEndian);
        }

        public uint ReadVariableInt32(int index)
        {
            int ret = 0;
            // At most five bytes are read (shifts 0, 7, 14, 21, 28). A fifth byte that still has
            // its high bit set ends in the exception below.
            for (int shift = 0; shift < 32; shift += 7)
            {
                // Bytes past Count have not arrived yet, so a varint cut short ends the stream.
                int b = index < Count ? ReadByte(index++) : -1;
                if (b == -1)
                    throw new EndOfStreamException();
                // Each byte contributes its low 7 bits at the current shift. For example, 0xAC
                // 0x02 gives 44 | (2 << 7) = 300.
                ret |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                    return (uint)ret;
            }
            throw new Exception();
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 64 位带符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public long ReadInt64(int index, bool littleEndian)
        {
            return ByteConverter.ToInt64(Array, index, littleEndian);
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为相应的 64 位无符号整数。
        /// </summary>
        /// <param name="index">从零开始的字节数组中的位置。</param>
        /// <param name="littleEndian">true 为将输入数据作为小端字节序读取；否则为 false。</param>
        public ulong ReadUInt64(int index, bool littleEndian)
        {
            return ByteConverter.ToUInt64(Array, index, littleEndian);
        }

        /// <summary>
        /// 将当前缓冲区的内容以字节数组的形式返回。
        /// </summary>
        public byte[] ToByteArray()
        {
            // Returns a copy of exactly Count bytes, so spare capacity is not exposed.
            return ReadBytes(0, Count);
        }

        /// <summary>
        /// 对当前缓冲区信息的指定位置开始的数据信息进行读取，并转换为字节数组。
        /// </summary>
        /// <param name="startIndex">缓冲区的起始位置。</param>
        /// <param name="count">要读取的数据长度。</param>
        public byte[] ReadBytes(int startIndex, int count)
        {
            // A fresh array is returned each time, so changing it does not alter the buffer.
            byte[] retVal = new byte[count];
            Buffer.BlockCopy(Array, startIndex, retVal, 0, count);
            return retVal;
        }
    }
}
