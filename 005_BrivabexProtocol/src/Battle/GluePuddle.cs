/*
 * Configures and runs a glue puddle item that debuffs enemies standing in it. GluePuddleTemplate
 * holds the buff ids and durations and validates them. On use, the server moves the item to the
 * picker, releases it, marks it used, hooks collider enter and exit, and applies a
 * GluePuddleStartedEvent. Applying that event turns the used snapshot into a GluePuddleSnapshot
 * with an absolute StopTime. An enemy entering swaps its outside buff for an inside buff that
 * lasts until StopTime. An enemy leaving gets the outside buff back for OutsideBuffDuration. Each
 * affected character is recorded once in EffectEntityIds and reported as a skill effect. After
 * StopTime, enemies still overlapping receive the outside buff and the item is removed.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GluePuddleTemplate : PickableItemTemplate
    {
        /// <summary>
        /// Runs the base checks first, then requires both buff ids to be non-empty and both
        /// durations to be non-zero.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            InsideBuffTemplateId.ValidateNotEmpty("胶水滩内的 Buff ID");
            OutsideBuffTemplateId.ValidateNotEmpty("胶水滩外的 Buff ID");
            OutsideBuffDuration.ValidateNotZero("胶水滩外的 Buff 持续时间（毫秒）");
            ExistenceDuration.ValidateNotZero("胶水存在的时间");
        }

        public override bool IsHoldable => true;

        public override bool IsUsable => true;

        /// <summary>
        /// The item is kept after ApplyUsedEvent, so the puddle stays in the scene until
        /// OnGluePuddleStopped removes it.
        /// </summary>
        public override bool AutoDestroyAfterUsed => false;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        [System.Xml.Serialization.XmlAttribute]
        public string InsideBuffTemplateId = "GluePuddleInside";

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        [System.Xml.Serialization.XmlAttribute]
        public string OutsideBuffTemplateId = "GluePuddleOutside";

        /// <summary>
        /// Lingering time of the outside buff after a character leaves, in milliseconds, added to
        /// Simulator.Time.
        /// </summary>
        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        [System.Xml.Serialization.XmlAttribute]
        public uint OutsideBuffDuration = 500u;

        /// <summary>
        /// Puddle lifetime, added to Simulator.Time when the puddle starts to give StopTime.
        /// </summary>
        [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        [System.Xml.Serialization.XmlAttribute]
        public uint ExistenceDuration = 15000u;

    }//~class GluePuddleTemplate

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GluePuddleSnapshot : PickableItemUsedSnapshot
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint StopTime;

        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Repeated), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Repeated)]
        public System.Collections.Generic.List<uint> EffectEntityIds;
    }//~class GluePuddleSnapshot

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GluePuddleStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint StopTime;
    }//~class GluePuddleStartedEvent

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GluePuddleEffectEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint EffectEntityId;
    }//~class GluePuddleEffectEvent

    public sealed class GluePuddle : PickableItem
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_template = (GluePuddleTemplate)ItemTemplate;
            IsUpdateEnabled = true;
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);
            if (IsServer)
            {
                // Places the puddle at the picker's position and keeps its current rotation.
                Transform.ApplyTransformTeleportedEvent(picker.Transform.Position, Transform.RotationAngle);
                ApplyReleasedEvent(null);
                ApplyUsedEvent();
                // Collision handlers are attached only on the server and detached again in
                // OnDestroy.
                Collider.OnCollisionEnter += OnCollisionEnter;
                Collider.OnCollisionExit += OnCollisionExit;
                ApplyGluePuddleStartedEvent();
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnter;
                Collider.OnCollisionExit -= OnCollisionExit;
            }
            base.OnDestroy();
        }

        private void OnCollisionEnter(Physics.Collider collider)
        {
            if (IsServer
                && IsUsed
                && Physics.ColliderExtensions.IsCharacterCollider(collider, out var target)
                && FilterTarget(target)
                && target.BuffManager.CanAddBuff()
                )
            {
                // The outside buff is removed before the inside buff is added. A character
                // re-entering within the lingering window therefore swaps back instead of holding
                // both buffs.
                RemoveBuff(target, m_template.OutsideBuffTemplateId);
                // The inside buff stops at the puddle's StopTime, so it never outlasts the puddle.
                AddBuff(target, m_template.InsideBuffTemplateId, TheState.StopTime);
                ApplyGluePuddleEffectEvent(target);
            }
        }

        private void OnCollisionExit(Physics.Collider collider)
        {
            Character target;
            if (IsServer
                && Physics.ColliderExtensions.IsCharacterCollider(collider, out target)
                && FilterTarget(target)
                && target.BuffManager.CanAddBuff()
                )
            {
                RemoveBuff(target, m_template.InsideBuffTemplateId);
                // For example, leaving at time 20000 with the default 500 gives an outside buff
                // until 20500.
                AddBuff(target, m_template.OutsideBuffTemplateId, Simulator.Time + m_template.OutsideBuffDuration);
                ApplyGluePuddleEffectEvent(target);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                if (State is GluePuddleSnapshot s)
                {
                    // The comparison is strict, so the puddle stays at exactly StopTime and is
                    // removed on the next later tick.
                    if (Simulator.Time > s.StopTime)
                        OnGluePuddleStopped();
                }
            }
        }

        private void OnGluePuddleStopped()
        {
            var targetFilterMask = TargetFilterUtils.GetMask(TargetRoleFilter.All);
            // Queries the puddle's own circle with a mask for all roles, so characters still
            // inside when it expires get the lingering outside buff.
            if (Scene.Physics.OverlapCircleAll(out Physics.ICollider[] possibleTargets, Transform.Position + CircleCollider.Center, CircleCollider.Radius, targetFilterMask))
            {
                foreach (var t in possibleTargets)
                {
                    Character target = (Character)((Physics.CircleCollider)t.Context).Entity;
                    if (FilterTarget(target))
                        AddBuff(target, m_template.OutsideBuffTemplateId, Simulator.Time + m_template.OutsideBuffDuration);
                }
            }
            // Removal comes after the buffs so the query still runs against the live puddle.
            ApplyRemovedEvent();
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // GluePuddleSnapshot derives from PickableItemUsedSnapshot, so it must be tested
            // first. Otherwise a repeated GluePuddleStartedEvent would rebuild the snapshot and
            // drop EffectEntityIds.
            if (State is GluePuddleSnapshot s)
            {
                if (args is GluePuddleEffectEvent e)
                {
                    if (s.EffectEntityIds == null)
                        s.EffectEntityIds = new List<uint>();
                    s.EffectEntityIds.Add(e.EffectEntityId);
                }
            }
            else if (State is PickableItemUsedSnapshot s1)
            {
                if (args is GluePuddleStartedEvent e)
                {
                    State = new GluePuddleSnapshot
                    {
                        PickerEntityId = s1.PickerEntityId,
                        StopTime = e.StopTime,
                    };
                }
            }
        }

        /// <summary>
        /// With the default 15000, starting at time 5000 gives StopTime 20000.
        /// </summary>
        private void ApplyGluePuddleStartedEvent()
        {
            ApplyEvent(new GluePuddleStartedEvent
            {
                StopTime = Simulator.Time + m_template.ExistenceDuration,
            });
        }

        private void ApplyGluePuddleEffectEvent(Character character)
        {
            // Only a character's first contact is recorded and reported; later entries and exits
            // still swap buffs but add no event.
            if (TheState.EffectEntityIds == null || !TheState.EffectEntityIds.Contains(character.Id.Value))
            {
                ApplyEvent(new GluePuddleEffectEvent
                {
                    EffectEntityId = character.Id.Value,
                });
                Picker.SkillManager.ApplySkillEffectsTakenEvent(character.Id.Value, Template.Id, null);
            }
        }

        private bool FilterTarget(Character target)
        {
            // Targets are the owner's enemies of every role that are on the ground.
            return TargetFilterUtils.FilterTarget(OwnerCharacter, target, TargetTeamFilter.Enemies, TargetRoleFilter.All, TargetStatusFilter.Ground);
        }

        private void AddBuff(Character target, string buffTemplateId, uint stopTime)
        {
            // No buff is given if the target has a skill listed in CanImmuneBuffSkills.
            if (!target.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
            {
                // A buff of the same template from this item blocks a second one, so each target
                // holds at most one per template from this puddle.
                var b = target.BuffManager.FindBuffBySource(buffTemplateId, Item.Id);
                if (b == null && target.BuffManager.CanAddBuff())
                    target.BuffManager.ApplyBuffAddedEvent(buffTemplateId, Item.Id.Value, stopTime, 1u);
            }
        }

        private void RemoveBuff(Character target, string buffTemplateId)
        {
            // Removal is keyed on both the template id and this item's id, so the same buff from
            // other sources is left alone.
            target.BuffManager.ApplyBuffRemovedEventBySource(buffTemplateId, Item.Id.Value);
        }

        /// <summary>
        /// The cast requires State to be a GluePuddleSnapshot. Any other state throws
        /// InvalidCastException.
        /// </summary>
        private GluePuddleSnapshot TheState => (GluePuddleSnapshot)State;

        private GluePuddleTemplate m_template;

    }//~class GluePuddle
}//~namespace Brivabex.Protocol.Battle
