/*
 * Runs a bubble item that first flies to and shields a character, then, when an enemy on the
 * ground touches it, turns into a float that holds that enemy for a buff duration. Server-side
 * collision and update callbacks decide when the state changes and apply events. OnEventApplied,
 * which runs for every applied event, swaps the State snapshot from BubbleShieldSnapshot to
 * BubbleFloatSnapshot and raises the C# events. FollowCharacter resolves the target id held in
 * whichever snapshot is current, so after a float starts it points at the floated enemy instead of
 * the shielded character.
 */
using System;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    public sealed class Bubble : ItemComponent
    {
        private BubbleTemplate m_template;

        public new BubbleTemplate Template => m_template;

        private CachedProperty<Character> m_followCharacter;

        private uint m_flyStartTime;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Template and all later template reads rely on this cast; an item whose template is
            // not a BubbleTemplate fails here with InvalidCastException.
            m_template = (BubbleTemplate)ItemTemplate;

            var itemSettings = (ItemSettings)Entity.Settings;
            // Every bubble starts as a shield whose stop time comes from the spawn settings'
            // EndTime; the target id and fly end keep their defaults until
            // BubbleShieldStartedEvent is applied.
            State = new BubbleShieldSnapshot
            {
                StopTime = itemSettings.EndTime.Value
            };

            // The first delegate reports whether a cached character still matches the target id of
            // the current snapshot, or null when the state is neither kind. The second looks the
            // character up in the scene, so a switch to the float state changes which character is
            // returned.
            m_followCharacter = new CachedProperty<Character>(
                v => State is BubbleShieldSnapshot bs ?
                        v != null && v.Id.Value == bs.TargetEntityId :
                        State is BubbleFloatSnapshot bf2 ?
                            v != null && v.Id.Value == bf2.TargetEntityId :
                            v == null,
                () =>
                {
                    switch (State)
                    {
                        case BubbleShieldSnapshot bs:
                            return Scene.FindEntity<Character>(bs.TargetEntityId);
                        case BubbleFloatSnapshot bf:
                            return Scene.FindEntity<Character>(bf.TargetEntityId);
                    }
                    return null;
                });

            // Enables OnUpdate, which is where expiry of both states is checked.
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                // Collisions are handled only on the server; OnDestroy removes the same handlers
                // under the same IsServer check.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            // Only a shield reacts to contact; once the bubble has become a float, touches are
            // ignored.
            if (!IsServer || !IsBubbleShield)
                return;

            if (!CanDefence(collider))
                return;

            var targetCharacter = (Character)collider.Entity;
            // Interrupts the target with every filter except Bubble, attributed to the bubble's
            // owner.
            targetCharacter.Role.ApplyInterruptEvents(OwnerCharacter, InterruptionFilter.All & ~InterruptionFilter.Bubble, m_template.CanInterruptSkills, m_template.CanInterruptItems);

            // This runs before the float starts, while FollowCharacter still resolves to the
            // shielded character, so the bubble is taken off that character and not off the enemy.
            FollowCharacter.BubbleOperator.ApplyBubbleRemovedEvent();

            // If the touched enemy is releasing a held tire, that tire hits the bubble owner.
            if (targetCharacter.ItemPicker?.HoldingItem?.Tire != null &&
                targetCharacter.ItemPicker.HoldingItem.IsReleasing)
                targetCharacter.ItemPicker.HoldingItem.Tire.HitCharacter(OwnerCharacter);

            // A target that cannot resist the buff gets the bubble registered on it, a float buff
            // ending BubbleFloatBuffDuration from now, a switch to the float state and follow
            // motion. An immune target instead breaks the shield with isTimeOver false.
            if (!targetCharacter.SkillManager.CanImmuneBuff(m_template.CanImmuneBuffSkills))
            {
                targetCharacter.BubbleOperator.ApplyBubbleAddedEvent(Entity.Id);
                targetCharacter.BuffManager.ApplyBuffAddedEvent(m_template.BubbleFloatBuffTemplateId, Id, Simulator.Time + m_template.BubbleFloatBuffDuration, 1);
                ApplyBubbleFloatStartedEvent(targetCharacter.Id);
                Motion.ApplyItemFollowMotionStartedEvent(targetCharacter);
            }
            else
                ApplyBubbleShieldBrokenEvent(false);
        }

        /// <summary>
        /// The check on an existing bubble keeps a second bubble off a target that already has one,
        /// and both grounded checks rule out contact while either character is airborne.
        /// </summary>
        public bool CanDefence(Collider collider)
        {
            if (!GameManager.ProcessController.IsGameStarted)
                return false;
            if (GameManager.ProcessController.IsGameOver)
                return false;
            if (!FollowCharacter.Life.IsAlive)
                return false;
            if (!collider.IsCharacterCollider(out Character targetCharacter))
                return false;
            if (!Team.IsEnemy(targetCharacter.Team))
                return false;
            if (!targetCharacter.Life.IsAlive)
                return false;
            if (targetCharacter.BubbleOperator.Bubble != null)
                return false;
            if (targetCharacter.Runner.IsRolling)
                return false;
            if (!FollowCharacter.BuffManager.IsGround)
                return false;
            if (!targetCharacter.BuffManager.IsGround)
                return false;
            return true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Expiry is strict. With StopTime 5000, a tick at 5000 keeps the bubble, and the first
            // tick after it breaks the shield (isTimeOver true) or stops the float.
            if (IsServer)
            {
                switch (State)
                {
                    case BubbleShieldSnapshot bs:
                        if (Simulator.Time > bs.StopTime)
                            ApplyBubbleShieldBrokenEvent();
                        break;
                    case BubbleFloatSnapshot bf:
                        if (Simulator.Time > bf.StopTime)
                            ApplyBubbleFloatStoppedEvent();
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Dispatch follows the state before the event. Any event not handled for that state
            // throws NotSupportedException, so new bubble events must be added to these switches.
            switch (State)
            {
                case BubbleShieldSnapshot bs:
                    OnApplyEvent_BubbleShieldSnapshot(bs, args);
                    break;
                case BubbleFloatSnapshot bf:
                    OnApplyEvent_BubbleFloatSnapshot(bf, args);
                    break;
            }
        }

        private void OnApplyEvent_BubbleShieldSnapshot(BubbleShieldSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case BubbleShieldStartedEvent e:
                    s.TargetEntityId = e.TargetEntityId;
                    s.FlyEndTime = e.FlyEndTime;
                    // The fly start is taken from simulation time when the event is applied and is
                    // not stored in the snapshot; FlyProgress measures from it.
                    m_flyStartTime = Simulator.Time;
                    break;
                case BubbleFloatStartedEvent e:
                    // Replacing State makes IsBubbleFloat true and moves FollowCharacter to the
                    // floated target.
                    State = new BubbleFloatSnapshot { StopTime = e.StopTime, TargetEntityId = e.TargetEntityId };
                    OnFloatStarted?.Invoke(this, Scene.FindTarget(e.TargetEntityId));
                    break;
                case BubbleShieldBrokenEvent e:
                    OnBubbleBroken?.Invoke(this, e.IsTimeOver);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void OnApplyEvent_BubbleFloatSnapshot(BubbleFloatSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case BubbleFloatStoppedEvent e:
                    OnFloatStopped?.Invoke(this, FollowCharacter);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        internal void ApplyBubbleShieldStartedEvent(Character target)
        {
            // Fly time is the distance between the two collider centres divided by FlySpeed,
            // scaled by 1000 and rounded up. For example, a distance of 6 with FlySpeed 4 gives
            // 1500.
            var d = (target.Transform.Position + target.Collider.Center - OwnerCharacter.Transform.Position - OwnerCharacter.Collider.Center).Length();
            var time = (uint)Math.Ceiling(d / m_template.FlySpeed * 1000f);
            ApplyEvent(new BubbleShieldStartedEvent { TargetEntityId = target.Id, FlyEndTime = Simulator.Time + time });
        }

        internal void ApplyBubbleShieldBrokenEvent(bool isTimeOver = true)
        {
            ApplyEvent(new BubbleShieldBrokenEvent { IsTimeOver = isTimeOver });
            // After the broken event, the bubble is taken off the character it follows and the
            // item entity is removed from the scene.
            FollowCharacter.BubbleOperator.ApplyBubbleRemovedEvent();

            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Item.Id));
        }

        internal void ApplyBubbleFloatStartedEvent(uint targetEntityId)
        {
            ApplyEvent(new BubbleFloatStartedEvent
            {
                StopTime = Simulator.Time + m_template.BubbleFloatBuffDuration,
                TargetEntityId = targetEntityId
            });
        }

        internal void ApplyBubbleFloatStoppedEvent()
        {
            ApplyEvent(new BubbleFloatStoppedEvent());
            FollowCharacter.BubbleOperator.ApplyBubbleRemovedEvent();

            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        public bool IsBubbleShield => State is BubbleShieldSnapshot;

        public bool IsBubbleFloat => State is BubbleFloatSnapshot;

        public Character FollowCharacter => m_followCharacter.GetValue();

        /// <summary>
        /// Null unless the bubble is shielding and not past FlyEndTime; Math.Max keeps the divisor
        /// at least 1. For example, start 1000, end 1500 and now 1250 give 0.5.
        /// </summary>
        public float? FlyProgress => State is BubbleShieldSnapshot bs && Simulator.Time <= bs.FlyEndTime ? (float)(Simulator.Time - m_flyStartTime) / Math.Max(1u, bs.FlyEndTime - m_flyStartTime) : default(float?);

        /// <summary>
        /// Throws NotSupportedException if State is neither bubble snapshot.
        /// </summary>
        public uint RemainingTime
        {
            get
            {
                switch (State)
                {
                    case BubbleShieldSnapshot bs:
                        return MathUtils.SafeSub(bs.StopTime, Simulator.Time);
                    case BubbleFloatSnapshot bf:
                        return MathUtils.SafeSub(bf.StopTime, Simulator.Time);
                    default:
                        throw new NotSupportedException($"{State}");
                }
            }
        }

        /// <summary>
        /// isTimeOver is true when OnUpdate passed the stop time and false when an immune enemy
        /// broke the shield on contact.
        /// </summary>
        public event BubbleBrokenEventHandler OnBubbleBroken;
        public delegate void BubbleBrokenEventHandler(Bubble sender, bool isTimeOver);
        public event BubbleEventHandler OnFloatStarted;
        public event BubbleEventHandler OnFloatStopped;
        public delegate void BubbleEventHandler(Bubble sender, Character target);
    }
}
