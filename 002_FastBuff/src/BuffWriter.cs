/*
 * Serializes values into a growable byte buffer in a length-prefixed binary format, and reports
 * ahead of time how many bytes each value will take. Every public Add overload goes through one of
 * three groups of writers. AddFixed16/32/64 put fixed-width values in little-endian order,
 * AddVarint16/32/64 write variable-length integers with optional zigzag, and the AddSequence_
 * helpers write a length prefix for a collection and then its elements. The static GetSize
 * overloads compute sizes with the same Varint and fixed-width rules the Add overloads use.
 * Add(IEnumerable<string>) and Add(IEnumerable<IMessageBlock>) rely on that agreement to compute
 * their prefixes. All output goes to the single IOutputBuffer held in m_ob and is appended at its
 * current Size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FastBuff
{
    public class BuffWriter
    {
        /// <summary>
        /// Both constants are handed to OutputBuffer by the default constructor; how they shape the
        /// buffer is decided there, not here.
        /// </summary>
        const int AlignBytes = 16;
        const int IncreaseFactor = 2;


        /// <summary>
        /// Every write lands here; the manual writers read its Size as the write offset before
        /// extending it, then fill Data from that offset.
        /// </summary>
        IOutputBuffer m_ob;

        /// <summary>
        /// capacity is passed straight through to the new OutputBuffer, with 0 as the default.
        /// </summary>
        public BuffWriter(int capacity = 0)
        {
            m_ob = new OutputBuffer(AlignBytes, IncreaseFactor, capacity);
        }

        /// <summary>
        /// Wraps a caller-supplied buffer; since write offsets come from its Size, new bytes follow
        /// whatever it already holds.
        /// </summary>
        public BuffWriter(IOutputBuffer ob)
        {
            m_ob = ob;
        }

        #region Add
        // Non sequential
        public void Add(bool value)
        {
            // A bool always takes exactly one byte: 1 for true, 0 for false.
            m_ob.Add(unchecked((byte)(value ? 1 : 0)));
        }

        public void Add(byte value)
        {
            m_ob.Add(value);
        }

        public void Add(sbyte value)
        {
            // unchecked keeps the two's-complement bits, so -1 is stored as the single byte 0xFF.
            m_ob.Add(unchecked((byte)value));
        }

        public unsafe void Add(char value)
        {
            // Passes the address of the parameter copy, so the fixed writer reads the value's own
            // two in-memory bytes.
            AddFixed16(&value);
        }

        public unsafe void Add(float value)
        {
            // The float goes out as its raw 4-byte IEEE 754 bit pattern, not converted to an
            // integer.
            AddFixed32(&value);
        }

        public unsafe void Add(double value)
        {
            AddFixed64(&value);
        }

        public unsafe void Add(ushort value, bool varint)
        {
            // The varint path reinterprets the bits as short with zigzag off; for example 65535
            // becomes -1 before it reaches AddVarint16.
            if (varint) AddVarint16(unchecked((short)value), false);
            else AddFixed16(&value);
        }

        public unsafe void Add(short value, SignedIntegerEncoding encoding)
        {
            // Anything other than Fixed takes the varint path and only VarintZz turns zigzag on,
            // so an encoding value outside the enum is written as plain Varint.
            if (encoding == SignedIntegerEncoding.Fixed) AddFixed16(&value);
            else AddVarint16(value, encoding == SignedIntegerEncoding.VarintZz);
        }

        public unsafe void Add(uint value, bool varint)
        {
            if (varint) AddVarint32(unchecked((int)value), false);
            else AddFixed32(&value);
        }

        public unsafe void Add(int value, SignedIntegerEncoding encoding)
        {
            if (encoding == SignedIntegerEncoding.Fixed) AddFixed32(&value);
            else AddVarint32(value, encoding == SignedIntegerEncoding.VarintZz);
        }

        public unsafe void Add(ulong value, bool varint)
        {
            if (varint) AddVarint64(unchecked((long)value), false);
            else AddFixed64(&value);
        }

        public unsafe void Add(long value, SignedIntegerEncoding encoding)
        {
            if (encoding == SignedIntegerEncoding.Fixed) AddFixed64(&value);
            else AddVarint64(value, encoding == SignedIntegerEncoding.VarintZz);
        }

        public void Add(string value, Encoding encoding)
        {
            // Null and empty strings both write one zero byte, the same as a zero length prefix,
            // so the two cannot be told apart in the output.
            if (string.IsNullOrEmpty(value))
            {
                m_ob.Add(0);
                return;
            }

            // The prefix counts encoded bytes, not characters; for example "é" in UTF-8 has Length
            // 1 but a byte count of 2.
            var bytesLength = encoding.GetByteCount(value);
            AddVarint32(bytesLength, false);

            // Room is reserved first and the encoder writes straight into Data at the old Size, so
            // no intermediate byte array is made; Data is read only after AddSize has made room.
            int offset = m_ob.Size;
            m_ob.AddSize(bytesLength);
            encoding.GetBytes(value, 0, value.Length, m_ob.Data, offset);
        }

        public void Add(IMessageBlock value)
        {
            // Check throws before any byte is written, so a block with a bad window leaves the
            // output unchanged.
            value.Check();
            // The prefix covers the varint Id plus the payload, but not the prefix itself.
            var contentBytes = Varint.GetSize(value.Id) + value.Size;

            AddVarint32(contentBytes, false);
            // The uint Id goes through an unchecked int cast, which keeps its bits.
            AddVarint32(unchecked((int)value.Id), false);
            // An empty payload writes only the prefix and the Id.
            if (value.Size > 0)
            {
                var offset = m_ob.Size;
                m_ob.AddSize(value.Size);
                Buffer.BlockCopy(value.Data, value.Offset, m_ob.Data, offset, value.Size);
            }
        }

        // Sequential
        public void Add(bool[] values)
        {
            AddSequence_Bytes(values);
        }

        public void Add(IEnumerable<bool> values)
        {
            // Enumerables are converted one element at a time, giving 1 or 0 per bool, while
            // arrays take the block-copy overload.
            AddSequence_Bytes(values, v => unchecked((byte)(v ? 1 : 0)));
        }

        public void Add(byte[] values)
        {
            AddSequence_Bytes(values);
        }

        public void Add(IEnumerable<byte> values)
        {
            AddSequence_Bytes(values, v => v);
        }

        public void Add(sbyte[] values)
        {
            AddSequence_Bytes(values);
        }

        public void Add(IEnumerable<sbyte> values)
        {
            AddSequence_Bytes(values, v => unchecked((byte)v));
        }

        public unsafe void Add(IEnumerable<char> values)
        {
            // For fixed-width sequences the prefix is count times element width; for example 3
            // chars give a prefix of 6.
            AddSequence_Fixed(values, 2,
                v => AddFixed16(&v)
            );
        }

        public unsafe void Add(IEnumerable<float> values)
        {
            AddSequence_Fixed(values, 4,
                v => AddFixed32(&v)
            );
        }

        public unsafe void Add(IEnumerable<double> values)
        {
            AddSequence_Fixed(values, 8,
                v => AddFixed64(&v)
            );
        }

        public unsafe void Add(IEnumerable<ushort> values, bool varint)
        {
            // The size function must give exactly the varint length each element writes, because
            // the sum becomes the prefix before any element is written.
            if (varint)
                AddSequence_VarLength(values,
                    v => Varint.GetSize(v),
                    v => AddVarint16(unchecked((short)v), false)
                );
            else
                AddSequence_Fixed(values, 2,
                    v => AddFixed16(&v)
                );
        }

        public unsafe void Add(IEnumerable<short> values, SignedIntegerEncoding encoding)
        {
            // An encoding value outside these three cases writes nothing at all, not even the zero
            // byte an empty sequence gets.
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    AddSequence_Fixed(values, 2,
                        v => AddFixed16(&v)
                    );
                    break;

                case SignedIntegerEncoding.Varint:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(v),
                        v => AddVarint16(v, false)
                    );
                    break;

                case SignedIntegerEncoding.VarintZz:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(Varint.EncodeZigZag(v)),
                        v => AddVarint16(v, true)
                    );
                    break;
            }
        }

        public unsafe void Add(IEnumerable<uint> values, bool varint)
        {
            if (varint)
                AddSequence_VarLength(values,
                    v => Varint.GetSize(v),
                    v => AddVarint32(unchecked((int)v), false)
                );
            else
                AddSequence_Fixed(values, 4,
                    v => AddFixed32(&v)
                );
        }

        public unsafe void Add(IEnumerable<int> values, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    AddSequence_Fixed(values, 4,
                        v => AddFixed32(&v)
                    );
                    break;

                case SignedIntegerEncoding.Varint:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(v),
                        v => AddVarint32(v, false)
                    );
                    break;

                case SignedIntegerEncoding.VarintZz:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(Varint.EncodeZigZag(v)),
                        v => AddVarint32(v, true)
                    );
                    break;
            }
        }

        public unsafe void Add(IEnumerable<ulong> values, bool varint)
        {
            if (varint)
                AddSequence_VarLength(values,
                    v => Varint.GetSize(v),
                    v => AddVarint64(unchecked((long)v), false)
                );
            else
                AddSequence_Fixed(values, 8,
                    v => AddFixed64(&v)
                );
        }

        public unsafe void Add(IEnumerable<long> values, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    AddSequence_Fixed(values, 8,
                        v => AddFixed64(&v)
                    );
                    break;

                case SignedIntegerEncoding.Varint:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(v),
                        v => AddVarint64(v, false)
                    );
                    break;

                case SignedIntegerEncoding.VarintZz:
                    AddSequence_VarLength(values,
                        v => Varint.GetSize(Varint.EncodeZigZag(v)),
                        v => AddVarint64(v, true)
                    );
                    break;
            }
        }

        public void Add(IEnumerable<string> values, Encoding encoding)
        {
            // GetSize(string) counts 1 byte for null or empty and prefix plus bytes otherwise,
            // which is what Add(string) writes, so each element keeps its own length inside the
            // outer one.
            AddSequence_VarLength(values,
                v => GetSize(v, encoding),
                v => Add(v, encoding)
            );
        }

        public void Add(IEnumerable<IMessageBlock> values)
        {
            // Mirrors Add(IMessageBlock): the inner prefix, then the varint Id and the payload it
            // covers.
            AddSequence_VarLength(values,
                v => {
                    var contentBytes = Varint.GetSize(v.Id) + v.Size;
                    return Varint.GetSize(contentBytes) + contentBytes;
                },
                v => Add(v)
            );
        }
        #endregion


        #region GetSize
        // Non sequential
        public static int GetSize(bool value) { return sizeof(byte); }
        public static int GetSize(byte value) { return sizeof(byte); }
        public static int GetSize(sbyte value) { return sizeof(byte); }
        /// <summary>
        /// Fixed-width sizes come from the ByteCount constants and never depend on the value.
        /// </summary>
        public static int GetSize(char value) { return FastBuff.Fixed16.ByteCount; }
        public static int GetSize(float value) { return FastBuff.Fixed32.ByteCount; }
        public static int GetSize(double value) { return FastBuff.Fixed64.ByteCount; }

        public static int GetSize(ushort value, bool varint)
        {
            return varint ? Varint.GetSize(value) : FastBuff.Fixed16.ByteCount;
        }

        public static int GetSize(short value, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return FastBuff.Fixed16.ByteCount;
                case SignedIntegerEncoding.Varint:
                    return Varint.GetSize(value);
                case SignedIntegerEncoding.VarintZz:
                    // Zigzags the value and jumps to the Varint case with goto, so that case
                    // measures the encoded form, as AddVarint16 does with zigZag on.
                    value = unchecked((short)Varint.EncodeZigZag(value));
                    goto case SignedIntegerEncoding.Varint;
            }

            // Reached only for an encoding value that none of the cases handle.
            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(uint value, bool varint)
        {
            return varint ? Varint.GetSize(value) : FastBuff.Fixed32.ByteCount;
        }

        public static int GetSize(int value, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return FastBuff.Fixed32.ByteCount;
                case SignedIntegerEncoding.Varint:
                    return Varint.GetSize(value);
                case SignedIntegerEncoding.VarintZz:
                    value = unchecked((int)Varint.EncodeZigZag(value));
                    goto case SignedIntegerEncoding.Varint;
            }

            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(ulong value, bool varint)
        {
            return varint ? Varint.GetSize(value) : FastBuff.Fixed64.ByteCount;
        }

        public static int GetSize(long value, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return FastBuff.Fixed64.ByteCount;
                case SignedIntegerEncoding.Varint:
                    return Varint.GetSize(value);
                case SignedIntegerEncoding.VarintZz:
                    value = unchecked((long)Varint.EncodeZigZag(value));
                    goto case SignedIntegerEncoding.Varint;
            }

            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(string value, Encoding encoding)
        {
            // One byte, the single zero that Add(string) writes for null or empty.
            if (string.IsNullOrEmpty(value)) return sizeof(byte);

            var bytesLength = encoding.GetByteCount(value);
            return GetSequenceSize(bytesLength);
        }

        /// <summary>
        /// Length prefix plus content; for example 3 doubles give 24 content bytes and a result of
        /// Varint.GetSize(24) + 24.
        /// </summary>
        public static int GetSequenceSize(int size)
        {
            return Varint.GetSize(size) + size;
        }

        // Sequential
        public static int GetSize(bool[] values) { return GetSequenceSize(values.Length); }
        /// <summary>
        /// Count() on a non-collection walks the whole sequence just to size it.
        /// </summary>
        public static int GetSize(IEnumerable<bool> values) { return GetSequenceSize(values.Count()); }
        public static int GetSize(byte[] values) { return GetSequenceSize(values.Length); }
        public static int GetSize(IEnumerable<byte> values) { return GetSequenceSize(values.Count()); }
        public static int GetSize(sbyte[] values) { return GetSequenceSize(values.Length); }
        public static int GetSize(IEnumerable<sbyte> values) { return GetSequenceSize(values.Count()); }
        public static int GetSize(IEnumerable<char> values) { return GetSequenceSize(values.Count() * FastBuff.Fixed16.ByteCount); }
        public static int GetSize(IEnumerable<float> values) { return GetSequenceSize(values.Count() * FastBuff.Fixed32.ByteCount); }
        public static int GetSize(IEnumerable<double> values) { return GetSequenceSize(values.Count() * FastBuff.Fixed64.ByteCount); }

        public static int GetSize(IEnumerable<ushort> values, bool varint)
        {
            // The varint sum visits every element, while the fixed case needs only the count.
            if (varint)
                return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));
            else
                return GetSequenceSize(values.Count() * FastBuff.Fixed16.ByteCount);
        }

        public static int GetSize(IEnumerable<short> values, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return GetSequenceSize(values.Count() * FastBuff.Fixed16.ByteCount);

                case SignedIntegerEncoding.Varint:
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));

                case SignedIntegerEncoding.VarintZz:
                    // Each element is zigzagged before it is measured, matching AddVarint16 with
                    // zigZag set.
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(Varint.EncodeZigZag(v))));
            }

            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(IEnumerable<uint> values, bool varint)
        {
            if (varint)
                return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));
            else
                return GetSequenceSize(values.Count() * FastBuff.Fixed32.ByteCount);
        }

        public static int GetSize(IEnumerable<int> values, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return GetSequenceSize(values.Count() * FastBuff.Fixed32.ByteCount);

                case SignedIntegerEncoding.Varint:
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));

                case SignedIntegerEncoding.VarintZz:
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(Varint.EncodeZigZag(v))));
            }

            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(IEnumerable<ulong> values, bool varint)
        {
            if (varint)
                return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));
            else
                return GetSequenceSize(values.Count() * FastBuff.Fixed64.ByteCount);
        }

        public static int GetSize(IEnumerable<long> values, SignedIntegerEncoding encoding)
        {
            switch (encoding)
            {
                case SignedIntegerEncoding.Fixed:
                    return GetSequenceSize(values.Count() * FastBuff.Fixed64.ByteCount);

                case SignedIntegerEncoding.Varint:
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(v)));

                case SignedIntegerEncoding.VarintZz:
                    return GetSequenceSize(values.Sum(v => Varint.GetSize(Varint.EncodeZigZag(v))));
            }

            throw new ArgumentException($"Unknown {nameof(SignedIntegerEncoding)}", nameof(encoding));
        }

        public static int GetSize(IEnumerable<string> values, Encoding encoding)
        {
            // Sums each string's own prefixed size, so the outer prefix covers the inner prefixes
            // as well as the text.
            return GetSequenceSize(values.Sum(v => GetSize(v, encoding)));
        }
        #endregion

        /// <summary>
        /// Exposes the underlying buffer so callers can reach the bytes written so far.
        /// </summary>
        public IOutputBuffer OutputBuffer { get { return m_ob; } }

        #region Fixed
        /// <summary>
        /// Writes a 2-byte value in little-endian order, copying memory directly on little-endian
        /// hosts and swapping bytes otherwise.
        /// </summary>
        unsafe void AddFixed16(void* pointer)
        {
            if (BitConverter.IsLittleEndian)
                m_ob.Add(pointer, sizeof(ushort));
            else
            {
                // On a big-endian host it reserves 2 bytes and writes them reversed, so 0x1234
                // comes out as 34 12, the same as on a little-endian host.
                var offset = m_ob.Size;
                m_ob.AddSize(sizeof(ushort));
                var p = (byte*)pointer;
                m_ob.Data[offset + 0] = p[1];
                m_ob.Data[offset + 1] = p[0];
            }
        }

        unsafe void AddFixed32(void* pointer)
        {
            if (BitConverter.IsLittleEndian)
                m_ob.Add(pointer, sizeof(uint));
            else
            {
                var offset = m_ob.Size;
                m_ob.AddSize(sizeof(uint));
                var p = (byte*)pointer;
                // Example: 0x01020304 is stored as 01 02 03 04 here and written as 04 03 02 01,
                // matching the little-endian path.
                m_ob.Data[offset + 0] = p[3];
                m_ob.Data[offset + 1] = p[2];
                m_ob.Data[offset + 2] = p[1];
                m_ob.Data[offset + 3] = p[0];
            }
        }

        unsafe void AddFixed64(void* pointer)
        {
            if (BitConverter.IsLittleEndian)
                m_ob.Add(pointer, sizeof(ulong));
            else
            {
                var offset = m_ob.Size;
                m_ob.AddSize(sizeof(ulong));
                var p = (byte*)pointer;
                // Index 7 down to 0 reverses all 8 bytes into little-endian order.
                m_ob.Data[offset + 0] = p[7];
                m_ob.Data[offset + 1] = p[6];
                m_ob.Data[offset + 2] = p[5];
                m_ob.Data[offset + 3] = p[4];
                m_ob.Data[offset + 4] = p[3];
                m_ob.Data[offset + 5] = p[2];
                m_ob.Data[offset + 6] = p[1];
                m_ob.Data[offset + 7] = p[0];
            }
        }
        #endregion

        #region Varint
        void AddVarint16(short value, bool zigZag)
        {
            // Zero goes out as one zero byte without calling Varint; zigzag of 0 is also 0, so
            // doing this check before the zigzag step gives the same result.
            if (value == 0)
            {
                m_ob.Add(0);
                return;
            }

            // unchecked keeps the zigzag-encoded bits when narrowing back to short, so the same
            // Varint overloads measure and write it.
            if (zigZag) value = unchecked((short)Varint.EncodeZigZag(value));

            var offset = m_ob.Size;
            // GetSize and Write receive the same value, so the room reserved matches exactly what
            // Write fills.
            m_ob.AddSize(Varint.GetSize(value));
            Varint.Write(value, m_ob.Data, offset);
        }

        void AddVarint32(int value, bool zigZag)
        {
            if (value == 0)
            {
                m_ob.Add(0);
                return;
            }

            if (zigZag) value = unchecked((int)Varint.EncodeZigZag(value));

            var offset = m_ob.Size;
            m_ob.AddSize(Varint.GetSize(value));
            Varint.Write(value, m_ob.Data, offset);
        }

        void AddVarint64(long value, bool zigZag)
        {
            if (value == 0)
            {
                m_ob.Add(0);
                return;
            }

            if (zigZag) value = unchecked((long)Varint.EncodeZigZag(value));

            var offset = m_ob.Size;
            m_ob.AddSize(Varint.GetSize(value));
            Varint.Write(value, m_ob.Data, offset);
        }
        #endregion

        #region template
        /// <summary>
        /// Buffer.BlockCopy copies raw bytes from a primitive array, so the element count equals
        /// the byte count only because bool, byte and sbyte are each one byte.
        /// </summary>
        void AddSequence_Bytes(Array values)
        {
            // A null array throws before anything is written.
            if (values == null) throw new ArgumentNullException("values");

            var size = values.Length;
            if (size == 0)
            {
                m_ob.Add(0);
                return;
            }

            // Here the prefix is the element count, which for these one-byte types is also the
            // content length.
            AddVarint32(size, false);

            var offset = m_ob.Size;
            m_ob.AddSize(size);
            Buffer.BlockCopy(values, 0, m_ob.Data, offset, size);
        }

        /// <summary>
        /// A non-list sequence is walked twice, once by Count and once to fill, so it must yield
        /// the same elements both times or the prefix will not match.
        /// </summary>
        void AddSequence_Bytes<T>(IEnumerable<T> values, Func<T, byte> convertToByte)
        {
            if (values == null) throw new ArgumentNullException("values");

            var size = values.Count();
            if (size == 0)
            {
                m_ob.Add(0);
                return;
            }

            AddVarint32(size, false);

            var offset = m_ob.Size;
            m_ob.AddSize(size);
            // An IList is filled by index; any other sequence is walked with a running offset into
            // the reserved room.
            var list = values as IList<T>;
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                    m_ob.Data[offset + i] = convertToByte(list[i]);
            }
            else
            {
                foreach (var i in values)
                {
                    m_ob.Data[offset] = convertToByte(i);
                    ++offset;
                }
            }
        }

        void AddSequence_Fixed<T>(IEnumerable<T> values, int bytesPerElement,
            Action<T> add)
        {
            if (values == null) throw new ArgumentNullException("values");

            var size = values.Count();
            if (size == 0)
            {
                m_ob.Add(0);
                return;
            }

            // The prefix is count times bytesPerElement, not the count; for example 5 floats give
            // 20.
            AddVarint32(size * bytesPerElement, false);

            // Room for all the content is requested once, before the add callbacks write each
            // element.
            m_ob.EnsureFree(size * bytesPerElement);
            var list = values as IList<T>;
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                    add(list[i]);
            }
            else
            {
                foreach (var i in values)
                    add(i);
            }
        }

        /// <summary>
        /// A non-list sequence is walked three times, by Count, by the size sum and by the write
        /// pass; getContentBytes must agree with add element by element or the prefix will not
        /// match the content.
        /// </summary>
        void AddSequence_VarLength<T>(IEnumerable<T> values, Func<T, int> getContentBytes,
            Action<T> add)
        {
            if (values == null) throw new ArgumentNullException("values");

            // An empty sequence writes one zero byte and skips both passes.
            if (values.Count() == 0)
            {
                m_ob.Add(0);
                return;
            }

            var list = values as IList<T>;

            var contentBytes = 0;
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                    contentBytes += getContentBytes(list[i]);
            }
            else
            {
                foreach (var i in values)
                    contentBytes += getContentBytes(i);
            }

            // The prefix has to be known before the content, which is why sizes are summed in a
            // separate pass first.
            AddVarint32(contentBytes, false);

            m_ob.EnsureFree(contentBytes);
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                    add(list[i]);
            }
            else
            {
                foreach (var i in values)
                    add(i);
            }
        }
        #endregion
    }
}
