/*
 * Defines rune configuration records that are serialized through ProtoSharp, FastBuff and XML and
 * checked by Validate. The base template holds the id, rune type, allowed faction, unlock costs
 * and a per-level upgrade gold table. Validate derives MaxLevel from that table, so
 * UpgradeLevelGold only gives sensible results after Validate has run. Nested modifier classes
 * scale a value by rune level through GetGrowthValue, either linearly or from a lookup table. The
 * two derived templates attach either float and uint property modifiers or trigger-driven buffs,
 * and each runs the base checks first.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Users
{
    [ProtoMessage, FbMessage]
    public class RuneTemplate : IConfigElement<string>, IConfg
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public string Id { get; set; }

        [ProtoField(2), FbField(2), XmlAttribute]
        public RuneType Type;

        [ProtoField(3), FbField(3), XmlAttribute]
        public CharacterFlags Role;

        [ProtoField(4), FbField(4), XmlAttribute]
        public uint UnlockLevel = 1;

        [ProtoField(5), FbField(5), XmlAttribute]
        public uint UnlockGold = 1;

        /// <summary>
        /// Entry i is the gold needed to go from level i+1 to level i+2, so the array length fixes
        /// how many upgrades exist.
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint[] UngradeGold;

        public virtual void Validate()
        {
            Id.ValidateNotEmpty("符文 Id");
            Role.ValidateIsDefined("可用阵营");
            UnlockLevel.ValidateNotZero("解锁等级");
            UnlockGold.ValidateNotZero("解锁金钱");
            UngradeGold.ValidateNotEmpty("升级需要的金币");

            // MaxLevel is never read from XML; it is computed only here. For example, three
            // upgrade prices give levels 1 to 4, so MaxLevel is 4.
            MaxLevel = UngradeGold.Length + 1;
        }

        /// <summary>
        /// Expects a level from 1 to MaxLevel. With UngradeGold of length 3, level 1 reads
        /// UngradeGold[0], level 3 reads UngradeGold[2], and level 4 (MaxLevel) returns null
        /// because there is no further upgrade.
        /// </summary>
        public uint? UpgradeLevelGold(uint level)
        {
            if (level == MaxLevel)
            {
                return null;
            }
            return UngradeGold[level - 1];
        }

        public bool CanUseRune(CharacterTemplate character)
        {
            // Only the exact Cat or Mouse values restrict use; any other Role value falls through
            // and allows every character.
            switch (Role)
            {
                case CharacterFlags.Cat:
                    return character.Role == CharacterRole.Cat;
                case CharacterFlags.Mouse:
                    return character.Role == CharacterRole.Mouse;
            }
            return true;
        }

        public enum FloatPropertyName
        {
            RollingMaxDistance,
            RunningMaxSpeedOffset,
            TransportCheeseSpeedOffset,
            CharacterPerceiveRadius,
            RollingNoConsumeAP
        }

        public enum UIntPropertyName
        {
            MaxAP,
            StandAPRecoverySpeed,
            MoveAPRecoverySpeed,
            MaxPickableEnergyPotionCount,
            EatSpeed,
            MaxHP,
            IncreaseGhostHammerStunDuration,
            DecreaseGhostHammerStunDuration, 
            DecreaseTombstoneEnergy
        }

        [ProtoMessage, FbMessage]
        public class Modifier
        {
            [ProtoField(1, Rule = ProtoFieldRule.Repeated), FbField(1, Rule = FbFieldRule.Repeated), XmlAttribute]
            public float[] GrowthValues;

            [ProtoField(2, Rule = ProtoFieldRule.Repeated), FbField(2, Rule = FbFieldRule.Repeated), XmlAttribute]
            public float? GrowthValue;

            /// <summary>
            /// Gives the bonus on top of level 1, so level 1 yields 0 under both schemes and level
            /// 0 is rejected.
            /// </summary>
            public float GetGrowthValue(uint level)
            {
                if (level == 0)
                {
                    throw new ArgumentException("level");
                }
                // GrowthValue takes precedence when both are set, though the subclass Validate
                // methods reject that case. Linear case: GrowthValue 0.5 at level 3 gives 0.5 × 2
                // = 1.0.
                if (GrowthValue != null)
                {
                    return GrowthValue.Value * (level - 1);
                }
                if (GrowthValues != null)
                {
                    if (level == 1)
                    {
                        return 0;
                    }
                    // The table starts at level 2 and clamps at its last entry. With [0.1, 0.2],
                    // level 2 gives 0.1, level 3 gives 0.2, and level 5 still gives 0.2.
                    return GrowthValues[Math.Min(level - 2, GrowthValues.Length - 1)];
                }
                // With neither growth source configured, the modifier does not grow.
                return 0;
            }
        }

        [ProtoMessage, FbMessage]
        public class FloatPropertyModifier : Modifier, IConfg
        {
            [ProtoField(1), FbField(1), XmlAttribute]
            public FloatPropertyName Name;

            /// <summary>
            /// Float modifiers default to a percentage offset, while the uint modifiers below
            /// default to a flat value offset.
            /// </summary>
            [ProtoField(2), FbField(2), XmlAttribute]
            public ChangableFloatProperty.ModifierType Type = ChangableFloatProperty.ModifierType.PercentOffset;

            [ProtoField(3), FbField(3), XmlAttribute]
            public float Value;

            /// <summary>
            /// Enforces that at most one growth scheme is configured, then that the enum fields
            /// hold defined values. The same checks appear in the uint and buff modifiers.
            /// </summary>
            public void Validate()
            {
                if (GrowthValue != null && GrowthValues != null)
                {
                    throw new ArgumentException("GrowthValue or GrowthValues 只能存在一个");
                }

                Name.ValidateIsDefined("属性名");
                Type.ValidateIsDefined("修改类型");
            }
        }

        [ProtoMessage, FbMessage]
        public class UIntPropertyModifier : Modifier, IConfg
        {
            [ProtoField(1), FbField(1), XmlAttribute]
            public UIntPropertyName Name;

            [ProtoField(2), FbField(2), XmlAttribute]
            public ChangableUIntProperty.ModifierType Type = ChangableUIntProperty.ModifierType.ValueOffset;

            [ProtoField(3), FbField(3), XmlAttribute]
            public float Value;

            public void Validate()
            {
                if (GrowthValue != null && GrowthValues != null)
                {
                    throw new ArgumentException("GrowthValue or GrowthValues 只能存在一个");
                }

                Name.ValidateIsDefined("属性名");
                Type.ValidateIsDefined("修改类型");
            }
        }

        public enum TriggerType
        {
            //触发瞬间加第二层 Buff, 持续时长
            //角色将状态加给道具时.道具也会受到
            OpenTreasure,

            //捡起时加 Buff或者与吃到道具时的 Buff类型不能同时
            EnergyPickOrEat,

            //老鼠被捉时应该添加的 Buff,  之前应该有一个老鼠没被猫抓起的 Buff( 非通用 buff, 通过模拟的方法添加)
            CatchMouse,

            //搬运(奶酪)时添加，放下时去掉
            TransportCheese
        }

        [ProtoMessage, FbMessage]
        public class BuffModifier : Modifier, IConfg
        {
            [ProtoField(1), FbField(1), XmlAttribute]
            public TriggerType Name;

            [ProtoField(2), FbField(2), XmlAttribute]
            public string TemplateId;

            [ProtoField(3)/*秒*/, FbField(3)/*秒*/, XmlAttribute]
            public uint Duration;

            /// <summary>
            /// Unlike the property modifiers, a buff also needs a template id and a nonzero
            /// duration.
            /// </summary>
            public void Validate()
            {
                if (GrowthValue != null && GrowthValues != null)
                {
                    throw new ArgumentException("GrowthValue or GrowthValues 只能存在一个");
                }

                Name.ValidateIsDefined("Buff类型");
                TemplateId.ValidateNotEmpty("Buff Id");
                Duration.ValidateNotZero("Buff 持续时间");
            }
        }

        /// <summary>
        /// Stays 0 until Validate runs.
        /// </summary>
        [XmlIgnore]
        public int MaxLevel { get; private set; }
    }

    /// <summary>
    /// A rune that changes character properties through lists of float and uint modifiers.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class PropertyModifyRuneTemplate : RuneTemplate
    {
        [ProtoField(1, Rule = ProtoFieldRule.Repeated), FbField(1, Rule = FbFieldRule.Repeated), XmlElement("FloatProperty")]
        public FloatPropertyModifier[] FloatProperties;

        [ProtoField(2, Rule = ProtoFieldRule.Repeated), FbField(2, Rule = FbFieldRule.Repeated), XmlElement("IntProperty")]
        public UIntPropertyModifier[] IntProperties;

        public override void Validate()
        {
            base.Validate();

            // Both modifier lists are optional, so the check runs only when a list has entries;
            // null or empty lists pass.
            if (FloatProperties != null && FloatProperties.Length != 0)
            {
                FloatProperties.ValidateNotEmpty("float 属性修改器");
            }
            if (IntProperties != null && IntProperties.Length != 0)
            {
                IntProperties.ValidateNotEmpty("int 属性修改器");
            }
        }
    }

    /// <summary>
    /// A rune that applies buffs when its triggers fire.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class BuffRuneTemplate : RuneTemplate
    {
        [ProtoField(1, Rule = ProtoFieldRule.Repeated), FbField(1, Rule = FbFieldRule.Repeated), XmlElement("Buff")]
        public BuffModifier[] Buffs;

        public override void Validate()
        {
            base.Validate();

            // Unlike the property rune, at least one buff is required.
            Buffs.ValidateNotEmpty("给自己添加的 Buff");
        }
    }
}
