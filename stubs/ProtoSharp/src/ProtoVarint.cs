// Stand-in for the ProtoSharp runtime, written from its callers: base-128 varints and zigzag.
using System;
using System.Collections.Generic;

namespace ProtoSharp
{
    /// <summary>Little-endian base-128 varints: 7 bits per byte, high bit set while more follow.</summary>
    public static class ProtoVarint
    {
        public const int MaxSize = 10;

        public static byte[] ToBytes(uint value) => ToBytes((ulong)value);

        /// <summary>Writes the value's bit pattern as unsigned 32 bits.</summary>
        public static byte[] ToBytes(int value) => ToBytes((ulong)(uint)value);

        public static byte[] ToBytes(ulong value)
        {
            var result = new byte[GetSize(value)];
            Write(value, result, 0);
            return result;
        }

        public static int GetSize(ulong value)
        {
            int n = 1;
            while (value >= 0x80) { value >>= 7; n++; }
            return n;
        }

        /// <summary>Writes at start and returns the bytes written; the buffer must have room.</summary>
        public static int Write(ulong value, byte[] buffer, int start)
        {
            int i = start;
            while (value >= 0x80)
            {
                buffer[i++] = (byte)(value | 0x80);
                value >>= 7;
            }
            buffer[i++] = (byte)value;
            return i - start;
        }

        public static int Read(out ulong value, byte[] buffer, int start, int length)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            if (start < 0 || length < 0 || start > buffer.Length - length)
                throw new ArgumentOutOfRangeException(nameof(start));
            ulong result = 0;
            for (int i = 0; i < MaxSize; i++)
            {
                if (i >= length) throw new ProtoMalformedException("Truncated varint.");
                byte b = buffer[start + i];
                if (i == MaxSize - 1 && b > 1) throw new ProtoMalformedException("Varint exceeds 64 bits.");
                result |= (ulong)(b & 0x7F) << (7 * i);
                if ((b & 0x80) == 0)
                {
                    value = result;
                    return i + 1;
                }
            }
            throw new ProtoMalformedException("Varint longer than 10 bytes.");
        }

        /// <summary>Reads a varint and keeps its low 32 bits.</summary>
        public static int Read(out uint value, byte[] buffer, int start, int length)
        {
            int n = Read(out ulong v, buffer, start, length);
            value = (uint)v;
            return n;
        }

        public static int Read(out int value, byte[] buffer, int start, int length)
        {
            int n = Read(out ulong v, buffer, start, length);
            value = (int)v;
            return n;
        }

        /// <summary>
        /// Decodes a varint at the head of bytes without consuming them; returns its length, or 0
        /// when the bytes end before the varint does.
        /// </summary>
        public static int SafeRead(out uint value, IEnumerable<byte> bytes)
        {
            ulong result = 0;
            int i = 0;
            value = 0;
            foreach (byte b in bytes)
            {
                if (i == MaxSize) throw new ProtoMalformedException("Varint longer than 10 bytes.");
                result |= (ulong)(b & 0x7F) << (7 * i);
                i++;
                if ((b & 0x80) == 0)
                {
                    value = (uint)result;
                    return i;
                }
            }
            return 0;
        }

        public static uint EncodeZigZag(int value) => (uint)((value << 1) ^ (value >> 31));
        public static int DecodeZigZag(uint value) => (int)(value >> 1) ^ -(int)(value & 1);
        public static ulong EncodeZigZag64(long value) => (ulong)((value << 1) ^ (value >> 63));
        public static long DecodeZigZag64(ulong value) => (long)(value >> 1) ^ -(long)(value & 1);
    }

    public static class ProtoZeroLengthByteArray
    {
        public static readonly byte[] Value = new byte[0];
    }
}
