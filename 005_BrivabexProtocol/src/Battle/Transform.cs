/*
 * Holds an entity's position, rotation, velocity, follow target and teleport flag as a
 * serializable snapshot. It also defines the commands and events that change them. Through
 * Timepoint.ISnapshotArgs, the snapshot lets a timeline clone, extrapolate and interpolate it
 * between server ticks. The timeline can also test whether a predicted state is close enough to an
 * authoritative one. Most of the message types use custom ProtoSharp serializers, so only FastBuff
 * field numbers are declared on their fields.
 */
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TransformSettings : SimulatorObject.ISettings
    {
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D Position;

        [ProtoField(2)]
        [FbField(2)]
        public float RotationAngle;

        [ProtoField(3)]
        [FbField(3)]
        public bool IsStatic;
    }

    [ProtoMessage]
    [FbMessage]
    public class TransformSnapshot : ComponentSnapshot.IArgs, Timepoint.ISnapshotArgs
    {
        /// <summary>
        /// 位置
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D Position;

        /// <summary>
        /// 朝向的角度
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public float RotationAngle;

        /// <summary>
        /// 当前的速度
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public Vector2D Velocity;

        /// <summary>
        /// 所跟随的实体的Id
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public uint? FollowEntityId;

        /// <summary>
        /// 是否发生传送
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        public bool IsTeleported;

        /// <summary>
        /// Builds a new snapshot and assigns each of the five fields from this one.
        /// </summary>
        internal TransformSnapshot Clone()
        {
            var clone = new TransformSnapshot();
            clone.Position = Position;
            clone.RotationAngle = RotationAngle;
            clone.Velocity = Velocity;
            clone.FollowEntityId = FollowEntityId;
            clone.IsTeleported = IsTeleported;
            return clone;
        }

        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// deltaTime is in milliseconds, hence the division by 1000. For example, Velocity (2, 0)
        /// with deltaTime 500 moves Position by (1, 0). Rotation, velocity, follow target and
        /// teleport flag are carried over unchanged.
        /// </summary>
        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Extrapolate(int deltaTime)
        {
            // A stationary snapshot returns this same instance rather than a new one, so callers
            // share it with the source.
            if (Velocity.LengthSquared() == 0)
                return this;
            var position = Position + Velocity * deltaTime / 1000f;
            var snapshot = new TransformSnapshot();
            snapshot.Position = position;
            snapshot.RotationAngle = RotationAngle;
            snapshot.Velocity = Velocity;
            snapshot.FollowEntityId = FollowEntityId;
            snapshot.IsTeleported = IsTeleported;
            return snapshot;
        }

        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Interpolate(int time, int previousTime, Timepoint.ISnapshotArgs nextSnapshot, int nextTime)
        {
            // f is the fraction of the interval still to go, and 1 - f is the weight given to the
            // next snapshot.
            int remainingTime = nextTime - time;
            // The span is capped at one server simulation step. For example, previousTime 100,
            // nextTime 200 and time 150 give f = 0.5 when the cap is at least 100. With a longer
            // gap, the blend runs over only the last capped window before nextTime.
            long deltaTime = Math.Min(nextTime - previousTime, DataConfig.Battle.ServerSimulatorDeltaTime);
            var f = (float)remainingTime / deltaTime;
            var next = ((TransformSnapshot)nextSnapshot);
            Vector2D position;
            // When the next snapshot is a teleport, the position holds at this snapshot instead of
            // sliding across the jump. Rotation and velocity still blend.
            if (next.IsTeleported)
                position = Position;
            else
                position = MathUtils.Lerp(Position, next.Position, 1 - f);
            var snapshot = new TransformSnapshot();
            snapshot.Position = position;
            snapshot.RotationAngle = MathUtils.Lerp(RotationAngle, next.RotationAngle, 1 - f);
            snapshot.Velocity = MathUtils.Lerp(Velocity, next.Velocity, 1 - f);
            // Follow target and teleport flag come from the earlier snapshot and are not blended.
            snapshot.FollowEntityId = FollowEntityId;
            snapshot.IsTeleported = IsTeleported;
            return snapshot;
        }

        /// <summary>
        /// Velocity and IsTeleported are ignored. Position and rotation must fall within their
        /// configured tolerances, and the follow target must match exactly.
        /// </summary>
        bool Timepoint.ISnapshotArgs.IsApproximate(Timepoint.ISnapshotArgs snapshot)
        {
            var other = (TransformSnapshot)snapshot;
            return MathUtils.IsApproximate(Position, other.Position, DataConfig.Battle.PositionErrorTolerance)
                && MathUtils.IsApproximate(RotationAngle, other.RotationAngle, DataConfig.Battle.RotationAngleErrorTolerance)
                && FollowEntityId == other.FollowEntityId;
        }
    }

    /// <summary>
    /// 同步坐标的发给服务器的指令
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_SyncTransformCommandSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class SyncTransformCommand : Command.IArgs
    {
        /// <summary>
        /// 位置
        /// </summary>
        [FbField(1)]
        public Vector2D Position;

        /// <summary>
        /// 朝向的角度
        /// </summary>
        [FbField(2)]
        public float RotationAngle;

        /// <summary>
        /// 当前的速度
        /// </summary>
        [FbField(3)]
        public Vector2D Velocity;
    }

    /// <summary>
    /// Carries a new position and rotation for an ordinary move.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformMovedEventSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class TransformMovedEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Position;

        [FbField(2)]
        public float RotationAngle;
    }

    /// <summary>
    /// Same payload as a move. A snapshot flagged IsTeleported makes Interpolate skip position
    /// blending.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformTeleportedEventSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class TransformTeleportedEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Position;

        [FbField(2)]
        public float RotationAngle;
    }

    [ProtoCustomSerializer(typeof(Battle.Ps_TransformVelocityChangedEventSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class TransformVelocityChangedEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Velocity;
    }

    /// <summary>
    /// A null FollowEntityId means following stops. VehicleDriver sends it with no id set when
    /// driving ends.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TransformFollowEntityChangedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? FollowEntityId;
    }

    /// <summary>
    /// Carries a full position, rotation and velocity state.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformSyncedEventSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class TransformSyncedEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Position;

        [FbField(2)]
        public float RotationAngle;

        [FbField(3)]
        public Vector2D Velocity;
    }

    /// <summary>
    /// Carries a full position, rotation and velocity state, like the synced event.
    /// </summary>
    [ProtoCustomSerializer(typeof(Battle.Ps_TransformSyncResetEventSerializer))]
    [ProtoMessage]
    [FbMessage]
    public class TransformSyncResetEvent : Event.IArgs
    {
        [FbField(1)]
        public Vector2D Position;

        [FbField(2)]
        public float RotationAngle;

        [FbField(3)]
        public Vector2D Velocity;
    }
}
