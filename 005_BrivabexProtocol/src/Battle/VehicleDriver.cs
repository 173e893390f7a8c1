using Brivabex.Physics;

using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// The snapshot subtype tells whether the character is driving. CanDriveVehicle is shared by
    /// both.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class VehicleDriverSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public ChangableBooleanProperty CanDriveVehicle;
    }

    /// <summary>
    /// 未驾驶车辆的开始快照
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class NotDrivingVehicleSnapshot : VehicleDriverSnapshot
    {
    }

    /// <summary>
    /// 驾驶车辆的开始快照
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class DrivingVehicleSnapshot : VehicleDriverSnapshot
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint VehicleEntityId;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class DrivingVehicleStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint VehicleEntityId;

        /// <summary>
        /// Both ids are carried, so the event identifies the vehicle and the driver together.
        /// </summary>
        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public uint DriverEntityId;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class DrivingVehicleCompletedEvent : Event.IArgs
    {
    }

    /// <summary>
    /// The changed and cancel-changed pair toggles CanDriveVehicle through the shared changable
    /// boolean property.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class CanDriveVehicleChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class CanDriveVehicleCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    /// <summary>
    /// Command asking the server to end the current drive.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class AbortDrivingVehicleCommand : Command.IArgs
    {
    }
}
