/*
 * Holds the serialized settings, snapshot and events for whether a character may use skills, along
 * with the component that applies them. CanUseSkill is a boolean property with a base value of
 * true. Change and cancel events add or remove a modifier under a ModifierId, and the current
 * value is worked out from the base value and all modifiers. The component passes interrupt and
 * buff-immunity questions on to CharacterSkill.
 */
using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class SkillManagerSettings : SimulatorObject.ISettings { }

    [ProtoMessage, FbMessage]
    public class SkillManagerSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public ChangableBooleanProperty CanUseSkill;
    }

    [ProtoMessage, FbMessage]
    public class CanUseSkillChangedEvent : ChangableBooleanPropertyChangedEvent { }

    [ProtoMessage, FbMessage]
    public class CanUseSkillCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent { }

    [ProtoMessage, FbMessage]
    public class SkillEffectsTakenEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint TargetEntityId;
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public string ItemTemplateId;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public string SkillTemplateId;
    }

    public sealed class SkillManager : CharacterComponent
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();

            var settings = (SkillManagerSettings)this.Settings;

            // The base value is true, so skills stay usable until some modifier says otherwise.
            State = new SkillManagerSnapshot()
            {
                CanUseSkill = new ChangableBooleanProperty()
                {
                    BaseValue = true
                }
            };
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case CanUseSkillChangedEvent e:
                    // The ModifierId is wrapped in an InstanceId; a cancel has to carry the same
                    // id to remove this modifier.
                    TheState.CanUseSkill.AddModifier(new InstanceId(e.ModifierId), e.ModifierValue);
                    break;
                case CanUseSkillCancelChangedEvent e:
                    TheState.CanUseSkill.RemoveModifier(new InstanceId(e.ModifierId));
                    break;
                // SkillEffectsTakenEvent changes no state; it has a case only so the default
                // branch does not throw.
                case SkillEffectsTakenEvent e:
                    break;
                default:
                    // Any other event type throws, so each new event for this component needs its
                    // own case here.
                    throw new NotSupportedException(args.ToString());
            }
        }

        public void TryInterruptSkill(string[] canInterruptSkills)
        {
            // Interrupts only when CharacterSkill reports that the given skill list allows it.
            if (CharacterSkill.CanInterruptSkill(canInterruptSkills, false))
                CharacterSkill.InterruptSkill();
        }

        public bool CanImmuneBuff(string[] canImmuneBuffSkills)
        {
            if (CharacterSkill.CanImmuneBuff(canImmuneBuffSkills))
                return true;
            return false;
        }

        /// <summary>
        /// Both template ids default to null, which matches their optional field rules.
        /// </summary>
        internal void ApplySkillEffectsTakenEvent(uint targetEntityId, string itemTemplateId = null, string skillTemplateId = null)
        {
            ApplyEvent(new SkillEffectsTakenEvent()
            {
                TargetEntityId = targetEntityId,
                ItemTemplateId = itemTemplateId,
                SkillTemplateId = skillTemplateId
            });
        }

        private SkillManagerSnapshot TheState => (SkillManagerSnapshot)State;
        /// <summary>
        /// The value is worked out again on every read from the base value and the current
        /// modifiers.
        /// </summary>
        public bool CanUseSkill => TheState.CanUseSkill.CalculateValue();
    }
}
