/*
 * Converts an EntitySnapshot to bytes and back. EntityId is a varint, followed by the Settings
 * message framed with its tag and a varint component count. Each component then follows as its
 * ComponentId and its framed Args. Serialize and Deserialize walk this layout in the same order,
 * using the SerializerHelper lookups for settings and component args in their write and read
 * forms. The writer and reader are fields reused across calls.
 */
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 实体快照自定义序列化器
    /// </summary>
    public class EntitySnapshotSerializer : ProtoCustomSerializer<EntitySnapshot>
    {
        public static readonly EntitySnapshotSerializer Instance = new EntitySnapshotSerializer();

        DataWriter m_writer = new DataWriter();
        DataReader m_reader = new DataReader();

        DataWriter GetWriter() => m_writer;

        DataReader GetReader() => m_reader;

        public override byte[] Serialize(EntitySnapshot snapshot)
        {
            var writer = GetWriter();
            writer.Reset();

            writer.WriteUInt32(snapshot.EntityId);
            uint tag;
            IProtoSerializer serializer;
            SerializerHelper.GetSimulatorObjectISettingsSerializer(snapshot.Settings, out tag, out serializer);
            writer.WriteMessage(tag, serializer, snapshot.Settings);
            // The count comes before the components so the reader can size its array; a null
            // Components throws here.
            writer.WriteUInt32((uint)snapshot.Components.Length);
            for (int i = 0; i < snapshot.Components.Length; i++)
            {
                var componentSnapshot = snapshot.Components[i];
                writer.WriteUInt32(componentSnapshot.ComponentId);
                SerializerHelper.GetComponentSnapshotIArgsSerializer(componentSnapshot.Args, out tag, out serializer);
                writer.WriteMessage(tag, serializer, componentSnapshot.Args);
            }

            return writer.ToBytes();
        }

        public override int Deserialize(out EntitySnapshot snapshot, byte[] buffer, int start, int length)
        {
            var reader = GetReader();
            var result = 0;

            result += reader.ReadUInt32(out var entityId, buffer, ref start, ref length);
            object settings;
            result += reader.ReadMessage(out settings, buffer, ref start, ref length, SerializerHelper.GetSimulatorObjectISettingsSerializer);
            result += reader.ReadUInt32(out var componentCount, buffer, ref start, ref length);
            // Each component needs at least one byte for its id, so a count above the remaining
            // bytes cannot be valid. Checking before the allocation keeps a corrupt count from
            // sizing the array.
            if (length < 0 || componentCount > (uint)length)
                throw new System.IO.InvalidDataException("component count exceeds remaining buffer");
            var components = new ComponentSnapshot[componentCount];
            for (uint i = 0; i < componentCount; i++)
            {
                uint componentId;
                result += reader.ReadUInt32(out componentId, buffer, ref start, ref length);
                object args;
                result += reader.ReadMessage(out args, buffer, ref start, ref length, SerializerHelper.GetComponentSnapshotIArgsSerializer);
                // The args are cast to ComponentSnapshot.IArgs; a serializer that returns another
                // type makes this throw InvalidCastException.
                components[i] = new ComponentSnapshot(componentId, (ComponentSnapshot.IArgs)args);
            }

            snapshot = new EntitySnapshot(entityId, (SimulatorObject.ISettings)settings, components);

            return result;
        }
    }
}
