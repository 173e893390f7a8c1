/*
 * Writes an AcknowledgedCommandSeq as two bare varints, UserId then CommandSeq, with no tags or
 * lengths, and reads them back in the same order.
 */
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
    internal class Ps_AcknowledgedCommandSeqSerializer : ProtoCustomSerializer<AcknowledgedCommandSeq>
    {
        public static readonly Ps_AcknowledgedCommandSeqSerializer Instance = new Ps_AcknowledgedCommandSeqSerializer();

        DataWriter m_writer = new DataWriter();
        DataReader m_reader = new DataReader();

        DataWriter GetWriter() => m_writer;

        DataReader GetReader() => m_reader;

        public override byte[] Serialize(AcknowledgedCommandSeq message)
        {
            var writer = GetWriter();
            writer.Reset();

            // Only position identifies each field. The order and widths here must match
            // Deserialize exactly: UserId as a 64-bit varint, then CommandSeq as a 32-bit one.
            writer.WriteUInt64(message.UserId);//!Warning!标签一定不能变
            writer.WriteUInt32(message.CommandSeq);//!Warning!标签一定不能变

            return writer.ToBytes();
        }

        public override int Deserialize(out AcknowledgedCommandSeq value, byte[] buffer, int start, int length)
        {
            var reader = GetReader();
            var result = 0;
            result += reader.ReadUInt64(out var userId, buffer, ref start, ref length);
            result += reader.ReadUInt32(out var commandSeq, buffer, ref start, ref length);
            value = new AcknowledgedCommandSeq
            {
                UserId = userId,
                CommandSeq = commandSeq
            };
            // result is the number of bytes the two varints consumed.
            return result;
        }
    }
}
