/*
 * Defines the config and wire data for battle buffs and action-point (AP) state. A BuffTemplate
 * groups float, boolean and enum property modifiers under an Id and a slot type. Each class
 * carries XML attributes for loading config, plus ProtoSharp and FastBuff field numbers for binary
 * encoding. Validation runs top-down: BuffTemplate.Validate checks its own fields and passes
 * non-empty modifier arrays to ValidateNotEmpty. EnumPropertyModifier.Validate also caches the
 * parsed enum that EnumValue later returns. The AP snapshot and event classes are plain payloads
 * with no behaviour.
 */
using ProtoSharp;
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class BuffTemplate : IConfigElement<string>
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public String
            Id
        {
            get;
            set;
        }

        /// <summary>
        /// When the XML omits the attribute, the field initializer leaves this at Unique.
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public BuffSlotType
            SlotType
                = BuffSlotType.Unique;

        /// <summary>
        /// Repeated FloatModifier child elements fill this array. Validate accepts it being null or
        /// empty.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Repeated)]
        [FbField(3, Rule = FbFieldRule.Repeated)]
        [XmlElement("FloatModifier")]
        public FloatPropertyModifier[]
            FloatModifiers;

        [ProtoField(4, Rule = ProtoFieldRule.Repeated)]
        [FbField(4, Rule = FbFieldRule.Repeated)]
        [XmlElement("BooleanModifier")]
        public BooleanPropertyModifier[]
            BooleanModifiers;

        [ProtoField(5, Rule = ProtoFieldRule.Repeated)]
        [FbField(5, Rule = FbFieldRule.Repeated)]
        [XmlElement("EnumModifier")]
        public EnumPropertyModifier[]
            EnumModifiers;

        /// <summary>
        /// Id and SlotType are always checked. Each modifier array is passed on only when it is
        /// non-null and non-empty, so a buff with no modifiers at all is accepted.
        /// </summary>
        public void Validate()
        {
            Id.ValidateNotEmpty("Buff ID");
            SlotType.ValidateIsDefined("Buff 槽位类型");
            if (FloatModifiers != null && FloatModifiers.Length > 0)
                FloatModifiers.ValidateNotEmpty("float 属性修改器");
            if (BooleanModifiers != null && BooleanModifiers.Length > 0)
                BooleanModifiers.ValidateNotEmpty("boolean 属性修改器");
            if (EnumModifiers != null && EnumModifiers.Length > 0)
                EnumModifiers.ValidateNotEmpty("enum 属性修改器");
        }
    }

    /// <summary>
    /// One change to a float property; Name and Type default to MaxSpeed and PercentOffset when the
    /// XML omits them. Value is stored as given. The level-dependent amount from GetGrowthValue
    /// comes from either GrowthValue or GrowthValues, and Validate forbids setting both.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class FloatPropertyModifier : IConfg
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public FloatPropertyName
            Name
                = FloatPropertyName.MaxSpeed;

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public ChangableFloatProperty.ModifierType
            Type
                = ChangableFloatProperty.ModifierType.PercentOffset;

        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public Single
            Value;

        /// <summary>
        /// Entry i applies at level i + 2. Level 1 has no growth, and levels past the end reuse the
        /// last entry.
        /// </summary>
        [XmlAttribute]
        [ProtoField(4, Rule = ProtoFieldRule.Repeated)]
        [FbField(4, Rule = FbFieldRule.Repeated)]
        public Single[]
            GrowthValues;

        /// <summary>
        /// Linear per-level step: the growth is this value times (level - 1).
        /// </summary>
        [XmlAttribute]
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Repeated)]
        public Single?
            GrowthValue;

        public void Validate()
        {
            Name.ValidateIsDefined("属性名");
            Type.ValidateIsDefined("修改类型");
            // If both were set, GetGrowthValue would silently prefer GrowthValue, so the
            // combination is rejected here instead.
            if (GrowthValue != null && GrowthValues != null)
                throw new ArgumentException("GrowthValue or GrowthValues 只能存在一个");
        }
        /// <summary>
        /// Returns the growth for a level, where level 1 is the base and yields 0. Linear example:
        /// GrowthValue 2.5 at level 3 gives 2.5 * 2 = 5. Table example: with GrowthValues {1, 3,
        /// 6}, level 2 reads index 0 (1) and level 4 reads index 2 (6). Level 10 clamps min(8, 2) =
        /// 2 and also gives 6. With neither set, the result is 0.
        /// </summary>
        public Single GetGrowthValue(UInt32 level)
        {
            if (GrowthValue != null)
                return GrowthValue.Value * (level - 1);
            if (GrowthValues != null)
            {
                // Without this check, level - 2 wraps as an unsigned value at level 1. The clamp
                // would then pick the last entry instead of returning 0.
                if (level == 1)
                    return 0;
                return GrowthValues[Math.Min(level - 2, (Int32)GrowthValues.Length - 1)];
            }
            return 0;
        }
    }


    [ProtoMessage]
    [FbMessage]
    public class BooleanPropertyModifier : IConfg
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public BooleanPropertyName
            Name
                = BooleanPropertyName.CanMove;

        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public Boolean
            Value;

        public void Validate()
        {
            Name.ValidateIsDefined("属性名");
        }
    }
    
    /// <summary>
    /// Value holds an enum member name as text, which Validate checks and converts into
    /// m_enumValue. EnumValue stays 0 until Validate has run, so Validate must be called after
    /// loading and before EnumValue is read.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnumPropertyModifier : IConfg
    {
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public EnumPropertyName
            Name
                = EnumPropertyName.MotionMode;
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public String
            Value;
        /// <summary>
        /// Carries no serialization attributes; only Validate writes it.
        /// </summary>
        int m_enumValue;

        public void Validate()
        {
            Name.ValidateIsDefined("属性名");
            // Only MotionMode is supported, and its Value must exactly match a CharacterMotionMode
            // member name, case included. Any other Name throws NotSupportedException, even after
            // passing the IsDefined check above.
            switch(Name)
            {
                case EnumPropertyName.MotionMode:
                    if(!Enum.IsDefined(typeof(CharacterMotionMode),Value))
                        throw new NotSupportedException("Buff,Name,Value");
                    m_enumValue = (Int32)Enum.Parse(typeof(CharacterMotionMode),Value);
                    break;
                default:
                    throw new NotSupportedException("Buff,Name");

            }
        }
        public Int32 EnumValue
        {
            get { return m_enumValue; }
        }
    }
    
    /// <summary>
    /// Root of the AP snapshot types. MaxAP is shared, and the concrete subclass tells which AP
    /// mode the snapshot describes.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class APSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            MaxAP;
    }

    [ProtoMessage]
    [FbMessage]
    public class APRecoveringSnapshot : APSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            StartAP;

        [ProtoField(2)]
        [FbField(2)]
        public UInt32
            StartTime;

        /// <summary>
        /// 恢复的速度。以每 1000 微秒为单位。
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt32
            RecoverySpeed;
    }

    [ProtoMessage]
    [FbMessage]
    public class APMoveRecoveringSnapshot : APRecoveringSnapshot
    {
        /// <summary>
        /// 如果非空，表示计算中有「移动」转「静止」的过程。
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public UInt32?
            StandStartTime;
    }

    /// <summary>
    /// Adds no fields; the type alone distinguishes this case from APMoveRecoveringSnapshot.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class APStandRecoveringSnapshot : APRecoveringSnapshot
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class APConsumingSnapshot : APSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            StartAP;

        [ProtoField(2)]
        [FbField(2)]
        public UInt32
            StartTime;

        /// <summary>
        /// 消耗的速度。以每 1000 微秒为单位。
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt32
            ConsumptionSpeed;
    }

    [ProtoMessage]
    [FbMessage]
    public class APNoConsumeSnapshot : APSnapshot
    {
    }

    /// <summary>
    /// Event form of APConsumingSnapshot, carrying the same three start values.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class APConsumingStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            StartAP;

        [ProtoField(2)]
        [FbField(2)]
        public UInt32
            StartTime;

        /// <summary>
        /// 消耗的速度。以每 1000 微秒为单位。
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt32
            ConsumptionSpeed;
    }

    /// <summary>
    /// Event form of APRecoveringSnapshot, carrying the same three start values.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class APRecoveringStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            StartAP;

        [ProtoField(2)]
        [FbField(2)]
        public UInt32
            StartTime;

        /// <summary>
        /// 恢复的速度。以每 1000 微秒为单位。
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt32
            RecoverySpeed;
    }

    [ProtoMessage]
    [FbMessage]
    public class APMoveRecoveringStartedEvent : APRecoveringStartedEvent
    {
        /// <summary>
        /// 如果非空，表示有「移动」转「静止」的过程。
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public UInt32?
            StandStartTime;
    }
    [ProtoMessage]
    [FbMessage]
    public class APStandRecoveringStartedEvent : APRecoveringStartedEvent
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class APFullRecoveredEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt32
            StartTime;
    }

    /// <summary>
    /// Empty payload; the event type itself is the signal, as with APNoConsumeStoppedEvent.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class APNoConsumeStartedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class APNoConsumeStoppedEvent : Event.IArgs
    {
    }
}
