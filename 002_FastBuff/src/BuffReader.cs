using System;
using System.Collections.Generic;
using System.Text;

namespace FastBuff
{
    /// <summary>
    /// Provides methods to sequentially read primitive values from given buffer.
    /// </summary>
    public class BuffReader
    {
        /// <summary>
        /// Only Data, Offset and Size of the buffer are read; valid data lies in the range Offset
        /// to Offset + Size.
        /// </summary>
        private IBuffer m_buff;
        private int m_cursor;

        /// <summary>
        /// Initializes BuffReader.
        /// </summary>
        /// <param name="buff">The buffer to read from. Argument is valiadted using BufferExtensions.Check.</param>
        public BuffReader(IBuffer buff)
        {
            BufferExtensions.Check(buff);

            m_buff = buff;
            // The cursor is an absolute index into Data, not relative to Offset, so every bound
            // check compares against Offset + Size.
            m_cursor = buff.Offset;
        }

        #region Scalars

        /// <summary>
        /// Reads scalar value of type bool from the buffer.
        /// </summary>
        public bool ReadBool()
        {
            // Any nonzero byte reads as true, not just 1.
            return ReadByte() != 0;
        }
        /// <summary>
        /// Reads scalar value of type byte from the buffer.
        /// </summary>
        public byte ReadByte()
        {
            EnsureBytes(1);
            return m_buff.Data[m_cursor++];
        }
        /// <summary>
        /// Reads scalar value of type sbyte from the buffer.
        /// </summary>
        public sbyte ReadSByte()
        {
            return (sbyte)ReadByte();
        }
        /// <summary>
        /// Reads scalar value of type char from the buffer.
        /// </summary>
        public char ReadChar()
        {
            return (char)ReadFixed16();
        }
        /// <summary>
        /// Reads scalar value of type float from the buffer.
        /// </summary>
        public unsafe float ReadFloat()
        {
            var f = ReadFixed32();
            // Reinterprets the four raw bytes as a float without numeric conversion, so NaN
            // payloads and signed zeros survive unchanged.
            return *(float*)&f;
        }
        /// <summary>
        /// Reads scalar value of type double from the buffer.
        /// </summary>
        public unsafe double ReadDouble()
        {
            var d = ReadFixed64();
            return *(double*)&d;
        }
        /// <summary>
        /// Reads scalar value of type ushort from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public ushort ReadUShort(bool varint)
        {
            if (varint)
                return (ushort)ReadVarint16(false);
            else
                return (ushort)ReadFixed16();
        }
        /// <summary>
        /// Reads scalar value of type short from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public short ReadShort(SignedIntegerEncoding encoding)
        {
            if (encoding == SignedIntegerEncoding.Fixed)
                return ReadFixed16();
            else
                return ReadVarint16(encoding == SignedIntegerEncoding.VarintZz);
        }
        /// <summary>
        /// Reads scalar value of type uint from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public uint ReadUInt(bool varint)
        {
            if (varint)
                return (uint)ReadVarint32(false);
            else
                return (uint)ReadFixed32();
        }
        /// <summary>
        /// Reads scalar value of type int from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public int ReadInt(SignedIntegerEncoding encoding)
        {
            if (encoding == SignedIntegerEncoding.Fixed)
                return ReadFixed32();
            else
                return ReadVarint32(encoding == SignedIntegerEncoding.VarintZz);
        }
        /// <summary>
        /// Reads scalar value of type ulong from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public ulong ReadULong(bool varint)
        {
            if (varint)
                return (ulong)ReadVarint64(false);
            else
                return (ulong)ReadFixed64();
        }
        /// <summary>
        /// Reads scalar value of type long from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public long ReadLong(SignedIntegerEncoding encoding)
        {
            if (encoding == SignedIntegerEncoding.Fixed)
                return ReadFixed64();
            else
                return ReadVarint64(encoding == SignedIntegerEncoding.VarintZz);
        }
        /// <summary>
        /// Reads scalar value of type string from the buffer. String is expected to be length-delimited.
        /// </summary>
        /// <param name="encoding">Encoding to use to interpret the string.</param>
        public string ReadString(Encoding encoding)
        {
            // The string reader advances m_cursor through the ref parameter, so the length prefix
            // and the text bytes are both consumed.
            return StringReader.Read(encoding, m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }
        /// <summary>
        /// Reads length-delimited untyped message block, where last bytes are interpreted as a tag.
        /// </summary>
        public IMessageBlock ReadMessageBlock()
        {
            // Bounded by the end of the buffer, not by any enclosing block; the static overload
            // advances m_cursor past the whole block.
            return ReadMessageBlock(m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }
        #endregion

        #region Array/Sequence

        /// <summary>
        /// Reads length-delimited array of values of type bool from the buffer.
        /// </summary>
        public bool[] ReadBoolArray()
        {
            // The length prefix counts bytes, and each element is copied as one raw byte, so any
            // nonzero byte later becomes a true value.
            return ReadArray_Bytes<bool>();
        }
        /// <summary>
        /// Reads length-delimited sequence of values of type bool from the buffer.
        /// </summary>
        public IEnumerable<bool> ReadBoolSeq()
        {
            return ReadSequence(ReadBool, 1);
        }

        /// <summary>
        /// No bounds check here: the sequence enumerator calls this only while cursor is below end,
        /// and one byte is always enough.
        /// </summary>
        private static bool ReadBool(byte[] data, int end, ref int cursor)
        {
            return data[cursor++] != 0;
        }

        /// <summary>
        /// Reads length-delimited array of values of type byte from the buffer.
        /// </summary>
        public byte[] ReadByteArray()
        {
            return ReadArray_Bytes<byte>();
        }
        /// <summary>
        /// Reads length-delimited sequence of values of type byte from the buffer.
        /// </summary>
        public IEnumerable<byte> ReadByteSeq()
        {
            return ReadSequence(ReadByte, 1);
        }

        private static byte ReadByte(byte[] data, int end, ref int cursor)
        {
            return data[cursor++];
        }

        /// <summary>
        /// Reads length-delimited array of values of type sbyte from the buffer.
        /// </summary>
        public sbyte[] ReadSByteArray()
        {
            return ReadArray_Bytes<sbyte>();
        }
        /// <summary>
        /// Reads length-delimited sequence of values of type sbyte from the buffer.
        /// </summary>
        public IEnumerable<sbyte> ReadSByteSeq()
        {
            return ReadSequence(ReadSByte, 1);
        }

        private static sbyte ReadSByte(byte[] data, int end, ref int cursor)
        {
            return (sbyte)data[cursor++];
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type char from the buffer.
        /// </summary>
        public IEnumerable<char> ReadCharSeq()
        {
            return ReadSequence(ReadChar, 2);
        }

        private static char ReadChar(byte[] data, int end, ref int cursor)
        {
            // The fixed 16-bit read is bounds-checked against the sequence end, so a truncated
            // char throws instead of reading past the block.
            return (char)ReadFixed16(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type float from the buffer.
        /// </summary>
        public IEnumerable<float> ReadFloatSeq()
        {
            return ReadSequence(ReadFloat, 4);
        }

        private static unsafe float ReadFloat(byte[] data, int end, ref int cursor)
        {
            var f = ReadFixed32(data, end, ref cursor);
            return *(float*)&f;
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type double from the buffer.
        /// </summary>
        public IEnumerable<double> ReadDoubleSeq()
        {
            return ReadSequence(ReadDouble, 8);
        }

        private static unsafe double ReadDouble(byte[] data, int end, ref int cursor)
        {
            var f = ReadFixed64(data, end, ref cursor);
            return *(double*)&f;
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type ushort from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public IEnumerable<ushort> ReadUShortSeq(bool varint)
        {
            // Varint sequences pass no element size, so the content length is not checked for
            // divisibility; each element's size is found while reading it.
            if (varint)
                return ReadSequence(ReadUShortVarint);
            else
                return ReadSequence(ReadUShortFixed, 2);
        }

        private static ushort ReadUShortVarint(byte[] data, int end, ref int cursor)
        {
            return (ushort)ReadVarint16(false, data, end, ref cursor);
        }

        private static ushort ReadUShortFixed(byte[] data, int end, ref int cursor)
        {
            return (ushort)ReadFixed16(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type short from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public IEnumerable<short> ReadShortSeq(SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return ReadSequence(ReadShortFixed, 2);
                case SignedIntegerEncoding.Varint:
                    return ReadSequence(ReadShortVarint);
                case SignedIntegerEncoding.VarintZz:
                    return ReadSequence(ReadShortVarintZz);
                default:
                    // Encodings outside the three known values throw at once instead of returning
                    // an empty sequence.
                    throw new ArgumentException("Unknown encoding", "encoding");
            }
        }

        private static short ReadShortVarint(byte[] data, int end, ref int cursor)
        {
            return ReadVarint16(false, data, end, ref cursor);
        }

        private static short ReadShortVarintZz(byte[] data, int end, ref int cursor)
        {
            return ReadVarint16(true, data, end, ref cursor);
        }

        private static short ReadShortFixed(byte[] data, int end, ref int cursor)
        {
            return ReadFixed16(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type uint from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public IEnumerable<uint> ReadUIntSeq(bool varint)
        {
            if (varint)
                return ReadSequence(ReadUIntVarint);
            else
                return ReadSequence(ReadUIntFixed, 4);
        }

        private static uint ReadUIntVarint(byte[] data, int end, ref int cursor)
        {
            return (uint)ReadVarint32(false, data, end, ref cursor);
        }

        private static uint ReadUIntFixed(byte[] data, int end, ref int cursor)
        {
            return (uint)ReadFixed32(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type int from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public IEnumerable<int> ReadIntSeq(SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return ReadSequence(ReadIntFixed, 4);
                case SignedIntegerEncoding.Varint:
                    return ReadSequence(ReadIntVarint);
                case SignedIntegerEncoding.VarintZz:
                    return ReadSequence(ReadIntVarintZz);
                default:
                    throw new ArgumentException("Unknown encoding", "encoding");
            }
        }

        private static int ReadIntVarint(byte[] data, int end, ref int cursor)
        {
            return ReadVarint32(false, data, end, ref cursor);
        }

        private static int ReadIntVarintZz(byte[] data, int end, ref int cursor)
        {
            return ReadVarint32(true, data, end, ref cursor);
        }

        private static int ReadIntFixed(byte[] data, int end, ref int cursor)
        {
            return ReadFixed32(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type ulong from the buffer.
        /// </summary>
        /// <param name="varint">Indicates whether value is encoded as a LEB128-encoded unsigned value or as a raw stream of bytes.</param>
        public IEnumerable<ulong> ReadULongSeq(bool varint)
        {
            if (varint)
                return ReadSequence(ReadULongVarint);
            else
                return ReadSequence(ReadULongFixed, 8);
        }

        private static ulong ReadULongVarint(byte[] data, int end, ref int cursor)
        {
            return (ulong)ReadVarint64(false, data, end, ref cursor);
        }

        private static ulong ReadULongFixed(byte[] data, int end, ref int cursor)
        {
            return (ulong)ReadFixed64(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type long from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding of the value in the buffer.</param>
        public IEnumerable<long> ReadLongSeq(SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return ReadSequence(ReadLongFixed, 8);
                case SignedIntegerEncoding.Varint:
                    return ReadSequence(ReadLongVarint);
                case SignedIntegerEncoding.VarintZz:
                    return ReadSequence(ReadLongVarintZz);
                default:
                    throw new ArgumentException("Unknown encoding", "encoding");
            }
        }

        private static long ReadLongVarint(byte[] data, int end, ref int cursor)
        {
            return ReadVarint64(false, data, end, ref cursor);
        }

        private static long ReadLongVarintZz(byte[] data, int end, ref int cursor)
        {
            return ReadVarint64(true, data, end, ref cursor);
        }

        private static long ReadLongFixed(byte[] data, int end, ref int cursor)
        {
            return ReadFixed64(data, end, ref cursor);
        }

        /// <summary>
        /// Reads length-delimited sequence of values of type string from the buffer.
        /// </summary>
        /// <param name="encoding">Encoding to use to interpret the string.</param>
        public IEnumerable<string> ReadStringSeq(Encoding encoding)
        {
            var sr = new StringReader(encoding);
            // Element size is 0 because strings vary in length; each element carries its own
            // length prefix inside the sequence content.
            return ReadSequence(sr.Read, 0);
        }

        /// <summary>
        /// Reads length-delimited sequence of untyped message blocks, where last bytes are interpreted as a tag.
        /// </summary>
        public IEnumerable<IMessageBlock> ReadMessageBlockSeq()
        {
            // A zero-length block inside the sequence throws ZeroLengthMessageBlockException when
            // the enumerator reaches it, not when the sequence is created.
            return ReadSequence(ReadMessageBlock, 0);
        }
        #endregion

        #region Skip

        /// <summary>
        /// Skips reading the value of given wire format from the buffer.
        /// </summary>
        /// <param name="wf">Wire format.</param>
        public void Skip(WireFormat wf)
        {
            switch (wf)
            {
                case WireFormat.Fixed1:
                    Skip(1);
                    break;
                case WireFormat.Fixed2:
                    Skip(2);
                    break;
                case WireFormat.Fixed4:
                    Skip(4);
                    break;
                case WireFormat.Fixed8:
                    Skip(8);
                    break;

                case WireFormat.Varint:
                    SkipVarint();
                    break;
                case WireFormat.LengthDelimited:
                    SkipLengthDelimited();
                    break;

                default:
                    throw new ArgumentException("Unknown WireFormat", "wf");
            }
        }
        /// <summary>
        /// Skips reading 1-byte value with WireFormat.Fixed1 from the buffer.
        /// </summary>
        public void SkipFixed1()
        {
            Skip(1);
        }
        /// <summary>
        /// Skips reading 2-byte value with WireFormat.Fixed2 from the buffer.
        /// </summary>
        public void SkipFixed2()
        {
            Skip(2);
        }
        /// <summary>
        /// Skips reading 4-byte value with WireFormat.Fixed4 from the buffer.
        /// </summary>
        public void SkipFixed4()
        {
            Skip(4);
        }
        /// <summary>
        /// Skips reading 8-byte value with WireFormat.Fixed8 from the buffer.
        /// </summary>
        public void SkipFixed8()
        {
            Skip(8);
        }
        /// <summary>
        /// Skips reading WireFormat.Varint value from the buffer.
        /// </summary>
        public void SkipVarint()
        {
            // The size is taken from the remaining bytes only, so the varint scan never reads past
            // the end of the buffer.
            var size = Varint.ReadSize(m_buff.Data, m_cursor, m_buff.Offset + m_buff.Size - m_cursor);
            // Skip re-checks the size, so a varint that runs past the end makes Skip throw.
            Skip(size);
        }
        /// <summary>
        /// Skips reading WireFormat.LengthDelimited value from the buffer.
        /// </summary>
        public void SkipLengthDelimited()
        {
            // A length-delimited value is a LEB128 length followed by that many bytes; the cursor
            // moves past the prefix before the body is skipped.
            var len = ReadVarint32(false);
            Skip(len);
        }
        /// <summary>
        /// Skips certain amount of bytes.
        /// </summary>
        public void Skip(int bytes)
        {
            // Negative counts throw ArgumentException, so the cursor can never move backwards.
            EnsureBytes(bytes);
            m_cursor += bytes;
        }
        #endregion

        /// <summary>
        /// Buffer that this BuffReader reads from.
        /// </summary>
        public IBuffer InputBuffer
        {
            get
            {
                return m_buff;
            }
        }

        /// <summary>
        /// Index in the buffer where the data is read from.
        /// </summary>
        public int Cursor
        {
            get
            {
                return m_cursor;
            }
        }
        
        private static void EnsureBytes(int end, int cursor, int bytes)
        {
            if (bytes < 0)
                throw new ArgumentException("< 0", "bytes");
            // Zero bytes always succeeds, even when the cursor is already at the end.
            if (bytes == 0)
                return;

            // Written as a subtraction, not cursor + bytes > end, so a large bytes value cannot
            // overflow int and pass the check.
            if (end - cursor < bytes)
                throw new NotEnoughDataException();
        }

        internal void EnsureBytes(int bytes)
        {
            EnsureBytes(m_buff.Offset + m_buff.Size, m_cursor, bytes);
        }
        
        #region Reading Integers
        private static short ReadFixed16(byte[] data, int end, ref int cursor)
        {
            if (end - cursor < 2)
                throw new NotEnoughDataException();

            // BitConverter uses the machine's byte order, so fixed-width values match the wire
            // only on a host with the same endianness as the writer.
            var v = BitConverter.ToInt16(data, cursor);
            cursor += 2;
            return v;
        }

        private short ReadFixed16()
        {
            return ReadFixed16(m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }

        private static int ReadFixed32(byte[] data, int end, ref int cursor)
        {
            if (end - cursor < 4)
                throw new NotEnoughDataException();

            var v = BitConverter.ToInt32(data, cursor);
            cursor += 4;
            return v;
        }

        private int ReadFixed32()
        {
            return ReadFixed32(m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }

        private static long ReadFixed64(byte[] data, int end, ref int cursor)
        {
            if (end - cursor < 8)
                throw new NotEnoughDataException();

            var v = BitConverter.ToInt64(data, cursor);
            cursor += 8;
            return v;
        }

        private long ReadFixed64()
        {
            return ReadFixed64(m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }

        private static short ReadVarint16(bool zigZag, byte[] data, int end, ref int cursor)
        {
            // Checks for at least one byte so an empty remainder fails with NotEnoughDataException
            // before Varint.Read is called.
            EnsureBytes(end, cursor, 1);

            short v;
            // Varint.Read returns the number of bytes it consumed and is limited to end - cursor,
            // so it cannot read past the current bound.
            cursor += Varint.Read(out v, data, cursor, end - cursor);

            if (zigZag)
                v = Varint.DecodeZigZag((ushort)v);

            return v;
        }

        private short ReadVarint16(bool zigZag)
        {
            return ReadVarint16(zigZag, m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }

        private static int ReadVarint32(bool zigZag, byte[] data, int end, ref int cursor)
        {
            EnsureBytes(end, cursor, 1);

            int v;
            cursor += Varint.Read(out v, data, cursor, end - cursor);

            if (zigZag)
                v = Varint.DecodeZigZag((uint)v);

            return v;
        }

        private int ReadVarint32(bool zigZag)
        {
            return ReadVarint32(zigZag, m_buff.Offset + m_buff.Size);
        }

        /// <summary>
        /// The explicit end lets a caller bound the varint more tightly than the buffer, as the
        /// message block reader does.
        /// </summary>
        private int ReadVarint32(bool zigZag, int end)
        {
            return ReadVarint32(zigZag, m_buff.Data, end, ref m_cursor);
        }
        
        private static long ReadVarint64(bool zigZag, byte[] data, int end, ref int cursor)
        {
            EnsureBytes(end, cursor, 1);

            long v;
            cursor += Varint.Read(out v, data, cursor, end - cursor);

            if (zigZag)
                v = Varint.DecodeZigZag((ulong)v);

            return v;
        }

        private long ReadVarint64(bool zigZag)
        {
            return ReadVarint64(zigZag, m_buff.Data, m_buff.Offset + m_buff.Size, ref m_cursor);
        }

        #endregion

        #region MessageBlocks
        
        /// <summary>
        /// Reads length-delimited untyped message block, where last bytes are interpreted as a tag.
        /// </summary>
        public static IMessageBlock ReadMessageBlock(byte[] data, int end, ref int cursor)
        {
            var len = ReadVarint32(false, data, end, ref cursor);
            // An empty block has no room for its tag, so a zero length is rejected.
            if (len == 0)
                throw new ZeroLengthMessageBlockException();

            // The whole block is verified before parsing, so the tag read and the payload slice
            // stay within data.
            EnsureBytes(end, cursor, len);

            var start = cursor;
            // The tag read is bounded at the block end (cursor + len), so a malformed tag cannot
            // eat bytes that belong to the next field.
            var tag = (uint)ReadVarint32(false, data, cursor + len, ref cursor);
            // The payload is whatever remains after the tag; for example, with len 5 and a 1-byte
            // tag, size is 4.
            var size = len - (cursor - start);
            // A block that holds only a tag is built without payload arguments.
            if (size == 0)
                return new SimpleMessageBlock(tag);
            else
            {
                // The block is given data, cursor and size; the cursor then moves past the payload
                // so the next read starts after the block.
                var mb = new SimpleMessageBlock(tag, data, cursor, size);
                cursor += size;
                return mb;
            }
        }

        private class ZeroLengthMessageBlockException : Exception { }
        #endregion
        
        private IEnumerable<T> ReadSequence<T>(ReadMethod<T> readMethod, int bytesPerElement = 0)
        {
            var contentSize = ReadVarint32(false);
            // The whole content is verified up front, so later lazy enumeration stays inside
            // checked bytes as long as the buffer is unchanged.
            EnsureBytes(contentSize);

            // A fixed-size sequence must divide evenly; for example, 10 bytes of ints (4 each) is
            // rejected.
            if (bytesPerElement > 0 && contentSize % bytesPerElement != 0)
                throw new MalformedSequenceException("contentBytes % bytesPerElement != 0");

            // The enumerable keeps a reference to the same byte array and decodes lazily, so
            // changes made to the buffer before enumeration are seen.
            var brEnum = new BrEnumerable<T>(m_buff.Data, m_cursor, contentSize, readMethod);
            // The reader skips the whole content at once, so the sequence is consumed even if it
            // is never enumerated.
            m_cursor += contentSize;
            return brEnum;
        }

        private T[] ReadArray_Bytes<T>()
        {
            var size = ReadVarint32(false);
            EnsureBytes(size);

            var arr = new T[size];
            // BlockCopy counts bytes, which matches the element count only because bool, byte and
            // sbyte are one byte each.
            System.Buffer.BlockCopy(m_buff.Data, m_cursor, arr, 0, size);
            m_cursor += size;
            return arr;
        }

        private class MalformedSequenceException : Exception
        {
            public MalformedSequenceException(string message) : base(message) { }
        }

        private struct StringReader
        {
            private Encoding m_encoding;
            public StringReader(Encoding encoding)
            {
                m_encoding = encoding;
            }

            public string Read(byte[] data, int end, ref int cursor)
            {
                return Read(m_encoding, data, end, ref cursor);
            }

            public static string Read(Encoding encoding, byte[] data, int end, ref int cursor)
            {
                // Despite its name, this value is a byte count; GetString decodes exactly that
                // many bytes.
                var charCount = ReadVarint32(false, data, end, ref cursor);
                // A zero length returns the empty string before any further bounds check or
                // decoding.
                if (charCount == 0)
                    return string.Empty;

                EnsureBytes(end, cursor, charCount);

                var str = encoding.GetString(data, cursor, charCount);
                cursor += charCount;
                return str;
            }
        }

        private class BrEnumerable<T> : IEnumerable<T>
        {
            private byte[] m_data;
            private int m_offset;
            private int m_size;
            private ReadMethod<T> m_readMethod;

            public BrEnumerable(byte[] data, int offset, int size, ReadMethod<T> readMethod)
            {
                m_data = data;
                m_offset = offset;
                m_size = size;
                m_readMethod = readMethod;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return new BrEnumerator<T>(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return new BrEnumerator<T>(this);
            }

            public byte[] Data { get { return m_data; } }
            public int Offset { get { return m_offset; } }
            public int Size { get { return m_size; } }
            public ReadMethod<T> ReadMethod { get { return m_readMethod; } }
        }

        private class BrEnumerator<T> : IEnumerator<T>
        {
            private BrEnumerable<T> m_host;
            private int m_cursor;
            private T m_value;

            public BrEnumerator(BrEnumerable<T> host)
            {
                m_host = host;
                m_cursor = host.Offset;
            }

            public void Dispose() { }

            public bool MoveNext()
            {
                // The end is fixed by the sequence, so every element read is bounded by the
                // sequence content, not by the whole buffer.
                var end = m_host.Offset + m_host.Size;
                if (m_cursor >= end)
                    return false;

                // Each MoveNext decodes one element, so enumerating the sequence twice decodes it
                // twice; a malformed element throws during enumeration.
                m_value = m_host.ReadMethod(m_host.Data, end, ref m_cursor);
                return true;
            }

            /// <summary>
            /// Reset rewinds to the start of the content, so the same enumerator can decode the
            /// sequence again.
            /// </summary>
            public void Reset() { m_cursor = m_host.Offset; m_value = default(T); }


            public T Current { get { return m_value; } }

            object System.Collections.IEnumerator.Current { get { return m_value; } }

        }

        private class NotEnoughDataException : Exception { }

        private delegate T ReadMethod<T>(byte[] data, int end, ref int cursor);
    }
}
