using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 扔道具状态对象
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ThrowingItemSnapshot : SkillReleasingSnapshot
    {
        /// <summary>
        /// 下一次投掷时间（为空说明没有连续释放）
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        [System.Xml.Serialization.XmlAttribute]
        public uint? NextThrowTime;
    }

    /// <summary>
    /// 扔道具开始事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ThrowItemReleasingStartedEvent : SkillReleasingStartedEvent
    {
        /// <summary>
        /// 下一次投掷时间（为空说明没有连续释放）
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        [System.Xml.Serialization.XmlAttribute]
        public uint? NextThrowTime;

        /// <summary>
        /// 道具对应的EntityId
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [System.Xml.Serialization.XmlAttribute]
        public uint ItemEntityId;
    }

    /// <summary>
    /// 投掷道具事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ItemThrewEvent : Event.IArgs
    {
        /// <summary>
        /// 下一次投掷时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [System.Xml.Serialization.XmlAttribute]
        public uint NextThrowTime;

        /// <summary>
        /// 道具对应的EntityId
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [System.Xml.Serialization.XmlAttribute]
        public uint ItemEntityId;
    }
}
