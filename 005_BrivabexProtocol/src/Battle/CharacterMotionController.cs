/*
 * Declares the messages for character movement: a move command carrying a direction and a
 * magnitude, the full serializable state of the motion controller, and a smaller predictive
 * snapshot holding only the input. The predictive snapshot is built from the full one with Create.
 * It then serves the Timepoint snapshot interface, where it is cloned, kept unchanged through
 * interpolation and extrapolation, and compared using tolerances from the battle config.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Serialized only through FastBuff attributes, unlike the two snapshots below, which also
    /// carry ProtoSharp attributes.
    /// </summary>
    [FbMessage]
    public class MoveCharacterCommand : Command.IArgs
    {
        [FbField(1)]
        public Vector2D Direction;
        [FbField(2)]
        public float Magnitude;
    }
    
    /// <summary>
    /// Each field carries the same number for both serializers. Numbers 5 to 10 and 13 to 21 are
    /// not used.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterMotionControllerSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public ChangableBooleanProperty CanMove;
        [ProtoField(2)]
        [FbField(2)]
        public ChangableBooleanProperty CanRotate;
        [ProtoField(3)]
        [FbField(3)]
        public ChangableFloatProperty MaxSpeed;        
        [ProtoField(4)]
        [FbField(4)]
        public ChangableEnumProperty MotionMode;
        /// <summary>
        /// Defaults to the unit vector (0, -1) rather than zero, so a fresh snapshot still has a
        /// direction whose angle can be taken.
        /// </summary>
        [ProtoField(11)]
        [FbField(11)]
        public Vector2D InputDirection = new Vector2D(0, -1);
        [ProtoField(12)]
        [FbField(12)]
        public float InputMagnitude;
        [ProtoField(22)]
        [FbField(22)]
        public ChangableFloatProperty MomentumAcceleration;
        [ProtoField(23)]
        [FbField(23)]
        public int CollisionLayerMask;        
        /// <summary>
        /// Null when no uniform-motion destination is set, and marked optional for both
        /// serializers.
        /// </summary>
        [ProtoField(24, Rule = ProtoFieldRule.Optional)]
        [FbField(24, Rule = FbFieldRule.Optional)]
        public Vector2D? UniformDestination;        
        [ProtoField(25)]
        [FbField(25)]
        public ChangableEnumProperty SolveType;
        [ProtoField(26)]
        [FbField(26)]
        public ChangableFloatProperty BounceVelocityCoefficient;
        [ProtoField(27)]
        [FbField(27)]
        public ChangableFloatProperty BounceMaxSpeed;
        /// <summary>
        /// The three knockback values are plain numbers, unlike the fields above, which use the
        /// Changable property types.
        /// </summary>
        [ProtoField(28)]
        [FbField(28)]
        public float KnockbackMaxSpeed;
        [ProtoField(29)]
        [FbField(29)]
        public float KnockbackMomentumAcceleration;
        [ProtoField(30)]
        [FbField(30)]
        public uint KnockbackStopTime;
    }   

    /// <summary>
    /// Carries only the two input fields of the full snapshot.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterMotionControllerPredictiveSnapshot : Timepoint.ISnapshotArgs, ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D InputDirection = new Vector2D(0, -1);
        [ProtoField(2)]
        [FbField(2)]
        public float InputMagnitude;

        public static CharacterMotionControllerPredictiveSnapshot Create(CharacterMotionControllerSnapshot snapshot)
        {
            return new CharacterMotionControllerPredictiveSnapshot
            {
                InputDirection = snapshot.InputDirection,
                InputMagnitude = snapshot.InputMagnitude
            };
        }

        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Clone()
        {
            return new CharacterMotionControllerPredictiveSnapshot
            {
                InputDirection = this.InputDirection,
                InputMagnitude = this.InputMagnitude
            };
        }

        /// <summary>
        /// Ignores deltaTime. Input is held constant, so extrapolating returns an unchanged copy.
        /// </summary>
        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Extrapolate(int deltaTime)
        {
            return ((Timepoint.ISnapshotArgs)this).Clone();
        }

        /// <summary>
        /// Likewise ignores both times and the next snapshot, and returns a copy of this earlier
        /// one.
        /// </summary>
        Timepoint.ISnapshotArgs Timepoint.ISnapshotArgs.Interpolate(int time, int previousTime, Timepoint.ISnapshotArgs nextSnapshot, int nextTime)
        {
            return ((Timepoint.ISnapshotArgs)this).Clone();
        }

        /// <summary>
        /// Compares direction by angle rather than by vector, so (2, 0) and (1, 0) match on
        /// direction. Both the angle and the magnitude must fall within their configured
        /// tolerances. The argument is cast without a type check, so another snapshot type throws
        /// InvalidCastException.
        /// </summary>
        bool Timepoint.ISnapshotArgs.IsApproximate(Timepoint.ISnapshotArgs snapshot)
        {
            var that = (CharacterMotionControllerPredictiveSnapshot)snapshot;
            var inputDirectionAngle = MathUtils.GetRotationAngle(this.InputDirection);
            var thatInputDirectionAngle = MathUtils.GetRotationAngle(that.InputDirection);
            var isInputDirectionAngleApproximate = MathUtils.IsApproximate(inputDirectionAngle, thatInputDirectionAngle, DataConfig.Battle.InputAngleErrorTolerance);
            var isInputMagnitudeApproximate = MathUtils.IsApproximate(this.InputMagnitude, that.InputMagnitude, DataConfig.Battle.InputMagnitudeErrorTolerance);
            return isInputDirectionAngleApproximate && isInputMagnitudeApproximate;
        }
    }
}
