/*
 * Tracks a character's action points as a piecewise-linear value: each snapshot stores a starting
 * amount, a start time and a rate, and Value extrapolates from Simulator.Time instead of ticking a
 * counter. On the server, movement, respawn and buff callbacks and the update loop choose the next
 * phase and call the Apply helpers. Each helper reads the current Value, packs it into an event
 * and passes it to ApplyEvent. OnEventApplied then installs a fresh snapshot and raises the public
 * events. BananaPeelSkater also lives here: a two-state component that switches between not
 * skating and skating on a peel entity, together with its snapshot and event messages.
 */
using FastBuff;
using ProtoSharp;
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Four phases are handled: consuming at a fixed speed, recovering while moving, recovering
    /// while standing, and a no-consume phase held at MaxAP while the energy cookie buff is
    /// present.
    /// </summary>
    public sealed class AP : CharacterComponent
    {
        public delegate void APConsumingEventHandler(AP sender);
        public delegate void APNoConsumeEventHandler(AP sender);
        public delegate void FullRecoveredEventHandler(AP sender);

        public event APConsumingEventHandler OnAPConsumingStarted;
        public event FullRecoveredEventHandler OnFullRecovered;
        public event APNoConsumeEventHandler OnAPNoConsumeStarted;
        public event APNoConsumeEventHandler OnAPNoConsumeStopped;

        #region Initialize
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Starts full: because StartAP equals MaxAP, Value returns MaxAP through its early
            // cap, so StartTime can keep its default.
            State = new APStandRecoveringSnapshot
            {
                MaxAP = RuneManager.MaxAP,
                StartAP = RuneManager.MaxAP,
                RecoverySpeed = RuneManager.StandAPRecoverySpeed,
            };

            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Handlers are attached only on the server, so only the server originates AP events
            // from movement, respawn and buffs. OnEventApplied has no such check and applies
            // events on either side.
            if (IsServer)
            {
                Motion.OnMoveStarted += Motion_OnMoveStarted;
                Motion.OnMoveStopped += Motion_OnMoveStopped;
                Motion.OnCanMoveChanged += Motion_OnCanMoveChanged;
                Life.OnRespawned += Life_OnRespawned;
                BuffManager.OnBuffAdded += BuffManager_OnBuffAdded;
                BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Motion.OnMoveStarted -= Motion_OnMoveStarted;
                Motion.OnMoveStopped -= Motion_OnMoveStopped;
                Motion.OnCanMoveChanged -= Motion_OnCanMoveChanged;
                Life.OnRespawned -= Life_OnRespawned;
                BuffManager.OnBuffAdded -= BuffManager_OnBuffAdded;
                BuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;
            }

            base.OnDestroy();
        }
        #endregion

        #region Event Handle
        /// <summary>
        /// Movement start, movement stop and can-move changes all lead to the same check, which
        /// decides from the current snapshot whether a new recovery phase is needed.
        /// </summary>
        private void Motion_OnCanMoveChanged(CharacterMotionController sender)
        {
            CheckRecoverySpeedChanged();
        }

        private void Motion_OnMoveStopped(CharacterMotionController sender, bool isPredictive)
        {
            CheckRecoverySpeedChanged();
        }

        private void Motion_OnMoveStarted(CharacterMotionController sender, bool isPredictive)
        {
            CheckRecoverySpeedChanged();
        }

        private void Life_OnRespawned(LifeManager sender)
        {
            // Respawn restarts standing recovery from MaxValue rather than from the current Value.
            // During no-consume, the helper's guard drops the request.
            ApplyStandRecoveringStartedEvent(true);
        }

        private void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // Starts no-consume only for the first cookie buff; another stack arriving while State
            // is already APNoConsumeSnapshot does not re-apply the event.
            if (buffSlot.BuffTemplateId == DataConfig.Battle.EnergyCookieBuffTemplateId && !(State is APNoConsumeSnapshot))
            {
                ApplyAPNoConsumeStartedEvent();
            }
        }

        private void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // Leaves no-consume only when the last cookie buff is gone, not on each stack removal.
            if (buffSlot.BuffTemplateId == DataConfig.Battle.EnergyCookieBuffTemplateId && buffSlot.Buffs.Count == 0)
            {
                // The stopped event leaves State as APNoConsumeSnapshot, so each follow-up call
                // below passes isNoConsumeStop true to get past the IsNoConsuming guard. StartAP
                // then comes from the no-consume Value, which is MaxAP.
                ApplyAPNoConsumeStoppedEvent();

                // Picks the next phase from what the runner is doing now: running first, then
                // rolling, otherwise move recovery, whose stand timer is set from IsMoving.
                if (Runner.IsRunning)
                {
                    ApplyConsumingStartedEvent(CharacterTemplate.RunningAPConsumptionSpeed, true);
                }
                else if (Runner.IsRolling)
                {
                    ApplyConsumingStartedEvent(CharacterTemplate.RollingAPConsumptionSpeed, true);
                }
                else
                {
                    ApplyMoveRecoveringStartedEvent(true);
                }
            }
        }
        #endregion

        #region Update
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Promotes move recovery to stand recovery once the character has stood still longer
            // than APStandRecoveryDelayDuration. While moving, StandStartTime is null, the lifted
            // addition yields null and the comparison is false. Example: standing since 1000 with
            // a delay of 500, the switch happens on the first update after 1500.
            if (IsServer
                && State is APMoveRecoveringSnapshot ms
                && Simulator.Time > ms.StandStartTime + DataConfig.Battle.APStandRecoveryDelayDuration)
            {
                ApplyStandRecoveringStartedEvent();
            }
        }
        #endregion

        #region Event Hanlde
        /// <summary>
        /// Only the six AP event types change state here; any other args pass through after the
        /// base handler.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case APConsumingStartedEvent e:
                    OnAPConsumingStartedEvent(e);
                    break;

                case APMoveRecoveringStartedEvent e:
                    OnAPMoveRecoveringStartedEvent(e);
                    break;

                case APStandRecoveringStartedEvent e:
                    OnAPStandRecoveringStartedEvent(e);
                    break;

                case APFullRecoveredEvent e:
                    OnAPFullRecoveredEvent(e);
                    break;

                case APNoConsumeStartedEvent e:
                    OnAPNoConsumeStartedEvent(e);
                    break;

                case APNoConsumeStoppedEvent e:
                    OnAPNoConsumeStoppedEvent(e);
                    break;
            }
        }

        /// <summary>
        /// Each phase event builds a new snapshot, taking MaxAP from the old one and the anchor
        /// values and speed from the event.
        /// </summary>
        private void OnAPConsumingStartedEvent(APConsumingStartedEvent e)
        {
            var state = TheState;
            State = new APConsumingSnapshot
            {
                MaxAP = state.MaxAP,
                StartAP = e.StartAP,
                StartTime = e.StartTime,
                ConsumptionSpeed = e.ConsumptionSpeed,
            };
            OnAPConsumingStarted?.Invoke(this);
        }

        private void OnAPMoveRecoveringStartedEvent(APMoveRecoveringStartedEvent e)
        {
            var state = TheState;
            State = new APMoveRecoveringSnapshot
            {
                MaxAP = state.MaxAP,
                StartAP = e.StartAP,
                StartTime = e.StartTime,
                RecoverySpeed = e.RecoverySpeed,
                StandStartTime = e.StandStartTime,
            };
        }

        private void OnAPStandRecoveringStartedEvent(APStandRecoveringStartedEvent e)
        {
            var state = TheState;
            State = new APStandRecoveringSnapshot
            {
                MaxAP = state.MaxAP,
                StartAP = e.StartAP,
                StartTime = e.StartTime,
                RecoverySpeed = e.RecoverySpeed,
            };
        }

        /// <summary>
        /// Consuming and standing snapshots are edited in place, re-anchored at MaxAP from
        /// e.StartTime. A move-recovering snapshot is replaced by a full standing one at the stand
        /// speed. Any other state, such as no-consume, is left unchanged, yet OnFullRecovered still
        /// fires.
        /// </summary>
        private void OnAPFullRecoveredEvent(APFullRecoveredEvent e)
        {
            switch (State)
            {
                case APConsumingSnapshot cs:
                    cs.StartAP = cs.MaxAP;
                    cs.StartTime = e.StartTime;
                    break;

                case APStandRecoveringSnapshot ss:
                    ss.StartAP = ss.MaxAP;
                    ss.StartTime = e.StartTime;
                    break;

                case APMoveRecoveringSnapshot ms:
                    State = new APStandRecoveringSnapshot
                    {
                        MaxAP = ms.MaxAP,
                        StartAP = ms.MaxAP,
                        StartTime = e.StartTime,
                        RecoverySpeed = RuneManager.StandAPRecoverySpeed,
                    };
                    break;
            }

            OnFullRecovered?.Invoke(this);
        }

        private void OnAPNoConsumeStartedEvent(APNoConsumeStartedEvent e)
        {
            var state = TheState;
            // The no-consume snapshot keeps only MaxAP, and Value returns it directly, so AP reads
            // as full for the whole phase.
            State = new APNoConsumeSnapshot
            {
                MaxAP = state.MaxAP,
            };
            OnAPNoConsumeStarted?.Invoke(this);
        }

        private void OnAPNoConsumeStoppedEvent(APNoConsumeStoppedEvent e)
        {
            // Only notifies; State stays no-consume until the caller applies the next phase event.
            OnAPNoConsumeStopped?.Invoke(this);
        }
        #endregion

        #region Internal Function
        /// <summary>
        /// While no-consume is active, requests are dropped unless the buff-removal path sets
        /// isNoConsumeStop. StartAP is read from Value before ApplyEvent replaces the snapshot, so
        /// the new phase continues from the current amount without a jump.
        /// </summary>
        internal void ApplyConsumingStartedEvent(uint speed, bool isNoConsumeStop = false)
        {
            if (IsNoConsuming && !isNoConsumeStop)
            {
                return;
            }

            ApplyEvent(new APConsumingStartedEvent
            {
                StartAP = Value,
                StartTime = Simulator.Time,
                ConsumptionSpeed = speed,
            });
        }

        /// <summary>
        /// This overload samples IsMoving itself; the private overload lets
        /// CheckRecoverySpeedChanged pass the value it has already read.
        /// </summary>
        internal void ApplyMoveRecoveringStartedEvent(bool isNoConsumeStop = false)
        {
            ApplyMoveRecoveringStartedEvent(IsMoving, isNoConsumeStop);
        }

        private void ApplyMoveRecoveringStartedEvent(bool isMoving, bool isNoConsumeStop = false)
        {
            if (IsNoConsuming && !isNoConsumeStop)
            {
                return;
            }

            // StandStartTime is null while moving and the current time while standing, which
            // starts the delay that OnUpdate measures against.
            ApplyEvent(new APMoveRecoveringStartedEvent
            {
                StartAP = Value,
                StartTime = Simulator.Time,
                RecoverySpeed = RuneManager.MoveAPRecoverySpeed,
                StandStartTime = isMoving ? (uint?)null : Simulator.Time,
            });
        }

        /// <summary>
        /// With full set, StartAP is MaxValue, which refills AP instead of continuing from Value.
        /// </summary>
        private void ApplyStandRecoveringStartedEvent(bool full = false, bool isNoConsumeStop = false)
        {
            if (IsNoConsuming && !isNoConsumeStop)
            {
                return;
            }

            ApplyEvent(new APStandRecoveringStartedEvent
            {
                StartAP = full ? MaxValue : Value,
                StartTime = Simulator.Time,
                RecoverySpeed = RuneManager.StandAPRecoverySpeed,
            });
        }

        /// <summary>
        /// Applies its event without checking IsNoConsuming, unlike the phase helpers.
        /// </summary>
        internal void ApplyFullRecoveredEvent()
        {
            ApplyEvent(new APFullRecoveredEvent { StartTime = Simulator.Time });
        }

        private void ApplyAPNoConsumeStartedEvent()
        {
            ApplyEvent(new APNoConsumeStartedEvent());
        }

        private void ApplyAPNoConsumeStoppedEvent()
        {
            ApplyEvent(new APNoConsumeStoppedEvent());
        }

        /// <summary>
        /// Acts only in recovery phases, so consuming and no-consume are unaffected. It re-applies
        /// move recovery only on a real transition: standing snapshot to moving, moving snapshot
        /// with no stand time to standing (which starts the timer), or moving snapshot with a stand
        /// time to moving again (which clears it). Otherwise nothing is applied, so repeated motion
        /// callbacks do not restart the stand delay.
        /// </summary>
        private void CheckRecoverySpeedChanged()
        {
            if (!IsRecovering)
            {
                return;
            }

            var isMoving = IsMoving;

            switch (State)
            {
                case APStandRecoveringSnapshot ss:
                    if (isMoving)
                    {
                        ApplyMoveRecoveringStartedEvent(isMoving);
                    }
                    break;

                case APMoveRecoveringSnapshot ms:
                    if (!isMoving && !ms.StandStartTime.HasValue)
                    {
                        ApplyMoveRecoveringStartedEvent(isMoving);
                    }
                    else if (isMoving && ms.StandStartTime.HasValue)
                    {
                        ApplyMoveRecoveringStartedEvent(isMoving);
                    }
                    break;
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Counts as moving only if motion is allowed and the input magnitude exceeds 0.001, so
        /// tiny input reads as standing.
        /// </summary>
        private bool IsMoving => Motion.CanMove(null, true) && Motion.InputMagnitude > 0.001f;

        private APSnapshot TheState => (APSnapshot)State;

        public uint MaxValue => TheState.MaxAP;

        /// <summary>
        /// Computed on every read from the current snapshot, with speeds per 1000 time units in
        /// integer math. Recovering example: StartAP 20, elapsed 500, RecoverySpeed 10 gives 20 +
        /// 5000/1000 = 25, capped at MaxValue. Consuming example: StartAP 100, elapsed 2000,
        /// ConsumptionSpeed 30 gives 100 - 60 = 40. The product is formed before dividing, so
        /// elapsed 150 at speed 5 yields 750/1000 = 0.
        /// </summary>
        public uint Value
        {
            get
            {
                switch (State)
                {
                    case APRecoveringSnapshot rs:
                        {
                            // A snapshot already at or above MaxAP returns MaxAP without using the
                            // elapsed time.
                            if (rs.StartAP >= TheState.MaxAP)
                            {
                                return TheState.MaxAP;
                            }

                            var elapsed = MathUtils.SafeSub(Simulator.Time, rs.StartTime);
                            var value = rs.StartAP + elapsed * rs.RecoverySpeed / 1000u;
                            return Math.Min(value, MaxValue);
                        }

                    case APConsumingSnapshot cs:
                        {
                            var elapsed = MathUtils.SafeSub(Simulator.Time, cs.StartTime);
                            return MathUtils.SafeSub(cs.StartAP, elapsed * cs.ConsumptionSpeed / 1000u);
                        }

                    case APNoConsumeSnapshot ns:
                        return ns.MaxAP;

                    default:
                        throw new NotSupportedException(State.ToString());
                }
            }
        }

        public bool IsRecovering => State is APRecoveringSnapshot;

        public bool IsConsuming => State is APConsumingSnapshot;

        public bool IsNoConsuming => State is APNoConsumeSnapshot;
        #endregion
    }

    [ProtoMessage]
    [FbMessage]
    public class NotSkatingBananaPeelSnapshot : ComponentSnapshot.IArgs
    {
    }

    /// <summary>
    /// Holds the entity id of the peel being skated. The matching ProtoField and FbField numbers
    /// identify the field in both encodings.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class SkatingBananaPeelSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint BananaPeelEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class BananaPeelSkatingStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint SkaterEntityId;

        [ProtoField(2)]
        [FbField(2)]
        public uint BananaPeelEntityId;

        [ProtoField(3)]
        [FbField(3)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class BananaPeelSkatingCompletedEvent : Event.IArgs
    {

    }

    /// <summary>
    /// Two-state machine: moves from NotSkatingBananaPeelSnapshot to SkatingBananaPeelSnapshot on a
    /// started event, and back on a completed event.
    /// </summary>
    public class BananaPeelSkater : CharacterComponent
    {
        public delegate void SkatingEventHandler(BananaPeelSkater sender, BananaPeel bananaPeel);
        public event SkatingEventHandler OnSkatingStarted;
        public event SkatingEventHandler OnSkatingCompleted;

        private CachedProperty<BananaPeel> m_bananaPeel;

        #region Initialize
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate tests whether a held peel still agrees with State: non-null with
            // a matching id while skating, null otherwise. The second delegate resolves the peel
            // from Scene by BananaPeelEntityId.
            m_bananaPeel = new CachedProperty<BananaPeel>(v =>
            {
                if(State is SkatingBananaPeelSnapshot ss)
                {
                    return v != null && v.Id.Value == ss.BananaPeelEntityId;
                }

                return v == null;
            }, ()=>
            {
                if (State is SkatingBananaPeelSnapshot ss)
                {
                    return Scene.FindEntity<Item, BananaPeel>(ss.BananaPeelEntityId);
                }

                return null;
            });

            State = new NotSkatingBananaPeelSnapshot();
        }
        #endregion

        #region Event Hanlde
        /// <summary>
        /// Strict about order: each state accepts one event type, and anything else throws
        /// NotSupportedException, as does an unknown state.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            if(State is NotSkatingBananaPeelSnapshot)
            {
                switch (args)
                {
                    case BananaPeelSkatingStartedEvent e:
                        State = new SkatingBananaPeelSnapshot
                        {
                            BananaPeelEntityId = e.BananaPeelEntityId,
                        };
                        // BananaPeel is read after State is set, so the lookup resolves the new
                        // peel id.
                        OnSkatingStarted?.Invoke(this, BananaPeel);
                        break;

                    default:
                        throw new NotSupportedException(args.ToString());
                }
            }
            else if(State is SkatingBananaPeelSnapshot)
            {
                switch (args)
                {
                    case BananaPeelSkatingCompletedEvent e:
                        // Captured before State is reset, because afterwards the lookup yields
                        // null and handlers would not receive the peel.
                        var bananaPeel = BananaPeel;
                        State = new NotSkatingBananaPeelSnapshot();
                        OnSkatingCompleted?.Invoke(this, bananaPeel);
                        break;

                    default:
                        throw new NotSupportedException(args.ToString());
                }
            }
            else
            {
                throw new NotSupportedException(State.ToString());
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// A skater already on a peel cannot start again; a started event in that state would throw
        /// in OnEventApplied.
        /// </summary>
        public bool CanSkate()
        {
            return Life.IsAlive && IsGround && State is NotSkatingBananaPeelSnapshot;
        }
        #endregion

        #region Property
        public bool IsSkating => State is SkatingBananaPeelSnapshot;

        public BananaPeel BananaPeel => m_bananaPeel.GetValue();
        #endregion
    }
}
