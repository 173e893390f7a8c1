/*
 * Converts a Command to bytes and back in three parts: ComponentId and Sequence as unsigned
 * varints, then Args framed by DataWriter.WriteMessage as tag, body length and body.
 * SerializerHelper.GetCommandIArgsSerializer has two forms. Writing maps args to a tag and
 * serializer; reading maps a tag to a serializer. The two must agree for every args type.
 */
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Command自定义序列化器
    /// </summary>
    public class CommandSerializer : ProtoCustomSerializer<Command>
    {
        public static readonly CommandSerializer Instance = new CommandSerializer();

        DataWriter m_writer = new DataWriter();
        DataReader m_reader = new DataReader();

        DataWriter GetWriter() => m_writer;

        DataReader GetReader() => m_reader;

        public override byte[] Serialize(Command command)
        {
            var writer = GetWriter();
            // Every call reuses the same writer field, so its position is rewound first. ToBytes
            // returns a new array, so later calls do not change an earlier result.
            writer.Reset();

            writer.WriteUInt32(command.ComponentId);
            writer.WriteUInt32(command.Sequence);
            uint tag;
            IProtoSerializer serializer;
            SerializerHelper.GetCommandIArgsSerializer(command.Args, out tag, out serializer);
            writer.WriteMessage(tag, serializer, command.Args);

            return writer.ToBytes();
        }

        public override int Deserialize(out Command command, byte[] buffer, int start, int length)
        {
            var reader = GetReader();
            var result = 0;

            result += reader.ReadUInt32(out var componentId, buffer, ref start, ref length);
            result += reader.ReadUInt32(out var sequence, buffer, ref start, ref length);
            object args;
            result += reader.ReadMessage(out args, buffer, ref start, ref length, SerializerHelper.GetCommandIArgsSerializer);

            command = new Command(componentId, sequence, (Command.IArgs)args);

            return result;
        }
    }
}
