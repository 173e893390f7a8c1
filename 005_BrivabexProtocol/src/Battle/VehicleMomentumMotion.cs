/*
 * Defines serialized motion snapshots, a move command and motion start events for vehicles. The
 * predictive momentum snapshot stores only move input and implements Timepoint.ISnapshotArgs by
 * copying that input. Extrapolation and interpolation return an unchanged copy, and approximate
 * comparison checks direction and magnitude within 0.001.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class VehicleIdleMotionSnapshot : ComponentSnapshot.IArgs
    {
    }
    
    [ProtoMessage]
    [FbMessage]
    public class VehicleMomentumMotionSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D InputDirection = new Vector2D(0, -1);

        [ProtoField(2)]
        [FbField(2)]
        public float InputMagnitude;
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleMomentumMotionPredictiveSnapshot : VehicleMomentumMotionSnapshot,
        Timepoint.ISnapshotArgs
    {
        /// <summary>
        /// Builds a new instance with the given snapshot's direction and magnitude.
        /// </summary>
        public static VehicleMomentumMotionPredictiveSnapshot Create(VehicleMomentumMotionPredictiveSnapshot snapshot)
        {
            return new VehicleMomentumMotionPredictiveSnapshot
            {
                InputDirection = snapshot.InputDirection,
                InputMagnitude = snapshot.InputMagnitude
            };
        }

        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Clone()
        {
            return new VehicleMomentumMotionPredictiveSnapshot
            {
                InputDirection = InputDirection,
                InputMagnitude = InputMagnitude
            };
        }

        /// <summary>
        /// Input is held constant over time, so deltaTime is not used.
        /// </summary>
        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Extrapolate(int deltaTime)
        {
            return ((Timepoint.ISnapshotArgs)this).Clone();
        }

        /// <summary>
        /// Takes this snapshot's input rather than blending toward nextSnapshot; the time arguments
        /// are not used.
        /// </summary>
        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Interpolate(int time, int previousTime,
            Timepoint.ISnapshotArgs nextSnapshot, int nextTime)
        {
            return ((Timepoint.ISnapshotArgs)this).Clone();
        }

        /// <summary>
        /// Both values must be within 0.001; any other snapshot type compares as not approximate.
        /// </summary>
        bool Timepoint.ISnapshotArgs.IsApproximate(Timepoint.ISnapshotArgs snapshot)
        {
            if (snapshot is VehicleMomentumMotionPredictiveSnapshot s)
            {
                return InputDirection.IsApproximate(s.InputDirection, 0.001f) &&
                       InputMagnitude.IsApproximate(s.InputMagnitude, 0.001f);
            }

            return false;
        }
    }

    /// <summary>
    /// Carries a move input with FastBuff attributes only, unlike the other types here, which also
    /// carry ProtoSharp attributes.
    /// </summary>
    [FbMessage]
    public class MoveVehicleCommand : Command.IArgs
    {
        [FbField(1)]
        public Vector2D Direction;

        [FbField(2)]
        public float Magnitude;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class VehicleIdleMotionStartedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class VehicleMomentumMotionStartedEvent : Event.IArgs
    {
    }
}
