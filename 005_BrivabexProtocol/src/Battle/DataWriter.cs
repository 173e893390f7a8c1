/*
 * Builds a byte array from unsigned varints, zigzag varints and length-prefixed messages,
 * appending at m_position in a growable buffer. Reset rewinds the position for reuse without
 * clearing the bytes. ToBytes copies out only the written prefix.
 */
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    class DataWriter
    {
        const int InitialCapacity = 64;
        byte[] m_data;
        int m_position;

        public DataWriter()
        {
            m_data = new byte[InitialCapacity];
        }

        public void EnsureCapacity(int size)
        {
            // The array grows only when the written bytes plus the new ones exceed its length.
            // Array.Resize keeps the bytes already written.
            var total = m_position + size;
            if (m_data.Length < total)
            {
                var capacity = m_data.Length;
                while (capacity < total) capacity *= 2;
                System.Array.Resize(ref m_data, total);
            }
        }

        public void Reset()
        {
            m_position = 0;
        }

        public void WriteInt32(int value)
        {
            Write(ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag(value)));
        }

        public void WriteUInt32(uint value)
        {
            Write(ProtoVarint.ToBytes(value));
        }

        public void WriteUInt64(ulong value)
        {
            Write(ProtoVarint.ToBytes(value));
        }

        public void WriteMessage(uint tag, IProtoSerializer serializer, object message)
        {
            // The body is serialized first because its length must be written ahead of it. The
            // frame is tag, body length, body, which DataReader.ReadMessage reads back in that
            // order.
            var bodyBytes = serializer.Serialize(message);
            WriteUInt32(tag);
            WriteUInt32((uint)bodyBytes.Length);
            Write(bodyBytes);
        }

        void Write(byte[] data)
        {
            if (data.Length == 0)
                return;

            EnsureCapacity(data.Length);
            System.Array.Copy(data, 0, m_data, m_position, data.Length);
            m_position += data.Length;
        }

        public byte[] ToBytes()
        {
            var result = new byte[m_position];
            System.Array.Copy(m_data, 0, result, 0, result.Length);
            return result;
        }
    }
}
