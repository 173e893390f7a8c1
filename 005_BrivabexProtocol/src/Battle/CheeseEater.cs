/*
 * Runs a server-driven state machine that lets a character eat a cheese item it touches. The
 * snapshot switches between a not-eating state, which can hold a timer for standing still in a
 * vehicle, and an eating state that records the cheese and its completion time. The server's
 * collision handlers and OnUpdate decide when to start, abort or complete and apply events.
 * OnEventApplied then swaps the snapshot, carrying the CanEatCheese blocking property across, and
 * raises OnEatingStarted, OnEatingAborted or OnEatingCompleted. Start and abort events are applied
 * to the cheese as well, and completion is handed to the cheese through its own method.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class CheeseEaterSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Declared on the base class so that GotoNotEatingState and GotEatingState can assign it
        /// from the old snapshot to the new one, which keeps blocking counts across state changes.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public ChangableBooleanProperty CanEatCheese; // 吃奶酪被阻止计数，角色可以吃奶酪当且仅当阻止计数为0
    }

    [ProtoMessage]
    [FbMessage]
    public class NotEatingCheeseSnapshot : CheeseEaterSnapshot
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopHoldTime; // 倒车入库计时。如果主控有机械座驾，角色要在机械座驾处于倒车状态时才能吃奶酪，倒车入库计时用于非服判断服务器上倒车入库是否已经达到判定吃奶酪条件

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public uint? CheeseEntityId; // 被非服提示可以吃的奶酪实体编号
    }

    [ProtoMessage]
    [FbMessage]
    public class EatingCheeseSnapshot : CheeseEaterSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint CheeseEntityId; // 正在吃的奶酪实体编号

        [ProtoField(2)]
        [FbField(2)]
        public uint EatCompletionTime; // 正在吃的奶酪完成时间
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseEatingStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint CheeseEaterEntityId; // 吃奶酪的角色实体编号

        [ProtoField(2)]
        [FbField(2)]
        public uint CheeseEntityId; // 正在吃的奶酪实体编号

        [ProtoField(3)]
        [FbField(3)]
        public uint EatCompletionTime; // 正在吃的奶酪完成时间

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public uint? RemainingTime; // 奶酪剩余用餐时间
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseEatingAbortedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? EndTime; // 奶酪用餐时间剩余倒计时结束时间（无限时长则将该事件置空）

        [ProtoField(2)]
        [FbField(2)]
        public uint RemainingEatPoint; // 奶酪剩余消耗点数
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseEatingCompletedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint Score;
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseEatHoldTimeStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopHoldTime; // 倒车入库倒计时

        [ProtoField(2)]
        [FbField(2)]
        public uint CheeseEntityId; // 奶酪实体编号
    }

    [ProtoMessage]
    [FbMessage]
    public class CheeseEatHoldTimeClearedEvent : Event.IArgs
    {
    }

    public sealed class CheeseEater : CharacterComponent,  ICountDownProgress
    {
        public delegate void EatingEventHandler(CheeseEater sender, Cheese cheese);
        public event EatingEventHandler OnEatingStarted;
        public event EatingEventHandler OnEatingAborted;
        public event EatingEventHandler OnEatingCompleted;

        /// <summary>
        /// Holds the eaten cheese, resolved from the eating snapshot's entity id.
        /// </summary>
        private CachedProperty<Cheese> m_cheese;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The validator keeps a cached cheese only while it matches the state, meaning the
            // same id while eating and null while not eating. Otherwise the value is fetched again
            // with First, which throws if no scene cheese has that id.
            m_cheese = new CachedProperty<Cheese>(
                ve => State is EatingCheeseSnapshot es ? ve != null && ve.Id.Value == es.CheeseEntityId : ve == null,
                () => (State is EatingCheeseSnapshot s) ? Scene.Cheeses.First(c => c.Entity.Id == (InstanceId)s.CheeseEntityId) : null)
                ;
            // A new character is not eating and is allowed to eat. Updates are switched on so that
            // OnUpdate can detect when eating completes.
            State = new NotEatingCheeseSnapshot() { CanEatCheese = new ChangableBooleanProperty() { BaseValue = true } };
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (IsServer)
            {
                // Enter and Stay share one handler, so contact with a cheese is checked again on
                // every step. A character already touching a cheese starts eating as soon as the
                // blocking conditions clear.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        private void OnCollisionEnterOrStay(Collider other)
        {
            // CanEatCheese requires the not-eating state, which is what makes the
            // NotEatingCheeseSnapshot casts below valid.
            if (IsServer && CanEatCheese() && other.IsItemCollider(out Item i) && i.Cheese != null && i.Cheese.CanBeEaten())
            {
                //在座驾状态下
                if (VehicleDriver.IsDriving)
                {
                    //需要保证座驾没有移动输入
                    if ((VehicleDriver.Vehicle.Motion.InputMagnitude == null || MathUtils.IsApproximate(VehicleDriver.Vehicle.Motion.InputMagnitude.Value, 0.0f, 0.001f)))
                    {
                        // While driving, the vehicle must have no movement input, within 0.001,
                        // for its template's CheeseEatHoldTime. For example, contact at 1000 with
                        // a hold time of 500 sets StopHoldTime to 1500 and returns. A later
                        // contact with the same cheese at time 1500 or after ends the drive and
                        // starts eating.
                        var s = (NotEatingCheeseSnapshot)State;

                        //需要先保证计时器START
                        if (!s.StopHoldTime.HasValue)
                        {
                            ApplyEvent(new CheeseEatHoldTimeStartedEvent()
                            {
                                StopHoldTime = Simulator.Time + VehicleDriver.Vehicle.Template.CheeseEatHoldTime,
                                CheeseEntityId = i.Cheese.Entity.Id.Value
                            });
                            return;
                        }

                        // 继续计时中，检测倒车入库是否已经可以吃，这时候计时器不能被清除。
                        if (Simulator.Time >= s.StopHoldTime.Value && (InstanceId?)s.CheeseEntityId == i.Cheese.Entity.Id)
                        {
                            // Driving is ended before eating starts, so that the character is out
                            // of the vehicle when it enters the eating state.
                            VehicleDriver.ApplyDrivingCompletedEvents();
                            ApplyCheeseEatingStartedEvent(other);
                        }
                    }
                    else if (((NotEatingCheeseSnapshot)State).StopHoldTime.HasValue)
                    {
                        // Any movement input throws the timer away, and the wait starts again on
                        // the next still contact.
                        ApplyEvent(new CheeseEatHoldTimeClearedEvent() { });
                    }
                }
                else
                {
                    // On foot there is no hold delay.
                    ApplyCheeseEatingStartedEvent(other); // 奶酪接触到角色后，立刻开始吃奶酪
                }
            }
        }

        private void OnCollisionExit(Collider other)
        {
            if (IsServer)
            {
                switch (State)
                {
                    case NotEatingCheeseSnapshot s:
                        // Leaving any collider clears the hold timer, not only leaving the timed
                        // cheese.
                        if (s.StopHoldTime.HasValue) ApplyEvent(new CheeseEatHoldTimeClearedEvent());
                        break;
                    case EatingCheeseSnapshot s:
                        // 奶酪离开角色后，立刻打断吃奶酪
                        if (other.Entity.Id.Value == s.CheeseEntityId) ApplyCheeseEatingAbortedEvent();
                        break;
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
                    case EatingCheeseSnapshot s:
                        // The comparison is strict, so completion fires on the first update after
                        // EatCompletionTime, not on the update at that time.
                        if (Simulator.Time > s.EatCompletionTime)
                        {
                            ApplyCheeseEatingCompletedEvent(s);
                        }
                        break;
                }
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

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // The handler switches on the current state first and the event second. Any pair it
            // does not list throws NotSupportedException, for example an abort or completion event
            // while not eating.
            switch (State)
            {
                case NotEatingCheeseSnapshot s:
                    switch (args)
                    {
                        case CheeseEatingStartedEvent e:
                            GotEatingState(s, e);
                            OnEatingStarted?.Invoke(this, Cheese);
                            break;
                        case CheeseEatHoldTimeStartedEvent e:
                            s.StopHoldTime = e.StopHoldTime;
                            s.CheeseEntityId = e.CheeseEntityId;
                            break;
                        case CheeseEatHoldTimeClearedEvent e:
                            s.StopHoldTime = null;
                            s.CheeseEntityId = null;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    break;
                case EatingCheeseSnapshot s:
                    switch (args)
                    {
                        case CheeseEatingAbortedEvent e:
                            {
                                // The cheese is read before the state swap, because afterwards the
                                // cached property resolves to null.
                                var c = Cheese;
                                GotoNotEatingState(s);
                                OnEatingAborted?.Invoke(this, c);
                                break;
                            }
                        case CheeseEatingCompletedEvent e:
                            {
                                var c = Cheese;
                                GotoNotEatingState(s);
                                OnEatingCompleted?.Invoke(this, c);
                                break;
                            }
                        default:
                            throw new NotSupportedException();
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void GotoNotEatingState(EatingCheeseSnapshot state)
        {
            State = new NotEatingCheeseSnapshot
            {
                CanEatCheese = state.CanEatCheese
            };
        }

        private void GotEatingState(NotEatingCheeseSnapshot state, CheeseEatingStartedEvent e)
        {
            State = new EatingCheeseSnapshot
            {
                CanEatCheese = state.CanEatCheese,
                CheeseEntityId = e.CheeseEntityId,
                EatCompletionTime = e.EatCompletionTime,
            };
        }

        private void ApplyCheeseEatingStartedEvent(Collider other)
        {
            var c = ((Item)other.Entity).Cheese;
            var template = (CheeseTemplate)c.ItemTemplate;

            // Eating time is the cheese's remaining points divided by EatSpeed, times 1000,
            // rounded up. With 3 points and a speed of 2 this is 1.5 × 1000 = 1500 added to now.
            var e = new CheeseEatingStartedEvent
            {
                CheeseEaterEntityId = Entity.Id.Value,
                CheeseEntityId = other.Entity.Id.Value,
                EatCompletionTime = Simulator.Time + (uint)Math.Ceiling((float)c.RemainingEatPoint / RuneManager.EatSpeed * 1000),
                RemainingTime = c.RemainingTime,
            };
            ApplyEvent(e);
            // The same event instance is applied to the eater and to the cheese, so both record
            // the same completion time.
            c.ApplyEvent(e);
        }

        internal void ApplyCheeseEatingAbortedEvent()
        {
            // Callers must be in the eating state, or this cast throws; CanAbortEatCheese is the
            // guard that ApplyInterruptEvents uses.
            var s = (EatingCheeseSnapshot)State;
            var c = Cheese;
            // The remaining time is converted back into points, the reverse of the start formula.
            // With completion at 5000, time 4000 and speed 2, that is 1000 × 2 / 1000 = 2 points.
            // Max keeps at least one point, so the cheese is never left empty. EndTime stays null
            // when the cheese has no RemainingTime.
            var e = new CheeseEatingAbortedEvent
            {
                EndTime = c.RemainingTime == null ? null as uint? : Simulator.Time + c.RemainingTime,
                RemainingEatPoint = Math.Max((uint)Math.Ceiling((float)(s.EatCompletionTime.SafeSub(Simulator.Time) * RuneManager.EatSpeed) / 1000), 1),
            };
            ApplyEvent(e);
            c.ApplyEvent(e);
        }

        private void ApplyCheeseEatingCompletedEvent(EatingCheeseSnapshot s)
        {
            var cheese = Scene.FindEntity<Item, Cheese>(new InstanceId(s.CheeseEntityId));
            var e = new CheeseEatingCompletedEvent
            {
                Score = cheese.TheTemplate.EatScore
            };
            // The eater's event is applied first, which already moves it to not eating. HP
            // recovery and the cheese's completion follow, using the id saved in the old snapshot.
            ApplyEvent(e);
            Life.ApplyHPRecoveredEvent(cheese.TheTemplate.RecoverHP);
            cheese.ApplyCheeseEatingCompletedEvent(e, s.CheeseEntityId);
        }

        public bool CanEatCheese()
        {
            // The checks short-circuit, so the pattern variable s is bound only when every earlier
            // condition holds. The blocking property is consulted only after all the state checks
            // pass.
            if (GameManager.ProcessController.IsGameStarted == true // 比赛未开始
                && GameManager.ProcessController.IsGameOver == false // 比赛已结束
                && Life.IsAlive // 角色已死亡
                && State is NotEatingCheeseSnapshot s
                && (Trampolinist?.IsIdle ?? true) // 角色飞天中
                && Motion.CanMove() // 角色正在硬直或眩晕
                && CharacterSkill.IsBeingUsed == false // 角色正在使用技能
                && (ItemPicker.HoldingItem?.IsReleasing != true) // 如果角色正在使用道具则不能吃
                && IsGround // 角色正在地面
                )
            {
                return s.CanEatCheese.CalculateValue(); // 角色吃奶酪阻止计数在0
            }
            return false;
        }

        public bool CanAbortEatCheese()
        {
            return Life.IsAlive && State is EatingCheeseSnapshot;
        }

        public Cheese Cheese
        {
            get
            {
                return m_cheese.GetValue();
            }
        }

        public bool IsEating
        {
            get => State is EatingCheeseSnapshot;
        }

        /// <summary>
        /// Milliseconds left before completion while eating, and null otherwise.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration => State is EatingCheeseSnapshot s ? (uint?)s.EatCompletionTime.SafeSub(Simulator.Time) : null as uint?;
        /// <summary>
        /// Recomputed from the cheese's current remaining points with the same formula as
        /// EatCompletionTime. It is null when there is no cheese or no points are left.
        /// </summary>
        uint? ICountDownProgress.TotalDuration => Cheese is Cheese c && c.RemainingEatPoint is uint p && p > 0
            ? (uint?)(uint)Math.Ceiling((float)p / RuneManager.EatSpeed * 1000)
            : null as uint?;
    }
}
