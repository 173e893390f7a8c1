/*
 * Configures a throw skill by extending the shared skill template with the item to spawn, the
 * phase timings, the launch distance and speed, the random angle spread and the auto-aim filters.
 * ThrowItem reads these values on every throw, and its branching rests on which of them are zero:
 * a ContinuousThrowInterval of 0 means a single throw, a PrepareDuration of 0 skips preparing, and
 * a ThrowDistance of 0 leaves the item unmoved. Validate adds range checks on top of the base
 * rules.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 扔道具的模版
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ThrowItemTemplate : SkillTemplate
    {
        /// <summary>
        /// 投掷道具的模版
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public string ItemTemplateId;

        /// <summary>
        /// 投掷持续时间，包含动作时间，持续N毫秒后会投掷道具（游戏逻辑需要做的是，ThrowDuration一旦进入该状态，则ThrowDuration毫秒后就会抛出物品并进入下个状态，这个状态中无法移动，并播放对应动画）
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint ReleaseDuration = 100;

        /// <summary>
        /// 投掷道具的距离
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public float ThrowDistance = 5;

        /// <summary>
        /// 投掷道具的初始速度
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        [XmlAttribute]
        public float ThrowSpeed = 10;

        /// <summary>
        /// 投掷角度的最小值(每次投掷都会随机一个夹角)
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        [XmlAttribute]
        public float ThrowMinAngle = -15f;

        /// <summary>
        /// 投掷角度的最大值(每次投掷都会随机一个夹角)
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        [XmlAttribute]
        public float ThrowMaxAngle = 15f;

        /// <summary>
        /// 准备投掷时间（如果配置了该值则将在游戏一开始就进入准备投掷状态，此时无法进行其他操作）
        /// </summary>
        [ProtoField(7)]
        [FbField(7)]
        [XmlAttribute]
        public uint PrepareDuration = 0;

        /// <summary>
        /// 道具存活时间(毫秒，道具投掷后，多长时间会报废掉)
        /// </summary>
        [ProtoField(8)]
        [FbField(8)]
        [XmlAttribute]
        public uint ItemExistenceDuration = 3000;

        /// <summary>
        /// 投掷方向「自动瞄准」阵营（取与敌人的方向时）
        /// </summary>
        [ProtoField(9)]
        [FbField(9)]
        [XmlAttribute]
        public TargetTeamFilter QueryTargetTeam = TargetTeamFilter.Enemies;

        /// <summary>
        /// 投掷方向「自动瞄准」需要面对的角色（取与敌人的方向时）
        /// </summary>
        [ProtoField(10)]
        [FbField(10)]
        [XmlAttribute]
        public TargetRoleFilter QueryTargetRole = TargetRoleFilter.All;

        /// <summary>
        /// 投掷方向「自动瞄准」的敌人搜索范围（取与敌人的方向时）
        /// </summary>
        [ProtoField(11)]
        [FbField(11)]
        [XmlAttribute]
        public float QueryRadius = 4.0f;

        /// <summary>
        /// 当该值不为零的时候将连续投掷多件道具, 在ThrowDuration~ThrowDuration+ReleaseInterval区间里再次触发技能的话，可以取消连续投掷，并触发投掷物品
        /// </summary>
        [ProtoField(12)]
        [FbField(12)]
        [XmlAttribute]
        public uint ContinuousThrowInterval = 0;

        /// <summary>
        /// 释放技能的时候可以提供的buff
        /// </summary>
        [ProtoField(13, Rule = ProtoFieldRule.Optional)]
        [FbField(13, Rule = FbFieldRule.Optional)]
        [XmlAttribute]
        public string ReleasingBuffTemplateId;

        #region 数据验证

        /// <summary>
        /// PrepareDuration, ContinuousThrowInterval, the angles and the aim settings are not
        /// checked, because 0 or None is a meaningful setting for them.
        /// </summary>
        public override void Validate()
        {
            // The base rules run first, so a missing Id or unlock price is reported before any
            // throw setting.
            base.Validate();

            this.ItemTemplateId.ValidateNotEmpty("道具 ID");
            // A nonzero ReleaseDuration means validated templates always enter the throwing state
            // rather than going straight to cooldown.
            this.ReleaseDuration.ValidateNotZero("投掷间隔时间（毫秒）");
            // Zero is allowed and means the item is not launched.
            this.ThrowDistance.ValidateGreaterThanOrEqualToZero("投掷道具的距离");
            // Must be strictly positive because ThrowItem divides ThrowDistance by ThrowSpeed to
            // get the motion end time.
            this.ThrowSpeed.ValidateGreaterThanZero("投掷道具的初始速度");
            this.ItemExistenceDuration.ValidateNotZero("道具存活时间（毫秒）");
        }

        #endregion 数据验证
    }
}
