/*
 * Defines the shared configuration record for one skill, read from XML attributes and carried in
 * two binary message formats whose field numbers are kept in step on each member. Each template is
 * keyed by its string Id through IConfigElement<string>, and concrete skill kinds derive from it
 * to add their own settings. Unset members keep the initializer defaults: cheese transport is
 * aborted on use, the role is Cat and the unlock level is 1. Validate holds the rules every skill
 * must pass, and overrides in derived templates call it first before checking their own fields.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 技能模版
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class SkillTemplate : IConfigElement<string>
    {
        #region 公用配置字段

        /// <summary>
        /// 技能ID
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public string Id { get; set; }

        /// <summary>
        /// 使用技能会主动终止玩家正在挖的奶酪，或是玩家主动结束挖奶酪才可以释放其他技能
        /// </summary>
        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4)]
        public bool AutoAbortCheeseTransport = true;

        /// <summary>
        /// 释放完毕后进入冷却的毫秒数
        /// </summary>
        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public uint CooldownDuration;

        /// <summary>
        /// 可使用角色
        /// </summary>
        [XmlAttribute]
        [ProtoField(5)]
        [FbField(5)]
        public CharacterRole Role = CharacterRole.Cat;

        /// <summary>
        /// 当使用这个技能的时候会免疫以下的Buff
        /// </summary>
        [XmlAttribute]
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public string[] CanImmuneBuffSkills;

        /// <summary>
        /// 可以被以下技能打断，强行终止技能状态
        /// </summary>
        [XmlAttribute]
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public string[] CanInterruptSkills;

        /// <summary>
        /// 解锁技能需要的玩家等级
        /// </summary>
        [XmlAttribute]
        [ProtoField(8)]
        [FbField(8)]
        public uint UnlockLevel = 1;

        /// <summary>
        /// 解锁技能需要多少金币
        /// </summary>
        [XmlAttribute]
        [ProtoField(9, Rule = ProtoFieldRule.Optional)]
        [FbField(9, Rule = FbFieldRule.Optional)]
        public uint? UnlockGold;

        /// <summary>
        /// 解锁技能需要多少钻石
        /// </summary>
        [XmlAttribute]
        [ProtoField(10, Rule = ProtoFieldRule.Optional)]
        [FbField(10, Rule = FbFieldRule.Optional)]
        public uint? UnlockDiamond;

        /// <summary>
        /// 技能列表中显示的顺序
        /// </summary>
        [XmlAttribute]
        [ProtoField(11)]
        [FbField(11)]
        public uint ShowOrder;

        /// <summary>
        /// 可以被以下道具打断，强行终止技能状态
        /// </summary>
        [XmlAttribute]
        [ProtoField(12, Rule = ProtoFieldRule.Optional)]
        [FbField(12, Rule = FbFieldRule.Optional)]
        public string[] CanInterruptItems;

        /// <summary>
        /// 当使用这个技能的时候会免疫以下的道具
        /// </summary>
        [XmlAttribute]
        [ProtoField(13, Rule = ProtoFieldRule.Optional)]
        [FbField(13, Rule = FbFieldRule.Optional)]
        public string[] CanImmuneItems;

        /// <summary>
        /// 技能语义标签
        /// </summary>
        [XmlAttribute]
        [ProtoField(14, Rule = ProtoFieldRule.Optional)]
        [FbField(14, Rule = FbFieldRule.Optional)]
        public string[] Tags;

        #endregion 公用配置字段

        #region 数据验证

        /// <summary>
        /// Runs the shared checks in order, stopping at the first one that fails; derived templates
        /// override this and call it before their own checks.
        /// </summary>
        public virtual void Validate()
        {
            // Each helper is given a readable field label, and the Id checked here is also what
            // SkillTemplateList uses to break ties when sorting.
            this.Id.ValidateNotEmpty("技能 ID");
            this.CooldownDuration.ValidateNotZero("CD 时间（毫秒）");
            this.Role.ValidateIsDefined("可使用角色");
            this.UnlockLevel.ValidateNotZero("解锁技能需要的玩家等级");
            // At least one unlock price must be configured, and both may be set. Only HasValue is
            // tested, so UnlockGold = 0 passes and means a free gold unlock, while leaving both
            // attributes out throws with the skill Id appended to the message.
            if (!UnlockGold.HasValue && !UnlockDiamond.HasValue)
                throw new ArgumentException("缺少金币或者钻石配置. " + Id);
        }

        #endregion 数据验证
    }
}
