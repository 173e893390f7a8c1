// Stand-in for the ProtoSharp runtime, written from its callers: the field writer.
using System;
using System.Collections.Generic;

namespace ProtoSharp
{
    /// <summary>
    /// Writes a message as a flat run of keyed fields. Integers are varints (Int32/Int64 sign-extended
    /// to 64 bits), zigzag varints for the zigzag encodings, or little-endian fixed 4/8 bytes for the
    /// fixed encodings; floats take 4 bytes; strings, bytes and packed runs are length-delimited.
    /// </summary>
    public sealed class ProtoWriter
    {
        private byte[] m_buffer = new byte[64];
        private int m_length;

        public byte[] ToBytesBuffer()
        {
            var result = new byte[m_length];
            Buffer.BlockCopy(m_buffer, 0, result, 0, m_length);
            return result;
        }

        public void WriteBytes(uint tag, byte[] value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            WriteKey(tag, WireType.LengthDelimited);
            WriteRawVarint((ulong)value.Length);
            WriteRaw(value, 0, value.Length);
        }

        public void WriteString(uint tag, string value, ProtoFieldEncoding encoding)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            var text = EncodingGroup.IsUtf16(encoding) ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8;
            WriteBytes(tag, text.GetBytes(value));
        }

        public void WriteBool(uint tag, bool value)
        {
            WriteKey(tag, WireType.Varint);
            WriteRawVarint(value ? 1UL : 0UL);
        }

        public void WriteFloat(uint tag, float value)
        {
            WriteKey(tag, WireType.Fixed32);
            WriteFixed32((uint)BitConverter.SingleToInt32Bits(value));
        }

        public void WriteUInt32(uint tag, uint value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (EncodingGroup.IsFixed(encoding)) { WriteKey(tag, WireType.Fixed32); WriteFixed32(value); }
            else { WriteKey(tag, WireType.Varint); WriteRawVarint(Varint32(value, encoding)); }
        }

        public void WriteInt32(uint tag, int value, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (EncodingGroup.IsFixed(encoding)) { WriteKey(tag, WireType.Fixed32); WriteFixed32((uint)value); }
            else { WriteKey(tag, WireType.Varint); WriteRawVarint(VarintSigned32(value, encoding)); }
        }

        public void WriteUInt64(uint tag, ulong value, ProtoFieldEncoding encoding)
        {
            if (EncodingGroup.IsFixed(encoding)) { WriteKey(tag, WireType.Fixed64); WriteFixed64(value); }
            else { WriteKey(tag, WireType.Varint); WriteRawVarint(Varint64(value, encoding)); }
        }

        public void WriteInt64(uint tag, long value, ProtoFieldEncoding encoding)
        {
            if (EncodingGroup.IsFixed(encoding)) { WriteKey(tag, WireType.Fixed64); WriteFixed64((ulong)value); }
            else { WriteKey(tag, WireType.Varint); WriteRawVarint(Varint64((ulong)value, encoding)); }
        }

        public void WritePackedFloats(uint tag, IEnumerable<float> values)
        {
            WritePacked(tag, values, (w, v) => w.WriteFixed32((uint)BitConverter.SingleToInt32Bits(v)));
        }

        public void WritePackedUInt32s(uint tag, IEnumerable<uint> values, ProtoFieldEncoding encoding = ProtoFieldEncoding.Default)
        {
            if (EncodingGroup.IsFixed(encoding)) WritePacked(tag, values, (w, v) => w.WriteFixed32(v));
            else WritePacked(tag, values, (w, v) => w.WriteRawVarint(Varint32(v, encoding)));
        }

        public void WritePackedInt32s(uint tag, IEnumerable<int> values, ProtoFieldEncoding encoding)
        {
            if (EncodingGroup.IsFixed(encoding)) WritePacked(tag, values, (w, v) => w.WriteFixed32((uint)v));
            else WritePacked(tag, values, (w, v) => w.WriteRawVarint(VarintSigned32(v, encoding)));
        }

        public void WritePackedUInt64s(uint tag, IEnumerable<ulong> values, ProtoFieldEncoding encoding)
        {
            if (EncodingGroup.IsFixed(encoding)) WritePacked(tag, values, (w, v) => w.WriteFixed64(v));
            else WritePacked(tag, values, (w, v) => w.WriteRawVarint(Varint64(v, encoding)));
        }

        public void WritePackedInt64s(uint tag, IEnumerable<long> values, ProtoFieldEncoding encoding)
        {
            if (EncodingGroup.IsFixed(encoding)) WritePacked(tag, values, (w, v) => w.WriteFixed64((ulong)v));
            else WritePacked(tag, values, (w, v) => w.WriteRawVarint(Varint64((ulong)v, encoding)));
        }

        // Unsigned values under zigzag encode their bit pattern read as signed.
        private static ulong Varint32(uint value, ProtoFieldEncoding encoding) =>
            EncodingGroup.IsZigZag(encoding) ? ProtoVarint.EncodeZigZag((int)value) : value;

        private static ulong VarintSigned32(int value, ProtoFieldEncoding encoding) =>
            EncodingGroup.IsZigZag(encoding) ? ProtoVarint.EncodeZigZag(value) : (ulong)(long)value;

        private static ulong Varint64(ulong value, ProtoFieldEncoding encoding) =>
            EncodingGroup.IsZigZag(encoding) ? ProtoVarint.EncodeZigZag64((long)value) : value;

        private void WritePacked<T>(uint tag, IEnumerable<T> values, Action<ProtoWriter, T> writeElement)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            var body = new ProtoWriter();
            foreach (var v in values) writeElement(body, v);
            WriteKey(tag, WireType.LengthDelimited);
            WriteRawVarint((ulong)body.m_length);
            WriteRaw(body.m_buffer, 0, body.m_length);
        }

        private void WriteKey(uint tag, int wireType)
        {
            if (tag == 0 || tag > (uint.MaxValue >> 3)) throw new ArgumentOutOfRangeException(nameof(tag));
            WriteRawVarint(((ulong)tag << 3) | (uint)wireType);
        }

        private void WriteRawVarint(ulong value)
        {
            Reserve(ProtoVarint.MaxSize);
            m_length += ProtoVarint.Write(value, m_buffer, m_length);
        }

        private void WriteFixed32(uint value)
        {
            Reserve(4);
            for (int i = 0; i < 4; i++) m_buffer[m_length++] = (byte)(value >> (8 * i));
        }

        private void WriteFixed64(ulong value)
        {
            Reserve(8);
            for (int i = 0; i < 8; i++) m_buffer[m_length++] = (byte)(value >> (8 * i));
        }

        private void WriteRaw(byte[] data, int start, int count)
        {
            Reserve(count);
            Buffer.BlockCopy(data, start, m_buffer, m_length, count);
            m_length += count;
        }

        private void Reserve(int count)
        {
            if (m_length + count <= m_buffer.Length) return;
            Array.Resize(ref m_buffer, Math.Max(m_buffer.Length * 2, m_length + count));
        }
    }
}
