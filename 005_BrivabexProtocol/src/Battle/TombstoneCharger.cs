/*
 * Runs a per-character state machine that moves a character between idle, preparing and charging a
 * tombstone item, with timed QTE rounds during charging. On the server, touching a tombstone
 * starts preparing and leaving it stops charging, while OnUpdate checks CanCharge and advances the
 * timers each frame. The Apply methods only build and emit events. State itself changes only in
 * the OnEventApplied handlers, which are chosen by the current snapshot type, so server and
 * clients follow the same event stream. The tombstone in use is cached in m_tombstone and follows
 * the entity id held in State.
 */
using System;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class TombstoneCharger : CharacterComponent, IQteOperator
    {
        /// <summary>
        /// Holds the tombstone entity that the current State points at, and holds null whenever
        /// State is idle.
        /// </summary>
        private CachedProperty<Tombstone> m_tombstone;

        public event QteStartedEventHandler OnQteStarted;
        public event QteStopppedEventHandler OnQteStopped;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new TombstoneChargerIdleSnapshot();
            // The first delegate accepts the cached value only if it still matches State: the same
            // entity id while preparing or charging, and null otherwise. The second delegate looks
            // the entity up again from that id. Once State turns idle, a non-null cached tombstone
            // is rejected and the lookup yields null.
            m_tombstone = new CachedProperty<Tombstone>(v =>
            {
                switch (State)
                {
                    case TombstoneChargerPreparingSnapshot s:
                        return v != null && v.Id.Value == s.TombstoneEntityId;
                    
                    case TombstoneChargerChargingSnapshot s:
                        return v != null && v.Id.Value == s.TombstoneEntityId;
                    
                    default:
                        return v == null;
                }
            }, () =>
            {
                switch (State)
                {
                    case TombstoneChargerPreparingSnapshot s:
                        return Scene.FindEntity<Item, Tombstone>(s.TombstoneEntityId);
                    
                    case TombstoneChargerChargingSnapshot s:
                        return Scene.FindEntity<Item, Tombstone>(s.TombstoneEntityId);
                    
                    default:
                        return null;
                }
            });

            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Collision handlers are attached only on the server, so only the server emits start
            // and stop events; clients just apply them.
            if (IsServer)
            {
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= OnCollisionExit;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            // Contact starts preparing only while idle. Contact during preparing or charging is
            // ignored here, and repeated stay callbacks do nothing after the first one.
            if (collider.IsItemCollider(out var item) && item.Tombstone != null)
            {
                if (IsIdle && CanCharge(item.Tombstone))
                {
                    ApplyPreparingStartedEvent(item.Tombstone);
                }
            }
        }

        private void OnCollisionExit(Collider collider)
        {
            if (collider.IsItemCollider(out var item) && item.Tombstone != null)
            {
                // Passing the exited tombstone means that leaving a tombstone other than the one
                // in State stops nothing.
                ApplyChargeStoppedEvent(item.Tombstone);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case TombstoneChargerPreparingSnapshot s:
                        OnUpdate_Preparing(s);
                        break;
                    
                    case TombstoneChargerChargingSnapshot s:
                        OnUpdate_Charging(s);
                        break;
                }
            }
        }

        /// <summary>
        /// Preparing ends early if CanCharge fails. Otherwise it turns into charging on the first
        /// update strictly after StopTime. For example, contact at 1000 with ChargePrepareDuration
        /// 500 gives StopTime 1500, and charging starts once Time exceeds 1500.
        /// </summary>
        private void OnUpdate_Preparing(TombstoneChargerPreparingSnapshot state)
        {
            if (!CanCharge(Tombstone))
            {
                ApplyChargeStoppedEvent(null);
            }
            else if (Simulator.Time > state.StopTime)
            {
                ApplyChargingStartedEvents(state);
            }
        }

        private void OnUpdate_Charging(TombstoneChargerChargingSnapshot state)
        {
            // The two timed branches alternate. With no QTE running (QteStopTime is null), a QTE
            // starts once QteStartTime has passed. While one is running, it times out after
            // QteStopTime. Comparing with a null QteStopTime gives false, so the last branch never
            // fires between rounds.
            if (!CanCharge(Tombstone))
            {
                ApplyChargeStoppedEvent(null);
            }
            else if (!state.QteStopTime.HasValue && Simulator.Time > state.QteStartTime)
            {
                ApplyQteStartedEvent();
            }
            else if (Simulator.Time > state.QteStopTime)
            {
                ApplyQteStoppedEvent(false);
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Events that don't fit the current state, such as a preparing start while charging,
            // match no case and are ignored.
            switch (State)
            {
                case TombstoneChargerIdleSnapshot s:
                    OnEventApplied_Idle(args);
                    break;
                
                case TombstoneChargerPreparingSnapshot s:
                    OnEventApplied_Preparing(args);
                    break;
                
                case TombstoneChargerChargingSnapshot s:
                    OnEventApplied_Charging(s, args);
                    break;
            }
        }

        private void OnEventApplied_Idle(Event.IArgs args)
        {
            switch (args)
            {
                case TombstoneChargerPreparingStartedEvent e:
                    OnPreparingStartedEvent(e);
                    break;
            }
        }

        private void OnEventApplied_Preparing(Event.IArgs args)
        {
            switch (args)
            {
                case TombstoneChargerPreparingStoppedEvent e:
                    OnPreparingStoppedEvent(e);
                    break;
                
                case TombstoneChargerChargingStartedEvent e:
                    OnChargingStartedEvent(e);
                    break;
            }
        }

        private void OnEventApplied_Charging(TombstoneChargerChargingSnapshot state, Event.IArgs args)
        {
            switch (args)
            {
                case TombstoneChargerChargingStoppedEvent e:
                    OnChargingStoppedEvent(e);
                    break;

                case QteStartedEvent e:
                    OnQteStartedEvent(state, e);
                    break;
                
                case QteStoppedEvent e:
                    OnQteStoppedEvent(state, e);
                    break;
            }
        }

        private void OnPreparingStartedEvent(TombstoneChargerPreparingStartedEvent e)
        {
            State = new TombstoneChargerPreparingSnapshot
            {
                TombstoneEntityId = e.TombstoneEntityId,
                StopTime = e.StopTime
            };
        }

        private void OnPreparingStoppedEvent(TombstoneChargerPreparingStoppedEvent e)
        {
            State = new TombstoneChargerIdleSnapshot();
        }

        private void OnChargingStartedEvent(TombstoneChargerChargingStartedEvent e)
        {
            State = new TombstoneChargerChargingSnapshot
            {
                TombstoneEntityId = e.TombstoneEntityId,
                StartTime = e.StartTime,
                QteStartTime = e.QteStartTime
            };
        }

        private void OnChargingStoppedEvent(TombstoneChargerChargingStoppedEvent e)
        {
            State = new TombstoneChargerIdleSnapshot();
        }

        private void OnQteStartedEvent(TombstoneChargerChargingSnapshot state, QteStartedEvent e)
        {
            // The existing snapshot is changed in place rather than replaced, so
            // TombstoneEntityId, StartTime and QteStartTime are kept.
            state.QteStopTime = e.QteStopTime;
            state.QteCursorSpeedCoefficient = e.QteCursorSpeedCoefficient;

            OnQteStarted?.Invoke(this, e.QteCursorSpeedCoefficient);
        }

        private void OnQteStoppedEvent(TombstoneChargerChargingSnapshot state, QteStoppedEvent e)
        {
            // QteStartTime becomes the start of the next round, or null when the QTE was closed
            // because charging ended.
            state.QteStartTime = e.QteStartTime;
            state.QteStopTime = null;
            state.QteCursorSpeedCoefficient = null;

            OnQteStopped?.Invoke(this, e.QteProgress);
        }

        private void ApplyPreparingStartedEvent(Tombstone tombstone)
        {
            ApplyEvent(new TombstoneChargerPreparingStartedEvent
            {
                TombstoneEntityId = tombstone.Entity.Id,
                StopTime = Simulator.Time + tombstone.Template.ChargePrepareDuration
            });
        }

        private void ApplyChargingStartedEvents(TombstoneChargerPreparingSnapshot state)
        {
            // The first QTE round is scheduled one TriggerInterval after charging begins. For
            // example, charging at 1500 with an interval of 300 gives a QteStartTime of 1800.
            ApplyEvent(new TombstoneChargerChargingStartedEvent
            {
                TombstoneEntityId = state.TombstoneEntityId,
                StartTime = Simulator.Time,
                QteStartTime = Simulator.Time + Tombstone.Template.Qte.TriggerInterval
            });
            // Tombstone resolves here from the TombstoneEntityId in the snapshot, which is carried
            // unchanged from preparing into charging. Its charge is set through the event with 0.
            Tombstone.TryApplyChargeChangedEvent(0);
        }

        private void ApplyChargeStoppedEvent(Tombstone tombstone)
        {
            // A null tombstone stops whatever is in progress. A given tombstone stops it only if
            // its id matches State. When idle, nothing happens.
            switch (State)
            {
                case TombstoneChargerPreparingSnapshot s:
                    if (tombstone == null || s.TombstoneEntityId == tombstone.Entity.Id)
                    {
                        ApplyEvent(new TombstoneChargerPreparingStoppedEvent());
                    }
                    break;
                
                case TombstoneChargerChargingSnapshot s:
                    if (tombstone == null || s.TombstoneEntityId == tombstone.Entity.Id)
                    {
                        // A running QTE is closed first with end set to true, so no next round
                        // gets scheduled before the stop event.
                        if (s.QteStopTime.HasValue)
                        {
                            ApplyQteStoppedEvent(true);
                        }
                        tombstone = Tombstone;   // store it, because 'Tombstone' property will be wrong later.

                        ApplyEvent(new TombstoneChargerChargingStoppedEvent());
                        tombstone?.TryApplyChargeChangedEvent(0);
                    }
                    break;
            }
        }

        private void ApplyQteStartedEvent()
        {
            // The cursor speed is drawn between 0 and the template coefficient. The QTE length is
            // then derived from that speed and added to the current time to give the stop time.
            var cursorSpeed = Random.Range(0.0f, Tombstone.Template.Qte.CursorSpeedCoefficient);
            var stopTime = Tombstone.Template.Qte.CalculateTotalDuration(cursorSpeed);
            ApplyEvent(new QteStartedEvent
            {
                QteStopTime = Simulator.Time + stopTime,
                QteCursorSpeedCoefficient = cursorSpeed
            });
        }

        private void ApplyQteStoppedEvent(bool end, float? progress = null)
        {
            ApplyEvent(new QteStoppedEvent
            {
                QteStartTime = end ? default(uint?) : Simulator.Time + Tombstone.Template.Qte.TriggerInterval,
                QteProgress = progress
            });
        }

        private bool CanCharge(Tombstone tombstone)
        {
            // Every condition must hold. This check runs on contact and on each server update
            // while preparing or charging, so any failing condition stops the charge on the next
            // update.
            return GameManager.ProcessController.IsGameStarted &&
                   !GameManager.ProcessController.IsGameOver &&
                   Life.IsAlive &&
                   IsGround &&
                   Motion.CanMove() &&
                   tombstone != null && !tombstone.IsDestroyed;
        }

        IQteProvider IQteOperator.Provider => Tombstone;
        float? IQteOperator.Progress => QteProgress;

        public bool IsIdle => State is TombstoneChargerIdleSnapshot;
        public bool IsPreparing => State is TombstoneChargerPreparingSnapshot;
        public bool IsCharging => State is TombstoneChargerChargingSnapshot;
        /// <summary>
        /// IsQte is true only between a QTE start and its stop, and only while charging.
        /// </summary>
        public bool IsQte => State is TombstoneChargerChargingSnapshot s && s.QteStopTime.HasValue;

        public Tombstone Tombstone => m_tombstone.GetValue();
        
        public float? QteProgress
        {
            get
            {
                // Returns null unless a QTE is running and the tombstone resolves. Elapsed time is
                // measured from QteStartTime, which the QTE start event leaves unchanged.
                if (State is TombstoneChargerChargingSnapshot s && s.QteStopTime.HasValue)
                {
                    if (Tombstone != null)
                    {
                        var elapsed = MathUtils.SafeSub(Simulator.Time, s.QteStartTime.Value);
                        return Tombstone.Template.Qte.CalculateProgress(s.QteCursorSpeedCoefficient.Value, elapsed);
                    }
                }
                
                return null;
            }
        }

        public delegate void QteStartedEventHandler(TombstoneCharger sender, float cursorSpeed);
        public delegate void QteStopppedEventHandler(TombstoneCharger sender, float? progress);
    }
}
