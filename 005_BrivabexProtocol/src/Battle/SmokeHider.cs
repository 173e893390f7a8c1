/*
 * Tracks whether a character is hiding inside a smoke screen. IsHiding is a boolean property with
 * a base value of false, and each smoke screen adds a true modifier keyed by its component Id,
 * which is removed again when that smoke's cancel event arrives. On the server, death, starting a
 * skill, releasing an item, starting a time-bomb transport or gaining a buff from the unhidable
 * list clears every modifier at once. LastSmokeEntityId remembers the most recent smoke entity,
 * which HidingSmokeScreen resolves through a cache. CanHide is the check for whether hiding is
 * allowed at all.
 */
using System;
using System.Linq;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{

    [ProtoMessage, FbMessage]
    public class SmokeHiderSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public ChangableBooleanProperty IsHiding;
        /// <summary>
        /// Entity id of the smoke most recently entered; null once no hiding remains.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public uint? LastSmokeEntityId;
    }

    [ProtoMessage, FbMessage]
    public class IsHidingChangedEvent : ChangableBooleanPropertyChangedEvent
    {
        [ProtoField(1), FbField(1)]
        public uint SmokeEntityId;
    }

    [ProtoMessage, FbMessage]
    public class IsHidingCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
        [ProtoField(2), FbField(2)]
        public uint SmokeEntityId;
    }

    [ProtoMessage, FbMessage]
    public class IsHidingCancelAllChangedEvent : ChangableBooleanPropertyCancelAllChangedEvent { }

    public sealed class SmokeHider : CharacterComponent
    {
        private CachedProperty<SmokeScreen> m_smokeScreen;

        public event HideEventHandler OnHideStart;

        public event HideEventHandler OnHideEnd;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new SmokeHiderSnapshot()
            {
                IsHiding = new ChangableBooleanProperty()
                {
                    BaseValue = false,
                },
            };

            // The cached value stays valid while its entity id equals LastSmokeEntityId. With a
            // null id and a null cached value, null == null holds, so nothing is looked up;
            // otherwise the smoke is looked up again by id.
            m_smokeScreen = new CachedProperty<SmokeScreen>(v => (v?.Entity.Id == (State as SmokeHiderSnapshot).LastSmokeEntityId),
                () =>
                {
                    if ((State as SmokeHiderSnapshot).LastSmokeEntityId != null)
                        return Scene.FindEntity<Item, SmokeScreen>((State as SmokeHiderSnapshot).LastSmokeEntityId.Value);
                    else
                        return null;
                });
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                Life.OnDied += Life_OnDied;
                CharacterSkill.OnUseStarted += Skill_OnUseStarted;
                // ItemPicker and TimeBombTransporter may be absent, and OnDestroy repeats the same
                // null checks when it unsubscribes.
                if (ItemPicker != null)
                    ItemPicker.OnItemReleased += ItemPicker_OnItemReleased;
                if (TimeBombTransporter != null)
                    TimeBombTransporter.OnTransportStarted += TimeBombTransporter_OnTransportStarted;
                BuffManager.OnBuffAdded += BuffManager_OnBuffAdded;
            }
        }

        protected override void OnDestroy()
        {

            if (IsServer)
            {
                Life.OnDied -= Life_OnDied;
                CharacterSkill.OnUseStarted -= Skill_OnUseStarted;
                if (ItemPicker != null)
                    ItemPicker.OnItemReleased -= ItemPicker_OnItemReleased;
                if (TimeBombTransporter != null)
                    TimeBombTransporter.OnTransportStarted -= TimeBombTransporter_OnTransportStarted;
                BuffManager.OnBuffAdded -= BuffManager_OnBuffAdded;
            }

            base.OnDestroy();
        }

        private void Life_OnDied(LifeManager sender, Battle.Character killer, DiedEvent.DeathReason reason)
        {
            ApplyIsHidingCancelAllChangedEvent();
        }

        private void Skill_OnUseStarted(Skill sender)
        {
            ApplyIsHidingCancelAllChangedEvent();
        }

        private void ItemPicker_OnItemReleased(ItemPicker sender, PickableItem item)
        {
            ApplyIsHidingCancelAllChangedEvent();
        }

        private void TimeBombTransporter_OnTransportStarted(TimeBombTransporter sender, TimeBomb timeBomb)
        {
            ApplyIsHidingCancelAllChangedEvent();
        }

        private void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // Checked after every added buff, so gaining any listed buff ends hiding in every
            // smoke.
            if (HasUnhidableBuffs())
                ApplyIsHidingCancelAllChangedEvent();
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case IsHidingChangedEvent e:
                    TheState.IsHiding.AddModifier(e.ModifierId, e.ModifierValue);
                    // The last entry wins: after entering smoke A and then smoke B,
                    // LastSmokeEntityId is B.
                    TheState.LastSmokeEntityId = e.SmokeEntityId;
                    OnHideStart?.Invoke(this, Scene.FindEntity<Item, SmokeScreen>(e.SmokeEntityId));
                    break;
                case IsHidingCancelChangedEvent e:
                    TheState.IsHiding.RemoveModifier(e.ModifierId);
                    // The id is cleared only once no modifier remains.
                    if (TheState.IsHiding.Modifiers?.Count == 0)
                        TheState.LastSmokeEntityId = null;
                    OnHideEnd?.Invoke(this, Scene.FindEntity<Item, SmokeScreen>(e.SmokeEntityId));
                    break;
                case IsHidingCancelAllChangedEvent e:
                    TheState.IsHiding.RemoveAllModifiers();
                    TheState.LastSmokeEntityId = null;
                    // A null smoke screen tells listeners that all hiding ended at once.
                    OnHideEnd?.Invoke(this, null);
                    break;
                default:
                    throw new NotSupportedException(args.ToString());
            }
        }

        private void ApplyIsHidingCancelAllChangedEvent()
        {
            // Skips the event when not hiding, so the many triggers record nothing when there is
            // nothing to clear.
            if (IsHiding)
                ApplyEvent(new IsHidingCancelAllChangedEvent());
        }

        internal void ApplyIsHidingChangedEvent(SmokeScreen smoke)
        {
            // SmokeEntityId is the item entity's id, used for lookup, while ModifierId is the
            // smoke component's Id, which IsHidingIn matches against.
            ApplyEvent(new IsHidingChangedEvent()
            {
                SmokeEntityId = (uint)smoke.Entity.Id,
                ModifierId = (uint)smoke.Id,
                ModifierValue = true
            });
        }

        internal void ApplyIsHidingCancelChangedEvent(SmokeScreen smoke)
        {
            ApplyEvent(new IsHidingCancelChangedEvent()
            {
                SmokeEntityId = (uint)smoke.Entity.Id,
                ModifierId = (uint)smoke.Id,
            });
        }

        internal bool CanHide(SmokeScreen smoke, bool checkAlive = true)
        {
            // The smoke owner must be friendly or the character itself, and the character must be
            // a mouse on the ground. It must not be using a skill, releasing a held item, carrying
            // an unhidable buff or transporting a time bomb. Passing checkAlive as false skips
            // only the life check.
            return TargetFilterUtils.FilterTarget(smoke.OwnerCharacter, Character, TargetTeamFilter.FriendsAndSelf, TargetRoleFilter.Mouse, TargetStatusFilter.Ground)
                && (!checkAlive || Life.IsAlive)
                && (CharacterSkill == null || !CharacterSkill.IsBeingUsed)
                && (ItemPicker == null || ItemPicker.HoldingItem == null || !ItemPicker.HoldingItem.IsReleasing)
                && !HasUnhidableBuffs()
                && (TimeBombTransporter == null || !TimeBombTransporter.IsTransportingTimeBomb);
        }

        private bool HasUnhidableBuffs()
        {
            foreach (BuffSlot slot in BuffManager.BuffSlots)
            {
                // A slot counts only while it holds at least one buff.
                if (slot.Buffs.Count > 0 && DataConfig.Battle.SmokeUnhidableBuffTemplateIds.Contains(slot.BuffTemplateId))
                    return true;
            }
            return false;
        }

        private SmokeHiderSnapshot TheState => (SmokeHiderSnapshot)State;

        /// <summary>
        /// Only the modifier whose Id equals this smoke's Id is taken into account.
        /// </summary>
        public bool IsHidingIn(SmokeScreen smoke) => TheState.IsHiding.CalculateValue(m => m.Id == smoke.Id);
        public bool IsHiding => TheState.IsHiding.CalculateValue();
        public SmokeScreen HidingSmokeScreen => m_smokeScreen.GetValue();

        public delegate void HideEventHandler(SmokeHider sender, SmokeScreen smokeScreen);
    }
}
