// Stand-in for the ProtoSharp runtime, written from its callers: the serializer built from the
// [ProtoMessage]/[ProtoField] attributes of a type that has no serializer class.
using System;

namespace ProtoSharp
{
    internal sealed class AttributeSerializer<T> : IProtoSerializer<T>
    {
        private readonly MessageModel m_model;

        public AttributeSerializer(MessageModel model) { m_model = model; }

        public byte[] Serialize(T message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            return m_model.Serialize(message);
        }

        /// <summary>
        /// Empty input gives a fresh message when nothing is required, else the missing-field error of
        /// the first required member; the range is checked only after that.
        /// </summary>
        public T Deserialize(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                m_model.ThrowIfAnyRequired();
                return (T)m_model.Create();
            }
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || length > buffer.Length - start) throw new ArgumentOutOfRangeException(nameof(length));
            object message = m_model.Create();
            m_model.DeserializeFields(message, new ProtoReader(buffer, start, length));
            return (T)message;
        }

        public T Deserialize(byte[] buffer) => buffer == null ? Deserialize(null, 0, 0) : Deserialize(buffer, 0, buffer.Length);

        byte[] IProtoSerializer.Serialize(object message) => Serialize((T)message);
        object IProtoSerializer.Deserialize(byte[] buffer) => Deserialize(buffer);
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize(buffer, start, length);
    }
}
