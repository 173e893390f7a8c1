/*
 * Implements the push item. On use, the server either makes the picker throw away a cheese it is
 * carrying, or finds an enemy on the ground or an idle cheese and shoves it. Control runs from
 * OnUseStarted to ApplyReleasedEvent, then to ApplyPushEvents, and ends with ApplyUsedEvent.
 * ApplyPushEvents chooses ApplyDropCheeseEvent, or it calls QueryTargetTransform and then
 * ApplyPushTargetEvent or ApplyPushNoTargetEvent. When no direction is given, the target query
 * auto-aims: it ranks nearby candidates by priority and distance, then does a filtered circle
 * cast. The TargetPushedEvent and CheeseDroppedEvent records are turned back into the
 * OnTargetPushed and OnCheeseDropped callbacks in OnEventApplied on whichever side applies them.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    ///    推事件消息
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TargetPushedEvent : Event.IArgs
    {
        ///<summary>
        ///     <para>目标实体编号</para>
        ///     <para>未推到目标时，该字段为空</para>
        /// </summary>
        [ProtoField(1), FbField(1, Rule = FbFieldRule.Optional)]
        public uint? TargetEntityId;

        ///<summary>
        ///    推的方向
        /// </summary>
        [ProtoField(2), FbField(2)]
        public Vector2D Direction;
    }

    /// <summary>
    ///    丢奶酪事件的消息
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CheeseDroppedEvent : Event.IArgs
    {
        ///<summary>
        ///     <para>奶酪实体编号</para>
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint CheeseEntityId;

        ///<summary>
        ///     丢出的方向
        /// </summary>
        [ProtoField(2), FbField(2)]
        public Vector2D Direction;
    }

    /// <summary>
    ///    【道具】【推】
    /// </summary>
    public class Push : PickableItem
    {
        /// <summary>
        ///     推目标事件处理器
        /// </summary>
        public delegate void PushEventHandler(Push sender, Entity target, Vector2D direction);

        /// <summary>
        ///     丢奶酪事件处理器
        /// </summary>
        public delegate void DropCheeseEventHandler(Push sender, Cheese item, Vector2D direction);

        /// <summary>
        /// Raised from OnEventApplied, not from the server logic directly, so listeners see it
        /// wherever the event is applied. The target is null when the push hit nothing.
        /// </summary>
        public event PushEventHandler OnTargetPushed;
        public event DropCheeseEventHandler OnCheeseDropped;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            IsUpdateEnabled = true;
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // Dispatches on the concrete event type. Any other args type is handled only by the
            // base class.
            switch (args)
            {
                //推目标事件
                case TargetPushedEvent a:
                    // A missing TargetEntityId means a push into empty space, so the handler gets
                    // a null target instead of a lookup.
                    OnTargetPushed?.Invoke(this, a.TargetEntityId.HasValue ? Scene.FindEntity(a.TargetEntityId.Value) : null, a.Direction);
                    break;
                //推奶酪事件
                case CheeseDroppedEvent a:
                    // Resolves the cheese entity id to its Cheese role through the Item entity
                    // type.
                    OnCheeseDropped?.Invoke(this, Scene.FindEntity<Item, Cheese>(a.CheeseEntityId), a.Direction);
                    break;
            }
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);
            // Only the server decides the outcome. Clients learn it through the events applied
            // here.
            if (IsServer)
            {
                ApplyReleasedEvent();

                // c.Direction may be null. In that case QueryTargetTransform picks the direction
                // itself.
                ApplyPushEvents(picker, c.Direction);
            }
        }

        private void ApplyPushEvents(ItemPicker picker, Vector2D? direction)
        {
            // Carrying a cheese that can be dropped takes priority over pushing anything. The
            // explicit == true treats a null CheeseTransporter as false.
            if (picker.CheeseTransporter?.CanAbortTransportCheese() == true)
            {
                ApplyDropCheeseEvent(picker.CheeseTransporter);
            }
            else
            {
                // direction is passed by ref. If it was null, QueryTargetTransform always assigns
                // it, so direction.Value below cannot fail.
                var tf = QueryTargetTransform(ref direction);
                if (tf != null)
                {
                    ApplyPushTargetEvent(tf);
                }
                else
                {
                    ApplyPushNoTargetEvent(direction.Value);
                }
            }

            // Applied after every branch, whether a cheese was dropped, a target was pushed or
            // nothing was hit.
            ApplyUsedEvent();
        }

        /// <summary>
        ///    推动了目标
        /// </summary>
        /// <param name="targetTransform">被推动目标的变换组件</param>
        private void ApplyPushTargetEvent(Transform targetTransform)
        {
            //计算目标面朝方向
            var direction = Vector2D.Normalize(targetTransform.Position - Picker.Transform.Position);

            //命令自己转向目标
            Picker.Transform.ApplyTransformRotatedEvent(MathUtils.GetRotationAngle(direction));

            //设置目标速度
            if (targetTransform.Entity is Character)
            {
                //如果目标可以免疫物品，就不触发任何效果
                var target = (Character)targetTransform.Entity;
                // An immune target skips the interrupt and the knockback. The skill-effects event
                // after this block still fires.
                if (!target.Role.TryImmuneItem(Template.CanImmuneItems))
                {
                    //打断被推目标的行为
                    target.Role.ApplyInterruptEvents(
                        OwnerCharacter,
                        InterruptionFilter.All & ~InterruptionFilter.Knockback,
                        Template.CanInterruptSkills, Template.CanInterruptItems);

                    //如果没有免疫Buff，则击退目标
                    if (!target.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
                        target.Motion.ApplyKnockbackStartedEvents(Id, direction, Template.PushCharacterBuffTemplateId, Template.PushCharacterDistance,
                            Template.PushCharacterDuration, 0);
                }

                //目标被推后触发技能效果
                Picker.SkillManager.ApplySkillEffectsTakenEvent(target.Id, Template.Id);
            }
            else
            {
                // The launch speed is derived from the wanted travel distance and the shared
                // cheese deceleration. The same formula is used for dropped cheese in
                // ApplyDropCheeseEvent.
                var speed = MathUtils.CalculateSpeed(Template.PushCheeseDistance, DataConfig.Battle.CheeseDecelertion);
                var velocity = direction * speed;
                // The cast holds because GetTargetTransform only returns transforms of enemy
                // characters or of items whose role is an idle Cheese.
                var item = (Item)targetTransform.Entity;
                // Starts momentum motion that slows by the same deceleration used to compute the
                // speed.
                item.Motion.ApplyItemMomentumMotionStartedEvent(velocity, DataConfig.Battle.CheeseDecelertion);
            }

            //推动了目标
            ApplyEvent(new TargetPushedEvent
            {
                TargetEntityId = targetTransform.Entity.Id.Value,
                Direction = direction
            });
        }

        /// <summary>
        ///    推动了场景
        /// </summary>
        private void ApplyPushNoTargetEvent(Vector2D direction)
        {
            //没有推到目标
            ApplyEvent(new TargetPushedEvent
            {
                Direction = direction
            });
        }

        private void ApplyDropCheeseEvent(CheeseTransporter transporter)
        {
            var cheese = transporter.Cheese;
            // The drop angle is the picker's current facing plus a random offset between
            // PushMinAngle and PushMaxAngle, so the cheese scatters roughly forward.
            var angle = Picker.Transform.RotationAngle + Random.Range(Template.PushMinAngle, Template.PushMaxAngle);
            // The speed is computed exactly as for a pushed cheese, so a dropped cheese covers
            // PushCheeseDistance too.
            var speed = MathUtils.CalculateSpeed(Template.PushCheeseDistance, DataConfig.Battle.CheeseDecelertion);
            var rotation = MathUtils.GetRotationDirection(angle);
            var velocity = rotation * speed;

            // Ends the carry and launches the cheese with the computed velocity. The cheese
            // reference was read before this call.
            transporter.ApplyTransportAbortedEvent(null, velocity);

            // The event carries the unit direction, not the velocity.
            ApplyEvent(new CheeseDroppedEvent
            {
                CheeseEntityId = cheese.Item.Id.Value,
                Direction = rotation
            });
        }

        /// <summary>
        ///    查询目标
        /// </summary>
        /// <param name="direction">推的方向：若不指定，则从距离其较近的目标中查询</param>
        private Transform QueryTargetTransform(ref Vector2D? direction)
        {
            // Candidates are every role layer plus the cheese layer. The overlap query and the
            // cast both use this mask.
            var layerMask = TargetFilterUtils.GetMask(TargetRoleFilter.All) |
                            CollisionLayerUtils.GetMask(CollisionLayer.Cheese);
            // Auto-aim runs only when the caller gave no direction.
            if (direction == null)
            {
                ICollider[] overlaps;
                Transform others = null;
                if (Scene.Physics.OverlapCircleAll(out overlaps, Picker.Transform.Position, Template.QueryRadius, layerMask))
                {
                    // Keeps overlaps that resolve to a valid visible target. It drops those whose
                    // angle to the input direction exceeds MaxQueryAngle, then takes the highest
                    // priority and, among equals, the smallest squared distance. Example: a
                    // natural enemy at squared distance 16 (priority 3) beats an ordinary enemy at
                    // squared distance 4 (priority 2).
                    others = overlaps
                        .Select(c => new { Collider = c, Transform = GetTargetTransform(c) })
                        .Where(a => a.Transform != null)
                        .Select(a => new
                        {
                            a.Collider,
                            Data = new
                            {
                                Priority = CalculatePriority(a.Collider),
                                Transform = a.Transform,
                                Distance = Vector2D.DistanceSquared(a.Transform.Position, Picker.Transform.Position),
                                Angle = MathUtils.GetAngleBetween(a.Transform.Position - Picker.Transform.Position,
                                    Picker.Motion.InputDirection)
                            }
                        })
                        .Where(a => a.Data.Angle <= Template.MaxQueryAngle)
                        .OrderByDescending(a => a.Data.Priority).ThenBy(a => a.Data.Distance)
                        .Select(a => a.Data.Transform).FirstOrDefault();
                }

                if (others != null)
                {
                    // Aims from the picker toward the chosen candidate. The vector is not
                    // normalized.
                    direction = others.Position - Picker.Transform.Position;
                }
                else
                {
                    // With no candidate in range or angle, the push follows the picker's movement
                    // input.
                    direction = Picker.Motion.InputDirection;
                }
            }

            // The entity filter from QueryFilter applies only while this using block runs, that
            // is, only to the CircleCast inside it.
            using (CollisionSolver.CreateEntityFilter(OwnerCharacter, QueryFilter))
            {
                // Sweeps a circle of radius PushAttackRadius along the direction for QueryRadius.
                // The hit is resolved without the visibility check used during auto-aim.
                return Scene.Physics.CircleCast(out var hitResult, Picker.Transform.Position, Template.PushAttackRadius,
                    direction.Value, Template.QueryRadius, layerMask)
                    ? GetTargetTransform(hitResult.Collider, false)
                    : null;
            }
        }

        private bool QueryFilter(Entity entity)
        {
            // && binds tighter than ||. An entity passes if it is a live, grounded enemy
            // character, or an item with an idle cheese.
            return entity is Character character && !character.Life.IsDead &&
                   OwnerCharacter.Team.IsEnemy(character.Team) && character.SkillManager.IsGround ||
                   entity is Item item && item.Cheese != null && item.Cheese.IsIdle;
        }

        /// <summary>
        ///    计算碰撞体的优先级
        /// </summary>
        private int CalculatePriority(ICollider c)
        {
            // The direct cast is safe only because this is called on overlaps that already passed
            // GetTargetTransform, which checks for CircleCollider.
            var circleCollider = ((CircleCollider)c.Context);
            //角色：天然敌人优先级最高，其次是其他角色
            if (circleCollider.IsCharacterCollider(out var target))
                return OwnerCharacter.Role.IsNatualEnemy(target) ? 3 : 2;

            //其余（奶酪）优先级最低
            return 1;
        }

        /// <summary>
        /// Returns null for colliders without a CircleCollider context. It also returns null for
        /// characters that are not enemies, not grounded, or hidden from the picker's team while
        /// checkVisibility is true, and for items that are not idle cheese.
        /// </summary>
        private Transform GetTargetTransform(ICollider collider, bool checkVisibility = true)
        {
            if (!(collider.Context is CircleCollider circleCollider)) return null;

            if (circleCollider.IsCharacterCollider(out var character) && OwnerCharacter.Team.IsEnemy(character.Team)
                && character.SkillManager.IsGround && (!checkVisibility || character.Role.CanBeSeen(Picker.Team)))
            {
                return character.Transform;
            }

            if (circleCollider.IsItemCollider(out var item) && item.Role is Cheese cheese && cheese.IsIdle)
            {
                return item.Transform;
            }

            return null;
        }

        /// <summary>
        /// Reinterprets the base item template as PushTemplate. This works only if the item was
        /// created from one.
        /// </summary>
        public new PushTemplate Template => (PushTemplate)ItemTemplate;
    }
}
