/*
 * Runs a trampoline scene element as a two-state machine, idle or aiming, driven by applied
 * events, and fires aim-start and aim-complete notifications to subscribers. The current
 * trampolinist is not stored; it is looked up from the entity id held in the aim snapshot and
 * cached. On the client only, a hint trigger circle is added in OnInitialize. OnStart then
 * subscribes to the main collider, to count characters standing on the trampoline, and to the
 * trigger, to track whether the local character is nearby. OnInitialize must run before OnStart,
 * and OnDestroy removes the same subscriptions.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class Trampoline : SceneElementComponent
    {
        public delegate void TrampolineEventHandler(Trampoline sender, Trampolinist trampolinist);

        public delegate void TrampolineCollisionEventHandler(Trampoline sender, Character character);

        public TrampolineEventHandler OnJumped;

        public event TrampolineEventHandler OnAimStarted;
        public event TrampolineEventHandler OnAimCompleted;
        public event TrampolineCollisionEventHandler OnCharacterEntered;
        public event TrampolineCollisionEventHandler OnCharacterLeft;
        public event TrampolineCollisionEventHandler OnLocalCharacterEntered;
        public event TrampolineCollisionEventHandler OnLocalCharacterLeft;

        private CachedProperty<Trampolinist> m_trampolinist;

        /// <summary>
        /// A counter rather than a flag, so HasCharacterStay stays true while any of several
        /// overlapping characters is still on the collider.
        /// </summary>
        int m_characterStayCount = 0;
        bool m_hasLocalCharacterStay = false;

        /// <summary>
        /// Created only on the client and null on the server, which is why every use below is
        /// inside an IsClient check.
        /// </summary>
        CircleCollider m_trigger;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate accepts a cached value only if it agrees with State: in the aim
            // state it must be non-null with the snapshot's entity id, and in any other state it
            // must be null. The second delegate finds the Character entity with that id, or
            // returns null when not aiming.
            m_trampolinist = new CachedProperty<Trampolinist>(
                v => State is TrampolineAimSnapshot s ? (v != null && v.Entity.Id == (InstanceId)s.TrampolinistEntityId) : v == null,
                () => State is TrampolineAimSnapshot s ? Scene.FindEntity<Character, Trampolinist>((InstanceId)s.TrampolinistEntityId) : null);

            // Starting idle makes Trampolinist resolve to null until a TrampolineAimStartedEvent
            // arrives.
            State = new TrampolineIdleSnapshot();

            if (IsClient)
            {
                // The cast assumes the template builds a circle collider; its offset is reused so
                // the hint trigger is centred on the same point as the trampoline's collider, with
                // the larger hint radius.
                var collider = (CircleColliderTemplate)Template.CreateCollider();
                m_trigger = Entity.AddComponent<CircleCollider>(new CircleColliderSettings()
                {
                    Center = collider.Offset,
                    Radius = Template.HintTriggerRadius,
                    LayerId = (int)CollisionLayer.HintTrigger
                });
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsClient)
            {
                Collider.OnCollisionEnter += Collider_OnCollisionEnter;
                Collider.OnCollisionExit += Collider_OnCollisionExit;

                m_trigger.OnCollisionEnter += Trigger_OnCollisionEnter;
                m_trigger.OnCollisionExit += Trigger_OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsClient)
            {
                Collider.OnCollisionEnter -= Collider_OnCollisionEnter;
                Collider.OnCollisionExit -= Collider_OnCollisionExit;

                m_trigger.OnCollisionEnter -= Trigger_OnCollisionEnter;
                m_trigger.OnCollisionExit -= Trigger_OnCollisionExit;
            }

            base.OnDestroy();
        }

        private void Collider_OnCollisionEnter(Collider collider)
        {
            if (collider.IsCharacterCollider(out var character))
            {
                m_characterStayCount++;

                OnCharacterEntered?.Invoke(this, character);
            }
        }

        private void Collider_OnCollisionExit(Collider collider)
        {
            if (collider.IsCharacterCollider(out var character))
            {
                m_characterStayCount--;

                OnCharacterLeft?.Invoke(this, character);
            }
        }

        private void Trigger_OnCollisionEnter(Collider collider)
        {
            // Entry needs the local character to have a Trampolinist, but exit below clears the
            // flag for any local character.
            if (collider.IsCharacterCollider(out var character) && character.IsLocalCharacter && character.Trampolinist != null)
            {
                m_hasLocalCharacterStay = true;

                OnLocalCharacterEntered?.Invoke(this, character);
            }
        }

        private void Trigger_OnCollisionExit(Collider collider)
        {
            if (collider.IsCharacterCollider(out var character) && character.IsLocalCharacter)
            {
                m_hasLocalCharacterStay = false;

                OnLocalCharacterLeft?.Invoke(this, character);
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Events that do not fit the current state are dropped; for example, a
            // TrampolineAimCompletedEvent while idle changes nothing and raises no event.
            switch (State)
            {
                case TrampolineIdleSnapshot snapshot:
                    switch (args)
                    {
                        case TrampolineAimStartedEvent evt:
                            State = new TrampolineAimSnapshot()
                            {
                                TrampolinistEntityId = evt.TrampolinistEntityId
                            };
                            // State is replaced first so the Trampolinist getter resolves from the
                            // new snapshot's entity id.
                            OnAimStarted?.Invoke(this, Trampolinist);

                            break;
                    }
                    break;

                case TrampolineAimSnapshot snapshot:
                    switch (args)
                    {
                        case TrampolineAimCompletedEvent evt:
                            // Read before State returns to idle, because afterwards the getter
                            // would yield null and listeners would not know who finished aiming.
                            var trampolinist = Trampolinist;

                            State = new TrampolineIdleSnapshot();
                            OnAimCompleted?.Invoke(this, trampolinist);
                            break;
                    }
                    break;
            }
        }

        public TrampolineTemplate Template => (TrampolineTemplate)ElementTemplate;
        public Trampolinist Trampolinist => m_trampolinist.GetValue();
        public bool IsIdle => State is TrampolineIdleSnapshot;
        public bool HasCharacterStay => m_characterStayCount > 0;
        public bool HasLocalCharacterStay => m_hasLocalCharacterStay;
    }
}
