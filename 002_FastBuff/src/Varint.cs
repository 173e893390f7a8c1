using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace FastBuff
{
    /// <summary>
    /// Little-endian base-128 varints: 7 data bits per byte, with the high bit set while more bytes
    /// follow.
    /// </summary>
    public static class Varint
    {
        public const int VARINT_MIN_SIZE = 1;
        public const int VARINT16_MAX_SIZE = 3;
        public const int VARINT32_MAX_SIZE = 5;
        public const int VARINT64_MAX_SIZE = 10;

        class MalformedVarintException : Exception
        {
            public MalformedVarintException() { }
        }

        class TruncatedMessageException : Exception
        {
            public TruncatedMessageException() { }
        }

        /// <summary>
        /// Returns the length of the varint at start, scanning at most 10 bytes; throws when no
        /// terminating byte is found in that range.
        /// </summary>
        public static int ReadSize(byte[] buffer, int start, int length)
        {
            for (int i = start, end = start + Math.Min(length, VARINT64_MAX_SIZE); i < end; i++)
            {
                if ((buffer[i] & (1 << 7)) == 0)
                    return (i - start + 1);
            }

            throw new MalformedVarintException();
        }

        #region UInt16

        /// <summary>
        /// Example: 300 is 2 bytes, 0xAC 0x02.
        /// </summary>
        public static int GetSize(ushort value)
        {
            if ((value & ~((1 << 7) - 1)) == 0)
                return 1;

            if ((value & ~((1 << 14) - 1)) == 0)
                return 2;

            return 3;
        }

        /// <summary>
        /// A negative short is cast to ushort and always takes 3 bytes; use zig-zag for small
        /// negatives.
        /// </summary>
        public static int GetSize(short value)
        {
            return GetSize((ushort)value);
        }

        // This method writes a proto-varint in a little-endian representation
        public static int Write(ushort value, byte[] buffer, int start)
        {
            Debug.Assert(buffer != null);
            Debug.Assert(start >= 0 && start < buffer.Length);

            // The buffer must have room for GetSize(value) bytes from start; only the first index
            // is asserted.
            buffer[start] = (byte)((value) & 0x7F);

            if (value >= (1 << 7))
            {
                buffer[start] |= 0x80;
                buffer[start + 1] = (byte)((value >> 7) & 0x7F);

                if (value >= (1 << 14))
                {
                    buffer[start + 1] |= 0x80;
                    buffer[start + 2] = (byte)((value >> 14) & 0x7F);
                    return 3;
                }
                else
                {
                    return 2;
                }
            } // if
            else
            {
                return 1;
            }
        }

        public static int Write(short value, byte[] buffer, int start)
        {
            return Write((ushort)value, buffer, start);
        }

        public static byte[] ToBytes(ushort value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        public static byte[] ToBytes(short value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        /// <summary>
        /// With at least 3 bytes available, the bounds checks are skipped; otherwise each further
        /// byte is checked against length.
        /// </summary>
        public static int Read(out ushort value, byte[] buffer, int start, int length)
        {
            ushort b;

            if (length >= VARINT16_MAX_SIZE)
            {
                int at = start;
                ushort tmp = buffer[at++];
                value = (ushort)(tmp & 0x7F);

                if ((tmp & 0x80) == 0)
                {
                    // get the value
                    goto L0;
                }

                tmp = buffer[at++];
                value |= (ushort)((tmp & 0x7f) << 7);

                if ((tmp & 0x80) == 0)
                {
                    goto L0;
                }

                // this is last chance...
                tmp = buffer[at++];
                // A third byte above 3 is shifted out of the 16-bit value and dropped silently.
                value |= (ushort)((tmp & 0x7f) << 14);

                if ((tmp & 0x80) == 0)
                    goto L0;

                // reject 
                throw new MalformedVarintException();

            L0:
                return (at - start);

            }
            else
            {
                int shift = 0;
                int index = 0;

                value = 0;

                while (shift < 16)
                {
                    b = buffer[start + index];
                    value |= (ushort)((b & 0x7F) << shift);

                    if ((b & 0x80) == 0)
                    {
                        return index + 1;
                    }
                    shift += 7;
                    index++;
                    if (index >= length)
                        throw new TruncatedMessageException();
                }

                throw new MalformedVarintException();
            }
        }

        public static int Read(out short value, byte[] buffer, int start, int length)
        {
            ushort uvalue;
            int result = Read(out uvalue, buffer, start, length);
            value = (short)uvalue;
            return result;
        }

        /// <summary>
        /// Reads from any byte sequence and returns 0 when the sequence ends before the varint
        /// does, instead of throwing.
        /// </summary>
        public static int SafeRead(out ushort value, IEnumerable<byte> buffer)
        {
            Debug.Assert(buffer != null);

            int shift = 0;
            int index = 0;

            value = 0;

            IEnumerator<byte> enumerator = buffer.GetEnumerator();

            while (shift < 16)
            {
                if (!enumerator.MoveNext())
                    return 0;

                byte b = enumerator.Current;

                value |= (ushort)((b & 0x7F) << shift);

                if ((b & 0x80) == 0)
                {
                    return index + 1;
                }

                shift += 7;
                index++;
            }

            throw new MalformedVarintException();
        }

        public static int SafeRead(out short value, IEnumerable<byte> buffer)
        {
            ushort uvalue;
            int result = SafeRead(out uvalue, buffer);
            value = (short)uvalue;
            return result;
        }

        #endregion // UInt16


        #region UInt32

        public static int GetSize(uint value)
        {
            if ((value & ~((1u << 7) - 1u)) == 0u)
                return 1;

            if ((value & ~((1u << 14) - 1u)) == 0u)
                return 2;

            if ((value & ~((1u << 21) - 1u)) == 0u)
                return 3;

            if ((value & ~((1u << 28) - 1u)) == 0u)
                return 4;

            return 5;
        }

        /// <summary>
        /// Negative ints are cast to uint and always take 5 bytes.
        /// </summary>
        public static int GetSize(int value)
        {
            return GetSize((uint)value);
        }

        // This method writes a proto-varint in a little-endian representation
        public static int Write(uint value, byte[] buffer, int start)
        {
            Debug.Assert(buffer != null);
            Debug.Assert(start >= 0 && start < buffer.Length);

            // Every byte is first written with the continuation bit set, and the bit is then
            // cleared on the last byte the value needs.
            buffer[start] = (byte)(value | 0x80u);

            if (value >= (1 << 7))
            {
                buffer[start + 1] = (byte)((value >> 7) | 0x80u);

                if (value >= (1 << 14))
                {
                    buffer[start + 2] = (byte)((value >> 14) | 0x80u);

                    if (value >= (1 << 21))
                    {
                        buffer[start + 3] = (byte)((value >> 21) | 0x80u);

                        if (value >= (1 << 28))
                        {
                            // The fifth byte holds only the top 4 bits, so it never has the
                            // continuation bit.
                            buffer[start + 4] = (byte)(value >> 28);
                            return 5;
                        } // if
                        else
                        {
                            buffer[start + 3] &= 0x7F;
                            return 4;
                        }
                    } // if
                    else
                    {
                        buffer[start + 2] &= 0x7F;
                        return 3;
                    }
                }// if
                else
                {
                    buffer[start + 1] &= 0x7F;
                    return 2;
                }
            } // if
            else
            {
                buffer[start] &= 0x7F;
                return 1;
            }
        } // Write()

        public static int Write(int value, byte[] buffer, int start)
        {
            return Write((uint)value, buffer, start);
        }

        public static byte[] ToBytes(uint value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        public static byte[] ToBytes(int value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        /// <summary>
        /// Returns the number of bytes consumed; a continuation bit on the fifth byte is rejected
        /// as malformed.
        /// </summary>
        public static int Read(out uint value, byte[] buffer, int start, int length)
        {
            uint b;

            if (length >= VARINT32_MAX_SIZE)
            {
                int at = start;

                uint tmp = buffer[at++];
                value = tmp & 0x7Fu;

                if ((tmp & 0x80u) == 0u)
                {
                    goto L0;
                }

                tmp = buffer[at++];
                value |= (tmp & 0x7Fu) << 7;

                if ((tmp & 0x80u) == 0u)
                {
                    goto L0;
                }

                tmp = buffer[at++];
                value |= (tmp & 0x7Fu) << 14;

                if ((tmp & 0x80u) == 0u)
                {
                    goto L0;
                }

                tmp = buffer[at++];
                value |= (tmp & 0x7Fu) << 21;

                if ((tmp & 0x80u) == 0u)
                {
                    goto L0;
                }

                // try the last time
                tmp = buffer[at++];
                // Bits of the fifth byte above the low 4 are shifted out of the 32-bit value.
                value |= tmp << 28;

                if ((tmp & 0x80u) == 0u)
                {
                    goto L0;
                }

                // reject...
                throw new MalformedVarintException();
            L0:
                return (at - start);
            }
            else
            {
                int shift = 0;
                int index = 0;

                value = 0;

                while (shift < 32)
                {
                    b = buffer[start + index];
                    value |= (b & 0x7Fu) << shift;
                    if ((b & 0x80) == 0)
                    {
                        return index + 1;
                    }
                    shift += 7;
                    index++;
                    if (index >= length)
                        throw new TruncatedMessageException();
                }

                throw new MalformedVarintException();
            }
        }

        public static int Read(out int value, byte[] buffer, int start, int length)
        {
            uint uvalue;
            int result = Read(out uvalue, buffer, start, length);
            value = (int)uvalue;
            return result;
        }

        public static int SafeRead(out uint value, IEnumerable<byte> buffer)
        {
            Debug.Assert(buffer != null);

            int shift = 0;
            int index = 0;

            value = 0;

            IEnumerator<byte> enumerator = buffer.GetEnumerator();

            while (shift < 32)
            {
                if (!enumerator.MoveNext())
                    return 0;

                uint b = enumerator.Current;

                value |= (b & 0x7Fu) << shift;

                if ((b & 0x80) == 0)
                {
                    return index + 1;
                }

                shift += 7;
                index++;
            }

            throw new MalformedVarintException();
        }

        public static int SafeRead(out int value, IEnumerable<byte> buffer)
        {
            uint uvalue;
            int result = SafeRead(out uvalue, buffer);
            value = (int)uvalue;
            return result;
        }

        #endregion // UInt32

        #region UInt64

        /// <summary>
        /// A value with bit 63 set needs all 10 bytes.
        /// </summary>
        public static int GetSize(ulong value)
        {
            if ((value & ~((1ul << 7) - 1ul)) == 0ul)
                return 1;

            if ((value & ~((1ul << 14) - 1ul)) == 0ul)
                return 2;

            if ((value & ~((1ul << 21) - 1ul)) == 0ul)
                return 3;

            if ((value & ~((1ul << 28) - 1ul)) == 0ul)
                return 4;

            if ((value & ~((1ul << 35) - 1ul)) == 0ul)
                return 5;

            if ((value & ~((1ul << 42) - 1ul)) == 0ul)
                return 6;

            if ((value & ~((1ul << 49) - 1ul)) == 0ul)
                return 7;

            if ((value & ~((1ul << 56) - 1ul)) == 0ul)
                return 8;

            if ((value & ~((1ul << 63) - 1ul)) == 0ul)
                return 9;

            return VARINT64_MAX_SIZE;
        }

        /// <summary>
        /// Negative longs are cast to ulong and always take 10 bytes; DateTimeSerializer zig-zags
        /// ticks for this reason.
        /// </summary>
        public static int GetSize(long value)
        {
            return GetSize((ulong)value);
        }

        // This method writes a proto-varint in a little-endian representation
        public static int Write(ulong value, byte[] buffer, int start)
        {
            Debug.Assert(buffer != null);
            Debug.Assert(start >= 0 && start < buffer.Length);

            int index = 0;

            while (true)
            {
                if ((value & ~0x7Ful) == 0ul)
                {
                    Debug.Assert(start + index < buffer.Length);
                    buffer[start + index] = (byte)value;
                    return index + 1;
                }

                Debug.Assert(start + index < buffer.Length);
                buffer[start + index] = (byte)((value & 0x7Ful) | 0x80ul);
                value >>= 7;
                index++;
            }
        }

        public static int Write(long value, byte[] buffer, int start)
        {
            return Write((ulong)value, buffer, start);
        }

        public static byte[] ToBytes(ulong value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        public static byte[] ToBytes(long value)
        {
            int size = GetSize(value);
            var bytes = new byte[size];
            Write(value, bytes, 0);
            return bytes;
        }

        public static int Read(out ulong value, byte[] buffer, int start, int length)
        {
            int shift = 0;
            int index = 0;

            value = 0;

            // With 10 or more bytes available, only the continuation bits end the loop; length is
            // checked per byte only in the shorter-buffer branch.
            if (length >= VARINT64_MAX_SIZE)
            {
                while (shift < 64)
                {
                    byte b = buffer[start + index];

                    value |= (ulong)(b & 0x7Ful) << shift;

                    if ((b & 0x80) == 0)
                    {
                        return index + 1;
                    }

                    shift += 7;
                    index++;
                }
            }
            else
            {
                while (shift < 64)
                {
                    byte b = buffer[start + index];
                    value |= (ulong)(b & 0x7Ful) << shift;
                    if ((b & 0x80) == 0)
                    {
                        return index + 1;
                    }
                    shift += 7;
                    index++;
                    if (index >= length)
                        throw new TruncatedMessageException();
                }
            }

            throw new MalformedVarintException();
        }

        public static int Read(out long value, byte[] buffer, int start, int length)
        {
            ulong uvalue;
            int result = Read(out uvalue, buffer, start, length);
            value = (long)uvalue;
            return result;
        }

        public static int SafeRead(out ulong value, IEnumerable<byte> buffer)
        {
            Debug.Assert(buffer != null);

            int shift = 0;
            int index = 0;

            value = 0ul;

            IEnumerator<byte> enumerator = buffer.GetEnumerator();

            while (shift < 64)
            {
                if (!enumerator.MoveNext())
                    return 0;

                byte b = enumerator.Current;
                value |= (b & 0x7Ful) << shift;

                if ((b & 0x80) == 0)
                {
                    return index + 1;
                }

                shift += 7;
                index++;
            }

            throw new MalformedVarintException();
        }

        public static int SafeRead(out long value, IEnumerable<byte> buffer)
        {
            ulong uvalue;
            int result = SafeRead(out uvalue, buffer);
            value = (long)uvalue;
            return result;
        }

        #endregion // UInt64

        #region ZigZag

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ushort EncodeZigZag(short value)
        {
            // The arithmetic shift gives all ones for negatives, so -1 gives 1, 1 gives 2 and -2
            // gives 3.
            return (ushort)((value << 1) ^ (value >> 15));
        }

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        public static short DecodeZigZag(ushort value)
        {
            // Inverse mapping: the low bit selects the sign and the remaining bits hold the
            // magnitude.
            return (short)((value >> 1) ^ -(short)(value & 1));
        }

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static uint EncodeZigZag(int value)
        {
            return (uint)((value << 1) ^ (value >> 31));
        }

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        public static int DecodeZigZag(uint value)
        {
            return (int)(value >> 1) ^ -(int)(value & 1);
        }

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ulong EncodeZigZag(long value)
        {
            return (ulong)((value << 1) ^ (value >> 63));
        }

        /// <summary>
        /// ZigZag encodings maps signed integers to unsigned integers so that numbers with a
        /// small absolute value (for instance, -1) have a small varint encoded value too. 
        /// It does this in a way that "zig-zags" back and forth through the positive and 
        /// negative integers, so that -1 is encoded as 1, 1 is encoded as 2, -2 is encoded
        ///as 3, and so on.
        /// </summary>
        public static long DecodeZigZag(ulong value)
        {
            return (long)(value >> 1) ^ -(long)(value & 1);
        }
        
        #endregion // ZigZag
    }
}
