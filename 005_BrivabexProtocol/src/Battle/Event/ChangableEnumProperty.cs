/*
 * A serializable integer property, used for enum values, plus event argument messages for adding a
 * modifier or cancelling one by id. Its effective value is the value of the most recently added
 * modifier that is still in the list. Removing that latest modifier exposes the one added before
 * it.
 */
using System;
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableEnumPropertyChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;

        [ProtoField(2)]
        [FbField(2)]
        public int ModifierValue;
    }

    [ProtoMessage]
    [FbMessage]
    public class ChangableEnumPropertyCancelChangedEvent : Event.IArgs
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
    public class ChangableEnumProperty
    {
        [ProtoField(1)]
        [FbField(1)]
        public int BaseValue;
        [ProtoField(2, Rule = ProtoFieldRule.Array)]
        [FbField(2,Rule = FbFieldRule.Array)]
        public List<Modifier>   Modifiers;

        /// <summary>
        /// Appends even when the id is already present, and the new entry becomes the effective
        /// value.
        /// </summary>
        public Modifier AddModifier(InstanceId id, int value)
        {
            if (Modifiers == null)
                Modifiers = new List<Modifier>();

            Modifier modifier = new Modifier()
            {
                Id = id.Value,
                Value = value
            };
            Modifiers.Add(modifier);
            return modifier;
        }

        public bool RemoveModifier(InstanceId id)
        {
            if (Modifiers == null || Modifiers.Count == 0)
                return false;
            // Removes all entries with the id; returns false on a null or empty list.
            return Modifiers.RemoveAll(m => m.Id == id.Value) > 0;
        }

        public int CalculateValue()
        {
            if (Modifiers == null || Modifiers.Count == 0)
                return BaseValue;

            // The last entry wins. With base 0 and modifiers added as 3 then 5, the result is 5;
            // after removing the 5 it is 3.
            return Modifiers[Modifiers.Count - 1].Value;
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
            public int Value;
        }
    }
}
