/*
 * A serializable float stat with a base, a minimum and a maximum, adjusted by flat and percent
 * modifiers that are identified by id, plus event messages for adding or cancelling a modifier.
 * Modifiers are appended and removed by id. CalculateValue folds all of them in on every call and
 * then clamps the result. The shorter overloads fill in the stored base and bounds.
 */
using System;
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableFloatPropertyChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
        [ProtoField(2)]
        [FbField(2)]
        public ChangableFloatProperty.ModifierType ModifierType;
        [ProtoField(3)]
        [FbField(3)]
        public float ModifierValue;
    }

    [ProtoMessage]
    [FbMessage]
    public class ChangableFloatPropertyCancelChangedEvent : Event.IArgs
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
    public class ChangableFloatProperty
    {
        public enum ModifierType
        {
            ValueOffset,
            PercentOffset
        }
        [ProtoField(1)]
        [FbField(1)]
        public float BaseValue;
        [ProtoField(2)]
        [FbField(2)]
        public float MinValue;
        [ProtoField(3)]
        [FbField(3)]
        public float MaxValue;
        [ProtoField(4, Rule = ProtoFieldRule.Array)]
        [FbField(4,Rule = FbFieldRule.Array)]
        public List<Modifier>   Modifiers;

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
        /// The growth amount is added into the stored Value when the modifier is created; only the
        /// sum is kept, so the two parts cannot be separated later.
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

        /// <summary>
        /// Every entry with the id is removed; the result is false if the list is null, empty or
        /// has no match.
        /// </summary>
        public bool RemoveModifier(InstanceId id)
        {
            if (Modifiers == null || Modifiers.Count == 0)
                return false;
            return Modifiers.RemoveAll(m => m.Id == id.Value) > 0;
        }

        /// <summary>
        /// Percent modifiers add to a multiplier that starts at 1, and flat modifiers add to an
        /// offset that starts at 0. The percent is applied before the offset, whatever the list
        /// order. For example, base 100 with PercentOffset 0.2 and ValueOffset 10 gives 100 * 1.2 +
        /// 10 = 130, which is then clamped to the inclusive range from minValue to maxValue.
        /// </summary>
        public float CalculateValue(float baseValue, float minValue, float maxValue)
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
                            // A Type outside the two defined values, such as one read from
                            // serialized data, throws instead of being ignored.
                            throw new NotSupportedException();
                    }
                }
            }

            float finalValue = baseValue * percentValue + offsetValue;
            // Minimum is checked first, so if minValue exceeds maxValue, results below minValue
            // return minValue and all others return maxValue.
            if (finalValue < minValue)
                return minValue;
            if (finalValue > maxValue)
                return maxValue;
            return finalValue;
        }

        /// <summary>
        /// Uses the caller's base with the stored bounds, so a temporary base can be evaluated
        /// without changing BaseValue.
        /// </summary>
        public float CalculateValue(float baseValue)
        {
            return CalculateValue(baseValue, MinValue, MaxValue);
        }

        public float CalculateValue()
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
