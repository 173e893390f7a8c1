/*
 * Runs a cheese item as a server-driven state machine: it starts Idle with an end time and eat
 * points, moves to being eaten or being transported, and ends as eaten or transported. Every
 * change goes through ApplyEvent into OnEventApplied, which swaps the State snapshot and then
 * raises this component's events. The Eater and Transporter properties resolve characters from ids
 * kept in the current snapshot. On the server, collision callbacks finish pushed transports and
 * clear the last transporter, and OnUpdate removes an idle, motionless cheese once its end time
 * passes.
 */
using System;
using System.Linq;
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 奶酪
    /// </summary>
    public sealed class Cheese : ItemComponent 
    {
        // 事件
        public delegate void EatingEventHandler(Cheese sender, CheeseEater eater);
        public delegate void TransportEventHandler(Cheese sender, CheeseTransporter transporter);
        public delegate void TransportCompletedEventHandler(Cheese sender, CheeseTransporter transporter, CheeseStorageSpot storageSpot);   
        public event EatingEventHandler OnEatingStarted;
        public event EatingEventHandler OnEatingAborted;
        public event EatingEventHandler OnEatingCompleted;
        public event TransportEventHandler OnTransportStarted;
        public event TransportEventHandler OnTransportAborted; 
        public event TransportCompletedEventHandler OnTransportCompleted;
        // 缓存
        private CachedProperty<CheeseEater> m_eater;
        private CachedProperty<CheeseTransporter> m_transporter;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_eater = new CachedProperty<CheeseEater>(
                v => State is CheeseBeingEatenSnapshot s ? v != null && v.Id.Value == s.EaterEntityId : v == null, 
                () => State is CheeseBeingEatenSnapshot s ? Scene.FindEntity<Character, CheeseEater>(new InstanceId(s.EaterEntityId)) : null
            );            
            m_transporter = new CachedProperty<CheeseTransporter>(
                t => State is CheeseBeingTransportedSnapshot s ? t != null && t.Id.Value == s.TransporterEntityId : t == null,
                () => State is CheeseBeingTransportedSnapshot s ? Scene.FindEntity<Character, CheeseTransporter>(new InstanceId(s.TransporterEntityId)) : null
            );
            
            // Every cheese begins Idle: EndTime comes from the item's settings and the eat points
            // from the template, and both states that follow copy RemainingEatPoint on.
            State = new CheeseIdleSnapshot
            {
                EndTime = ((ItemSettings)this.Item.Settings).EndTime,
                RemainingEatPoint = TheTemplate.EatPoint,
            };

            // OnUpdate holds the timed removal below, so updates are switched on here.
            IsUpdateEnabled = true; 
        }
        protected override void OnStart()
        {
            base.OnStart();

            // Collision handlers exist only on the server; OnDestroy detaches them under the same
            // IsServer test, so the pair stays balanced.
            if (IsServer)
            {
                Collider.OnCollisionEnter += OnCollisionEnter;
                Collider.OnCollisionExit += OnCollisionExit; 
            } 
        }         
        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnter;
                Collider.OnCollisionExit -= OnCollisionExit; 
            }
            base.OnDestroy();
        }

        private void OnCollisionEnter(Collider collider)
        {
            // PusherEntityId is set only when a transport is aborted, so an idle cheese that is
            // pushed into a storage spot completes the transport on behalf of that last carrier,
            // with isPush true.
            if (IsServer && State is CheeseIdleSnapshot s && s.PusherEntityId.HasValue && collider.Entity is SceneElement se && se.Role is CheeseStorageSpot cs)
            {
                var entity = Scene.FindEntity<Character, CheeseTransporter>((InstanceId)s.PusherEntityId.Value);
                entity.ApplyCheeseTransportCompletedEvent(Entity.Id.Value, cs, isPush: true);
            }
        }
        private void OnCollisionExit(Collider collider)
        {
            if (IsServer && State is CheeseIdleSnapshot s && s.LastTransporterEntityId.HasValue && collider.IsCharacterCollider(out var entity))
            {
                // Once the last transporter's collider moves away, its id is cleared, and
                // CanBeTransported accepts that character again.
                if (entity.Id == (InstanceId)s.LastTransporterEntityId.Value)
                {
                    ApplyEvent(new LastCheeseTransporterResetEvent());
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // After CheeseAutoEndCancelledEvent, EndTime is null and the lifted >= comparison
                // is false, so the cheese is never removed this way. Example: EndTime 60000
                // removes it at time 60000 or later, but only while Motion is idle.
                if (State is CheeseIdleSnapshot s && Simulator.Time >= s.EndTime && Motion.IsIdle)
                    Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
            }
        } 
        /// <summary>
        /// 状态变更
        /// </summary>
        protected override void OnEventApplied(IArgs args)
        {
            base.OnEventApplied(args);

            // Each state accepts a fixed set of events and throws NotSupportedException for any
            // other. The eaten and transported states have no case, so events arriving after them
            // fall through unhandled.
            switch (State)
            {
                case CheeseIdleSnapshot idleSnapshot:
                    switch (args)
                    {
                        // 开始进食
                        case CheeseEatingStartedEvent e:
                            State = new CheeseBeingEatenSnapshot
                            {
                                EaterEntityId = e.CheeseEaterEntityId,
                                RemainingTime = e.RemainingTime,
                                RemainingEatPoint = idleSnapshot.RemainingEatPoint,
                            };
                            // Eater is read after State changes, so the cache check fails for the
                            // old null value and resolves the new eater from EaterEntityId.
                            OnEatingStarted?.Invoke(this, Eater);
                            break;
                        // 开始运输
                        case CheeseTransportStartedEvent e:
                            State = new CheeseBeingTransportedSnapshot
                            {
                                TransporterEntityId = e.TransporterEntityId,
                                RemainingTime = e.RemainingTime,
                                RemainingEatPoint = idleSnapshot.RemainingEatPoint
                            };
                            OnTransportStarted?.Invoke(this, Transporter);
                            break;
                        // 最后一个运输者NULL
                        case LastCheeseTransporterResetEvent e:
                            // The snapshot object is changed in place, not replaced.
                            idleSnapshot.LastTransporterEntityId = null;
                            break;
                        // 运输完成
                        case CheeseTransportCompletedEvent e:
                            // Idle has no transporter in State, so the carrier comes from the
                            // event's id. This is the path used when a pushed cheese reaches a
                            // spot.
                            var transporter = Scene.FindEntity<Character, CheeseTransporter>((InstanceId)e.TransporterEntityId);
                            // First throws when no storage spot in the Scene has the event's id.
                            var cheeseStorageSpot = Scene.CheeseStorageSpots.First(css => css.Entity.Id == (InstanceId)e.StorageSpotEntityId);
                            State = new CheeseTransportedSnapshot();
                            // Unlike the transported branch, this path also raises the
                            // transporter's own OnTransportCompleted before the cheese and spot
                            // events.
                            transporter.OnTransportCompleted?.Invoke(transporter, this);
                            OnTransportCompleted?.Invoke(this, transporter, cheeseStorageSpot);
                            cheeseStorageSpot.OnCheeseTransported?.Invoke(cheeseStorageSpot, transporter, this);
                            break;
                        case CheeseAutoEndCancelledEvent e:
                            idleSnapshot.EndTime = null;
                            break;
                        default: throw new NotSupportedException(args.ToString());
                    }
                    break;
                case CheeseBeingEatenSnapshot beingEatenState:
                    switch (args)
                    {
                        // 进食被打断
                        case CheeseEatingAbortedEvent e:
                            // The eater is taken before State changes; afterwards the cached
                            // lookup would give null because the state is no longer being-eaten.
                            var eater = Eater;
                            // The abort event supplies the new EndTime and eat points, so partial
                            // eating carries over into the idle state.
                            State = new CheeseIdleSnapshot
                            {
                                EndTime = e.EndTime,
                                RemainingEatPoint = e.RemainingEatPoint
                            };
                            OnEatingAborted?.Invoke(this, eater);
                            break;
                        // 进食完成
                        case CheeseEatingCompletedEvent e:
                            // Captured for the same reason as in the abort case: after
                            // CheeseEatedSnapshot, Eater resolves to null.
                            var cheeseEater = Eater;
                            State = new CheeseEatedSnapshot();
                            OnEatingCompleted?.Invoke(this, cheeseEater);
                            break;
                        case CheeseAutoEndCancelledEvent e:
                            beingEatenState.RemainingTime = null;
                            break;
                        default: throw new NotSupportedException(args.ToString());
                    }
                    break;
                case CheeseBeingTransportedSnapshot beingTransportedState:
                    switch (args)
                    {
                        // 运输失败
                        case CheeseTransportAbortedEvent e:
                            // Read before State changes; in the idle state Transporter would be
                            // null.
                            var eventArgs = Transporter;
                            // Recording the carrier in both ids blocks it from restarting the
                            // transport until it leaves the collider, while still letting a push
                            // into a storage spot complete the transport for it.
                            State = new CheeseIdleSnapshot
                            {
                                LastTransporterEntityId = (uint)eventArgs.Entity.Id,
                                PusherEntityId = (uint)eventArgs.Entity.Id,
                                EndTime = e.EndTime,
                                RemainingEatPoint = beingTransportedState.RemainingEatPoint
                            };
                            OnTransportAborted?.Invoke(this, eventArgs);
                            break;
                        // 运输顺利完成
                        case CheeseTransportCompletedEvent e:
                            var transporter = Transporter;
                            var cheeseStorageSpot = Scene.CheeseStorageSpots.First(css => css.Entity.Id == (InstanceId)e.StorageSpotEntityId);
                            State = new CheeseTransportedSnapshot();
                            OnTransportCompleted?.Invoke(this, transporter, cheeseStorageSpot);
                            cheeseStorageSpot.OnCheeseTransported?.Invoke(cheeseStorageSpot, transporter, this);
                            break;
                        case CheeseAutoEndCancelledEvent e:
                            beingTransportedState.RemainingTime = null;
                            break;
                        default: throw new NotSupportedException(args.ToString());
                    }
                    break;
            }
        } 

        /// <summary>
        /// The completion event is applied first, so state and callbacks run before the entity
        /// named by e.CheeseEntityId is removed from the Scene.
        /// </summary>
        internal void ApplyCheeseTransportCompletedEvent(CheeseTransportCompletedEvent e)
        {
            ApplyEvent(e);
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent((InstanceId)e.CheeseEntityId));
        }
        internal void ApplyCheeseEatingCompletedEvent(CheeseEatingCompletedEvent e, uint cheeseEntityId)
        {
            // The same order as above: the state becomes eaten and subscribers run, then the
            // entity with cheeseEntityId is removed.
            ApplyEvent(e);
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent((InstanceId)cheeseEntityId));
        }
        public void ApplyAutoEndCancelledEvent()
        {
            ApplyEvent(new CheeseAutoEndCancelledEvent());
        }

        public bool CanBeEaten()
        {
            // Eating needs an idle state and a resting body, so a cheese that is still sliding
            // after a push cannot be eaten.
            return State is CheeseIdleSnapshot && Motion.IsIdle;
        }
        public bool CanBeTransported(CheeseTransporter transporter)
        {
            // When LastTransporterEntityId is null, the comparison is never equal, so any
            // transporter passes the idle check.
            return State is CheeseIdleSnapshot s && (InstanceId?)s.LastTransporterEntityId != transporter.Entity.Id;
        }
        public CheeseEater Eater
        {
            get { return m_eater.GetValue(); }
        }
        public CheeseTransporter Transporter
        {
            get { return m_transporter.GetValue(); }
        }
        public bool IsIdle
        {
            get { return State is CheeseIdleSnapshot; }
        }
        public bool ShowInMiniMap
        {
            // Hidden from the minimap while it is being carried or after it is finished.
            get { return State is CheeseIdleSnapshot || State is CheeseBeingEatenSnapshot; }
        }
        public CheeseTemplate TheTemplate
        {
            get { return (CheeseTemplate)ItemTemplate; }
        }
        public uint? RemainingTime
        {
            get
            {
                switch (State)
                {
                    case CheeseIdleSnapshot s:
                        // Counts down live in the idle state. Example: EndTime 60000 at time 45000
                        // gives 15000, computed through MathUtils.SafeSub. A null EndTime gives
                        // null.
                        return s.EndTime != null ? (uint?)MathUtils.SafeSub(s.EndTime.Value, Simulator.Time) : null;
                    case CheeseBeingEatenSnapshot s:
                        // Busy states report the value stored from their start event; nothing here
                        // counts it down.
                        return s.RemainingTime;
                    case CheeseBeingTransportedSnapshot s:
                        return s.RemainingTime;
                }
                // Eaten and transported cheese have no remaining time.
                return null;
            }
        }
        public uint RemainingEatPoint
        {
            get
            {
                switch (State)
                {
                    case CheeseIdleSnapshot s:
                        return s.RemainingEatPoint;
                    case CheeseBeingEatenSnapshot s:
                        return s.RemainingEatPoint;
                    case CheeseBeingTransportedSnapshot s:
                        return s.RemainingEatPoint;
                }
                // Finished states report zero eat points.
                return 0;
            }
        }
    }

} 
