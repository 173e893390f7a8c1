/*
 * Runs a character through a three-state trampoline cycle held in State: idle, aiming at one
 * trampoline, and jumping until a stop time. On the server, collider callbacks, death and incoming
 * commands decide when to move on, and each decision goes out as events through ApplyEvent.
 * OnEventApplied is the one place that swaps the snapshot and raises the public events, so every
 * applied event drives the same transitions. While aiming, the charge rises and falls with time. A
 * jump command turns the chosen destination into uniform motion, with moving, attacking and being
 * attacked switched off under this component's Id. OnUpdate ends the jump once the simulator clock
 * passes the stored stop time.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class Trampolinist : CharacterComponent, IAimable
    {
        private CachedProperty<Trampoline> m_trampoline;

        public event TrampolineAimEventHandler OnAimStarted;
        public event TrampolineAimEventHandler OnAimAborted;
        public event TrampolineJumpStartedEventHandler OnJumpStarted;
        public event TrampolineJumpEventHandler OnJumpCompleted;

        public delegate void TrampolineAimEventHandler(Trampolinist sender, Trampoline trampoline);

        public delegate void TrampolineJumpEventHandler(Trampolinist sender);

        public delegate void TrampolineJumpStartedEventHandler(Trampolinist sender, Trampoline trampoline);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate accepts a cached trampoline only if it matches the aim snapshot's
            // TrampolineEntityId, or only null outside the aim state. The second looks the
            // trampoline up in the scene by that id. As a result, Trampoline is non-null only
            // while aiming.
            m_trampoline = new CachedProperty<Trampoline>(v => State is TrampolinistAimSnapshot aimSnapshot ? (v != null && v.Entity.Id == (InstanceId)aimSnapshot.TrampolineEntityId) : v == null, () => State is TrampolinistAimSnapshot aimSnapshot ? Scene.FindEntity<SceneElement, Trampoline>((InstanceId)aimSnapshot.TrampolineEntityId) : null);

            State = new TrampolinistIdleSnapshot();

            // Updates are enabled so OnUpdate can end a jump when its stop time passes.
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server listens for collisions and death; OnEventApplied has no such check
            // and is where State changes on every side.
            if (IsServer)
            {
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                // Subscribing to Stay as well as Enter lets a character already touching a
                // trampoline start aiming once it is idle and CanAim turns true.
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;

                Life.OnDied += Life_OnDied;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= OnCollisionExit;

                Life.OnDied -= Life_OnDied;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(global::Brivabex.Protocol.Battle.Physics.Collider collider)
        {
            // Only an idle character can start aiming, so repeated Stay callbacks while aiming or
            // jumping do nothing.
            if (IsServer && collider.LayerId == CollisionLayer.Trampoline && State is TrampolinistIdleSnapshot idleSnapshot)
            {
                if (collider.Entity is SceneElement trampolineEntity && trampolineEntity.Role is Trampoline trampoline && CanAim(trampoline))
                {
                    ApplyAimStartedEvents(trampoline);
                }
            }
        }

        private void OnCollisionExit(global::Brivabex.Protocol.Battle.Physics.Collider collider)
        {
            if (IsServer && collider.LayerId == CollisionLayer.Trampoline && State is TrampolinistAimSnapshot aimSnapshot)
            {
                // Aim is aborted only when the collider left is the trampoline currently aimed at;
                // leaving any other trampoline is ignored.
                if (collider.Entity is SceneElement trampolineEntity && trampolineEntity.Role is Trampoline trampoline && (InstanceId)aimSnapshot.TrampolineEntityId == trampoline.Entity.Id)
                {
                    ApplyAimAbortedEvents();
                }
            }
        }

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (IsServer)
            {
                // Death ends whatever is under way: aiming aborts and releases the trampoline,
                // while jumping finishes as a normal completion that also lifts the movement and
                // attack modifiers.
                if (State is TrampolinistAimSnapshot)
                    ApplyAimAbortedEvents();
                else if (State is TrampolinistJumpingSnapshot)
                    ApplyJumpCompletedEvents(false);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (State is TrampolinistJumpingSnapshot jumpSnapshot)
            {
                // The comparison is strict: with StopTime 5200 the jump still runs at time 5200
                // and completes on the first update after it. There is no server check here.
                if (Simulator.Time > jumpSnapshot.StopTime)
                    ApplyJumpCompletedEvents(false);
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            if (IsServer)
            {
                switch (args)
                {
                    case AimDirectionCommand aimCommand:
                        // A zero-length direction has no rotation angle and is ignored. CanJump
                        // needs a non-null Trampoline, so only an aiming character is turned.
                        if (aimCommand.Direction.LengthSquared() > 0 && CanJump())
                            Transform.ApplyTransformRotatedEvent(MathUtils.GetRotationAngle(aimCommand.Direction));
                        break;
                    case AbortTrampolineAimCommand abortCommand:
                        if (CanJump())
                            ApplyAimAbortedEvents();
                        break;
                    case TrampolinistJumpCommand jumpCommand:
                        // ApplyJumpStartedEvents clamps the command's destination to the reachable
                        // range before using it.
                        if (CanJump())
                            ApplyJumpStartedEvents(jumpCommand.Destination);
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Events that do not fit the current state are ignored; for example, a jump-completed
            // event while idle leaves State unchanged.
            switch (State)
            {
                case TrampolinistIdleSnapshot idleSnapshot:
                    if (args is TrampolinistAimStartedEvent aimStartedEvent)
                    {
                        State = new TrampolinistAimSnapshot
                        {
                            TrampolineEntityId = aimStartedEvent.TrampolineEntityId,
                            StartTime = aimStartedEvent.StartTime,
                        };

                        // Trampoline resolves here because State already holds the new aim
                        // snapshot.
                        OnAimStarted?.Invoke(this, Trampoline);
                    }
                    break;
                case TrampolinistAimSnapshot aimSnapshot:
                    if (args is TrampolinistJumpStartedEvent jumpStartedEvent)
                    {
                        // Trampoline is read before the swap because it resolves only from an aim
                        // snapshot. Once State is a jumping snapshot it would be null, and
                        // OnJumped could not be raised on it.
                        var trampoline = Trampoline;
                        State = new TrampolinistJumpingSnapshot
                        {
                            StopTime = jumpStartedEvent.StopTime,
                        };

                        // The trampoline's listeners hear of the jump before this component's own
                        // listeners.
                        trampoline.OnJumped?.Invoke(trampoline, this);
                        OnJumpStarted?.Invoke(this, trampoline);
                    }
                    else if (args is TrampolinistAimAbortedEvent aimAbortedEvent)
                    {
                        // The trampoline is captured for the same reason, so OnAimAborted still
                        // receives it after State becomes idle.
                        var trampoline = Trampoline;
                        State = new TrampolinistIdleSnapshot();

                        OnAimAborted?.Invoke(this, trampoline);
                    }
                    break;
                case TrampolinistJumpingSnapshot jumpSnapshot:
                    if (args is TrampolinistJumpCompletedEvent jumpCompletedEvent)
                    {
                        State = new TrampolinistIdleSnapshot();

                        OnJumpCompleted?.Invoke(this);
                    }
                    break;
            }
        }

        private void ApplyAimStartedEvents(Trampoline trampoline)
        {
            // StartTime is the current simulator time; ChargeProgress measures elapsed charge from
            // it.
            ApplyEvent(new TrampolinistAimStartedEvent
            {
                TrampolineEntityId = (uint)trampoline.Entity.Id,
                StartTime = Simulator.Time,
            });
        }

        /// <summary>
        /// Maps the current charge to a landing point along jumpDirection, or to another trampoline
        /// when AutoSnap finds one. This needs a non-null Trampoline. Unless forceFullCharge is
        /// set, it also needs the aim state, since Value on a null ChargeProgress throws.
        /// </summary>
        public Vector2D CalculateDestination(Vector2D jumpDirection, bool forceFullCharge = false)
        {
            var tt = Trampoline.Template;

            var chargeProgress = forceFullCharge ? 1f : ChargeProgress.Value;

            // Any charge above the template's FullChargeProgress counts as full: with
            // FullChargeProgress 0.9, a charge of 0.95 becomes 1.
            if (chargeProgress > tt.FullChargeProgress)
                chargeProgress = 1;

            // The share is linear between the minimum and 1. With MinJumpDistancePercent 0.4 and
            // charge 0.5, the result is 0.4 + 0.5 × 0.6 = 0.7 of both MaxJumpDistance and
            // MaxJumpDuration.
            var distancePercent = tt.MinJumpDistancePercent + chargeProgress * (1 - tt.MinJumpDistancePercent);

            var distance = tt.MaxJumpDistance * distancePercent;
            var duration = (uint)Math.Round(tt.MaxJumpDuration * distancePercent);

            if (tt.AutoSnap)
            {
                // The snap search may rewrite direction, distance and duration; when it finds a
                // target, the jump lands on that trampoline's collider centre instead.
                var snappableTarget = FindSnappableTarget(tt, ref jumpDirection, ref distance, ref duration);

                if (snappableTarget != null)
                    return snappableTarget.Transform.Position + snappableTarget.CircleCollider.Center;
            }

            return Transform.Position + jumpDirection * distance;
        }

        private void ApplyJumpStartedEvents(Vector2D destination)
        {
            var tt = Trampoline.Template;

            var distance = Vector2D.Distance(Transform.Position, destination);
            var direction = Vector2D.Normalize(destination - Transform.Position);

            // A destination beyond MaxJumpDistance is allowed only as far as a full-charge jump in
            // that direction reaches. That reach can exceed MaxJumpDistance when the jump snaps to
            // a farther trampoline centre. Anything farther is pulled back along the same
            // direction.
            if (distance > tt.MaxJumpDistance)
            {
                var fullChargeDestination = CalculateDestination(direction, true);
                var maxDistance = Math.Max(tt.MaxJumpDistance, Vector2D.Distance(Transform.Position, fullChargeDestination));

                if (distance > maxDistance)
                {
                    distance = maxDistance;
                    destination = Transform.Position + direction * distance;
                }
            }

            // Speed is fixed at the full-jump rate, so duration scales with distance. The factors
            // of 1000 cancel to distance / MaxJumpDistance × MaxJumpDuration, e.g. 6 / 10 × 2000 =
            // 1200.
            var speed = tt.MaxJumpDistance / (tt.MaxJumpDuration / 1000f);
            var velocity = speed * direction;
            var duration = (uint)Math.Round(distance / speed * 1000);

            // ModifierId ties this motion mode to the Id that ApplyJumpCompletedEvents cancels it
            // with.
            Motion.ApplyEvent(new ChangedToUniformMotionModeEvent
            {
                ModifierId = (uint)Id,
                Destination = tt.AutoSnap ? destination : null as Vector2D?,
            });

            Transform.ApplyTransformRotatedEvent(MathUtils.GetRotationAngle(direction));
            Transform.ApplyTransformVelocityChangedEvent(velocity);

            // These three modifiers, all under Id, keep the character from being attacked, moving
            // or attacking in flight; ApplyJumpCompletedEvents cancels each of them.
            Life.ApplyCanBeAttackedChangedEvent(Id, false);
            Motion.ApplyCanMoveChangedEvent(Id, false);
            Life.ApplyCanAttackChangedEvent(Id, false);

            // Applied last, so the state switch and OnJumpStarted come after motion, rotation and
            // velocity are already set.
            ApplyEvent(new TrampolinistJumpStartedEvent
            {
                StopTime = Simulator.Time + duration,
            });
        }

        /// <summary>
        /// Looks for another trampoline within MaxJumpDistance whose centre lies within
        /// JumpSnapAngle of the jump direction. The first match in the order the physics query
        /// returns wins, not the nearest. The casts assume every collider on the trampoline layer
        /// belongs to a SceneElement.
        /// </summary>
        private Trampoline FindSnappableTarget(TrampolineTemplate template, ref Vector2D jumpDirection, ref float jumpDistance, ref uint jumpDuration)
        {
            if (Scene.Physics.OverlapCircleAll(out ICollider[] colliders, Transform.Position, template.MaxJumpDistance, global::Brivabex.Protocol.Battle.Physics.CollisionLayerUtils.GetMask(CollisionLayer.Trampoline)))
            {
                foreach (var collider in colliders)
                {
                    var trampoline = ((SceneElement)((global::Brivabex.Protocol.Battle.Physics.Collider)collider.Context).Entity).Trampoline;

                    // The trampoline being aimed from is never a snap target.
                    if (trampoline == Trampoline)
                        continue;

                    var angle = MathUtils.GetAngleBetween(jumpDirection, trampoline.Transform.Position + trampoline.CircleCollider.Center - Transform.Position);

                    if (angle <= template.JumpSnapAngle)
                    {
                        var toTrampoline = trampoline.Transform.Position + trampoline.CircleCollider.Center - Transform.Position;

                        jumpDirection = Vector2D.Normalize(toTrampoline);
                        jumpDistance = toTrampoline.Length();
                        // Duration is rescaled to the real distance at full-jump speed; for
                        // example, 7.5 of 10 with MaxJumpDuration 2000 gives 1500.
                        jumpDuration = (uint)Math.Round(jumpDistance / template.MaxJumpDistance * template.MaxJumpDuration);

                        return trampoline;
                    }
                }
            }

            return null;
        }

        internal void ApplyAimAbortedEvents()
        {
            // The trampoline event goes first: after the aim-aborted event State is idle, and
            // Trampoline resolves to null.
            Trampoline.ApplyEvent(new TrampolineAimCompletedEvent());
            ApplyEvent(new TrampolinistAimAbortedEvent());
        }

        private void ApplyJumpCompletedEvents(bool isAbort)
        {
            // Cancels the motion mode and the three modifiers that ApplyJumpStartedEvents added
            // under the same Id.
            Motion.ApplyEvent(new CancelChangedToUniformMotionModeEvent
            {
                ModifierId = (uint)Id,
            });

            Motion.ApplyCanMoveCancelChangedEvent(Id);
            Life.ApplyCanAttackCancelChangedEvent(Id);
            Life.ApplyCanBeAttackedCancelChangedEvent(Id);

            if (isAbort)
            {
                Trampoline.ApplyEvent(new TrampolineAimCompletedEvent());
                ApplyEvent(new TrampolinistAimAbortedEvent());
            }
            else
                ApplyEvent(new TrampolinistJumpCompletedEvent());
        }

        public bool CanAim(Trampoline trampoline)
        {
            // With a null trampoline only the character is checked. A given trampoline must also
            // be idle, and the character must not be AI-controlled. BananaPeelSkater?.IsSkating ==
            // false is false when that component is missing, so such a character never passes. An
            // idle character also needs Motion.CanMove, while a jumping one does not.
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver && Life.IsAlive && (trampoline == null || trampoline.IsIdle) && (CharacterSkill == null || !CharacterSkill.IsBeingUsed) && (VehicleDriver == null || !VehicleDriver.IsDriving) && ((ItemPicker == null || ItemPicker.HoldingItem == null || !ItemPicker.HoldingItem.IsReleasing)) && (CheeseTransporter == null || !CheeseTransporter.IsTransportingCheese) && BananaPeelSkater?.IsSkating == false && (trampoline == null || !AI.IsAIEnabled) && ((State is TrampolinistIdleSnapshot && Motion.CanMove(null, true)) || State is TrampolinistJumpingSnapshot);
        }

        public bool CanJump()
        {
            return CanJump(null);
        }

        private bool CanJump(Vector2D? direction)
        {
            // False when idle or jumping, since Trampoline is then null. The movement check passes
            // a filter that leaves out entries whose Id equals this component's Id. A given
            // direction must be non-zero.
            return Trampoline != null && Motion.CanMove(m => (InstanceId)m.Id != Id, true) && (!direction.HasValue || direction.Value.LengthSquared() > 0);
        }

        bool IAimable.CanAim()
        {
            // For IAimable, being able to aim means being able to jump, so aim input applies only
            // to a character already on a trampoline.
            return CanJump();
        }

        Command.IArgs IAimable.CreateAimCommand(Vector2D direction)
        {
            return new AimDirectionCommand
            {
                Direction = direction,
            };
        }

        public Trampoline Trampoline => m_trampoline.GetValue();
        public bool IsIdle => State is TrampolinistIdleSnapshot;
        public bool IsAiming => State is TrampolinistAimSnapshot;
        public bool IsJumping => State is TrampolinistJumpingSnapshot;

        /// <summary>
        /// Ping-pongs between 0 and 1 once per JumpChargePeriodDuration. With period 1000 and 1500
        /// elapsed, 1500 % 2000 = 1500 gives 1.5, which folds to 2 − 1.5 = 0.5. With 400 elapsed
        /// the result is 0.4. The value is null outside the aim state.
        /// </summary>
        public float? ChargeProgress
        {
            get
            {
                if (State is TrampolinistAimSnapshot aimSnapshot)
                {
                    var elapsed = MathUtils.SafeSub(Simulator.Time, aimSnapshot.StartTime) % (Trampoline.Template.JumpChargePeriodDuration * 2);
                    var chargeProgress = (float)elapsed / Trampoline.Template.JumpChargePeriodDuration;

                    chargeProgress = chargeProgress <= 1 ? chargeProgress : 2 - chargeProgress;

                    return chargeProgress;
                }

                return null;
            }
        }

        /// <summary>
        /// Null unless jumping; otherwise it is the time left until the stored StopTime.
        /// </summary>
        public uint? JumpRemainingTime
        {
            get
            {
                if (State is TrampolinistJumpingSnapshot jumpSnapshot)
                    return MathUtils.SafeSub(jumpSnapshot.StopTime, Simulator.Time);

                return null;
            }
        }
    }
}
