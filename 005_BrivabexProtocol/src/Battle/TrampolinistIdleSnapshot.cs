/*
 * Declares the snapshots for a trampolinist's idle, aiming and jumping states. The aim and jumping
 * snapshots hold the same values as TrampolinistAimStartedEvent and TrampolinistJumpStartedEvent
 * respectively.
 */
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TrampolinistIdleSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class TrampolinistAimSnapshot : ComponentSnapshot.IArgs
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
    public class TrampolinistJumpingSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }
}
