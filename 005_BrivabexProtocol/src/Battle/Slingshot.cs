/*
 * Declares the data side of the slingshot item: a releasing snapshot that tracks the shot count,
 * the start time, the direction and the targets already hit, and a shot event carrying the
 * direction, start time, destination and an optional target. It also declares the template with
 * the tuning values and their validation. The template marks the item as holdable and usable, and
 * its use cannot be aborted once started. Both message classes are tagged for the ProtoSharp and
 * FastBuff serializers, so field numbers define their wire layout.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Physics;
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [FbMessage, ProtoMessage]
    public class ShootingSnapshot : PickableItemReleasingSnapshot
    {
        [ProtoField(1), FbField(1)]
        public uint ShootCount;

        [ProtoField(2), FbField(2)]
        public uint ShootStartTime;

        [ProtoField(3), FbField(3)]
        public Vector2D ShootDirection;

        /// <summary>
        /// Optional in the FastBuff layout, so the list may be absent when no target has been hit.
        /// </summary>
        [ProtoField(4), FbField(4, Rule = FbFieldRule.Optional)]
        public List<uint> HitTargets;
    }

    [FbMessage, ProtoMessage]
    public class ShotEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public Vector2D Direction;

        [ProtoField(2), FbField(2)]
        public uint ShootStartTime;

        [ProtoField(3), FbField(3)]
        public Vector2D Destination;

        /// <summary>
        /// Optional target id. Null means the shot has no target entity.
        /// </summary>
        [ProtoField(4), FbField(4, Rule = FbFieldRule.Optional)]
        public uint? TargetId;
    }

    /// <summary>
    /// Defaults are 3 shots, an interval of 500, a shot distance of 6 and a scan radius of 5, aimed
    /// at enemies of every role.
    /// </summary>
    [FbMessage, ProtoMessage]
    public class SlingshotTemplate : PickableItemTemplate
    {
        /// <summary>
        ///     扫描半径
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public float QueryRadius = 5;

        /// <summary>
        ///     目标阵营
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public TargetTeamFilter QueryTargetTeam = TargetTeamFilter.Enemies;

        /// <summary>
        ///     目标角色类型
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public TargetRoleFilter QueryTargetRole = TargetRoleFilter.All;

        /// <summary>
        ///     射击距离
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public float ShotDistance = 6;

        /// <summary>
        ///     射击次数
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint ShootCount = 3;

        /// <summary>
        ///     射击间隔
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint ShootInterval = 500;

        /// <summary>
        ///     击飞 Buff ID
        /// </summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public string KnockbackBuffTemplateId = "Knockback";

        /// <summary>
        ///     击飞的速度
        /// </summary>
        [ProtoField(8), FbField(8), XmlAttribute]
        public float KnockbackDistance = 5;

        /// <summary>
        ///     击飞 Buff 持续的时间
        /// </summary>
        [ProtoField(9), FbField(9), XmlAttribute]
        public uint KnockbackDuration = 500;

        /// <summary>
        /// Zero is allowed for the scan radius and the shot distance. The shot count and knockback
        /// duration must be non-zero and the knockback distance strictly positive. ShootInterval
        /// and the buff id are not checked.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            QueryRadius.ValidateGreaterThanOrEqualToZero("扫描半径");
            ShotDistance.ValidateGreaterThanOrEqualToZero("射击距离");
            ShootCount.ValidateNotZero("射击次数");
            KnockbackDistance.ValidateGreaterThanZero("击飞的速度");
            KnockbackDuration.ValidateNotZero("击飞 Buff 持续的时间");
        }

        /// <summary>
        /// Holdable and usable. IsUseAbortable is false, so a started use cannot be aborted.
        /// </summary>
        public override bool IsHoldable => true;
        public override bool IsUsable => true;
        public override bool IsUseAbortable => false;
    }
}
