/*
 * Tracks whether a character is carrying a time bomb, as one of two snapshots: not transporting or
 * transporting. The state changes only inside OnEventApplied, driven by the Apply* methods. On the
 * server, death and collision callbacks decide whether a carried bomb explodes or the transport is
 * aborted. The carried bomb is found by the entity id stored in the snapshot and is cached. The
 * CanTransportTimeBomb property is passed from one snapshot to the next, so its modifiers survive
 * state changes.
 */
namespace Brivabex.Protocol.Battle
{
    using System;
    using System.Linq;
    using Brivabex.Protocol.Battle.Physics;

    /// <summary>
    /// 定时炸弹搬运行动。
    /// </summary>
    public sealed class TimeBombTransporter : CharacterComponent, ICountDownProgress
    {
        /// <summary>
        /// The cached bomb stays valid while its id equals the snapshot's TimeBombEntityId, or
        /// while it is null when not transporting. Otherwise it is reloaded by scanning
        /// Scene.TimeBombs, and First throws if no bomb has that id.
        /// </summary>
        private CachedProperty<TimeBomb> m_timeBomb;

        public event TransportEventHandler OnTransportStarted;

        public event TransportEventHandler OnTransportAborted;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_timeBomb = new CachedProperty<TimeBomb>(
                v => {
                    var state = this.State as TransportingTimeBombSnapshot;
                    return state != null ? v?.Id.Value == state.TimeBombEntityId : v == null;
                },
                () => {
                    var state = this.State as TransportingTimeBombSnapshot;
                    return state != null ? this.Scene.TimeBombs.First(t => t.Entity.Id == state.TimeBombEntityId) : null;
                });
            
            // The component starts in the not-transporting state with a base value of true.
            // Modifiers then arrive only through CanTransportTimeBombChanged and CancelChanged
            // events.
            this.State = new NotTransportingTimeBombSnapshot()
            {
                CanTransportTimeBomb = new ChangableBooleanProperty() { BaseValue = true }
            };
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server subscribes, so on a client the state moves only through applied
            // events.
            if (this.IsServer)
            {
                this.Life.OnDied += this.Life_OnDied;

                this.Collider.OnCollisionEnter += this.OnCollisionEnterOrStay;
                // Stay is handled as well as enter. A contact that began while the checks failed,
                // for example while airborne, is tested again on every stay.
                this.Collider.OnCollisionStay += this.OnCollisionEnterOrStay;
            }
        }

        private void OnCollisionEnterOrStay(Collider other)
        {
            if (this.IsServer)
            {
                if (this.State is TransportingTimeBombSnapshot state)
                {
                    if (this.CanAbortTransportTimeBomb(other, out bool isExplode))
                    {
                        if (isExplode)
                            this.TimeBomb.ApplyTimeBombExplodedEvents(this.Entity.Id.Value);
                        else
                            this.ApplyTransportAbortedEvent();
                    }
                }
            }
        }

