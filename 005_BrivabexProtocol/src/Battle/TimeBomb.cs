/*
 * Declares the serializable data of a time bomb. This covers its template, which is validated on
 * load, and state snapshots for the flying, waiting and counting-down phases. It also covers the
 * events that start waiting or a countdown, report an explosion, and record immunity. The waiting
 * and countdown types carry a StopTime, and the countdown also names the transporter entity. The
 * explosion event may name a transporter or carry none.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Brivabex.Protocol.Battle.Physics;
using Collider = Brivabex.Protocol.Battle.Physics.Collider;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class TimeBombTemplate : SkillItemTemplate
    {
        /// <summary>
        /// The lifetime in milliseconds. It is checked as non-zero in Validate.
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint ExistenceDuration = 3000u;

        /// <summary> 倒计时（毫秒） </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint CountdownDuration = 6000u;

        /// <summary>
        /// The team and role filters for targets caught in the explosion radius.
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public TargetTeamFilter ExplosionTargetTeam = TargetTeamFilter.All;

        [ProtoField(4), FbField(4), XmlAttribute]
        public TargetRoleFilter ExplosionTargetRole = TargetRoleFilter.All;

        /// <summary> 爆炸半径 </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public float ExplosionRadius = 3f;

        /// <summary> 爆炸一段时间的眩晕 BuffId </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public string ExplosionBuffTemplateId = "Stun";

        /// <summary> 爆炸的眩晕持续时间（毫秒） </summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public uint ExplosionBuffDuration = 3000u;

        /// <summary>
        /// Both interrupt lists are optional, have no default and are not checked by Validate, so
        /// they may be null.
        /// </summary>
        [XmlAttribute]
        [ProtoField(10, Rule = ProtoFieldRule.Optional), FbField(10, Rule = FbFieldRule.Optional)]
        public string[] CanInterruptSkillsOnBody;

        [XmlAttribute]
        [ProtoField(11, Rule = ProtoFieldRule.Optional), FbField(11, Rule = FbFieldRule.Optional)]
        public string[] CanInterruptSkillsOnGround;

        /// <summary>
        /// A separate team and role filter for the bomb's hit, with enemies as the default team.
        /// </summary>
        [ProtoField(14), FbField(14), XmlAttribute]
        public TargetTeamFilter HitTargetTeam = TargetTeamFilter.Enemies;

        [ProtoField(15), FbField(15), XmlAttribute]
        public TargetRoleFilter HitTargetRole = TargetRoleFilter.All;

        /// <summary>
        /// Damage is not validated, so zero is allowed.
        /// </summary>
        [ProtoField(16), FbField(16), XmlAttribute]
        public uint Damage = 1u;

        /// <summary> 被搬运角色的爆炸眩晕持续时间（毫秒） </summary>
        [ProtoField(17), FbField(17), XmlAttribute]
        public uint TransporterExplosionBuffDuration = 5000u;

        /// <summary>
        /// The radius must be positive and the buff id non-empty. Every duration except the
        /// lifetime checks must be non-zero. The interrupt lists, filters and damage are not
        /// checked.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            ExistenceDuration.ValidateNotZero("存在时间（毫秒）");
            CountdownDuration.ValidateNotZero("倒计时时间（毫秒）");
            ExplosionRadius.ValidateGreaterThanZero("爆炸半径");
            ExplosionBuffTemplateId.ValidateNotEmpty("爆炸 Buff ID");
            ExplosionBuffDuration.ValidateNotZero("爆炸 Buff 持续时间（毫秒）");
            TransporterExplosionBuffDuration.ValidateNotZero("搬运");
        }
    }

    /// <summary>
    /// This phase has no fields, so the snapshot type alone marks it.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class TimeBombFlyingSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class TimeBombWaitingSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class TimeBombCountingDownSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// StopTime and the transporter id are both required fields here, unlike the optional id on
        /// the explosion event.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint StopTime;
        
        [ProtoField(2), FbField(2)]
        public uint TransporterEntityId;
    }

    [ProtoMessage, FbMessage]
    public class TimeBombWaitingStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class TimeBombCountdownStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
        
        [ProtoField(2), FbField(2)]
        public uint TransporterEntityId;
    }

    [ProtoMessage, FbMessage]
    public class TimeBombExplodedEvent : Event.IArgs
    {
        /// <summary>
        /// The id is nullable and optional, so an explosion can be sent without a transporter.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public uint? TransporterEntityId;
    }

    [ProtoMessage, FbMessage]
    public class TimeBombImmunedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint TransporterEntityId;
    }
}
