/*
 * Runs a character's cheese-carrying state machine, switching State between a
 * NotTransportingCheeseSnapshot and a TransportingCheeseSnapshot. On the server, collision
 * callbacks start a transport when the character touches a transportable cheese and complete it at
 * a storage spot owned by its team; an abort command or death aborts it. Each decision is sent
 * through ApplyEvent, and OnEventApplied is where State is swapped, modifiers are updated and the
 * C# events are raised. Speed changes go to Motion as modifiers keyed by this component's Id, so
 * the cancel event sent on abort or completion removes the offset added at start.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    public sealed class CheeseTransporter : CharacterComponent
    {
        public delegate void TransportEventHandler(CheeseTransporter sender, Cheese cheese);

        public event TransportEventHandler OnTransportStarted;
        /// <summary>
        /// Raised after State has returned to not-transporting, with the cheese captured before
        /// that switch.
        /// </summary>
        public TransportEventHandler OnTransportCompleted;
        public event TransportEventHandler OnTransportAborted;

        /// <summary>
        /// Cached lookup of the carried cheese. The first delegate tells whether a cached value
        /// still matches State, and the second resolves the value again from the scene.
        /// </summary>
        CachedProperty<Cheese> m_cheese;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_cheese = new CachedProperty<Cheese>(c =>
            {
                // While transporting, a cached cheese is valid only if its id equals the
                // snapshot's CheeseEntityId; otherwise only null is valid, so Cheese resolves to
                // null when nothing is carried.
                if (State is TransportingCheeseSnapshot snapshot)
                    return c != null && c.Id.Value == snapshot.CheeseEntityId;
                else
                    return c == null;
            }, () =>
            {
                // LINQ First throws InvalidOperationException if no cheese in Scene.Cheeses has
                // the snapshot's id.
                if (State is TransportingCheeseSnapshot snapshot)
                    return Scene.Cheeses.First(c => c.Entity.Id == snapshot.CheeseEntityId);
                else
                    return null;
            });

            // Starts out not transporting, with a base value of true. The same CanTransportCheese
            // instance is passed to every later snapshot, so modifiers added by events stay in
            // effect across state changes.
            State = new NotTransportingCheeseSnapshot
            {
                CanTransportCheese = new ChangableBooleanProperty
                {
                    BaseValue           = true,
                },
            };
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server reacts to deaths and collisions; clients change state only through
            // replicated events in OnEventApplied. OnDestroy unsubscribes under the same
            // condition.
            if (IsServer)
            {
                Life.OnDied += Life_OnDied;
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Life.OnDied -= Life_OnDied;
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= OnCollisionExit;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Both enter and stay are routed here, so the pickup attempt and the hold-time countdown
        /// are checked again on every contact callback.
        /// </summary>
        private void OnCollisionEnterOrStay(Collider other)
        {
            if (IsServer)
            {
                switch (State)
                {
                    case NotTransportingCheeseSnapshot snapshot:
                        if (CanTransportCheese() && other.IsItemCollider(out Item item) && item.Role is Cheese cheese && cheese.CanBeTransported(this))
                        {
                            // Runs before the IsDriving checks below because a finished hold time
                            // can end driving here, letting the same callback go on to pick up the
                            // cheese.
                            ApplyVehicleDriverEvent(snapshot, cheese);

                            if (!VehicleDriver.IsDriving)
                                ApplyItemPickerEvent(snapshot, cheese);

                            // If dropping the held item leaves the picker not yet idle, the start
                            // waits for a later enter or stay callback.
                            if (!VehicleDriver.IsDriving && ItemPicker.IsIdle)
                                ApplyCheeseTransportStartedEvent(cheese, (uint)Entity.Id);
                        }
                        break;
                    case TransportingCheeseSnapshot snapshot:
                        // Completion needs a storage spot owned by this character's team; touching
                        // any other collider while carrying does nothing.
                        if (other.Entity is SceneElement sceneElement && sceneElement.Role is CheeseStorageSpot storageSpot && storageSpot.IsOwnerTeam(Team))
                        {
                            ApplyCheeseTransportCompletedEvent(snapshot.CheeseEntityId, storageSpot);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the currently held item only if it is fully picked and not already being released,
        /// clearing the way for the cheese.
        /// </summary>
        private void ApplyItemPickerEvent(NotTransportingCheeseSnapshot s, Cheese cheese)
        {
            if (ItemPicker.IsHoldingItem)
            {
                var holdingItem = ItemPicker.HoldingItem;
                if (holdingItem.IsPicked && !holdingItem.IsReleasing)
                    ItemPicker.ApplyItemHoldingStoppedEvents(true);
            }
        }

        /// <summary>
        /// A driving character must stay still over the cheese for the vehicle template's
        /// CheeseTransportHoldTime. Example: at Time 1000 with a hold of 500, StopHoldTime becomes
        /// 1500; a stay callback at Time 1500 or later on the same cheese ends driving and clears
        /// the hold.
        /// </summary>
        private void ApplyVehicleDriverEvent(NotTransportingCheeseSnapshot s, Cheese cheese)
        {
            if (VehicleDriver.IsDriving)
            {
                // Missing input, or input of about zero, counts as standing still; any real input
                // clears a running hold below.
                if (!VehicleDriver.Vehicle.Motion.InputMagnitude.HasValue || MathUtils.IsApproximate(VehicleDriver.Vehicle.Motion.InputMagnitude.Value, 0))
                {
                    if (!s.StopHoldTime.HasValue)
                    {
                        var e = new CheeseTransportHoldTimeStartedEvent
                        {
                            StopHoldTime = Simulator.Time + VehicleDriver.Vehicle.Template.CheeseTransportHoldTime,
                        };
                        // Keeps the cheese id already recorded in the snapshot, so the hold stays
                        // tied to the first cheese touched.
                        if (s.CheeseEntityId.HasValue)
                            e.CheeseEntityId = s.CheeseEntityId.Value;
                        else
                            e.CheeseEntityId = (uint)cheese.Entity.Id;
                        ApplyEvent(e);
                    }
                    else if (Simulator.Time >= s.StopHoldTime && s.CheeseEntityId == cheese.Entity.Id)
                    {
                        VehicleDriver.ApplyDrivingCompletedEvents();
                        // The helper keeps the recorded cheese id while clearing StopHoldTime, so
                        // the next contact continues with the same cheese.
                        ApplyCheeseTransportHoldTimeClearedEvent(s);
                    }
                }
                else if (s.StopHoldTime.HasValue)
                {
                    ApplyCheeseTransportHoldTimeClearedEvent(s);
                }
            }
        }

        /// <summary>
        /// Leaving any collider cancels a pending hold. The event has a null CheeseEntityId here,
        /// so the snapshot's recorded cheese id is reset as well.
        /// </summary>
        private void OnCollisionExit(Collider collider)
        {
            if (IsServer)
            {
                if (State is NotTransportingCheeseSnapshot snapshot)
                {
                    if (snapshot.StopHoldTime.HasValue)
                    {
                        ApplyEvent(new CheeseTransportHoldTimeClearedEvent());
                    }
                }
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            if (IsServer)
            {
                if (State is TransportingCheeseSnapshot snapshot)
                {
                    switch (args)
                    {
                        case AbortTransportingCheeseCommand command:
                            if (CanAbortTransportCheese())
                                ApplyTransportAbortedEvent(Character, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Aborts the transport on both this component and the cheese, removes the speed modifier,
        /// then throws the cheese. It is used for commands, with self as interrupter, and for
        /// death, with the killer, who may be null.
        /// </summary>
        internal void ApplyTransportAbortedEvent(Character interrupter, Vector2D? velocity = null)
        {
            // Captured before the event is applied, because Cheese resolves to null once State is
            // no longer a TransportingCheeseSnapshot.
            var cheese = Cheese;

            var returningTime = cheese.RemainingTime;
            // EndTime is absolute: with a RemainingTime of 3000 at Time 10000 it is 13000; it
            // stays null when the cheese has no remaining time.
            var args = new CheeseTransportAbortedEvent
            {
                InterrupterEntityId = interrupter?.Id.Value,
                EndTime = returningTime.HasValue ? Simulator.Time + returningTime.Value : (uint?)null,
            };
            ApplyEvent(args);
            cheese.ApplyEvent(args);

            var changed = new MaxSpeedCancelChangedEvent
            {
                ModifierId = (uint)Id,
            };
            Motion.ApplyEvent(changed);

            if (!velocity.HasValue)
            {
                // Aims behind the character and then picks a random angle within plus or minus the
                // configured throw angle. Example: rotation 90 with a throw angle of 20 gives 250
                // to 290.
                var rotationAngle = Transform.RotationAngle + 180;
                rotationAngle = Random.Range(rotationAngle - DataConfig.Battle.AbortCheeseTransportThrowAngle,
                    rotationAngle + DataConfig.Battle.AbortCheeseTransportThrowAngle);
                // Speed comes from the configured throw distance and the same deceleration later
                // handed to the momentum motion.
                var speed = MathUtils.CalculateSpeed(DataConfig.Battle.AbortCheeseTransportThrowDistance, DataConfig.Battle.CheeseDecelertion);
                velocity = MathUtils.GetRotationDirection(rotationAngle) * speed; // Throw.
            }
            // Switches the cheese to idle motion first. If it overlaps blocking geometry, it is
            // teleported to the solved position before momentum is applied.
            cheese.Motion.ApplyItemIdleMotionStartedEvent();
            var newPosition = CollisionSolver.SolvePosition(cheese.CircleCollider, ItemMotionController.BlockLayerMask, out var hit, out var _);
            if (hit)
                cheese.Transform.ApplyTransformTeleportedEvent(newPosition, cheese.Transform.RotationAngle);
            cheese.Motion.ApplyItemMomentumMotionStartedEvent(velocity.Value, DataConfig.Battle.CheeseDecelertion);
        }

        /// <summary>
        /// Runs on server and client alike. Any event not listed for the current state type throws
        /// NotSupportedException, so a new event type must be added to each branch that can receive
        /// it.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                case NotTransportingCheeseSnapshot state:
                    switch (args)
                    {
                        case CheeseTransportStartedEvent e:
                            GotoTransportingState(state, e);
                            OnTransportStarted?.Invoke(this, Cheese);
                            break;
                        case CanTransportCheeseChangedEvent e:
                            state.CanTransportCheese.AddModifier(new InstanceId(e.ModifierId), e.ModifierValue);
                            break;
                        case CanTransportCheeseCancelChangedEvent e:
                            state.CanTransportCheese.RemoveModifier(new InstanceId(e.ModifierId));
                            break;
                        case CheeseTransportHoldTimeStartedEvent e:
                            // Records the absolute end of the hold and the cheese it belongs to;
                            // ApplyVehicleDriverEvent compares both on later contacts.
                            state.StopHoldTime = e.StopHoldTime;
                            state.CheeseEntityId = (uint?)e.CheeseEntityId;
                            break;
                        case CheeseTransportHoldTimeClearedEvent e:
                            state.StopHoldTime = null;
                            state.CheeseEntityId = e.CheeseEntityId;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    break;
                case TransportingCheeseSnapshot state:
                    switch (args)
                    {
                        case CheeseTransportAbortedEvent e:
                            // Captured before the state swap, after which Cheese resolves to null.
                            var cheese = Cheese;
                            GotoNotTransportingState(state, false);
                            OnTransportAborted?.Invoke(this, cheese);
                            break;
                        case CheeseTransportCompletedEvent e:
                            var tmpCheese = Cheese;
                            GotoNotTransportingState(state, true);
                            OnTransportCompleted?.Invoke(this, tmpCheese);
                            break;
                        case CanTransportCheeseChangedEvent e:
                            state.CanTransportCheese.AddModifier(new InstanceId(e.ModifierId), e.ModifierValue);
                            break;
                        case CanTransportCheeseCancelChangedEvent e:
                            state.CanTransportCheese.RemoveModifier(new InstanceId(e.ModifierId));
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// With isPush set, only the cheese receives the completed event; this component's own
        /// event and the speed-modifier cancel are skipped. The invincible buff is granted in both
        /// cases, lasting CheeseTransportCompletedBuffTime from now.
        /// </summary>
        internal void ApplyCheeseTransportCompletedEvent(uint cheeseEntityId, CheeseStorageSpot storageSpot, bool isPush = false)
        {
            var cheese = Scene.FindEntity<Item, Cheese>(cheeseEntityId);
            var e = new CheeseTransportCompletedEvent
            {
                CheeseEntityId = cheeseEntityId,
                TransporterEntityId = Entity.Id.Value,
                StorageSpotEntityId = storageSpot.Entity.Id.Value,
            };

            if (!isPush)
            {
                ApplyEvent(e);
                var changed = new MaxSpeedCancelChangedEvent
                {
                    ModifierId = (uint)Id,
                };
                Motion.ApplyEvent(changed);
            }
            cheese.ApplyCheeseTransportCompletedEvent(e);

            BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.InvincibleBuffTemplateId, Id.Value,
                Simulator.Time + DataConfig.Battle.CheeseTransportCompletedBuffTime, 1);
        }

        internal void ApplyCheeseTransportStartedEvent(Cheese cheese, uint transporterEntityId)
        {
            // RemainingTime is copied from the cheese so the started event carries it to every
            // receiver.
            var e = new CheeseTransportStartedEvent
            {
                CheeseEntityId = (uint)cheese.Entity.Id,
                TransporterEntityId = transporterEntityId,
                RemainingTime = cheese.RemainingTime,
            };
            ApplyEvent(e);
            cheese.ApplyEvent(e);

            // Adds a ValueOffset modifier equal to the rune offset plus the cheese template's
            // offset; using this component's Id lets the cancel events on abort or completion
            // remove exactly this modifier.
            var changed = new MaxSpeedChangedEvent
            {
                ModifierId = (uint)Id,
                ModifierType = ChangableFloatProperty.ModifierType.ValueOffset,
                ModifierValue = RuneManager.TransportCheeseSpeedOffset + cheese.TheTemplate.TransportCheeseSpeedOffset,
            };
            Motion.ApplyEvent(changed);
            cheese.Motion.ApplyItemFollowMotionStartedEvent(Entity);
        }

        private void ApplyCheeseTransportHoldTimeClearedEvent(NotTransportingCheeseSnapshot s)
        {
            // When a hold is running, the recorded cheese id is kept; otherwise the event carries
            // null.
            var e = new CheeseTransportHoldTimeClearedEvent
            {
                CheeseEntityId = s.StopHoldTime.HasValue ? s.CheeseEntityId : null,
            };
            ApplyEvent(e);
        }

        /// <summary>
        /// LastCheeseTransportTime is set only on completion, so after an abort it stays null.
        /// Hold-time fields are not copied into the new snapshot.
        /// </summary>
        private void GotoNotTransportingState(TransportingCheeseSnapshot state, bool isComplete)
        {
            if (isComplete)
            {
                State = new NotTransportingCheeseSnapshot
                {
                    CanTransportCheese = state.CanTransportCheese,
                    LastCheeseTransportTime = Simulator.Time,
                };
            }
            else
            {
                State = new NotTransportingCheeseSnapshot
                {
                    CanTransportCheese = state.CanTransportCheese,
                };
            }
        }

        private void GotoTransportingState(NotTransportingCheeseSnapshot state, CheeseTransportStartedEvent e)
        {
            State = new TransportingCheeseSnapshot
            {
                CanTransportCheese = state.CanTransportCheese,
                CheeseEntityId = e.CheeseEntityId,
            };
        }

        /// <summary>
        /// A death while carrying aborts with the killer as interrupter and a random backward
        /// throw.
        /// </summary>
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (State is TransportingCheeseSnapshot)
                ApplyTransportAbortedEvent(killer);
        }

        /// <summary>
        /// Every condition must hold: game running, alive, not carrying, not on a trampoline, able
        /// to move, not releasing a held item, grounded, and the modifier-adjusted
        /// CanTransportCheese true.
        /// </summary>
        internal bool CanTransportCheese()
        {
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver &&
                Life.IsAlive && State is NotTransportingCheeseSnapshot state &&
                (Trampolinist == null || Trampolinist.IsIdle) && Motion.CanMove() &&
                (ItemPicker.HoldingItem == null || !ItemPicker.HoldingItem.IsReleasing) && IsGround &&
                state.CanTransportCheese.CalculateValue();
        }

        public bool CanAbortTransportCheese()
        {
            return GetAbortCheeseResult() == AbortCheeseResult.Ok;
        }

        /// <summary>
        /// The checks run in order, so the first failure decides the result; for example, a dead
        /// character that is not carrying gets LostControl, not NotHoldingCheese.
        /// </summary>
        public AbortCheeseResult GetAbortCheeseResult()
        {
            if (!GameManager.ProcessController.IsGameStarted || GameManager.ProcessController.IsGameOver ||
                !Life.IsAlive)
                return AbortCheeseResult.LostControl;
            else if (!IsTransportingCheese)
                return AbortCheeseResult.NotHoldingCheese;
            else if (!IsGround) // Slidely follows driver looks pretty odd.
                return AbortCheeseResult.NotOnGround;
            else
                return AbortCheeseResult.Ok;
        }

        public Cheese Cheese => m_cheese.GetValue();

        public bool IsTransportingCheese => State is TransportingCheeseSnapshot;

        public bool IsNotTransportingCheese => State is NotTransportingCheeseSnapshot;

        /// <summary>
        /// Null while transporting, and also when the last transport ended in an abort.
        /// </summary>
        public uint? LastCheeseTransportTime => (State as NotTransportingCheeseSnapshot)?.LastCheeseTransportTime;
    }
}
