/*
 * Moves an item on the server according to one of four motion states kept as snapshots in State:
 * idle, following an entity, linear motion until a stop time, and momentum motion slowed by drag.
 * The internal Apply methods drop any transform follow target when leaving the follow state, then
 * apply a motion event. OnEventApplied swaps State for a new snapshot and, only on the server,
 * sets the transform's starting velocity. Each server update runs linear or momentum motion
 * through CollisionSolver and turns the result into transform events. When the item stops, an idle
 * event resets State and raises OnItemIdleStarted.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 物品运动控制器。
    /// </summary>
    public sealed class ItemMotionController : ItemComponent
    {
        /// <summary>
        /// 物品运动停止事件委托。
        /// </summary>
        /// <param name="sender">物品运动控制器。</param>
        public delegate void ItemIdleEventHandler(ItemMotionController sender);

        /// <summary>
        /// XOR flips the OneWayPassage bits in the blockable mask, so where the blockable mask
        /// holds them the result is every blockable layer except one-way passages.
        /// CollisionSolver.Solve treats this mask as blocking in both linear and momentum updates.
        /// </summary>
        public static readonly int BlockLayerMask = CollisionLayerUtils.GetBlockableElementMask() ^ CollisionLayerUtils.GetMask(CollisionLayer.OneWayPassage);

        /// <summary>
        /// 物品运动停止事件。
        /// </summary>
        public event ItemIdleEventHandler OnItemIdleStarted;

        /// <summary>
        /// 初始化。
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Every item starts idle. Updates stay enabled even though idle is never stepped, so a
            // later linear or momentum state is advanced without re-enabling them.
            State = new ItemIdleMotionSnapshot();
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// 更新。
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Only the server steps motion. Elsewhere, State changes only through applied events.
            if (IsServer)
            {
                switch (State)
                {
                    // Idle and follow states fall to default and are not stepped here. Following
                    // is set on the transform by ApplyItemFollowMotionStartedEvent.
                    case ItemLinearMotionSnapshot s: OnUpdate_LinearMotion(s); break;
                    case ItemMomentumMotionSnapshot s: OnUpdate_MomentumMotion(s); break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// 绝对直线运动更新。
        /// </summary>
        private void OnUpdate_LinearMotion(ItemLinearMotionSnapshot s)
        {
            // The test is strict, so one more step still runs when Time equals StopTime. Velocity
            // is zeroed before the idle event, so the transform is already at rest when
            // OnItemIdleStarted fires.
            if (Simulator.Time > s.StopTime)
            {
                Transform.ApplyEvent(new TransformVelocityChangedEvent { Velocity = Vector2D.Zero });
                ApplyEvent(new ItemIdleMotionStartedEvent());
            }
            else
            {
                // Linear motion has no drag. The velocity changes only where CollisionSolver.Solve
                // rewrites it through ref.
                var velocity = Transform.Velocity;
                var newPosition = CollisionSolver.Solve(CircleCollider, Simulator.DeltaTime, Transform.Position, Item.Template.CollisionSolveType,
                    ref velocity, BlockLayerMask, out var _, out var _);
                // If the solver left the velocity near zero, ApplyTransformEvents switches to idle
                // even before StopTime.
                ApplyTransformEvents(newPosition, velocity, Vector2D.Zero);
            }
        }

        /// <summary>
        /// 动量运动更新。
        /// </summary>
        private void OnUpdate_MomentumMotion(ItemMomentumMotionSnapshot s)
        {
            Vector2D newVelocity, velocityChanged;
            var length = Transform.Velocity.Length();
            if (length > 0.001f)
            {
                // Drag times DeltaTime/1000 is the speed lost this step, applied against the
                // direction of travel. Math.Min caps the loss at the current speed so drag never
                // reverses the item. For speed 10, Drag 20 and DeltaTime 50 the loss is 1, giving
                // speed 9. At speed 0.5 the loss is capped at 0.5, giving zero.
                velocityChanged = -1 * Vector2D.Normalize(Transform.Velocity) * Math.Min(length, s.Drag * Simulator.DeltaTime / 1000f);
                newVelocity = Transform.Velocity + velocityChanged;
            }
            else
            {
                newVelocity = Vector2D.Zero;
                velocityChanged = Vector2D.Zero;
            }

            var newPosition = CollisionSolver.Solve(CircleCollider, Simulator.DeltaTime, Transform.Position, Item.Template.CollisionSolveType,
                ref newVelocity, BlockLayerMask, out var _, out var _);
            ApplyTransformEvents(newPosition, newVelocity, velocityChanged);
        }

        /// <summary>
        /// 应用转换事件。
        /// </summary>
        private void ApplyTransformEvents(Vector2D newPosition, Vector2D newVelocity, Vector2D newAcceleration)
        {
            // The squared length is compared, so any speed under about 0.0316 (the root of 0.001)
            // counts as stopped.
            if (newVelocity.LengthSquared() > 0.001f)
            {
                // A move is applied only for a displacement longer than about 0.0316. Its rotation
                // faces the direction of travel and is computed while Transform.Position still
                // holds the old position.
                if (Vector2D.DistanceSquared(newPosition, Transform.Position) > 0.001f)
                {
                    Transform.ApplyEvent(new TransformMovedEvent
                    {
                        Position = newPosition,
                        RotationAngle = MathUtils.GetRotationAngle(newPosition - Transform.Position),
                    });
                }
                if (!MathUtils.IsApproximate(Transform.Velocity, newVelocity))
                    Transform.ApplyEvent(new TransformVelocityChangedEvent { Velocity = newVelocity });
            }
            else
            {
                Transform.ApplyEvent(new TransformVelocityChangedEvent { Velocity = Vector2D.Zero });
                ApplyEvent(new ItemIdleMotionStartedEvent());
            }
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Only the four motion start events are accepted; any other event applied here throws
            // NotSupportedException.
            switch (args)
            {
                case ItemIdleMotionStartedEvent e:
                {
                    State = new ItemIdleMotionSnapshot();
                    OnItemIdleStarted?.Invoke(this);
                    break;
                }
                case ItemFollowMotionStartedEvent e:
                {
                    State = new ItemFollowMotionSnapshot
                    {
                        FollowTargetEntityId = e.FollowTargetEntityId,
                    };
                    break;
                }
                case ItemLinearMotionStartedEvent e:
                {
                    State = new ItemLinearMotionSnapshot
                    {
                        StopTime = e.StopTime,
                    };
                    // The snapshot keeps only StopTime. The velocity lives on the transform and is
                    // set only on the server.
                    if (IsServer)
                    {
                        Transform.ApplyEvent(new TransformVelocityChangedEvent { Velocity = e.Velocity });
                    }
                    break;
                }
                case ItemMomentumMotionStartedEvent e:
                {
                    State = new ItemMomentumMotionSnapshot
                    {
                        Drag = e.Drag,
                    };
                    if (IsServer)
                    {
                        Transform.ApplyEvent(new TransformVelocityChangedEvent { Velocity = e.Velocity });
                    }
                    break;
                }
                default: throw new NotSupportedException(args.ToString()); 
            }
        }

        /// <summary>
        /// 应用物品停止运动事件。
        /// </summary>
        internal void ApplyItemIdleMotionStartedEvent()
        {
            // State must be tested before ApplyEvent replaces it. A follow-entity event with no id
            // set drops the follow target before the item goes idle.
            if (State is ItemFollowMotionSnapshot)
                Transform.ApplyEvent(new TransformFollowEntityChangedEvent());

            ApplyEvent(new ItemIdleMotionStartedEvent());
        }

        /// <summary>
        /// 应用物品绝对直线运动开始事件。
        /// </summary>
        internal void ApplyItemLinearMotionStartedEvent(Vector2D velocity, uint stopTime)
        {
            if (State is ItemFollowMotionSnapshot)
                Transform.ApplyEvent(new TransformFollowEntityChangedEvent());

            var e = new ItemLinearMotionStartedEvent
            {
                Velocity = velocity,
                StopTime = stopTime,
            };
            ApplyEvent(e);
        }

        /// <summary>
        /// 应用动量运动开始事件。
        /// </summary>
        internal void ApplyItemMomentumMotionStartedEvent(Vector2D velocity, float drag)
        {
            if (State is ItemFollowMotionSnapshot)
                Transform.ApplyEvent(new TransformFollowEntityChangedEvent());

            ApplyEvent(new ItemMomentumMotionStartedEvent
            {
                Velocity = velocity,
                Drag = drag,
            });
        }        

        /// <summary>
        /// 应用物品跟随运动开始事件。
        /// </summary>
        internal void ApplyItemFollowMotionStartedEvent(Entity entity)
        {
            // The motion event comes first, so State is already follow when the transform receives
            // the target's id.
            ApplyEvent(new ItemFollowMotionStartedEvent { FollowTargetEntityId = entity.Id.Value });
            Transform.ApplyEvent(new TransformFollowEntityChangedEvent
            {
                FollowEntityId = (uint)entity.Id
            });
        }

        /// <summary>
        /// 是否静止。
        /// </summary>
        public bool IsIdle => State is ItemIdleMotionSnapshot;

        /// <summary>
        /// 是否跟随。
        /// </summary>
        public bool IsFollow => State is ItemFollowMotionSnapshot;

        /// <summary>
        /// 是否绝对直线。
        /// </summary>
        public bool IsLinear => State is ItemLinearMotionSnapshot;

        /// <summary>
        /// 是否动量。
        /// </summary>
        public bool IsMomentum => State is ItemMomentumMotionSnapshot;
    }
}
