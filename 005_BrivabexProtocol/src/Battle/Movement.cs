/*
 * Defines the movement settings, the contracts for movement controllers and movable entities, and
 * the transform messages about moving things. IMovableEntity exposes its template, its current
 * MovementState and an IMovementController. VoidMovementController is a shared do-nothing
 * controller that can stand in where no real controller exists. Each transform message is tied by
 * ProtoCustomSerializer to a class in Ps_Movement.cs that writes its fields in a fixed order. The
 * ProtoField numbers here therefore do not set the byte layout those serializers produce.
 */
namespace Brivabex.Protocol.Battle
{
    using Brivabex.Physics;
    using ProtoSharp;
    using ProtoSharp.Extensions;

    [ProtoMessage]
    public partial class MovementTemplate
    {
        /// <summary>
        /// Field numbers run opposite to declaration order: MaxSpeed is 2 and MaxSpinSpeed is 1.
        /// Changing either number changes what the wire value means.
        /// </summary>
        [ProtoField(2)]
        public uint MaxSpeed;
        [ProtoField(1)]
        public uint MaxSpinSpeed;

        public void Validate()
        {
        }
    }

    public interface IMovementController
    {
        bool IsAIControlling { get; }

        bool IsControlling { get; }

        Vector2D Velocity { get; }

        void TeleportTo(Vector2D position);
    }

    public class VoidMovementController : IMovementController
    {
        /// <summary>
        /// One shared instance is enough because the class has no state. Every member returns false
        /// or a zero vector, or does nothing.
        /// </summary>
        public static readonly VoidMovementController NULL = new VoidMovementController();

        public bool IsAIControlling => false;

        public bool IsControlling => false;

        public Vector2D Velocity => default(Vector2D);

        public void TeleportTo(Vector2D position)
        {
        }
    }

    public enum MovementState
    {
        Normal,
        Frozen,
        KnockedUp
    }

    public interface IMovableEntity : ITransformedEntity
    {
        MovementTemplate Movement { get; }

        MovementState MovementState { get; }

        IMovementController MovementController { get; }

        void SetMovementState(MovementState value);
    }

    [ProtoCustomSerializer(typeof(Battle.Ps_TransformMovedEventSerializer))]
    [ProtoMessage]
    public class TransformMovedEvent : Event.IArgs
    {
        [ProtoField(1)]
        public Vector2D Position;
        [ProtoField(2)]
        public Radian RotationAngle;

        /// <summary>
        /// The doubled braces are literal, so a message prints as {position,angle}, with each value
        /// formatted by its own ToString.
        /// </summary>
        public override string ToString()
        {
            return $"{{{this.Position},{this.RotationAngle}}}";
        }
    }

    /// <summary>
    /// The field numbers 3, 1 and 2 differ from the serializer's write order of position, angle,
    /// velocity.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_SyncTransformCommandSerializer))]
    [ProtoMessage]
    public class SyncTransformCommand
    {
        [ProtoField(3)]
        public Vector2D Position;
        [ProtoField(1)]
        public Radian RotationAngle;
        [ProtoField(2)]
        public Vector2D Velocity;

        public override string ToString()
        {
            return $"{{{this.Position},{this.RotationAngle},{this.Velocity}}}";
        }
    }

    /// <summary>
    /// TransformSyncedEvent and TransformSyncResetEvent have identical fields and numbers, so only
    /// the type tells a receiver which one was sent.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformSyncedEventSerializer))]
    [ProtoMessage]
    public class TransformSyncedEvent : Event.IArgs
    {
        [ProtoField(2)]
        public Vector2D Position;
        [ProtoField(3)]
        public Radian RotationAngle;
        [ProtoField(4)]
        public Vector2D Velocity;

        public override string ToString()
        {
            return $"{{{this.Position},{this.RotationAngle},{this.Velocity}}}";
        }
    }

    [ProtoCustomSerializer(typeof(Battle.Ps_TransformSyncResetEventSerializer))]
    [ProtoMessage]
    public class TransformSyncResetEvent : Event.IArgs
    {
        [ProtoField(2)]
        public Vector2D Position;
        [ProtoField(3)]
        public Radian RotationAngle;
        [ProtoField(4)]
        public Vector2D Velocity;

        public override string ToString()
        {
            return $"{{{this.Position},{this.RotationAngle},{this.Velocity}}}";
        }
    }

    /// <summary>
    /// Carries velocity alone, as field 2, with no position or angle.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformVelocityChangedEventSerializer))]
    [ProtoMessage]
    public class TransformVelocityChangedEvent : Event.IArgs
    {
        [ProtoField(2)]
        public Vector2D Velocity;

        public override string ToString()
        {
            return $"{this.Velocity}";
        }
    }

    [ProtoCustomSerializer(typeof(Battle.Ps_TransformTeleportedEventSerializer))]
    [ProtoMessage]
    public class TransformTeleportedEvent : Event.IArgs
    {
        [ProtoField(2)]
        public Vector2D Position;
        [ProtoField(3)]
        public Radian RotationAngle;

        public override string ToString()
        {
            return $"{{{this.Position},{this.RotationAngle}}}";
        }
    }
}
