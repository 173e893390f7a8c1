/*
 * Defines the wire messages for the cheese-transport events. Each is marked for both the
 * ProtoSharp and FastBuff serializers with matching field numbers, and optional fields map to
 * nullable members. CheeseTransporter builds these messages, applies them, and switches its state
 * on them in OnEventApplied.
 */
using Brivabex.Physics;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class CheeseTransportStartedEvent : Event.IArgs
    {
        [ProtoField(1)] [FbField(1)] public uint TransporterEntityId;
        [ProtoField(2)] [FbField(2)] public uint CheeseEntityId;
        /// <summary>
        /// Copied from the cheese when the transport starts; null when the cheese has none.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public uint? RemainingTime;
    }

    [ProtoMessage, FbMessage]
    public class CheeseTransportAbortedEvent : Event.IArgs
    {
        /// <summary>
        /// Null when nobody is given as interrupter, for example a death with no killer.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)] [FbField(1, Rule = FbFieldRule.Optional)] public uint? InterrupterEntityId;
        /// <summary>
        /// Absolute simulator time, computed as the current time plus the cheese's remaining time.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public uint? EndTime;
    }

    [ProtoMessage, FbMessage]
    public class CheeseTransportCompletedEvent : Event.IArgs
    {
        [ProtoField(1)] [FbField(1)] public uint TransporterEntityId;
        [ProtoField(2)] [FbField(2)] public uint CheeseEntityId;
        [ProtoField(3)] [FbField(3)] public uint StorageSpotEntityId;
    }

    /// <summary>
    /// The modifier id and value read by OnEventApplied come from the base class; both state
    /// branches handle this event.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class CanTransportCheeseChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    [ProtoMessage, FbMessage]
    public class CanTransportCheeseCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    [ProtoMessage, FbMessage]
    public class CheeseTransportHoldTimeStartedEvent : Event.IArgs
    {
        /// <summary>
        /// Absolute simulator time at which a driving character's hold over the cheese completes.
        /// </summary>
        [ProtoField(1)] [FbField(1)] public uint StopHoldTime;
        [ProtoField(2)] [FbField(2)] public uint CheeseEntityId;
    }

    [ProtoMessage, FbMessage]
    public class CheeseTransportHoldTimeClearedEvent : Event.IArgs
    {
        /// <summary>
        /// Copied into the snapshot's CheeseEntityId, so null clears the remembered cheese.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)] [FbField(1, Rule = FbFieldRule.Optional)] public uint? CheeseEntityId;
    }
}
