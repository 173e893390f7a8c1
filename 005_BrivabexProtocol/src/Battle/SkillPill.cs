/*
 * On pickup, the server ends any running cooldown of the picker's character skill, adds the
 * template's buff to expire BuffDuration after the current simulator time, and marks the pill as
 * used.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [FbMessage, ProtoMessage]
    public class SkillPillTemplate : AddBuffItemTemplate
    {
    }

    /// <summary>
    ///     【道具】【技能药水】
    /// </summary>
    public sealed class SkillPill : PickableItem
    {
        protected internal override void OnPickedUp(ItemPicker picker)
        {
            base.OnPickedUp(picker);
            if (IsServer)
            {
                // The cooldown is completed only if one is running.
                if (picker.CharacterSkill.IsCoolingDown)
                    picker.CharacterSkill.ApplyCooldownCompletedEvent();

                picker.BuffManager.ApplyBuffAddedEvent(Template.BuffTemplateId, Id,
                    Simulator.Time + Template.BuffDuration);

                ApplyUsedEvent();
            }
        }

        public new SkillPillTemplate Template => (SkillPillTemplate)ItemTemplate;
    }
}
