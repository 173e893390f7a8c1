/*
 * Holds a vehicle's tunable speeds, accelerations, hold times, driver collider offset and cooldown
 * durations, serialized under fixed field numbers. Validate rejects nonpositive floats and zero
 * durations and requires a collider. The two cooldown durations add up to the cooldown the vehicle
 * spends after each ride.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class VehicleTemplate : SceneElementTemplate
    {
        [ProtoField(1)]
        [FbField(1)]
        public float MaxSpeedOffset = 0.45f;

        [ProtoField(2)]
        [FbField(2)]
        public float MaxSpeed = 6.5f;

        [ProtoField(3)]
        [FbField(3)]
        public float MinSpeed = 2.5f;

        [ProtoField(4)]
        [FbField(4)]
        public float MomentumAcceleration = 24;

        [ProtoField(5)]
        [FbField(5)]
        public float MinMomentumAcceleration = 1;

        [ProtoField(6)]
        [FbField(6)]
        public float MaxMomentumAcceleration = 24;

        [ProtoField(9)]
        [FbField(9)]
        public uint CheeseTransportHoldTime = 100;

        [ProtoField(10)]
        [FbField(10)]
        public uint CheeseEatHoldTime = 100;

        [ProtoField(11)]
        [FbField(11)]
        public float DriverColliderOffsetX = 0;

        [ProtoField(12)]
        [FbField(12)]
        public float DriverColliderOffsetY = 0;

        [ProtoField(13)]
        [FbField(13)]
        public uint FadeCooldownDuration = 3000;

        [ProtoField(14)]
        [FbField(14)]
        public uint EnergyPotionEatHoldTime = 100;

        [ProtoField(15)]
        [FbField(15)]
        public uint DisappearCooldownDuration = 5000;

        /// <summary>
        /// The base template is validated first. Each field check receives a text label along with
        /// the value, and float fields must be above zero while unsigned fields must be nonzero.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            MaxSpeedOffset.ValidateGreaterThanZero("基本速度");
            MaxSpeed.ValidateGreaterThanZero("最大速度");
            MinSpeed.ValidateGreaterThanZero("最小速度");
            MomentumAcceleration.ValidateGreaterThanZero("惯性加速度");
            MinMomentumAcceleration.ValidateGreaterThanZero("最小惯性加速度");
            MaxMomentumAcceleration.ValidateGreaterThanZero("最大惯性加速度");
            CheeseTransportHoldTime.ValidateNotZero("在奶酪范围待多久可以拿奶酪");
            CheeseEatHoldTime.ValidateNotZero("在奶酪范围待多久可以吃奶酪");
            EnergyPotionEatHoldTime.ValidateNotZero("在能量瓶范围待多久可以吃能量瓶");
            FadeCooldownDuration.ValidateNotZero("闪烁 CD 时间（毫秒）");
            DisappearCooldownDuration.ValidateNotZero("消失 CD 时间（毫秒）");
            ValidateColliderExists();
        }

        /// <summary>
        /// Combines the two offset fields into one vector, (0, 0) with the defaults.
        /// </summary>
        public Vector2D DriverColliderOffset => new Vector2D(DriverColliderOffsetX, DriverColliderOffsetY);

        /// <summary>
        /// With the defaults this is 3000 + 5000 = 8000, which ApplyDrivenCompletedEvents adds to
        /// Simulator.Time to get the cooldown's StopTime.
        /// </summary>
        public uint CooldownDuration => FadeCooldownDuration + DisappearCooldownDuration;
    }
}
