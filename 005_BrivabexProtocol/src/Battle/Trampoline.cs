/*
 * Holds per-trampoline jump settings and a group name. It also defines the wire messages for the
 * idle and aiming states, which record the entity id of the character that is aiming. Validate
 * checks that each numeric setting is positive or non-zero and that the shortest possible jump
 * clears the trampoline's own collision circle.
 */
using System.Xml.Serialization;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage,FbMessage]
    public class TrampolineTemplate : SceneElementTemplate
    {
        #region 字段

        /// <summary>
        /// The ProtoField and FbField numbers identify each value on the wire for both serializers,
        /// so changing one breaks compatibility with data that is already encoded.
        /// </summary>
        [ProtoSharp.ProtoField(2), FbField(2)]
        public bool AutoSnap = true;

        [ProtoSharp.ProtoField(3), FbField(3)]
        public float MaxJumpDistance = 6;

        [ProtoSharp.ProtoField(4), FbField(4)]
        public uint MaxJumpDuration = 1000;

        [ProtoSharp.ProtoField(5), FbField(5)]
        public uint JumpChargePeriodDuration = 1000;

        [ProtoSharp.ProtoField(6), FbField(6)]
        public float FullChargeProgress = 0.95f;

        [ProtoSharp.ProtoField(7), FbField(7)]
        public float MinJumpDistancePercent = 0.5f;

        [ProtoSharp.ProtoField(8), FbField(8)]
        public float JumpSnapAngle = 25;

        [ProtoSharp.ProtoField(9), FbField(9)]
        public string Group = "Normal";

        /// <summary>
        /// 触发提示的半径
        /// </summary>
        [ProtoSharp.ProtoField(11),FbField(11)]
        public float HintTriggerRadius = 0.5f;
        #endregion

        public override void Validate()
        {
            base.Validate();
            this.ValidateColliderExists();

            this.MaxJumpDistance.ValidateGreaterThanZero("最长跳跃距离");
            this.MaxJumpDuration.ValidateNotZero("跳跃时间（毫秒）");
            this.JumpChargePeriodDuration.ValidateNotZero("跳跃蓄力周期时间（毫秒）");
            this.FullChargeProgress.ValidateGreaterThanZero("全蓄力的蓄力百分比");
            this.MinJumpDistancePercent.ValidateGreaterThanZero("跳跃的最低百分比");
            this.JumpSnapAngle.ValidateGreaterThanZero("蹦床吸附角度");
            this.CircleColliderRadius.Value.ValidateNotZero("碰撞半径");

            // The shortest jump is MaxJumpDistance times MinJumpDistancePercent; with the
            // defaults, 6 × 0.5 = 3, so a collision radius above 3 is rejected.
            float minJumpDistance = this.MaxJumpDistance * this.MinJumpDistancePercent;
            if (minJumpDistance < this.CircleColliderRadius.Value)
            {
                throw new ValidationException("最小跳跃距离 < 碰撞体半径");
            }

            this.Group.ValidateNotEmpty("组");
            this.HintTriggerRadius.ValidateGreaterThanZero("提示触发半径");
        }
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class TrampolineIdleSnapshot : ComponentSnapshot.IArgs
    {
    }

    /// <summary>
    /// Unlike the idle snapshot, which has no fields, this one stores which character is aiming, so
    /// that state is carried along with the snapshot.
    /// </summary>
    [ProtoSharp.ProtoMessage,FbMessage]
    public class TrampolineAimSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 正在瞄准的角色Id
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint TrampolinistEntityId;
    }

    [ProtoSharp.ProtoMessage, FbMessage]
    public class TrampolineAimStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 正在瞄准的角色Id
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint TrampolinistEntityId;
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class TrampolineAimCompletedEvent : Event.IArgs
    {
    }
}
