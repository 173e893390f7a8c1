/*
 * Converts an Event to bytes and back as an instance id, the time and the framed Args. The event's
 * concrete type is never written: GetEventInstanceId folds it into the id, and Deserialize
 * recovers it from that id alone.
 */
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Event自定义序列化器
    /// </summary>
    public class EventSerializer : ProtoCustomSerializer<Event>
    {
        public static readonly EventSerializer Instance = new EventSerializer();

        DataWriter m_writer = new DataWriter();
        DataReader m_reader = new DataReader();

        DataWriter GetWriter() => m_writer;

        DataReader GetReader() => m_reader;

        public override byte[] Serialize(Event message)
        {
            var writer = GetWriter();
            writer.Reset();

            writer.WriteUInt32(GetEventInstanceId(message));
            writer.WriteUInt32(message.Time);
            uint tag;
            IProtoSerializer serializer;
            SerializerHelper.GetEventIArgsSerializer(message.Args, out tag, out serializer);
            writer.WriteMessage(tag, serializer, message.Args);

            return writer.ToBytes();
        }

        /// <summary>
        /// SceneEvent maps to 0, EntityEvent to its EntityId and ComponentEvent to its ComponentId.
        /// Any other Event type throws NotSupportedException.
        /// </summary>
        static uint GetEventInstanceId(Event message)
        {
            switch (message)
            {
                case SceneEvent e:
                    return 0;
                case EntityEvent e:
                    return e.EntityId;
                case ComponentEvent e:
                    return e.ComponentId;
                default:
                    throw new System.NotSupportedException(message.ToString());
            }
        }

        public override int Deserialize(out Event value, byte[] buffer, int start, int length)
        {
            var reader = GetReader();
            var result = 0;
            result += reader.ReadUInt32(out var instanceId, buffer, ref start, ref length);
            result += reader.ReadUInt32(out var time, buffer, ref start, ref length);
            object args;
            result += reader.ReadMessage(out args, buffer, ref start, ref length, SerializerHelper.GetEventIArgsSerializer);
            // The type is rebuilt from the id. An id of 0 gives a SceneEvent, an id for which
            // InstanceId.HasChildInstanceId holds gives an EntityEvent, and anything else gives a
            // ComponentEvent. A round trip keeps its type only if entity ids pass that test,
            // component ids fail it and neither is 0.
            if (instanceId == 0)
                value = new SceneEvent(null, time, (Event.IArgs)args);
            else if (InstanceId.HasChildInstanceId(instanceId))
                value = new EntityEvent(instanceId, time, (Event.IArgs)args);
            else
                value = new ComponentEvent(instanceId, time, (Event.IArgs)args);
            return result;
        }
    }
}
