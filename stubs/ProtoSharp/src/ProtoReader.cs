// Stand-in for the ProtoSharp runtime, written from its callers: the field reader.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ProtoSharp
{
    /// <summary>A slice of a byte array, handed out without copying.</summary>
    public struct ProtoBufferRef
    {
        internal ProtoBufferRef(byte[] buffer, int start, int length)
        {
            Buffer = buffer;
            Start = start;
            Length = length;
        }

        public byte[] Buffer { get; }
        public int Start { get; }
        public int Length { get; }

        /// <summary>
        /// Throws ArgumentException for a null buffer or a range outside it, and a ProtoException when
        /// the range holds fewer than requiredLength bytes.
        /// </summary>
        public static void Check(byte[] buffer, int start, int length, int requiredLength)
        {
            CheckRange(buffer, start, length);
            if (length < requiredLength)
                throw new ProtoMalformedException($"Truncated input: {length} bytes where {requiredLength} are needed.");
        }

        internal static void CheckRange(byte[] buffer, int start, int length)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            if (start < 0 || start > buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || length > buffer.Length - start) throw new ArgumentOutOfRangeException(nameof(length));
        }
    }

    /// <summary>
    /// Enumerates the fields of a message. Each field's key, wire type and payload span are parsed
    /// before it is yielded, so fields the caller does not read are skipped. Every enumeration starts
    /// again at the beginning of the range.
    /// </summary>
    public sealed class ProtoReader : IEnumerable<ProtoFieldReader>
    {
        private readonly byte[] m_buffer;
        private readonly int m_start;
        private readonly int m_length;

        public ProtoReader(byte[] buffer, int start, int length)
        {
            if (length != 0 || buffer != null)
                ProtoBufferRef.CheckRange(buffer, start, length);
            m_buffer = buffer;
            m_start = start;
            m_length = length;
        }

        public IEnumerator<ProtoFieldReader> GetEnumerator() => new Enumerator(m_buffer, m_start, m_start + m_length);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private sealed class Enumerator : IEnumerator<ProtoFieldReader>
        {
            private readonly byte[] m_buffer;
            private readonly int m_begin;
            private readonly int m_end;
            private int m_position;

            public Enumerator(byte[] buffer, int begin, int end)
            {
                m_buffer = buffer;
                m_begin = begin;
                m_end = end;
                m_position = begin;
            }

            public ProtoFieldReader Current { get; private set; }
            object IEnumerator.Current => Current;

            public bool MoveNext()
            {
                if (m_position >= m_end) return false;
                m_position += ProtoVarint.Read(out ulong key, m_buffer, m_position, m_end - m_position);
                ulong tag = key >> 3;
                int wireType = (int)(key & 7);
                if (tag == 0 || tag > uint.MaxValue) throw new ProtoMalformedException($"Invalid field tag {tag}.");
                int payloadStart = m_position;
                ulong value = 0;
                int payloadLength;
                switch (wireType)
                {
                    case WireType.Varint:
                        payloadLength = ProtoVarint.Read(out value, m_buffer, m_position, m_end - m_position);
                        break;
                    case WireType.Fixed64:
                        payloadLength = 8;
                        break;
                    case WireType.Fixed32:
                        payloadLength = 4;
                        break;
                    case WireType.LengthDelimited:
                        int prefix = ProtoVarint.Read(out ulong size, m_buffer, m_position, m_end - m_position);
                        if (size > (ulong)(m_end - m_position - prefix))
                            throw new ProtoMalformedException($"Field {tag} runs past the end of the message.");
                        payloadStart += prefix;
                        payloadLength = (int)size;
                        m_position += prefix;
                        break;
                    default:
                        throw new ProtoMalformedException($"Field {tag} has unknown wire type {wireType}.");
                }
                if (payloadLength > m_end - m_position)
                    throw new ProtoMalformedException($"Field {tag} runs past the end of the message.");
                m_position += payloadLength;
                Current = new ProtoFieldReader(m_buffer, (uint)tag, wireType, payloadStart, payloadLength, value);
                return true;
            }

            public void Reset() => m_position = m_begin;

            public void Dispose() { }
        }
    }

    /// <summary>One field of a message; its value is decoded by the wire type actually present.</summary>
    public struct ProtoFieldReader
    {
        private readonly byte[] m_buffer;
        private readonly int m_wireType;
        private readonly int m_start;
        private readonly int m_length;
        private readonly ulong m_varint;

        internal ProtoFieldReader(byte[] buffer, uint tag, int wireType, int start, int length, ulong varint)
        {
            m_buffer = buffer;
            Tag = tag;
            m_wireType = wireType;
            m_start = start;
            m_length = length;
            m_varint = varint;
        }

        public uint Tag { get; }

        public uint ToUInt32(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (m_wireType == WireType.Varint)
                return EncodingGroup.IsZigZag(encoding) ? (uint)ProtoVarint.DecodeZigZag((uint)m_varint) : (uint)m_varint;
            return (uint)ReadFixed();
        }

        public int ToInt32(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (m_wireType == WireType.Varint)
                return EncodingGroup.IsZigZag(encoding) ? ProtoVarint.DecodeZigZag((uint)m_varint) : (int)m_varint;
            return (int)ReadFixed();
        }

        public ulong ToUInt64(ProtoFieldEncoding encoding)
        {
            if (m_wireType == WireType.Varint)
                return EncodingGroup.IsZigZag(encoding) ? (ulong)ProtoVarint.DecodeZigZag64(m_varint) : m_varint;
            return ReadFixed();
        }

        public long ToInt64(ProtoFieldEncoding encoding)
        {
            if (m_wireType == WireType.Varint)
                return EncodingGroup.IsZigZag(encoding) ? ProtoVarint.DecodeZigZag64(m_varint) : (long)m_varint;
            return m_wireType == WireType.Fixed32 ? (int)(uint)ReadFixed() : (long)ReadFixed();
        }

        public float ToFloat()
        {
            Expect(WireType.Fixed32);
            return BitConverter.Int32BitsToSingle((int)(uint)ReadFixed());
        }

        public bool ToBool()
        {
            Expect(WireType.Varint);
            return m_varint != 0;
        }

        public string ToString(ProtoFieldEncoding encoding)
        {
            Expect(WireType.LengthDelimited);
            var text = EncodingGroup.IsUtf16(encoding) ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8;
            return text.GetString(m_buffer, m_start, m_length);
        }

        public ProtoBufferRef ToBytesRef()
        {
            Expect(WireType.LengthDelimited);
            return new ProtoBufferRef(m_buffer, m_start, m_length);
        }

        public IEnumerable<float> ToPackedFloats()
        {
            if (m_wireType != WireType.LengthDelimited) return new[] { ToFloat() };
            if (m_length % 4 != 0) throw new ProtoMalformedException($"Packed floats of field {Tag} are truncated.");
            var result = new float[m_length / 4];
            for (int i = 0; i < result.Length; i++)
                result[i] = BitConverter.Int32BitsToSingle((int)(uint)ReadLittleEndian(m_start + 4 * i, 4));
            return result;
        }

        public IEnumerable<uint> ToPackedUInt32s(ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (m_wireType != WireType.LengthDelimited) return new[] { ToUInt32(encoding) };
            var raw = ReadPacked(encoding, 4);
            var result = new uint[raw.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = EncodingGroup.IsZigZag(encoding) ? (uint)ProtoVarint.DecodeZigZag((uint)raw[i]) : (uint)raw[i];
            return result;
        }

        public IEnumerable<int> ToPackedInt32s(ProtoFieldEncoding encoding)
        {
            if (m_wireType != WireType.LengthDelimited) return new[] { ToInt32(encoding) };
            var raw = ReadPacked(encoding, 4);
            var result = new int[raw.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = EncodingGroup.IsZigZag(encoding) ? ProtoVarint.DecodeZigZag((uint)raw[i]) : (int)raw[i];
            return result;
        }

        public IEnumerable<ulong> ToPackedUInt64s(ProtoFieldEncoding encoding)
        {
            if (m_wireType != WireType.LengthDelimited) return new[] { ToUInt64(encoding) };
            var raw = ReadPacked(encoding, 8);
            var result = new ulong[raw.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = EncodingGroup.IsZigZag(encoding) ? (ulong)ProtoVarint.DecodeZigZag64(raw[i]) : raw[i];
            return result;
        }

        public IEnumerable<long> ToPackedInt64s(ProtoFieldEncoding encoding)
        {
            if (m_wireType != WireType.LengthDelimited) return new[] { ToInt64(encoding) };
            var raw = ReadPacked(encoding, 8);
            var result = new long[raw.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = EncodingGroup.IsZigZag(encoding) ? ProtoVarint.DecodeZigZag64(raw[i]) : (long)raw[i];
            return result;
        }

        // Raw elements of a packed payload: fixed-width ones of the given size, or varints.
        private List<ulong> ReadPacked(ProtoFieldEncoding encoding, int fixedSize)
        {
            var result = new List<ulong>();
            int end = m_start + m_length;
            if (EncodingGroup.IsFixed(encoding))
            {
                if (m_length % fixedSize != 0) throw new ProtoMalformedException($"Packed field {Tag} is truncated.");
                for (int p = m_start; p < end; p += fixedSize) result.Add(ReadLittleEndian(p, fixedSize));
            }
            else
            {
                for (int p = m_start; p < end;)
                {
                    p += ProtoVarint.Read(out ulong v, m_buffer, p, end - p);
                    result.Add(v);
                }
            }
            return result;
        }

        private ulong ReadFixed()
        {
            if (m_wireType != WireType.Fixed32 && m_wireType != WireType.Fixed64)
                throw new ProtoMalformedException($"Field {Tag} has wire type {m_wireType}, not an integer.");
            return ReadLittleEndian(m_start, m_length);
        }

        private ulong ReadLittleEndian(int start, int size)
        {
            ulong v = 0;
            for (int i = 0; i < size; i++) v |= (ulong)m_buffer[start + i] << (8 * i);
            return v;
        }

        private void Expect(int wireType)
        {
            if (m_wireType != wireType)
                throw new ProtoMalformedException($"Field {Tag} has wire type {m_wireType}, expected {wireType}.");
        }
    }
}
