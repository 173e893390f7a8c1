/*
 * Runs a dash skill. On the server it locks movement, turns the character to the commanded
 * direction and waits out a preparation time. Then it builds a path that can bend along walls and
 * stops at the first enemy in the way. ApplyRushStartedEvent builds the path one segment at a time
 * with CalculateRushDestination, which casts against blocking geometry and targets and backs off
 * when the end point overlaps a wall. CalculateResult decides whether each contact ends the rush
 * or deflects it. The character is teleported to the path end, a struck target is interrupted,
 * knocked back and stunned, and a RushStartedEvent puts the skill into a stun state; when that
 * stun expires, movement is restored and cooldown begins.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using System.Linq;



namespace Brivabex.Protocol.Battle
{
    public sealed class Rush : Skill
    {
        

        /// <summary>
        /// Handler for OnRush. The path holds corner points starting at the rush origin and is null
        /// when the rush recorded no movement; the target is whatever Scene.FindTarget returns for
        /// the hit id.
        /// </summary>
        public delegate void RushEventHandler(Rush sender, IList<Vector2D> path, Character target);



        /// <summary>
        /// Raised wherever RushStartedEvent is applied while the skill is preparing.
        /// </summary>
        public event RushEventHandler OnRush;



        /// <summary>
        /// These static masks are shared by every Rush instance and are recomputed on each
        /// initialization. The hit mask adds all target roles to the normal blocking layers and is
        /// used for the final contact probe after a back-off.
        /// </summary>
        private static int s_hitLayerMask;
        private static int s_hitTargetLayerMask;


        protected override void OnInitialize()
        {
            base.OnInitialize();
            s_hitTargetLayerMask = TargetFilterUtils.GetMask(TargetRoleFilter.All);
            s_hitLayerMask = CharacterMotionController.NormalBlockLayerMask | s_hitTargetLayerMask;
            // Cached once so the path and hit code read the rush settings without casting each
            // time.
            m_template = (RushTemplate)SkillTemplate;
        }



        protected override void OnSkillStarted(UseSkillCommand command)
        {
            if (IsServer)
            {
                // Without a direction the server does nothing further, so the skill stays idle
                // after its use-started event.
                if (!command.Direction.HasValue) return;

                // Movement stays locked under this skill's Id until ApplyRushStoppedEvent cancels
                // the change at the end of the stun or on interrupt.
                Motion.ApplyCanMoveChangedEvent(Id, false);
                Motion.ApplyResetMoveInputEvent();
                // The rotation set here is what ApplyRushStartedEvent later reads back as the rush
                // direction.
                Transform.ApplyTransformRotatedEvent(MathUtils.GetRotationAngle(command.Direction.Value));
                ApplySkillPreparingStartedEvent(m_template.PrepareDuration);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    case SkillPreparingSnapshot preparing:
                        // The comparison is strict, so the rush fires on the first tick after
                        // StopTime, not on it.
                        if (Simulator.Time > preparing.StopTime) ApplyRushStartedEvent();
                        break;

                    // The stun state is entered in OnEventApplied, and its StopTime is the hit or
                    // miss stun length.
                    case RushStunSnapshot stun:
                        if (Simulator.Time > stun.StopTime)
                        {
                            // Movement is released before cooldown starts.
                            ApplyRushStoppedEvent();
                            ApplyCooldownStartedEvent();
                        }
                        break;
                }
            }
        }

        private void ApplyRushStartedEvent()
        {
            // path[0] is the start position, and each later entry is the end of a recorded
            // segment.
            var path = new List<Vector2D> { Transform.Position };
            var maxDistance = m_template.Distance;
            var direction = Vector2D.Normalize(MathUtils.GetRotationDirection(Transform.RotationAngle));
            RaycastHitResult hit = default;
            var result = RushPathResult.Interrupt;
            using (var filter = CollisionSolver.CreateColliderFilter(Character, QueryFilter))
            {
                // Each pass computes at most one segment. The loop ends after MaxRefractionCount
                // passes, or once the remaining distance is MinDistance or less.
                for (int i = 0; i < m_template.MaxRefractionCount && maxDistance > m_template.MinDistance; ++i)
                {
                    var origin = path[path.Count - 1];
                    float distanceBefore = maxDistance;
                    // On success, origin moves to the segment end, maxDistance shrinks by the
                    // distance covered, and direction may turn to slide along a wall.
                    result = CalculateRushDestination(ref origin, ref direction, ref maxDistance, out hit);
                    // Interrupt records nothing from this pass. A segment no longer than
                    // MinDistance is also not recorded, but its distance is still spent, so the
                    // next pass restarts from the last recorded point with less distance and
                    // possibly a new direction.
                    if (result == RushPathResult.Interrupt) break;
                    else if (distanceBefore - maxDistance > m_template.MinDistance) path.Add(origin);


                    // Hit and Complete end the path; only Refract goes on to another pass.
                    if (result == RushPathResult.Hit || result == RushPathResult.Complete) break;
                }
            }
                
            

            uint? targetId = null;
            // Effects apply only when the last pass reported Hit on a character's circle collider.
            // Knockback uses the final direction, so it follows the last segment.
            if (result == RushPathResult.Hit && hit.Collider.Context is CircleCollider cldr && cldr.IsCharacterCollider(out var target))
            {
                // Item immunity skips the interrupt, knockback and stun, but the target is still
                // recorded and the effects-taken event is still sent.
                if (!target.Role.TryImmuneItem(m_template.CanImmuneItems))
                {
                    target.Role.ApplyInterruptEvents(Character, InterruptionFilter.All, m_template.CanInterruptSkills, m_template.CanInterruptItems);
                    // Buff immunity from the target's active skill skips knockback and stun, but
                    // not the interrupt already applied.
                    if (!target.SkillManager.CanImmuneBuff(m_template.CanImmuneBuffSkills))
                    {
                        target.Motion.ApplyKnockbackStartedEvents(Id, direction, m_template.TargetKnockbackBuffTemplateId, m_template.TargetKnockbackDistance, m_template.TargetKnockbackDuration);
                        target.BuffManager.ApplyBuffAddedEvent(m_template.TargetStunBuffTemplateId, (uint)Id, Simulator.Time + m_template.TargetStunBuffDuration);
                    }
                }

                targetId = (uint)target.Id;
                SkillManager.ApplySkillEffectsTakenEvent((uint)target.Id, null, SkillTemplate.Id);
            }


            // With at least one recorded segment, the character teleports to the final point
            // facing along the last segment. Otherwise it stays put and the event carries no path.
            if(path.Count > 1)
            {
                Transform.ApplyEvent(new TransformTeleportedEvent
                {
                    Position = path[path.Count - 1],
                    RotationAngle = MathUtils.GetRotationAngle(Vector2D.Normalize(path[path.Count - 1] - path[path.Count - 2]))
                });
                // The stun after the rush is HitStunDuration when a target was struck, else
                // MissStunDuration.
                ApplyEvent(new RushStartedEvent
                {
                    StopTime = Simulator.Time + (targetId.HasValue ? m_template.HitStunDuration : m_template.MissStunDuration),
                    Path = path.Count > 1 ? path : null,
                    TargetEntityId = targetId
                });
            }
            else
            {
                ApplyEvent(new RushStartedEvent
                {
                    StopTime = Simulator.Time + (targetId.HasValue ? m_template.HitStunDuration : m_template.MissStunDuration),
                    TargetEntityId = targetId
                });
            }
            
        }


        /// <summary>
        /// Accepts living, grounded enemy characters, scene element colliders, and colliders whose
        /// context is a ColliderTemplate. Allies, dead characters and enemies not on the ground
        /// pass through.
        /// </summary>
        private bool QueryFilter(ICollider collider)
        {
            return
                collider.Context is Collider c && c.IsCharacterCollider(out var ch) && !ch.Life.IsDead && Character.Team.IsEnemy(ch.Team) && ch.SkillManager.IsGround
                || collider.Context is Collider c2 && c2.IsSceneElementCollider(out var _)
                || collider.Context is ColliderTemplate;
        }

        private RushPathResult CalculateRushDestination(ref Vector2D origin, ref Vector2D direction, ref float maxDistance, out RaycastHitResult hit)
        {
            OneWayPassage unused = null;
            // The body ray is cast against blocking layers up to the remaining distance; with no
            // hit, the full remaining distance is used.
            hit = CollisionSolver.Raycast(Collider, origin + Collider.Center, direction, maxDistance, CharacterMotionController.NormalBlockLayerMask, ref unused);
            float distance = hit.Collider == null ? maxDistance : hit.Distance;
            // A circle of RushRadius is swept against target layers only up to that length, so a
            // target in front of a wall is taken instead of the wall.
            var targetsCheck = CollisionSolver.CircleCast(Collider, origin + Collider.Center, m_template.RushRadius, direction, distance, s_hitTargetLayerMask, ref unused);
            if (targetsCheck.Collider != null && targetsCheck.Distance < distance)
            {
                hit = targetsCheck;
                distance = targetsCheck.Distance;
            }

            // Backs off in MaxRaycastRetries equal steps and takes the first position whose
            // slightly padded body circle overlaps no blocking geometry. Example: 4 retries and
            // distance 8 try 8, 6, 4, 2, 0.
            for (int i = 0; i <= m_template.MaxRaycastRetries; ++i)
            {
                float d = distance * (m_template.MaxRaycastRetries - i) / m_template.MaxRaycastRetries;
                var newPos = origin + direction * d;
                if (CollisionSolver.OverlapCircle(Collider, newPos + Collider.Center, Collider.Radius + 0.001f, direction, CharacterMotionController.NormalBlockLayerMask, ref unused))
                    continue;
                // If the full distance is free, the segment ends exactly there. A free run with no
                // contact drains maxDistance to zero, which ends the caller's loop.
                if (i == 0)
                {
                    origin = newPos;
                    maxDistance -= distance;
                    return CalculateResult(ref direction, hit);
                }
                // From a backed-off position, a one-step circle cast against blocking and target
                // layers finds the real contact. The distance spent is the back-off length plus
                // the cast distance.
                var step = distance / m_template.MaxRaycastRetries;
                var hit2 = CollisionSolver.CircleCast(Collider, newPos + Collider.Center, Collider.Radius + 0.001f, direction, step, s_hitLayerMask, ref unused);
                if (hit2.Collider != null)
                {
                    origin = newPos + direction * hit2.Distance;
                    maxDistance -= d + hit2.Distance;
                    hit = hit2;
                    return CalculateResult(ref direction, hit);
                }

                // A free backed-off position with nothing within one step ends the rush.
                LogError("Cannot hit collider while last step overlap");
                return RushPathResult.Interrupt;
            }
            // Reached only when every candidate, down to zero distance, overlaps.
            return RushPathResult.Interrupt;
        }

        private static RushPathResult CalculateResult(ref Vector2D direction, RaycastHitResult hit)
        {
            // A character contact is a Hit. Otherwise the angle between the travel direction and
            // the reversed surface normal decides between stopping and sliding.
            if (hit.Collider?.Context is CircleCollider cldr && cldr.IsCharacterCollider(out var _)) return RushPathResult.Hit;
            else
            {
                float angle = MathUtils.GetAngleBetween(direction, -1f * hit.Normal);
                // A near head-on hit below CharacterMinSlideMovingAngle ends the rush.
                if (angle < DataConfig.Battle.CharacterMinSlideMovingAngle) return RushPathResult.Complete;
                // The slide removes the normal component and renormalizes. Example: direction
                // (1,0) against normal (-0.707,0.707), an angle of 45°, gives a dot product of
                // -0.707, then (0.5,0.5), then (0.707,0.707).
                direction = Vector2D.Normalize(direction - Vector2D.Dot(direction, hit.Normal) * hit.Normal);
                return RushPathResult.Refract;
            }
        }

        private void ApplyRushStoppedEvent()
        {
            // Cancels the can-move change keyed by this skill's Id, undoing the lock set when the
            // skill started.
            Motion.ApplyCanMoveCancelChangedEvent(Id);
        }

        protected override void OnSkillInterrupted()
        {
            base.OnSkillInterrupted();
            // Interruption also restores movement, so the character is not left locked.
            ApplyRushStoppedEvent();
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            // RushStartedEvent is consumed here only while preparing: the state becomes
            // RushStunSnapshot, release and rush listeners fire, and returning skips base
            // handling. Every other event goes to the base state machine.
            switch (State)
            {
                case SkillPreparingSnapshot preparing:
                    switch (args)
                    {
                        case RushStartedEvent e:
                            State = new RushStunSnapshot
                            {
                                StopTime = e.StopTime,
                                TargetEntityId = e.TargetEntityId,
                            };
                            OnReleasingStarted?.Invoke(this);
                            OnRush?.Invoke(this, e.Path, Scene.FindTarget(e.TargetEntityId));
                            return;
                    }
                    break;
            }

            base.OnEventApplied(args);
        }


        private RushTemplate m_template;

        /// <summary>
        /// Outcome of one segment. Interrupt stops with no point, Hit ends on a character, Refract
        /// continues in a new direction, and Complete ends on a wall struck too head-on to slide.
        /// </summary>
        private enum RushPathResult : byte
        {
            Interrupt = 0,
            Hit = 1,
            Refract = 2,
            Complete = 3
        }

    }
}
