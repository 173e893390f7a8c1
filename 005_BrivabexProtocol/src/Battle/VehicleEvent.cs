/*
 * Event argument types for the vehicle state machine; only the cooldown start carries data, its
 * stop time.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class DriverLeftVehicleEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleCooldownStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleCooldownCompletedEvent : Event.IArgs
    {
    }
}
