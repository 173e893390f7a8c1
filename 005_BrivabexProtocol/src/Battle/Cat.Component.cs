/*
 * Runs a cat character's role: on the server it attacks enemy mice it touches, starts an attack
 * cooldown, and runs a timed death that ends in a respawn. State alternates between CatSnapshot,
 * which holds the optional cooldown stop time, and CatDeathSnapshot, which holds when death ends.
 * OnEventApplied dispatches by the current snapshot type, so an event has an effect only in the
 * state that handles it, and the state switches happen inside those handlers. OnUpdate polls the
 * clock on the server and raises the completion events once each stored time has passed.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class Cat : CharacterRoleComponent
    {
        public delegate void AttackedEventHandler(Cat sender, Character victim);
        public delegate void AttackCooldownCompletedEventHandler(Cat sender);
        public delegate void CatDeathEventHander(Cat sender);

        public event AttackedEventHandler OnAttacked;
        public event AttackCooldownCompletedEventHandler OnAttackCooldownCompleted;
        public event CatDeathEventHander OnDeathStarted;
        public event CatDeathEventHander OnDeathCompleted;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new CatSnapshot();
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                // Enter and stay both lead to an attack, so a touching mouse is attacked again on
                // later stay callbacks whenever Life.CanAttack allows it.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;

                Life.OnDied += Life_OnDied;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;

                Life.OnDied -= Life_OnDied;
            }

            base.OnDestroy();
        }
        
        private void OnCollisionEnterOrStay(Collider other)
        {
            if (IsServer && Life.CanAttack())
            {
                Attack(other);
            }
        }
        
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            ApplyCatDeathStartedEvent();
        }

        /// <summary>
        /// The target must be a character the filter accepts as an enemy mouse on the ground and
        /// that can currently be attacked. Driving ends before the hit, and the victim loses 1 HP
        /// with this entity as source and Attack as reason.
        /// </summary>
        internal void Attack(Collider other)
        {
            if (other.IsCharacterCollider(out Character other_char) && 
                TargetFilterUtils.FilterTarget(
                    Character,  // this
                    other_char, // other
                    TargetTeamFilter.Enemies,
                    TargetRoleFilter.Mouse,
                    TargetStatusFilter.Ground)
                )
            {
                if (other_char.Life.CanBeAttacked())
                {
                    if (VehicleDriver.IsDriving)
                        VehicleDriver.ApplyDrivingCompletedEvents();

                    other_char.Life.ApplyHPDamagedEvent(
                        (uint) Entity.Id, DiedEvent.DeathReason.Attack, 1);
                    
                    if (other_char.Role is Mouse)
                    {
                        // The cooldown buff and the AttackedEvent get the same end time,
                        // Simulator.Time + AttackCooldownDuration, e.g. time 1000 and duration 300
                        // give 1300 in both.
                        BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.AttackCooldownBuffTemplateId, 
                                                    (uint) Id, 
                                                    Simulator.Time + DataConfig.Battle.AttackCooldownDuration);
                        
                        ApplyEvent(new AttackedEvent
                        {
                            VictimEntityId = (uint)other_char.Id,
                            AttackCooldownStopTime = Simulator.Time + DataConfig.Battle.AttackCooldownDuration
                        });
                    }
                        
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case CatSnapshot s:
                        // Strict comparisons: a cooldown ending at 1300 completes on the first
                        // update with time above 1300, and the death timer works the same way.
                        if (s.AttackCooldownStopTime != null && 
                            Simulator.Time > s.AttackCooldownStopTime)
                            ApplyAttackCooldownCompletedEvent();
                        break;
                    case CatDeathSnapshot s:
                        if (Simulator.Time > s.StopTime)
                            ApplyCatDeathCompletedEvent();
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                case CatSnapshot s:
                    OnEventApplied_CatSnapshot(s, args);
                    break;
                case CatDeathSnapshot s:
                    OnEventApplied_CatDeathSnapshot(s, args);
                    break;
            }
        }

        private void OnEventApplied_CatSnapshot(CatSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case AttackedEvent e:
                    s.AttackCooldownStopTime = e.AttackCooldownStopTime;
                    OnAttacked?.Invoke(this, Scene.FindEntity<Character>((InstanceId) e.VictimEntityId));
                    break;
                case AttackCooldownCompletedEvent e:
                    s.AttackCooldownStopTime = null;
                    OnAttackCooldownCompleted?.Invoke(this);
                    break;
                case CatDeathStartedEvent e:
                    // Replaces the whole snapshot, so any running cooldown stop time is dropped;
                    // an AttackedEvent or cooldown completion arriving during death is ignored by
                    // the death-state handler.
                    State = new CatDeathSnapshot
                    {
                        StopTime = e.StopTime
                    };

                    OnDeathStarted?.Invoke(this);

                    break;
            }
        }

        private void OnEventApplied_CatDeathSnapshot(CatDeathSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case CatDeathCompletedEvent e:
                    
                    // A fresh CatSnapshot starts with no cooldown.
                    State = new CatSnapshot();

                    OnDeathCompleted?.Invoke(this);

                    break;
            }
        }

        private void ApplyAttackCooldownCompletedEvent()
        {
            ApplyEvent(new AttackCooldownCompletedEvent());
        }

        private void ApplyCatDeathStartedEvent()
        {
            ApplyEvent(new CatDeathStartedEvent {StopTime = Simulator.Time + DataConfig.Battle.CatDeathDuration});
        }

        private void ApplyCatDeathCompletedEvent()
        {
            // The respawn is applied before the event that switches the state back to CatSnapshot.
            Life.ApplyRespawnedEvent();

            ApplyEvent(new CatDeathCompletedEvent());
        }

        public bool IsCat => State is CatSnapshot;

        public bool IsCatDeath => State is CatDeathSnapshot;

        /// <summary>
        /// Null while dead; with no stop time the lifted comparison against null is false, so an
        /// idle cat reports false rather than null.
        /// </summary>
        public bool? IsAttackCooldown
        {
            get
            {
                switch (State)
                {
                    case CatSnapshot s:
                        return s.AttackCooldownStopTime > Simulator.Time;
                    default:
                        return null;
                }
            }
        }
    }
}
