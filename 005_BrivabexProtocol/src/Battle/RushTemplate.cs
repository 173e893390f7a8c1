/*
 * Configuration and wire types for a rush skill. The path settings (distance, minimum distance,
 * refraction count, raycast retries) have the same names as Flash's template fields; stun,
 * knockback and radius settings are added. RushStunSnapshot extends the releasing snapshot with an
 * optional target id, and RushStartedEvent extends the releasing start event with an optional
 * target id and path.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class RushTemplate : SkillTemplate
    {
        #region Fields

        /// <summary>
        /// Unlike the LoadItem and Mimicry templates, Validate rejects a zero prepare duration
        /// here.
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public uint PrepareDuration = 300;

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public float Distance = 6;

        /// <summary>
        /// Not checked by Validate.
        /// </summary>
        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public float MinDistance = 0.001f;

        /// <summary>
        /// Not checked by Validate, so zero is accepted.
        /// </summary>
        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4)]
        public uint MaxRefractionCount = 3;

        /// <summary>
        /// Validate rejects zero.
        /// </summary>
        [XmlAttribute]
        [ProtoField(5)]
        [FbField(5)]
        public uint MaxRaycastRetries = 10;

        /// <summary>
        /// Validate requires both this and HitStunDuration to be non-zero.
        /// </summary>
        [XmlAttribute]
        [ProtoField(6)]
        [FbField(6)]
        public uint MissStunDuration = 2000;

        [XmlAttribute]
        [ProtoField(7)]
        [FbField(7)]
        public uint HitStunDuration = 1000;

        [XmlAttribute]
        [ProtoField(8)]
        [FbField(8)]
        public string TargetStunBuffTemplateId = "Stun";

        [XmlAttribute]
        [ProtoField(9)]
        [FbField(9)]
        public uint TargetStunBuffDuration = 2000;

        [XmlAttribute]
        [ProtoField(10)]
        [FbField(10)]
        public string TargetKnockbackBuffTemplateId = "Knockback";

        /// <summary>
        /// Validate rejects zero; TargetKnockbackDuration is checked the same way.
        /// </summary>
        [XmlAttribute]
        [ProtoField(11)]
        [FbField(11)]
        public float TargetKnockbackDistance = 1.5f;

        [XmlAttribute]
        [ProtoField(12)]
        [FbField(12)]
        public uint TargetKnockbackDuration = 500;

        [XmlAttribute]
        [ProtoField(13)]
        [FbField(13)]
        public float RushRadius = 0.5f;

        #endregion

        #region Field Validation

        /// <summary>
        /// Checks every field except MinDistance and MaxRefractionCount, rejecting zero numbers and
        /// empty buff ids.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            PrepareDuration.ValidateNotZero("准备时间（毫秒）");
            Distance.ValidateNotZero("冲撞距离");
            MaxRaycastRetries.ValidateNotZero("冲撞重试次数");
            MissStunDuration.ValidateNotZero("冲撞后停止时间（毫秒）");
            HitStunDuration.ValidateNotZero("冲撞后击中目标停止时间（毫秒）");
            TargetStunBuffTemplateId.ValidateNotEmpty("被击中目标的Buff");
            TargetStunBuffDuration.ValidateNotZero("被击中目标的眩晕时间");
            TargetKnockbackBuffTemplateId.ValidateNotEmpty("击飞的Buff");
            TargetKnockbackDistance.ValidateNotZero("击飞的距离");
            TargetKnockbackDuration.ValidateNotZero("击飞的Buff的持续时间");
            RushRadius.ValidateNotZero("冲撞半径");
        }

        #endregion

    }

    [ProtoMessage]
    [FbMessage]
    public class RushStunSnapshot : SkillReleasingSnapshot
    {
        #region Field

        /// <summary>
        /// Optional, so it stays null when no target is recorded.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? TargetEntityId;

        #endregion
    }

    [ProtoMessage]
    [FbMessage]
    public class RushStartedEvent : SkillReleasingStartedEvent
    {
        #region Field

        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? TargetEntityId;

        /// <summary>
        /// Optional path points, null when not set.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public List<Vector2D> Path;

        #endregion
    }
}
