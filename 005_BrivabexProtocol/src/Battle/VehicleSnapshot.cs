/*
 * Serialized vehicle state for each phase of the ride cycle. The idle and cooling-down snapshots
 * keep an optional last-driver id, and the driven snapshot keeps a required driver id.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class VehicleIdleSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? LastDriverEntityId = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleDrivenSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint DriverEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleCoolingDownSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? LastDriverEntityId = null;

        [ProtoField(2)]
        [FbField(2)]
        public uint StopTime;
    }
}
