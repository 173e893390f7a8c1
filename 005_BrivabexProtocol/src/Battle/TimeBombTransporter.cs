/*
 * Serialized snapshots for a character's time-bomb transport state, with CanTransportTimeBomb as a
 * boolean property shared by both subclasses.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class TimeBombTransporterSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public ChangableBooleanProperty CanTransportTimeBomb;
    }

    [ProtoMessage, FbMessage]
    public class NotTransportingTimeBombSnapshot : TimeBombTransporterSnapshot { }

    /// <summary>
    /// Used while carrying a bomb, and records the bomb's entity id.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class TransportingTimeBombSnapshot : TimeBombTransporterSnapshot
    {
        [ProtoField(1), FbField(1)]
        public uint TimeBombEntityId;
    }
}
