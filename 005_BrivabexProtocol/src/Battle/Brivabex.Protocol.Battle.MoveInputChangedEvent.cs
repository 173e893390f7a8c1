/*
 * Turns a move-input change event into bytes and back, writing its direction as a 32-bit signed
 * integer followed by its magnitude as a 32-bit unsigned integer. Deserialize reads the two values
 * in the same order Serialize writes them, so changing the order in one method means changing it
 * in the other. Each instance keeps one writer and one reader and hands them out on every call.
 */
using ProtoSharp.Extensions;
using ProtoSharp;
using ProtoSharp.Serializers;

namespace Brivabex.Protocol.Battle
{
    internal class Ps_MoveInputChangedEventSerializer : ProtoCustomSerializer<MoveInputChangedEvent>
    {
        public static readonly Ps_MoveInputChangedEventSerializer Instance = new Ps_MoveInputChangedEventSerializer();
        DataWriter m_writer = new DataWriter();
        private DataWriter GetWriter()
        {
            return m_writer;
        }
        DataReader m_reader = new DataReader();
        private DataReader GetReader()
        {
            return m_reader;
        }

        public override byte[] Serialize(MoveInputChangedEvent message)
        {
            DataWriter writer = GetWriter();
            // Resetting first is needed because GetWriter always returns the same stored writer,
            // not a new one.
            writer.Reset();

            writer.WriteInt32(MessageSerializerUtils.FromInputDirection(ref message.Direction));
            writer.WriteUInt32(MessageSerializerUtils.FromInputMagnitude(ref message.Magnitude));

            return writer.ToBytes();
        }
        public override int Deserialize(out MoveInputChangedEvent value, byte[] buffer, int start, int length)
        {
            DataReader reader = GetReader();

            int offset = 0;
            int __direction;
            // The direction is read before the magnitude to mirror Serialize, and offset sums the
            // counts returned by both reads.
            offset += reader.ReadInt32(out __direction, buffer, ref start, ref length);
            uint __magnitude;
            offset += reader.ReadUInt32(out __magnitude, buffer, ref start, ref length);
            
            value = new MoveInputChangedEvent
            {
                Direction = MessageSerializerUtils.ToInputDirection(ref __direction),
                Magnitude = MessageSerializerUtils.ToInputMagnitude(ref __magnitude),
            };

            return offset;
        }
    }
}
