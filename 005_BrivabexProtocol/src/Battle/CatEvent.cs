/*
 * Events the cat component applies to itself: an attack with victim id and cooldown end time,
 * cooldown completion, death start with the time death ends, and death completion. The two empty
 * messages carry their meaning by type alone.
 */
using Brivabex.Physics;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public class AttackedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint VictimEntityId;

        [ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint AttackCooldownStopTime;
    }

    [ProtoMessage]
    [FastBuff.FbMessage]
    public class AttackCooldownCompletedEvent: Event.IArgs
    {
    }

    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CatDeathStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FastBuff.FbMessage]
    public class CatDeathCompletedEvent : Event.IArgs
    {
    }
}
