/*
 * Serializable data types for a bubble skill item: a template with the floating buff settings and
 * the flight speed, two snapshot types for the shield and float states, and the events that start
 * a shield, start or stop floating, and break a shield. This file defines no behavior of its own.
 * Each field carries matching ProtoField and FbField numbers, and the template fields can also be
 * read from XML attributes.
 */
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 泡泡 的模板类
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleTemplate : SkillItemTemplate
    {
        /// <summary>
        /// 被击中后漂浮的Buff
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public string BubbleFloatBuffTemplateId = "BubbleFloat";

        /// <summary>
        /// 漂浮的时间
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint BubbleFloatBuffDuration = 2000;

        /// <summary>
        /// 泡泡飞行速度
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public float FlySpeed = 5f;

        /// <summary>
        /// Runs the base checks, then requires a non-empty floating buff id, a nonzero float
        /// duration and a nonzero flight speed; each Chinese string names the field reported on
        /// failure.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            BubbleFloatBuffTemplateId.ValidateNotEmpty("被击中后漂浮的Buff");
            BubbleFloatBuffDuration.ValidateNotZero("漂浮的时间");
            FlySpeed.ValidateNotZero("泡泡飞行速度");
        }
    }

    /// <summary>
    /// 泡泡护盾快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleShieldSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 护盾Buff停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;

        /// <summary>
        /// 泡泡目标实体ID
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint TargetEntityId;

        /// <summary>
        /// 泡泡飞行结束时间
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public uint FlyEndTime;
    }
    /// <summary>
    /// 泡泡飘浮快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleFloatSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 泡泡飘浮Buff停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;

        /// <summary>
        /// 泡泡目标实体ID
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint TargetEntityId;
    }

    /// <summary>
    /// 泡泡护盾开始事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleShieldStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 泡泡目标实体ID
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint TargetEntityId;

        /// <summary>
        /// 泡泡飞行结束时间
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint FlyEndTime;
    }

    /// <summary>
    /// 泡泡飘浮开始事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleFloatStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 泡泡停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;

        /// <summary>
        /// 泡泡目标实体ID
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint TargetEntityId;
    }

    /// <summary>
    /// 泡泡飘停止事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleFloatStoppedEvent : Event.IArgs
    {
    }
    /// <summary>
    /// 泡泡护盾破碎事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleShieldBrokenEvent : Event.IArgs
    {
        /// <summary>
        /// 是否因为时间结束而破碎
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public bool IsTimeOver = false;
    }
}
