/*
 * Configures pickable items from XML attributes, with the same fields tagged for ProtoSharp and
 * FastBuff serialization. The capability flags are virtual read-only properties, not serialized
 * fields, so a subclass such as PushTemplate switches them on by overriding. PickableItem reads
 * PickerRole, IsUsable and AutoDestroyAfterUsed to decide who may pick the item, whether it can be
 * used and whether using it removes it.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// The four string arrays are optional with no default, so they stay null when not given.
    /// PickerRole defaults to All, which CheckPickerRole treats as any picker.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemTemplate : ItemTemplate
    {
        /// <summary>
        /// 可免疫Buff技能。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public string[] CanImmuneBuffSkills;

        /// <summary>
        /// 可打断技能。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public string[] CanInterruptSkills;

        /// <summary>
        /// 可拾取角色。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public CharacterFlags PickerRole = CharacterFlags.All;

        /// <summary>
        /// 解锁等级。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public uint UnlockLevel = 1;

        /// <summary>
        /// 可免疫物品。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
        public string[] CanImmuneItems;

        /// <summary>
        /// 可打断物品。
        /// </summary>
        [XmlAttribute]
        [ProtoSharp.ProtoField(6, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(6, Rule = FastBuff.FbFieldRule.Optional)]
        public string[] CanInterruptItems;

        /// <summary>
        /// 是否可持有。
        /// </summary>
        public virtual bool IsHoldable => false;

        /// <summary>
        /// 是否可使用。
        /// </summary>
        public virtual bool IsUsable => false;

        /// <summary>
        /// 是否使用可终止。
        /// </summary>
        public virtual bool IsUseAbortable => false;

        /// <summary>
        /// 使用后自动销毁。
        /// </summary>
        public virtual bool AutoDestroyAfterUsed => true;

        public override void Validate()
        {
            base.Validate();
            CircleCollider?.ValidateNotNull("圆形碰撞体");
            // PickerRole must be a defined enum value.
            PickerRole.ValidateIsDefined("可拾取角色");
            // UnlockLevel defaults to 1 and must not be zero.
            UnlockLevel.ValidateNotZero("解锁等级");
        }
    }
}
