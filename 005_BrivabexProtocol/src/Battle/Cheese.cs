/*
 * Declares the serializable data for the cheese item. It holds the template with eating,
 * transport, scoring and lifetime values, one snapshot per cheese state (idle, being eaten, eaten,
 * being transported, transported) and two events that carry no data.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class CheeseTemplate : ItemTemplate
    {
        /// <summary>
        /// Each field's Proto and Fb numbers are paired and identify the field in serialized data,
        /// so keep them unchanged when adding fields.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public uint EatPoint = 3000;
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public float TransportCheeseSpeedOffset = -0.25f;
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public uint TransportScore = 300;
        [ProtoField(4)]
        [FbField(4)]
        [XmlAttribute]
        public uint EatScore = 300;
        [ProtoField(5)]
        [FbField(5)]
        [XmlAttribute]
        public uint ExistDuration = 5000;
        [ProtoField(6)]
        [FbField(6)]
        [XmlAttribute]
        public uint RecoverHP = 1;
        [ProtoField(7)]
        [FbField(7)]
        [XmlAttribute]
        public uint TeamScore = 1;

        /// <summary>
        /// Only the collider, the transport, eat and team scores and ExistDuration are checked;
        /// EatPoint, RecoverHP and the speed offset may be zero.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            CircleCollider.ValidateNotNull("圆形碰撞体");
            TransportScore.ValidateNotZero("传输成功获得的分数");
            EatScore.ValidateNotZero("吃奶酪获得的分数");
            ExistDuration.ValidateNotZero("奶酪掉地上后可以存在多少时间 (毫秒)");
            TeamScore.ValidateNotZero("运送奶酪后队伍的得分");
        }
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseIdleSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Nullable fields may be absent from serialized data and then stay null, for example for
        /// an idle cheese with no transporter, pusher or end time.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Nullable)]
        [FbField(1, Rule = FbFieldRule.Nullable)]
        public uint? LastTransporterEntityId;
        [ProtoField(2, Rule = ProtoFieldRule.Nullable)]
        [FbField(2, Rule = FbFieldRule.Nullable)]
        public uint? PusherEntityId;
        [ProtoField(3, Rule = ProtoFieldRule.Nullable)]
        [FbField(3, Rule = FbFieldRule.Nullable)]
        public uint? EndTime;
        /// <summary>
        /// The idle, being-eaten and being-transported snapshots each carry RemainingEatPoint, so a
        /// state change can pass on how much of EatPoint is left.
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public uint RemainingEatPoint;
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseBeingEatenSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint EaterEntityId;
        [ProtoField(2, Rule = ProtoFieldRule.Nullable)]
        [FbField(2, Rule = FbFieldRule.Nullable)]
        public uint? RemainingTime;
        [ProtoField(3)]
        [FbField(3)]
        public uint RemainingEatPoint;
    }

    /// <summary>
    /// Has no fields; the snapshot type alone marks the state.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CheeseEatedSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseBeingTransportedSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint TransporterEntityId;
        [ProtoField(2, Rule = ProtoFieldRule.Nullable)]
        [FbField(2, Rule = FbFieldRule.Nullable)]
        public uint? RemainingTime;
        [ProtoField(3)]
        [FbField(3)]
        public uint RemainingEatPoint;
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseTransportedSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class LastCheeseTransporterResetEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseAutoEndCancelledEvent : Event.IArgs
    {
    }
}
