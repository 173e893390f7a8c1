/*
 * A serializable unsigned stat with a base, a minimum and a maximum, changed by flat and percent
 * modifiers stored as floats, plus event messages for adding or cancelling a modifier by id. All
 * arithmetic runs in float, and only the clamped result is converted back to uint. The overloads
 * without bounds use the stored base, MinValue and MaxValue.
 */
using System;
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableUIntPropertyChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
        [ProtoField(2)]
        [FbField(2)]
        public ChangableUIntProperty.ModifierType ModifierType;
        [ProtoField(3)]
        [FbField(3)]
        public float ModifierValue;
    }

    [ProtoMessage]
    [FbMessage]
    public class ChangableUIntPropertyCancelChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }
}

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableUIntProperty
    {
        public enum ModifierType
        {
            ValueOffset,
            PercentOffset
        }
        [ProtoField(1)]
        [FbField(1)]
        public uint BaseValue;
        [ProtoField(2)]
        [FbField(2)]
        public uint MinValue;
        [ProtoField(3)]
        [FbField(3)]
        public uint MaxValue;
        [ProtoField(4, Rule = ProtoFieldRule.Array)]
        [FbField(4,Rule = FbFieldRule.Array)]
        public List<Modifier>   Modifiers;

        /// <summary>
        /// Value stays a float, so fractional percents such as 0.15 are kept even though the stat
        /// itself is whole.
        /// </summary>
        public Modifier AddModifier(InstanceId id, ModifierType type, float value)
        {
            if (Modifiers == null)
                Modifiers = new List<Modifier>();

            Modifier modifier = new Modifier()
            {
                Id      = id.Value,
                Type    = type, 
                Value   = value
            };
            Modifiers.Add(modifier);
            return modifier;
        }

        /// <summary>
        /// Base and growth are summed into a single Value at creation, as in the float variant.
        /// </summary>
        public Modifier AddModifier(InstanceId id, ModifierType type, float value, float growthValue)
        {
            if (Modifiers == null)
                Modifiers = new List<Modifier>();

            Modifier modifier = new Modifier()
            {
                Id = id.Value,
                Type = type,
                Value = value + growthValue
            };
            Modifiers.Add(modifier);
            return modifier;
        }

        public bool RemoveModifier(InstanceId id)
        {
            if (Modifiers == null || Modifiers.Count == 0)
                return false;
            return Modifiers.RemoveAll(m => m.Id == id.Value) > 0;
        }

        /// <summary>
        /// For example, base 10 with PercentOffset 0.15 and ValueOffset -3 gives about 10 * 1.15 -
        /// 3 = 8.5, which the final cast truncates to 8. A negative result is always below
        /// minValue, which is at least 0, so minValue is returned and the cast never sees a
        /// negative number.
        /// </summary>
        public uint CalculateValue(uint baseValue, uint minValue, uint maxValue)
        {
            float offsetValue = 0;
            float percentValue = 1;
            if (Modifiers != null)
            {
                foreach (Modifier modifier in Modifiers)
                {
                    switch (modifier.Type)
                    {
                        case ModifierType.ValueOffset:
                            offsetValue += modifier.Value;
                            break;
                        case ModifierType.PercentOffset:
                            percentValue += modifier.Value;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            // The uint base is converted to float here, so bases above 2^24 can lose precision
            // before modifiers apply.
            float finalValue = baseValue * percentValue + offsetValue;
            if (finalValue < minValue)
                return minValue;
            if (finalValue > maxValue)
                return maxValue;
            // The conversion truncates toward zero rather than rounding.
            return (uint)finalValue;
        }

        public uint CalculateValue(uint baseValue)
        {
            return CalculateValue(baseValue, MinValue, MaxValue);
        }

        public uint CalculateValue()
        {
            return CalculateValue(BaseValue, MinValue, MaxValue);
        }

        [ProtoMessage]
        [FbMessage]
        public class Modifier

        {
            [ProtoField(1)]
            [FbField(1)]
            public uint Id;

            [ProtoField(2)]
            [FbField(2)]
            public ModifierType Type;
            [ProtoField(3)]
            [FbField(3)]
            public float Value;
        }
    }
}