        protected override void OnDestroy()
        {
            if (this.IsServer)
            {
                this.Life.OnDied -= this.Life_OnDied;

                this.Collider.OnCollisionEnter -= this.OnCollisionEnterOrStay;
                this.Collider.OnCollisionStay -= this.OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        #region applying changes

        internal void ApplyTransportStartedEvent(TimeBomb timeBomb)
        {
            var args = new TimeBombTransportStartedEvent()
            {
                TimeBombEntityId = timeBomb.Entity.Id.Value,
                TransporterEntityId = this.Entity.Id.Value
            };
            this.ApplyEvent(args);
        }

        internal void ApplyTransportAbortedEvent()
        {
            // The bomb is read before ApplyEvent, because the switch to not transporting makes the
            // TimeBomb getter return null. The same event is applied to the transporter first,
            // then to the bomb, and finally the bomb entity is removed from the scene.
            var timeBomb = this.TimeBomb;
            var args = new TimeBombTransportAbortedEvent()
            {
                TransporterEntityId = this.Entity.Id.Value
            };
            this.ApplyEvent(args);
            timeBomb.ApplyEvent(args);
            this.Scene.ApplyEvent(this.Scene.CreateEntityRemovedEvent(timeBomb.Entity.Id));
        }

        internal void ApplyCanTransportTimeBombChangedEvent(InstanceId modifierId, bool canTransport)
        {
            // The instance id is cast to UInt32 so it fits the event's ModifierId field.
            this.ApplyEvent(new CanTransportTimeBombChangedEvent
            {
                ModifierId = (UInt32)modifierId,
                ModifierValue = canTransport
            });
        }

        internal void ApplyCanTransportTimeBombCancelChangedEvent(InstanceId modifierId)
        {
            this.ApplyEvent(new CanTransportTimeBombCancelChangedEvent
            {
                ModifierId = (UInt32)modifierId
            });
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // The code dispatches on the current snapshot, then on the event type. An event the
            // current state does not accept throws NotSupportedException, for example a
            // TimeBombTransportStartedEvent while already transporting.
            switch (this.State)
            {
                // normal state
                case NotTransportingTimeBombSnapshot state:
                    switch (args)
                    {
                        case TimeBombTransportStartedEvent e:
                            // The same CanTransportTimeBomb instance is handed to the new
                            // snapshot, so modifiers added before the transport still apply.
                            this.State = new TransportingTimeBombSnapshot()
                            {
                                CanTransportTimeBomb = state.CanTransportTimeBomb,
                                TimeBombEntityId = e.TimeBombEntityId,
                            };
                            // This is raised after State is replaced, so the TimeBomb getter
                            // resolves the newly carried bomb rather than null.
                            this.OnTransportStarted?.Invoke(this, this.TimeBomb);
                            break;
                        case CanTransportTimeBombChangedEvent e:
                            state.CanTransportTimeBomb.AddModifier(e.ModifierId, e.ModifierValue);
                            break;
                        case CanTransportTimeBombCancelChangedEvent e:
                            state.CanTransportTimeBomb.RemoveModifier(e.ModifierId);
                            break;
                        default: throw new NotSupportedException();
                    }
                    break;
                // transporting state
                case TransportingTimeBombSnapshot state:
                    switch (args)
                    {
                        case TimeBombTransportAbortedEvent e:
                            {
                                // The bomb must be read before State is replaced. Afterwards the
                                // getter would return null, and the handlers would get no bomb.
                                var timeBomb = this.TimeBomb;
                                this.State = new NotTransportingTimeBombSnapshot()
                                {
                                    CanTransportTimeBomb = state.CanTransportTimeBomb
                                };
                                this.OnTransportAborted?.Invoke(this, timeBomb);
                            }
                            break;
                        case CanTransportTimeBombChangedEvent e:
                            state.CanTransportTimeBomb.AddModifier(e.ModifierId, e.ModifierValue);
                            break;
                        case CanTransportTimeBombCancelChangedEvent e:
                            state.CanTransportTimeBomb.RemoveModifier(e.ModifierId);
                            break;
                        default: throw new NotSupportedException();
                    }
                    break;
                default: throw new NotSupportedException();
            }
        }

        #endregion

        #region algorithms

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            // Dying matters only while carrying. The carried bomb explodes, with this character's
            // entity id passed to it.
            if (this.State is TransportingTimeBombSnapshot state)
                this.TimeBomb.ApplyTimeBombExplodedEvents(this.Entity.Id.Value);
        }

        public bool CanTransportTimeBomb()
        {
            // The whole && chain forms the condition of the ?: operator. The pattern variable
            // state is used only in the true branch, and any failed check yields false.
            return this.GameManager.ProcessController.IsGameStarted
                && !this.GameManager.ProcessController.IsGameOver
                && this.Life.IsAlive
                && this.IsGround
                && this.State is NotTransportingTimeBombSnapshot state
                ? state.CanTransportTimeBomb.CalculateValue()
                : false;
        }

        private bool CanAbortTransportTimeBomb(Collider collider, out bool isExplode)
        {
            // isExplode stays false on every path except a collision with a character.
            isExplode = false;

            // These checks require a bomb whose countdown has started. This method is called only
            // in the transporting state, so TimeBomb is not null here.
            if (this.GameManager.ProcessController.IsGameStarted
                && !this.GameManager.ProcessController.IsGameOver
                && this.Life.IsAlive
                && this.IsGround
                && this.TimeBomb.IsCountDownStarted)
            {
                // Touching a spawner owned by this character's team aborts the transport without
                // an explosion.
                if (collider.Entity is SceneElement sceneElement
                    && sceneElement.Role is CharacterSpawner characterSpawner
                    && characterSpawner.IsOwnerTeam(this.Team))
                    return true;

                // Touching a living, grounded character also ends the transport.
                if (collider.IsCharacterCollider(out Character character)
                    && character.Life.IsAlive
                    && this.Mimic == null
                    && character.Role.IsGround)
                {
                    // An enemy makes the bomb explode. A teammate only aborts the transport.
                    isExplode = this.Team.IsEnemy(character.Team);
                    return true;
                }
            }

            return false;
        }

        #endregion

        public TimeBomb TimeBomb => m_timeBomb.GetValue();

        public bool IsNotTransportingTimeBomb => this.State is NotTransportingTimeBombSnapshot;

        public bool IsTransportingTimeBomb => this.State is TransportingTimeBombSnapshot;

        /// <summary>
        /// Both countdown values come from the carried bomb, so they are null whenever nothing is
        /// carried.
        /// </summary>
        UInt32? ICountDownProgress.RemainingDuration => (this.TimeBomb as ICountDownProgress)?.RemainingDuration;

        UInt32? ICountDownProgress.TotalDuration => (this.TimeBomb as ICountDownProgress)?.TotalDuration;

        /// <summary>
        /// 搬运炸弹事件处理方法。
        /// </summary>
        public delegate void TransportEventHandler(TimeBombTransporter sender, TimeBomb timeBomb);
    }
}
