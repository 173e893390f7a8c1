/*
 * Makes a pickable item that disguises its picker as a nearby non-blockable scene element for a
 * limited time. Server-side use picks the nearest such element within FakeQueryRadius and applies
 * a FakeStartedEvent; applying that event turns the picked state into a FakeSnapshot holding the
 * element id and an absolute stop time. While that snapshot is current, each server update ends
 * the fake through ApplyUsedEvent once the stop time passes or a qualifying enemy comes within
 * FakeAbortRadius. Adding a buff listed in CanBeInterruptedBuffs to the picker also ends it. The
 * disguise element is resolved lazily from the snapshot, and ICountDownProgress reports the
 * remaining time.
 */
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    public sealed class Fake : PickableItem, ICountDownProgress
    {
        public delegate void FakeEventHandler(Fake sender, HidableElement fakeableElement);

        /// <summary>
        /// Raised from OnEventApplied right after the state becomes a FakeSnapshot, with the
        /// element resolved from that new snapshot.
        /// </summary>
        public event FakeEventHandler OnFakeStarted;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The first lambda accepts a cached value only if it matches the current state: in a
            // FakeSnapshot it must be non-null with an id equal to FakeEntityId, and in any other
            // state only null is accepted. The second looks the element up by FakeEntityId, or
            // yields null outside a fake.
            m_fakeableElement = new CachedProperty<HidableElement>(
                (v) => { return State switch { FakeSnapshot s => v != null && v.Id.Value == s.FakeEntityId, _ => v == null }; },
                () => { return State switch { FakeSnapshot s => Scene.FindEntity<SceneElement, HidableElement>(s.FakeEntityId), _ => null }; }
                );
            IsUpdateEnabled = true;
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);
            if (IsServer)
            {
                // The property pattern matches only a non-null id, so nothing is started when no
                // element was found.
                if (QueryFakeableElementsAround() is { } e)
                {
                    ApplyReleasedEvent(null);
                    ApplyFakeStartedEvent(e);
                    // The handler is subscribed only after the fake starts, and OnDestroy removes
                    // it on the server.
                    Picker.BuffManager.OnBuffAdded += BuffManager_OnBuffAdded;
                }
                else
                    LogWarning("Fakeable element not found");
            }
        }

        private void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // If the template has no interrupt list, the ?? false treats every buff as
            // non-interrupting.
            if (Template.CanBeInterruptedBuffs?.Contains(buffSlot.BuffTemplateId) ?? false)
                ApplyUsedEvent();
        }

        protected override void OnDestroy()
        {
            if (IsServer)
                Picker.BuffManager.OnBuffAdded -= BuffManager_OnBuffAdded;
            base.OnDestroy();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                if (State is FakeSnapshot s)
                {
                    // The comparison is strict: at exactly StopTime the fake is still running and
                    // ends on the next later tick.
                    if (Simulator.Time > s.StopTime || HasEnemiesAround())
                        ApplyUsedEvent();
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // FakeStartedEvent only converts a picked item. In any other state the event leaves
            // State unchanged and OnFakeStarted is not raised.
            if (State is PickableItemPickedSnapshot s)
            {
                if (args is FakeStartedEvent e)
                {
                    State = new FakeSnapshot
                    {
                        PickerEntityId = s.PickerEntityId,
                        FakeEntityId = e.FakeEntityId,
                        StopTime = e.StopTime,
                    };
                    // FakeableElement is read after State is replaced, so the cached property
                    // checks the value against the new FakeEntityId.
                    OnFakeStarted?.Invoke(this, FakeableElement);
                }
            }
        }

        protected internal override UseItemResult GetUseItemReslt()
        {
            UseItemResult r;
            // Checks run in order and the first failure wins: a base failure is returned as is,
            // then a missing element, then a nearby enemy.
            if ((r = base.GetUseItemReslt()) != UseItemResult.Ok)
                return r;
            else if (!HasFakeableElementsAround())
                return UseItemResult.NoFakeableElementAround;
            else if (HasEnemiesAround())
                return UseItemResult.HasEnemyAround;
            return UseItemResult.Ok;
        }

        private bool HasFakeableElementsAround()
        {
            return Scene.Physics.OverlapCircle(Picker.Collider.Position + Picker.Collider.Center, Template.FakeQueryRadius, s_fakeableElementLayer);
        }

        private uint? QueryFakeableElementsAround()
        {
            // OverlapCircleAll reports through its return value whether anything was hit and fills
            // colliders with the hits.
            if (Scene.Physics.OverlapCircleAll(out Physics.ICollider[] colliders, Picker.Collider.Position + Picker.Collider.Center, Template.FakeQueryRadius, s_fakeableElementLayer))
                return GetFakeableElement(colliders);
            return null;
        }

        private uint? GetFakeableElement(Physics.ICollider[] colliders)
        {
            // Each hit is mapped through its collider context to a SceneElement and ranked by
            // squared distance between element centre and picker centre. The square keeps the same
            // order without a square root. The nearest id is returned, or null for an empty array.
            return colliders
                .Select(c => (c, s: ((Physics.Collider)c.Context).Entity as SceneElement))
                .Select(a => (a, distance: Brivabex.Physics.Vector2D.DistanceSquared(a.s.Transform.Position + a.s.Collider.Center, Picker.Transform.Position + Picker.Collider.Center)))
                .OrderBy(a => a.distance)
                .Select(a => a.a.s)
                .FirstOrDefault()?.Id.Value;
        }

        private bool HasEnemiesAround()
        {
            // The character filter exists only for the duration of this query and is disposed as
            // soon as OverlapCircle returns.
            using (var f = CollisionSolver.CreateCharacterFilter(OwnerCharacter, QueryFilter))
                return Scene.Physics.OverlapCircle(Picker.Transform.Position + Picker.Collider.Center, Template.FakeAbortRadius, s_characterLayer);
        }

        private bool QueryFilter(Character character)
        {
            // Counts a character only if it is alive, on the ground, on an enemy team, not
            // mimicking and not hiding in grass.
            return !character.Life.IsDead
                && character.SkillManager.IsGround
                && OwnerCharacter.Team.IsEnemy(character.Team)
                && character.Mimic == null
                && !character.GrassHider.IsHiding;
        }

        private void ApplyFakeStartedEvent(uint entityId)
        {
            ApplyEvent(new FakeStartedEvent
            {
                FakeEntityId = entityId,
                StopTime = Simulator.Time + Template.FakeDuration,
            });
        }

        /// <summary>
        /// In a fake, SafeSub of StopTime and the current time gives the remainder. Outside a fake
        /// it is null, which also makes TotalDuration null.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration => State switch { FakeSnapshot s => MathUtils.SafeSub(s.StopTime.Value, Simulator.Time), _ => null };

        uint? ICountDownProgress.TotalDuration => State switch { FakeSnapshot s => Template.FakeDuration, _ => null }; 

        public FakeTemplate Template => (FakeTemplate)ItemTemplate;

        public HidableElement FakeableElement => m_fakeableElement.GetValue();

        private CachedProperty<HidableElement> m_fakeableElement;

        /// <summary>
        /// The mask limits the element queries to non-blockable elements.
        /// </summary>
        private static readonly int s_fakeableElementLayer = Physics.CollisionLayerUtils.GetNonBlockableElementMask();

        private static readonly int s_characterLayer = Physics.CollisionLayerUtils.GetCharacterMask();
    }//~class Fake
}//~namespace Brivabex.Protocol.Battle
