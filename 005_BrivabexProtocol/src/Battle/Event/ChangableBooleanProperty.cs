/*
 * A serializable boolean built from a base value and a list of per-id modifiers, plus event
 * argument messages for adding a modifier, cancelling one by id, or cancelling all. AddModifier
 * appends entries. RemoveModifier and RemoveAllModifiers drop them. CalculateValue uses the first
 * considered modifier whose value differs from the base.
 */
using System;
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableBooleanPropertyChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;

        [ProtoField(2)]
        [FbField(2)]
        public bool ModifierValue;
    }

    [ProtoMessage]
    [FbMessage]
    public class ChangableBooleanPropertyCancelChangedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ModifierId;
    }
    [ProtoMessage]
    [FbMessage]
    public class ChangableBooleanPropertyCancelAllChangedEvent : Event.IArgs
    { }
}

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChangableBooleanProperty
    {
        [ProtoField(1)]
        [FbField(1)]
        public bool BaseValue;

        [ProtoField(2, Rule = ProtoFieldRule.Array)]
        [FbField(2, Rule = FbFieldRule.Array)]
        public List<Modifier> Modifiers;

        /// <summary>
        /// Ids are not checked for duplicates, so each call appends another entry, even for an id
        /// already in the list.
        /// </summary>
        public Modifier AddModifier(InstanceId id, bool value)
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
            // Every entry with this id is removed, duplicates included; the result is true only if
            // at least one entry went.
            return Modifiers.RemoveAll(m => m.Id == id.Value) > 0;
        }

        public bool RemoveAllModifiers()
        {
            if (Modifiers == null || Modifiers.Count == 0)
                return false;
            // The list is set to null rather than cleared, so the next AddModifier creates a new
            // list.
            Modifiers = null;
            return true;
        }

        /// <summary>
        /// Walks modifiers in insertion order and returns the first one whose value differs from
        /// BaseValue, so with BaseValue false, modifiers [false, true] give true. A null predicate
        /// considers every modifier; otherwise modifiers it rejects are skipped. An empty or null
        /// list yields BaseValue.
        /// </summary>
        public bool CalculateValue(Predicate<Modifier> predicate = null)
        {
            if (null == Modifiers)
                return BaseValue;
            foreach (Modifier modifier in Modifiers)
            {
                if (predicate != null && !predicate(modifier))
                {
                    continue;
                }
                if (modifier.Value != BaseValue)
                {
                    return modifier.Value;
                }
            }
            return BaseValue;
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
            public bool Value;
        }
    }
}
