/*
 * Growable byte buffer that appends at the end of one array, starting at offset 0. Every append
 * calls EnsureFree first, which allocates on first use or replaces the array with a larger copy.
 * Data may therefore change after any append and can be longer than Size; only the first Size
 * bytes are written content. Reset only rewinds Size, keeping the array and its old bytes.
 */
using System;
using System.Runtime.CompilerServices;

namespace FastBuff
{
    class OutputBuffer : IOutputBuffer
    {
        int m_alignBytes;

        float m_increaseFactor;

        byte[] m_data;

        int m_size;

        public OutputBuffer(int alignBytes, float increaseFactor, int capacity)
        {
            if (alignBytes < 1)
                throw new ArgumentException("< 1", "alignBytes");
            if (increaseFactor < 1)
                throw new ArgumentException("< 1", "increaseFactor");

            m_alignBytes = alignBytes;
            m_increaseFactor = increaseFactor;
            
            // A non-positive capacity defers allocation: Data stays null until the first
            // EnsureFree.
            m_data = (capacity > 0) ? new byte[AlignCapacity(capacity)] : null;
            m_size = 0;
        }

        public void Add(byte value)
        {
            EnsureFree(1);

            m_data[m_size] = value;
            m_size++;
        }

        public void Add(byte[] values)
        {
            Add(values, 0, values.Length);
        }

        public void Add(byte[] values, int offset, int bytes)
        {
            if (values == null)
                throw new ArgumentNullException("values");
            if (offset < 0)
                throw new ArgumentException("< 0", "offset");
            if (bytes < 0)
                throw new ArgumentException("< 0", "bytes");
            if (offset + bytes > values.Length)
                throw new ArgumentOutOfRangeException(string.Format("{0} & {1}", "offset", "bytes"));

            if (bytes == 0)
                return;

            EnsureFree(bytes);

            Array.Copy(values, offset, m_data, m_size, bytes);

            m_size += bytes;
        }

        public void Add(IOutputBuffer ob)
        {
            if (ob == null)
                throw new ArgumentNullException("ob");

            if (ob.Size == 0)
                return;

            Add(ob.Data, 0, ob.Size);
        }

        public unsafe void Add(void* pointer, int bytes)
        {
            if (pointer == null)
                throw new ArgumentNullException("pointer");
            if (bytes < 0)
                throw new ArgumentException("<= 0", "bytes");

            if (bytes == 0)
                return;

            EnsureFree(bytes);

            // Copies byte by byte; the caller must keep pointer readable for the given number of
            // bytes.
            for (int i = 0; i < bytes; i++)
                m_data[m_size + i] = ((byte*)pointer)[i];

            m_size += bytes;
        }

        /// <summary>
        /// Reserves bytes without writing them: a new array holds zeros there, but after Reset the
        /// reserved range still holds earlier content.
        /// </summary>
        public void AddSize(int bytes)
        {
            if(bytes < 0)
                throw new ArgumentException("< 0", "bytes");

            if (bytes == 0)
                return;

            EnsureFree(bytes);

            m_size += bytes;
        }

        public void Reset()
        {
            m_size = 0;
        }

        public void EnsureFree(int bytes)
        {
            if (bytes < 0)
                throw new ArgumentException("< 0", "bytes");
            if (bytes == 0)
                return;

            int reqSize = m_size + bytes;

            if (m_data == null)
                m_data = new byte[AlignCapacity(reqSize)];
            else if (reqSize > m_data.Length)
            {
                // Grows by the factor first, without rounding to the alignment; e.g. length 32 and
                // factor 1.5 give 48, but if 60 bytes are needed AlignCapacity(60) with 16-byte
                // alignment gives 64.
                int newSize = (int)(m_data.Length * m_increaseFactor);
                if (newSize < reqSize)
                    newSize = AlignCapacity(reqSize);

                var newData = new byte[newSize];
                // Only the first m_size bytes are kept; the rest of the old array is dropped.
                Array.Copy(m_data, newData, m_size);

                m_data = newData;
            }
        }

        int AlignCapacity(int capacity)
        {
            // Rounds up to a multiple of m_alignBytes; e.g. capacity 20 with alignment 16 gives
            // ceil(1.25) = 2 blocks, 32 bytes.
            int count = (int)Math.Ceiling((float)capacity / m_alignBytes);
            return count * m_alignBytes;
        }

        public byte[] ToBytes()
        {
            // An empty buffer yields null rather than an empty array; otherwise the result is a
            // fresh copy of exactly Size bytes.
            if (m_size == 0)
                return null;

            var array = new byte[m_size];
            Array.Copy(m_data, array, m_size);

            return array;
        }

        public byte[] Data
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return m_data; }
        }

        public int Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return m_size; }
        }

        public int Offset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return 0; }
        }
    }
}
