/*
 * Gives a character a circular trigger zone that shelters friendly characters that have a Mouse
 * component. On the server, collision enter and stay callbacks put a qualifying character in: they
 * apply a safety buff whose source is this component's Id, record a SafetyAreaEnterEvent and watch
 * that character's death. Leaving the zone, the sheltered character dying or the owner dying
 * reverses each step through ApplySafetyAreaRemoveEvent. The list of sheltered entity ids in the
 * snapshot is changed only in OnEventApplied, so every change has to go through ApplyEvent.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using FastBuff;
using ProtoSharp;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    public sealed class SafetyArea : CharacterComponent
    {
        public event SafetyAreaEventHandler OnEnter;

        public event SafetyAreaEventHandler OnExit;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The trigger takes its radius and offset from the battle config and sits on the
            // SafetyArea layer, so it is a separate collider from the character's own body.
            Trigger = Entity.AddComponent<CircleCollider>(new CircleColliderSettings
            {
                Radius = DataConfig.Battle.SafetyAreaRadius,
                Center = new Vector2D(DataConfig.Battle.SafetyOffsetX, DataConfig.Battle.SafetyOffsetY),
                LayerId = (int)CollisionLayer.SafetyArea
            });

            // MiceEntityIds starts out null; it is created on the first enter event, and IsSafing
            // treats null as empty.
            State = new SafetyAreaSnapshot();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server handles collisions and deaths; the events it applies are what update
            // the snapshot.
            if (IsServer)
            {
                Trigger.OnCollisionEnter += OnTriggerCollisionEnterOrStay;
                // Stay goes to the same handler as enter, so a character already inside when the
                // game starts or the owner revives is still taken in; the IsInSafetyArea condition
                // keeps each later stay callback from applying again.
                Trigger.OnCollisionStay += OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionExit += OnTriggerCollisionExit;

                Life.OnDied += Life_OnDied;
            }
        }

        protected override void OnDestroy()
        {

            if (IsServer)
            {
                Trigger.OnCollisionEnter -= OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionStay -= OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionExit -= OnTriggerCollisionExit;

                Life.OnDied -= Life_OnDied;
            }

            base.OnDestroy();
        }

        private void OnTriggerCollisionEnterOrStay(Collider collider)
        {
            if (IsServer && GameManager.ProcessController.IsGameStarted
            && Character.Life.IsAlive && collider.IsCharacterCollider(out var target)
            && target.Team.IsFriend(Character.Team) && target.Mouse != null
            && target.Life.IsAlive && !target.Mouse.IsInSafetyArea(Character))
            {
                // A duration of int.MaxValue keeps the buff until ApplySafetyAreaRemoveEvent
                // removes it by the same template id and source Id.
                target.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.SafetyAreaBuffTemplateId,
                                                    (uint)Id, int.MaxValue, 1);
                ApplyEvent(new SafetyAreaEnterEvent() { TargetEntityId = (uint)target.Id });
                // One subscription is added for each entry and removed again in
                // ApplySafetyAreaRemoveEvent, so the handler does not pile up across repeated
                // entries.
                target.Life.OnDied += Mouse_Life_OnDied;
            }
        }

        private void Mouse_Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            ApplySafetyAreaRemoveEvent(sender.Character);
        }

        private void OnTriggerCollisionExit(Collider collider)
        {
            // Unlike entry, exit does not require the game to be started; the target must still be
            // alive because a dead target is already handled by Mouse_Life_OnDied.
            if (IsServer && Character.Life.IsAlive
            && collider.IsCharacterCollider(out var target)
            && target.Team.IsFriend(Character.Team) && target.Mouse != null
            && target.Life.IsAlive && target.Mouse.IsInSafetyArea(Character))
            {
                ApplySafetyAreaRemoveEvent(target);
            }
        }

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (IsServer && IsSafing)
            {
                // The ids are copied into an array before the loop, so the loop never enumerates
                // the list that the exit events remove from.
                Character[] mice = TheState.MiceEntityIds.Select(m => Scene.FindEntity<Character>(m)).ToArray();
                foreach (Character mouse in mice)
                    ApplySafetyAreaRemoveEvent(mouse);
            }
        }

        /// <summary>
        /// Unsubscribes from the death event, removes only the buff this area applied, then records
        /// the exit that drops the id from the snapshot.
        /// </summary>
        private void ApplySafetyAreaRemoveEvent(Character character)
        {
            character.Life.OnDied -= Mouse_Life_OnDied;
            character.BuffManager.ApplyBuffRemovedEventBySource(DataConfig.Battle.SafetyAreaBuffTemplateId, (uint)Id);
            ApplyEvent(new SafetyAreaExitEvent() { TargetEntityId = (uint)character.Id });
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case SafetyAreaEnterEvent enterEvent:
                    if (TheState.MiceEntityIds == null) TheState.MiceEntityIds = new List<uint>();
                    TheState.MiceEntityIds.Add(enterEvent.TargetEntityId);
                    OnEnter?.Invoke(this, Scene.FindEntity<Character>(enterEvent.TargetEntityId));
                    break;
                case SafetyAreaExitEvent exitEvent:
                    TheState.MiceEntityIds.Remove(exitEvent.TargetEntityId);
                    OnExit?.Invoke(this, Scene.FindEntity<Character>(exitEvent.TargetEntityId));
                    break;
            }
        }

        private CircleCollider Trigger { get; set; }

        private SafetyAreaSnapshot TheState => State as SafetyAreaSnapshot;

        /// <summary>
        /// True only when at least one id is tracked; a null list and an empty list both give
        /// false.
        /// </summary>
        public bool IsSafing => TheState.MiceEntityIds?.Any() == true;

        public delegate void SafetyAreaEventHandler(SafetyArea sender, Character target);
    }
}
