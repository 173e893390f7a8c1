/*
 * Server-side flash skill. On start it locks attack and movement, turns the caster to the
 * commanded direction and enters a prepare phase. When the prepare stop time passes, OnUpdate
 * grants an invincibility buff, builds a path that slides along obstacles, and applies a
 * FlashStartedEvent plus a teleport to the path's last point. When the release stop time passes,
 * the locks are lifted and cooldown starts. The path is built by calling CalculateFlashDestination
 * once per refraction; each call moves the origin, shrinks the remaining distance and may bend the
 * direction through CalculateResult.
 */
using System;
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class Flash : Skill
    {
        #region Nested Types

        /// <summary>
        /// Outcome of one path step. Interrupt stops path building without adding a point. Refract
        /// continues with a slid direction. Complete ends the path after the step's point is
        /// recorded.
        /// </summary>
        private enum FlashPathResult : byte
        {
            Interrupt,
            Refract,
            Complete
        }

        #endregion

        #region Fields

        /// <summary>
        /// Cast of SkillTemplate, cached in OnInitialize. Every distance, count and duration used
        /// below is read from it, so OnInitialize must run before any skill use.
        /// </summary>
        private FlashTemplate m_template;

        #endregion

        #region Event

        /// <summary>
        /// Raised from OnEventApplied with the event's path, which is null when no point beyond the
        /// start position was recorded.
        /// </summary>
        public event FlashStartedEventHandler OnFlashStarted;

        #endregion

        #region ISimulated
        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_template = (FlashTemplate)SkillTemplate;
        }
        #endregion

        #region Overrided ILifecycle Methods
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            // 服务端处理开始
            if (IsServer)
            {
                // A command without a direction is ignored, so no locks are applied and no prepare
                // phase begins.
                if (command.Direction == null)
                    return;
                // Both locks are keyed by the skill Id, the same key ApplyFlashStoppedEvents uses
                // to cancel them.
                Life.ApplyCanAttackChangedEvent(Id, false);
                Motion.ApplyCanMoveChangedEvent(Id, false);
                Motion.ApplyResetMoveInputEvent();
                // Facing must be set here because ApplyFlashStartedEvents derives the flash
                // direction from Transform.RotationAngle, not from the command.
                Transform.ApplyTransformRotatedEvent(
                    MathUtils.GetRotationAngle((Vector2D)command.Direction));
                
                ApplySkillPreparingStartedEvent(m_template.PrepareDuration);
            }
            // 服务端处理结束
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // 服务端处理开始
            if (IsServer)
            {
                // 服务端处理准备状态和释放状态
                switch (State)
                {
                    // 服务端处理准备中状态开始
                    case SkillPreparingSnapshot preparing:
                        // 服务端处理预备结束前状态开始
                        if (Simulator.Time > preparing.StopTime)
                            ApplyFlashStartedEvents();
                        // 服务端处理预备结束前状态结束
                        break;
                    // 服务端处理准备中状态结束
                    // 服务端处理释放中状态开始
                    case SkillReleasingSnapshot releasing:
                        // 服务端处理释放结束前状态开始
                        // 各个分支应用不同的效果将在客户端或远端处理时触发
                        if (Simulator.Time > releasing.StopTime)
                        {
                            // Release ends by lifting the locks set in OnSkillStarted, then
                            // starting cooldown.
                            ApplyFlashStoppedEvents();
                            ApplyCooldownStartedEvent();
                        }
                        // 服务端处理释放结束前状态结束
                        break;
                        // 服务端处理释放中状态结束
                }
            }
            // 服务端处理结束
        }

        #endregion

        #region Session Apply Methods

        /// <summary>
        /// Grants invincibility for FlashDuration, then walks the path. Each loop pass takes the
        /// last recorded point as its origin and lets CalculateFlashDestination move it, shorten
        /// the budget and possibly bend the direction. With two or more points, the event carries
        /// the path and the caster is teleported to the last point, facing along the final segment.
        /// </summary>
        private void ApplyFlashStartedEvents()
        {
            // 应用无敌持续时间增加的事件
            BuffManager.ApplyBuffAddedEvent(
                DataConfig.Battle.InvincibleBuffTemplateId,
                (uint)Id, 
                Simulator.Time + m_template.FlashDuration, 
                1);
            // 计算折射后的移动路径
            List<Vector2D> path = new List<Vector2D> { Transform.Position };
            // Remaining travel budget; each step subtracts what it covered.
            var distance = m_template.Distance;
            var direction = Vector2D.Normalize(MathUtils.GetRotationDirection(Transform.RotationAngle));
            // The loop stops after MaxRefractionCount steps, or once the budget falls to
            // MinDistance or below. Example: Distance 6 with the first wall 4 away leaves a budget
            // of 2 for the slid second step.
            for (var i = 0; i < m_template.MaxRefractionCount && distance > m_template.MinDistance; ++i)
            {
                var origin = path[path.Count - 1];
                // Budget before the step. The difference after the call is the distance actually
                // moved, so a step that moved MinDistance or less adds no point, yet a Refract
                // result still lets the loop continue with the new direction.
                var remainingDistance = distance;
                var result = CalculateFlashDestination(i, ref origin, ref direction, ref distance);
                if (result == FlashPathResult.Interrupt)
                {
                    // 最后一刻出现了宽度过小导致无法放置移动体积的情况
                    break;
                }
                // 路径点仅在移动距离足够时被记录
                if (remainingDistance - distance > m_template.MinDistance)
                    path.Add(origin);
                // 不再折射时，标志着移动的结束
                if (result == FlashPathResult.Complete)
                {
                    break;
                }
            }
            // A path holding only the start point means nothing was recorded, so no teleport is
            // applied and the event has no path.
            if (path.Count > 1)
            {
                // 应用带有折射路径信息的事件
                ApplyEvent(new FlashStartedEvent
                {
                    StopTime = Simulator.Time + m_template.FlashDuration,
                    Path = path.Count > 1 ? path : null
                });
                // 应用Transform传送到路径最后点的事件
                Transform.ApplyEvent(new TransformTeleportedEvent
                {
                    Position = path[path.Count - 1],
                    RotationAngle = MathUtils.GetRotationAngle(Vector2D.Normalize(path[path.Count - 1] - path[path.Count - 2]))
                });
            }
            else
            {
                // 应用不带有折射路径信息的事件
                ApplyEvent(new FlashStartedEvent
                {
                    StopTime = Simulator.Time + m_template.FlashDuration,
                });
            }
        }

        /// <summary>
        /// Casts the collider from origin along direction for at most maxDistance. It then tries
        /// end positions from the hit distance back to zero in MaxRaycastRetries equal parts and
        /// takes the first that does not overlap. Example: hit at 4 with 10 retries tries 4, 3.6,
        /// 3.2 … 0. If 4 fits, the origin moves the full 4. If 3.2 is the first fit, a circle cast
        /// of one 0.4 step from 3.2 places the origin where the shape touches.
        /// </summary>
        private FlashPathResult CalculateFlashDestination(int step, ref Vector2D origin, 
            ref Vector2D direction, ref float maxDistance)
        {
            OneWayPassage firstPassage = null;
            RaycastHitResult start = CollisionSolver.Raycast(Collider, origin + Collider.Center,
                direction, maxDistance, CharacterMotionController.NormalBlockLayerMask, ref firstPassage);
            // No collider hit means the whole remaining budget is free to travel.
            var realStartDistance = start.Collider == null ? maxDistance : start.Distance;
            
            // 在圆柱体射线起点位置就发生碰撞的情况
            if (realStartDistance <= m_template.MinDistance)
                return FlashPathResult.Interrupt;

            for (int i = 0; i <= m_template.MaxRaycastRetries; ++i)
            {
                // At i equal to MaxRaycastRetries the distance is 0, which is the origin itself.
                var distance = realStartDistance * (m_template.MaxRaycastRetries - i) / m_template.MaxRaycastRetries;
                var end = origin + direction * distance;
                // The radius is widened by 0.001, so a candidate lying within that margin of a
                // collider counts as overlapping.
                bool endHasCollision = CollisionSolver.OverlapCircle(Collider, end + Collider.Center,
                    Collider.Radius + 0.001f, direction,
                    CharacterMotionController.NormalBlockLayerMask, ref firstPassage);
                if (endHasCollision)
                    continue;

                if (i == 0)
                {
                    // 最后一刻闪现不会发生碰撞的情况
                    origin = end;
                    // The budget shrinks by exactly the distance moved.
                    maxDistance -= realStartDistance;
                    return CalculateResult(ref direction, start);
                }
                else
                {
                    // The gap between candidates, so the cast spans up to the previous candidate,
                    // which overlapped.
                    float stepDistance = realStartDistance / m_template.MaxRaycastRetries;
                    RaycastHitResult endRaycast = CollisionSolver.CircleCast(Collider, end + Collider.Center, 
                        Collider.Radius + 0.001f, direction, stepDistance,
                        CharacterMotionController.NormalBlockLayerMask, ref firstPassage);
                    // 存在被最后的圆柱体射线击中的情况
                    if (endRaycast.Collider != null)
                    {
                        origin = end + direction * endRaycast.Distance;
                        maxDistance -= (distance + endRaycast.Distance);
                        return CalculateResult(ref direction, start);
                    }
                    else
                    {
                        // A free candidate whose cast reaches nothing is logged and treated as
                        // Interrupt.
                        LogError("Cannot hit collider while last step overlap");
                        return FlashPathResult.Interrupt;
                    }
                }
            }
            // Reached only when every candidate, the origin included, overlaps. Origin and budget
            // stay unchanged, so the caller records no point, and on Refract it retries from the
            // same spot in the new direction.
            return CalculateResult(ref direction, start);
        }

        private static FlashPathResult CalculateResult(ref Vector2D direction, RaycastHitResult hit)
        {
            // Angle between the travel direction and the reversed hit normal. Below
            // CharacterMinSlideMovingAngle the hit is close to head-on and the path ends instead
            // of sliding.
            var angle = MathUtils.GetAngleBetween(direction, -1 * hit.Normal);
            if (angle < DataConfig.Battle.CharacterMinSlideMovingAngle)
                return FlashPathResult.Complete;
            // Removes the normal component and renormalizes, giving a slide along the surface.
            // Example: direction (0.6, 0.8) with normal (0, -1) gives a dot of -0.8, leaves (0.6,
            // 0), and normalizes to (1, 0).
            direction = Vector2D.Normalize(direction - Vector2D.Dot(direction, hit.Normal) * hit.Normal);
            return FlashPathResult.Refract;
        }

        #endregion

        #region Overrided Methods

        /// <summary>
        /// An interrupted flash lifts its locks; this override applies no cooldown itself.
        /// </summary>
        protected override void OnSkillInterrupted()
        {
            base.OnSkillInterrupted();
            ApplyFlashStoppedEvents();
        }

        #endregion

        #region Session Interactive Methods

        private void ApplyFlashStoppedEvents()
        {
            Life.ApplyCanAttackCancelChangedEvent(Id);
            Motion.ApplyCanMoveCancelChangedEvent(Id);
        }

        #endregion

        #region Overrided ISimulated Apply Methods
        /// <summary>
        /// A FlashStartedEvent arriving while idle or preparing moves the skill into release and
        /// notifies listeners. It returns early, so base.OnEventApplied does not also handle it;
        /// every other case falls through to the base method.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case SkillIdleSnapshot _:
                case SkillPreparingSnapshot _:
                    switch (args)
                    {
                        case FlashStartedEvent e:
                            OnSkillReleasingStartedEvent(e);
                            OnFlashStarted?.Invoke(this, e.Path);
                            return;
                    }
                    break;
            }
            base.OnEventApplied(args);
        }

        #endregion

        #region Delegate

        /// <summary>
        /// The path argument may be null when the flash recorded no movement.
        /// </summary>
        public delegate void FlashStartedEventHandler(Flash sender, IList<Vector2D> path);

        #endregion
    }
}
