/*
 * Provides a plain IBuffer over a byte-array window (Data, Offset, Size), extension methods that
 * validate such a window and copy it out, and a message block that adds a uint Id. Check is the
 * shared gate: the offset constructor and ToBytes call it, and BuffWriter.Add(IMessageBlock) calls
 * it before writing.
 */
using System;

namespace FastBuff
{
    public class SimpleBuffer : IBuffer
    {
        byte[] m_data;
        int m_offset;
        int m_size;

        protected SimpleBuffer()
        {
        }

        /// <summary>
        /// Copies size bytes out of the pointer into a new array, so the caller's memory need not
        /// stay alive; size 0 never reads the pointer.
        /// </summary>
        public unsafe SimpleBuffer(void* data, int size)
        {
            if (size < 0)
                throw new ArgumentException("< 0", nameof(size));

            m_data = new byte[size];
            m_size = size;

            if (size > 0)
            {
                var p = (byte*)data;
                for (int i = 0; i < size; ++i)
                    m_data[i] = p[i];
            }
        }

        /// <summary>
        /// Nothing is checked here: null data leaves Data null and Size 0.
        /// </summary>
        public SimpleBuffer(byte[] data)
        {
            m_data = data;
            m_offset = 0;
            if (data != null) m_size = data.Length;
        }

        public SimpleBuffer(byte[] data, int offset, int size)
        {
            m_data = data;
            m_offset = offset;
            m_size = size;
            this.Check();
        }

        public byte[] Data { get { return m_data; } }
        public int Offset { get { return m_offset; } }
        public int Size { get { return m_size; } }
    }

    public static class BufferExtensions
    {
        public static void Check(this IBuffer buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            if (buffer.Data == null)
                throw new ArgumentNullException(nameof(buffer.Data));
            if (buffer.Offset < 0)
                throw new ArgumentException("< 0", nameof(buffer.Offset));
            if (buffer.Size < 0)
                throw new ArgumentException("< 0", nameof(buffer.Size));
            // The window must end within the array; for example Offset 4 and Size 8 need a Length
            // of at least 12.
            if (buffer.Offset + buffer.Size > buffer.Data.Length)
                throw new ArgumentOutOfRangeException(nameof(buffer.Offset) + "/" + nameof(buffer.Size));
        }

        /// <summary>
        /// Always returns a new array, even for an empty window.
        /// </summary>
        public static byte[] ToBytes(this IBuffer buffer)
        {
            buffer.Check();

            var bytes = new byte[buffer.Size];
            if (buffer.Size > 0)
                Array.Copy(buffer.Data, buffer.Offset, bytes, 0, buffer.Size);
            return bytes;
        }
    }

    public class SimpleMessageBlock : SimpleBuffer, IMessageBlock
    {
        uint m_id;

        /// <summary>
        /// Uses the protected base constructor, so Data stays null and Check throws for this block.
        /// </summary>
        public SimpleMessageBlock(uint id)
        {
            m_id = id;
        }

        public unsafe SimpleMessageBlock(uint id, void* data, int size)
            : base(data, size)
        {
            m_id = id;
        }

        public SimpleMessageBlock(uint id, byte[] data, int offset, int size)
            : base(data, offset, size)
        {
            m_id = id;
        }

        public uint Id { get { return m_id; } }
    }
}
