/*
 * Declares the events of a trampolinist's aim-and-jump cycle: aiming at a trampoline entity from a
 * start time, aborting the aim, starting a jump that ends at StopTime, and completing the jump.
 * Each field uses the same number for both serializers.
 */
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TrampolinistAimStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint TrampolineEntityId;
        [ProtoField(2)]
        [FbField(2)]
        public uint StartTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class TrampolinistAimAbortedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class TrampolinistJumpStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class TrampolinistJumpCompletedEvent : Event.IArgs
    {
    }
}
