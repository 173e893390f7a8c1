/*
 * Declares the event payloads raised when a character's motion state changes. Most come in Changed
 * and CancelChanged pairs, one pair for each Changable property in the motion controller snapshot.
 * These subclasses add no fields, so the event type alone tells which property is affected. The
 * switches to momentum, uniform and follow motion modes each carry a ModifierId, and each matching
 * cancel event carries only that id. The knockback event carries the same three values the
 * snapshot stores for knockback.
 */
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// FastBuff-only like the move command. It has the same direction and magnitude, plus an
    /// IsClient flag.
    /// </summary>
    [FbMessage]
    public class MoveInputChangedEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Direction;
        [FbField(2)]
        public float Magnitude;
        [FbField(3)]
        public bool IsClient;
    }

    // MaxSpeed
    [ProtoMessage]
    [FbMessage]
    public class MaxSpeedChangedEvent : ChangableFloatPropertyChangedEvent
    {
    }
    /// <summary>
    /// Pairs with MaxSpeedChangedEvent and, like it, takes all of its fields from the base class.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class MaxSpeedCancelChangedEvent : ChangableFloatPropertyCancelChangedEvent
    {
    }

    // MomentumAcceleration
    [ProtoMessage]
    [FbMessage]
    public class MomentumAccelerationChangedEvent : ChangableFloatPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class MomentumAccelerationCancelChangedEvent : ChangableFloatPropertyCancelChangedEvent
    {
    }

    // MotionMode
    [ProtoMessage]
    [FbMessage]
    public class MotionModeChangedEvent : ChangableEnumPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class MotionModeCancelChangedEvent : ChangableEnumPropertyCancelChangedEvent
    {
    }

    /// <summary>
    /// Carries, besides the ModifierId, the type and value of the acceleration modifier that goes
    /// with the switch to momentum motion.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ChangedToMomentumMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
        [ProtoField(2)]
        [FbField(2)]
        public ChangableFloatProperty.ModifierType AccelerationModifierType;
        [ProtoField(3)]
        [FbField(3)]
        public float AccelerationModifierValue;
    }

    [ProtoMessage]
    [FbMessage]
    public class CancelChangedToMomentumMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }

    /// <summary>
    /// Destination is optional and may be null. This is the same shape as UniformDestination in the
    /// motion controller snapshot.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ChangedToUniformMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public Vector2D? Destination;
    }

    [ProtoMessage]
    [FbMessage]
    public class CancelChangedToUniformMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }

    /// <summary>
    /// Carries only the ModifierId, like both cancel events around it.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ChangedToFollowMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }

    [ProtoMessage]
    [FbMessage]
    public class CancelChangedToFollowMotionModeEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }

    // CanMove
    [ProtoMessage]
    [FbMessage]
    public class CanMoveChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class CanMoveCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    // CanRotate
    [ProtoMessage]
    [FbMessage]
    public class CanRotateChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class CanRotateCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    // CollisionLayerMask
    [ProtoMessage]
    [FbMessage]
    public class ChangedToBoundaryBlockerLayerMaskEvent : Event.IArgs
    {
    }
    /// <summary>
    /// Both layer-mask events are empty. CollisionLayerMask is a plain int in the snapshot rather
    /// than a Changable property, and the event type alone marks the switch to or from the
    /// boundary-blocker mask.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CancelChangedToBoundaryBlockerLayerMaskEvent : Event.IArgs
    {
    }

    // SolveType
    [ProtoMessage]
    [FbMessage]
    public class SolveTypeChangedEvent : ChangableEnumPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class SolveTypeCancelChangedEvent : ChangableEnumPropertyCancelChangedEvent
    {
    }

    // BounceVelocityCoefficient
    [ProtoMessage]
    [FbMessage]
    public class BounceVelocityCoefficientChangedEvent : ChangableFloatPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class BounceVelocityCoefficientCancelChangedEvent : ChangableFloatPropertyCancelChangedEvent
    {
    }

    // BounceMaxSpeed
    [ProtoMessage]
    [FbMessage]
    public class BounceMaxSpeedChangedEvent : ChangableFloatPropertyChangedEvent
    {
    }
    [ProtoMessage]
    [FbMessage]
    public class BounceMaxSpeedCancelChangedEvent : ChangableFloatPropertyCancelChangedEvent
    {
    }

    /// <summary>
    /// Carries the same three values that the motion controller snapshot stores as
    /// KnockbackMaxSpeed, KnockbackMomentumAcceleration and KnockbackStopTime.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class KnockbackStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public float MaxSpeed;
        [ProtoField(2)]
        [FbField(2)]
        public float MomentumAcceleration;
        [ProtoField(3)]
        [FbField(3)]
        public uint StopTime;
    }
}
