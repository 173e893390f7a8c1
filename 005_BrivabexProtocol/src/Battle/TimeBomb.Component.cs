/*
 * Drives a thrown bomb item through three states: flying, resting on the ground, and counting down
 * while carried by the enemy it hit. While flying it waits for a contact or for its motion to
 * stop, and once resting or carried it explodes on the server after the snapshot's stop time.
 * Server code only produces events through ApplyEvent. OnEventApplied, which has no server check,
 * swaps the snapshot and raises the matching C# event. The carrier is resolved from the
 * counting-down snapshot through a cached lookup, and LateUpdate records the position that the
 * next update's sweep measures its displacement from.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    public sealed class TimeBomb : ItemComponent, ICountDownProgress
    {
        private TimeBombTemplate m_template;
        private CachedProperty<TimeBombTransporter> m_transporter;
        /// <summary>
        /// Position at the end of the previous frame; OnUpdate subtracts it from the current
        /// position to get this frame's displacement for the sweep.
        /// </summary>
        private Vector2D m_lastPosition;
        /// <summary>
        /// Layer mask built from HitTargetRole, so the sweep only reports colliders on the layers
        /// of roles the bomb may hit.
        /// </summary>
        private int m_hitLayerMask;

        /// <summary>
        /// Raised only from OnEventApplied, after State has already been replaced, so handlers can
        /// read RemainingDuration and TotalDuration for the new state.
        /// </summary>
        public event WaitingEventHandler OnWaitingStarted;
        public event TimeBombEventHandler OnCountDownStarted;
        public event TimeBombEventHandler OnAborted;
        public event TimeBombEventHandler OnExploded;
        public event TimeBombEventHandler OnImmuned;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The cast throws if the item was created with a template of another type.
            m_template = (TimeBombTemplate)ItemTemplate;
            // The validity check keeps a cached carrier only while it matches the counting-down
            // snapshot's transporter id, and keeps null in any other state. The loader finds the
            // carrier in the scene from that id, and returns null when the bomb is not counting
            // down.
            m_transporter = new CachedProperty<TimeBombTransporter>(t => State is TimeBombCountingDownSnapshot countingDownSnapshot ? t != null && t.Id.Value == countingDownSnapshot.TransporterEntityId : t == null, () => State is TimeBombCountingDownSnapshot countingDownSnapshot ? Scene.FindEntity<Character, TimeBombTransporter>(new InstanceId(countingDownSnapshot.TransporterEntityId)) : null);
            // Every bomb starts flying; the wait, countdown and explosion logic all key off this
            // snapshot type.
            State = new TimeBombFlyingSnapshot();
            m_hitLayerMask = TargetFilterUtils.GetMask(m_template.HitTargetRole);
            // Seeds the previous position with the spawn point, so the first update sees only the
            // movement made since spawning.
            m_lastPosition = Transform.Position;
            IsUpdateEnabled = true;
            // LateUpdate must run so m_lastPosition is refreshed every frame after movement.
            IsLateUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Collision handlers are attached only on the server, and OnDestroy detaches them
            // under the same condition so the subscriptions stay balanced.
            if (IsServer)
            {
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

        /// <summary>
        /// Handles both enter and stay, so a character that is already overlapping is tested again
        /// each frame; HitCharacter's state checks keep repeated calls from starting a second
        /// carry.
        /// </summary>
        private void OnCollisionEnterOrStay(Collider collider)
        {
            Character target;
            if (IsServer && collider.IsCharacterCollider(out target))
            {
                HitCharacter(target);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // All state changes start on the server; other sides only see them through applied
            // events.
            if (IsServer)
            {
                switch (State)
                {
                    case TimeBombFlyingSnapshot _:
                        // Once the motion is idle the flying bomb comes to rest and starts its
                        // existence timer instead of sweeping.
                        if (Motion.IsIdle) ApplyTimeBombWaitingStartedEvent();
                        else
                        {
                            using (var filter = CollisionSolver.CreateCharacterFilter(OwnerCharacter, QueryFilter))
                            {
                                var diff = Transform.Position - m_lastPosition;
                                RaycastHitResult result;
                                // Casts the collider's circle from the current position onward,
                                // along the direction of this frame's movement and for the
                                // distance moved. Example: moving from (0,0) to (3,4) gives diff
                                // length 5 and direction (0.6,0.8), so the sweep covers 5 units
                                // beyond the current centre.
                                if (Scene.Physics.CircleCast(out result, Transform.Position + Collider.Center, CircleCollider.Radius, Vector2D.Normalize(diff), diff.Length(), m_hitLayerMask))
                                {
                                    // Assumes the hit collider's context is a CircleCollider whose
                                    // entity is a Character, which the role layer mask is relied
                                    // on to ensure.
                                    var target = (Character)((CircleCollider)result.Collider.Context).Entity;
                                    HitCharacter(target);
                                }
                            }
                        }
                        break;
                    case TimeBombWaitingSnapshot snapshot:
                        // The comparison is strict, so the bomb explodes on the first update after
                        // StopTime. Example: StopTime 5000 does not fire at time 5000, but fires
                        // at 5016.
                        if (Simulator.Time > snapshot.StopTime) ApplyTimeBombExplodedEvents();
                        break;
                    case TimeBombCountingDownSnapshot snapshot:
                        // Passes the carrier's id so the exploded event records who was carrying
                        // the bomb.
                        if (Simulator.Time > snapshot.StopTime) ApplyTimeBombExplodedEvents(snapshot.TransporterEntityId);
                        break;
                }
            }
        }

        internal override void LateUpdate()
        {
            base.LateUpdate();
            // Runs after the frame's movement, so the next OnUpdate measures only the displacement
            // of that next frame.
            m_lastPosition = Transform.Position;
        }

        private bool QueryFilter(Character character)
        {
            // Accepts characters with no transporter component, or whose component could pick up
            // this bomb right now.
            return character.TimeBombTransporter == null || CanBeTransported(character.TimeBombTransporter);
        }

        private void HitCharacter(Character target)
        {
            // Applies the template's team and role filters, and excludes blocking targets.
            if (!TargetFilterUtils.FilterTarget(OwnerCharacter, target, m_template.HitTargetTeam, m_template.HitTargetRole, TargetStatusFilter.ExceptBlocking)) return;

            // 保险。
            if (Transporter != null) return;

            // Mimics are handled before the carry check, so they are damaged rather than picked
            // up.
            if (target.Mimic != null)
            {
                HitMimic(target);
            }
            else if (CanBeTransported(target.TimeBombTransporter))
            {
                // An immune target neither carries the bomb nor triggers an explosion; the bomb
                // records the immunity and removes its own entity.
                if (target.Role.TryImmuneItem(m_template.CanImmuneItems))
                {
                    ApplyEvent(new TimeBombImmunedEvent
                    {
                        TransporterEntityId = target.Id.Value
                    });
                    Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
                }
                else
                {
                    // Breaks the target's skills and vehicle driving before the carry starts.
                    target.Role.ApplyInterruptEvents(OwnerCharacter, InterruptionFilter.Skill | InterruptionFilter.DriveVehicle, m_template.CanInterruptSkillsOnBody, null);
                    // The carrier starts transporting first. The countdown event then switches
                    // State and fixes the stop time. Example: at time 1000 with a
                    // CountdownDuration of 3000, the bomb explodes after 4000.
                    target.TimeBombTransporter.ApplyTransportStartedEvent(this);
                    ApplyEvent(new TimeBombCountdownStartedEvent
                    {
                        StopTime = Simulator.Time + m_template.CountdownDuration,
                        TransporterEntityId = target.Id.Value,
                    });

                    // From here on the bomb's motion follows the carrier, not its own flight.
                    Motion.ApplyItemFollowMotionStartedEvent(target);
                }
            }
        }

        private void HitMimic(Character character)
        {
            // Dead mimics are skipped, which also stops the stay callback from damaging the same
            // mimic every frame.
            if (character.Life.IsDead) return;

            // 假人被炸弹碰到则马上爆炸
            if (State is TimeBombFlyingSnapshot)
            {
                // Velocity is cleared before the waiting event, so the bomb stops where it touched
                // the mimic.
                Transform.ApplyTransformVelocityResetEvent();
                ApplyTimeBombWaitingStartedEvent();
            }

            // Deals damage equal to the mimic's max HP, with the bomb's owner as the source.
            character.Life.ApplyHPDamagedEvent(OwnerCharacter.Id.Value, DiedEvent.DeathReason.TimeBomb, character.RuneManager.MaxHP);
        }

        /// <summary>
        /// Each bomb state accepts only listed events and throws NotSupportedException for any
        /// other. Flying accepts waiting, countdown and immuned. Waiting accepts countdown and
        /// exploded. Counting down accepts aborted and exploded. Immuned, aborted and exploded
        /// leave State unchanged, and only raise their C# events.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case TimeBombFlyingSnapshot _:
                    switch(args)
                    {
                        case TimeBombWaitingStartedEvent e:
                            State = new TimeBombWaitingSnapshot { StopTime = e.StopTime };
                            OnWaitingStarted?.Invoke(this);
                            break;
                        case TimeBombCountdownStartedEvent e:
                            // State is assigned before GetValue, so the cached lookup resolves
                            // against the new snapshot's transporter id.
                            State = new TimeBombCountingDownSnapshot { StopTime = e.StopTime, TransporterEntityId = e.TransporterEntityId };
                            OnCountDownStarted?.Invoke(this, m_transporter.GetValue());
                            break;
                        case TimeBombImmunedEvent e:
                            OnImmuned?.Invoke(this, Scene.FindEntity<Character, TimeBombTransporter>((InstanceId)e.TransporterEntityId));
                            break;
                        default:
                            throw new System.NotSupportedException(args.ToString());
                    }
                    break;
                case TimeBombWaitingSnapshot _:
                    switch (args)
                    {
                        case TimeBombCountdownStartedEvent e:
                            State = new TimeBombCountingDownSnapshot { StopTime = e.StopTime, TransporterEntityId = e.TransporterEntityId };
                            OnCountDownStarted?.Invoke(this, m_transporter.GetValue());
                            break;
                        case TimeBombExplodedEvent e:
                            // In the waiting state the cached lookup yields null, so exploded
                            // handlers receive no carrier.
                            OnExploded?.Invoke(this, Transporter);
                            break;
                        default:
                            throw new System.NotSupportedException(args.ToString());
                    }
                    break;
                case TimeBombCountingDownSnapshot _:
                    switch(args)
                    {
                        case TimeBombTransportAbortedEvent e:
                            OnAborted?.Invoke(this, Transporter);
                            break;
                        case TimeBombExplodedEvent e:
                            OnExploded?.Invoke(this, Transporter);
                            break;
                        default:
                            throw new System.NotSupportedException(args.ToString());
                    }
                    break;
                default:
                    base.OnEventApplied(args);
                    break;
            }
        }

        private void ApplyTimeBombWaitingStartedEvent()
        {
            ApplyEvent(new TimeBombWaitingStartedEvent
            {
                StopTime = Simulator.Time + m_template.ExistenceDuration,
            });
        }

        /// <summary>
        /// Order matters: the carrier's transport is aborted and a carrying Mouse is damaged, then
        /// grounded characters in the radius get their effects, then the exploded event is applied,
        /// and the entity is removed last. transporterId is null when a resting bomb explodes.
        /// </summary>
        internal void ApplyTimeBombExplodedEvents(uint? transporterId = null)
        {
            // Read before any event is applied, while the cached lookup still reflects the
            // counting-down snapshot.
            var transporter = Transporter;
            if (transporter != null)
            {
                transporter.ApplyEvent(new TimeBombTransportAbortedEvent
                {
                    TransporterEntityId = (uint)transporter.Entity.Id
                });

                // 如果是老鼠被炸弹炸死，也算是老鼠附带的道具释放技能的技能效果
                if (transporter.Mouse != null) transporter.Life.ApplyHPDamagedEvent(OwnerCharacter.Id.Value, DiedEvent.DeathReason.TimeBomb, m_template.Damage);
            }

            // Collects characters within ExplosionRadius of the bomb that match the explosion team
            // and role filters, limited to ground status.
            var targets = Scene.QueryCharactersInCircle(OwnerCharacter, Transform.Position, m_template.ExplosionRadius, m_template.ExplosionTargetTeam, m_template.ExplosionTargetRole, TargetStatusFilter.Ground);
            foreach (var target in targets)
            {
                if (target.Life.IsGround == false)
                {
                    // do nothing...
                }
                else if (target.Mimic != null)
                {
                    // State is no longer flying here, so HitMimic only applies the max-HP damage.
                    HitMimic(target);
                }
                else
                {
                    // 道具可免疫
                    if (target.Role.TryImmuneItem(m_template.CanImmuneItems)) continue;

                    // Interrupts a wider set than a carry does: item use and cheese eating are
                    // also cancelled.
                    target.Role.ApplyInterruptEvents(OwnerCharacter, InterruptionFilter.Skill | InterruptionFilter.Item | InterruptionFilter.DriveVehicle | InterruptionFilter.EatCheese, m_template.CanInterruptSkillsOnGround, m_template.CanInterruptItems);
                    // The buff is skipped when the target cannot take buffs or a listed skill
                    // immunes it; the interrupt above still applies.
                    if (target.BuffManager.CanAddBuff() && !target.SkillManager.CanImmuneBuff(m_template.CanImmuneBuffSkills))
                    {
                        uint duration;

                        // 被顶起来时使用这个持续时间
                        if (target.TimeBombTransporter == transporter) duration = m_template.TransporterExplosionBuffDuration;
                        // 落到地面使用这个持续时间
                        else duration = m_template.ExplosionBuffDuration;

                        // The buff expires at the current time plus the chosen duration, and the
                        // bomb's owner is recorded as its source.
                        target.BuffManager.ApplyBuffAddedEvent(m_template.ExplosionBuffTemplateId, OwnerCharacter.Id.Value, Simulator.Time + duration, 1);
                    }
                }
            }

            ApplyEvent(new TimeBombExplodedEvent
            {
                TransporterEntityId = transporterId,
            });

            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        /// <returns>如果可以被敌方角色顶起来则为 <c>true</c></returns>
        public bool CanBeTransported(TimeBombTransporter transporter)
        {
            // True only while flying, for an enemy of the owner's team whose component currently
            // allows carrying.
            return State is TimeBombFlyingSnapshot && OwnerCharacter.Team.IsEnemy(transporter.Team) && transporter.CanTransportTimeBomb();
        }

        public uint? RemainingDuration
        {
            get
            {
                switch (State)
                {
                    case TimeBombWaitingSnapshot snapshot:
                        // Only the resting and counting-down states report a countdown; flying
                        // returns null. Example: StopTime 4000 at time 2500 gives 1500.
                        return MathUtils.SafeSub(snapshot.StopTime, Simulator.Time);
                    case TimeBombCountingDownSnapshot snapshot:
                        return MathUtils.SafeSub(snapshot.StopTime, Simulator.Time);
                    default:
                        return null;
                }
            }
        }

        public uint? TotalDuration
        {
            get
            {
                switch (State)
                {
                    case TimeBombWaitingSnapshot snapshot:
                        // Pairs with RemainingDuration: the full span of whichever timer is
                        // running.
                        return m_template.ExistenceDuration;
                    case TimeBombCountingDownSnapshot snapshot:
                        return m_template.CountdownDuration;
                    default:
                        return null;
                }
            }
        }

        public bool IsCountDownStarted => State is TimeBombCountingDownSnapshot;

        public TimeBombTransporter Transporter => m_transporter.GetValue();

        public TimeBombTemplate TheTemplate => m_template;

        /// <summary>
        /// The transporter argument can be null, for example when a resting bomb explodes.
        /// </summary>
        public delegate void TimeBombEventHandler(TimeBomb sender, TimeBombTransporter transporter);
        public delegate void WaitingEventHandler(TimeBomb sender);
    }
}
