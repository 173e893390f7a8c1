/*
 * Describes using the character's skill and decides when to do so. The Evaluator gathers targets
 * according to the concrete skill type. It scores enemies through the template's EnemyScore and
 * gives other targets a flat BaseScore. It then builds an action with an optional direction, which
 * is randomly offset for Flash, Rush and ThrowItem. The resulting action runs as a UseSkillState
 * and is never continued by score.
 */
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct UseSkillAction : IAction
    {
        public readonly Skill Skill;
        public readonly Character Target;
        public readonly Vector2D? Direction;

        public UseSkillAction(Skill skill, Character target, Vector2D? direction)
        {
            Skill = skill;
            Target = target;
            Direction = direction;
        }

        public bool IsSameAction(IAction other)
        {
            UseSkillAction skillAction;
            // Two skill uses count as the same action when they use the same Skill instance,
            // whatever their target or direction. This lets Agent.Runner keep a running use
            // instead of restarting it.
            return other is UseSkillAction && (object)(skillAction = (UseSkillAction)other).Skill == (object)Skill;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // Only the skill and the direction reach the state; Target is not passed to the
            // runner.
            return new ActionRunner(runner, new UseSkillState(Skill, Direction));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", nameof(UseSkillAction), Skill);
        }

        internal class Evaluator : ActionEvaluator<UseSkillAction, Character>
        {
            public Evaluator(SimpleAgent agent)
                : base(agent)
            { }

            protected override bool FilterTargets(IList<Character> targets)
            {
                // Before any targets are gathered, the template must allow character skills, the
                // extra cooldown must be over, and the skill must be usable.
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseCharacterSkill))
                    return false;

                if (IsExtraCoolingDown || !Character.CharacterSkill.CanUseSkill())
                    return false;

                // The concrete skill type picks the filter. Returning false, or adding no targets,
                // yields no evaluations.
                switch (Character.CharacterSkill)
                {
                    case AddAoeBuffs addAoeBuffs:
                        return FilterTargets_AddAoeBuffs(targets, addAoeBuffs);

                    case ClimbOverWall climbOverWall:
                        return FilterTargets_ClimbOverWall(targets);

                    case Tunnel tunnel:
                        return FilterTargets_Tunnel(targets);

                    case Flash flash:
                        // Flash targets only natural enemies, using the template's raycast and
                        // distance bounds.
                        return FilterTargets_Enemy(targets,
                            AgentTemplate.UseSkill.FlashRaycastCheck,
                            AgentTemplate.UseSkill.FlashRaycastCheckDistancePercent,
                            AgentTemplate.UseSkill.FlashMinDistance,
                            AgentTemplate.UseSkill.FlashMaxDistance,
                            naturalEnemy: true,
                            cheeseTransporter: false);

                    case Rush rush:
                        // Rush also targets enemies that carry cheese.
                        return FilterTargets_Enemy(targets,
                            AgentTemplate.UseSkill.RushRaycastCheck,
                            AgentTemplate.UseSkill.RushRaycastCheckDistancePercent,
                            AgentTemplate.UseSkill.RushMinDistance,
                            AgentTemplate.UseSkill.RushMaxDistance,
                            naturalEnemy: true,
                            cheeseTransporter: true);

                    case ThrowItem throwItem:
                        // ThrowItem uses the full raycast distance, no minimum distance, and the
                        // item's QueryRadius as its maximum range.
                        return FilterTargets_Enemy(targets,
                            AgentTemplate.UseSkill.ThrowItemRaycastCheck,
                            1f,
                            null,
                            throwItem.Template.QueryRadius,
                            naturalEnemy: true,
                            cheeseTransporter: false);

                    case Bigger _:
                    case LoadItem _:
                    case Mimicry _:
                    case Anywhere _:
                        // These skills only need a visible, living enemy within the field-of-view
                        // radius.
                        return FilterTargets_Enemy(targets, Character.FieldOfView.Radius);

                    default:
                        // Any other skill type is logged and never used by this evaluator.
                        Observation.Character.LogWarning("Unsupported skill to use: {0}", Character.CharacterSkill.SkillTemplate.Id);
                        return false;
                }
            }

            private bool FilterTargets_AddAoeBuffs(IList<Character> targets, AddAoeBuffs skill)
            {
                if (skill.HasAnyTargets())
                {
                    // The caster itself becomes the target when the skill reports any targets. It
                    // is then scored like any other target.
                    targets.Add(Character);
                }

                return targets.Count > 0;
            }

            private bool FilterTargets_ClimbOverWall(IList<Character> targets)
            {
                // Wall climbing considers only one candidate, the one from GetTarget.
                Character target = GetTarget();
                if (target != null && Observation.CanClimbOverWall(target))
                    targets.Add(target);
                return targets.Count > 0;
            }

            private bool FilterTargets_Tunnel(IList<Character> targets)
            {
                Character target = GetTarget();
                if (target != null && Observation.CanTunnel(target))
                    targets.Add(target);
                return targets.Count > 0;
            }

            private bool FilterTargets_Enemy(IList<Character> targets,
                bool checkRaycast = false,
                float raycastDistancePercent = 1f,
                float? minDistance = null,
                float? maxDistance = null,
                bool naturalEnemy = true,
                bool cheeseTransporter = true)
            {
                foreach (EnemyView.Enemy enemy in Observation.EnemyView.Enemies)
                {
                    // Enemies that are not visible or are dead are skipped first.
                    if (!enemy.IsVisible(true, true) || enemy.Character.Life.IsDead)
                        continue;

                    if (!Observation.CanUseSkill(enemy.Character, checkRaycast, raycastDistancePercent, minDistance, maxDistance))
                        continue;

                    // An enemy qualifies as a natural enemy when naturalEnemy is set, or else as a
                    // cheese carrier when cheeseTransporter is set. An enemy that matches both is
                    // added only once.
                    if (naturalEnemy && Character.Role.IsNatualEnemy(enemy.Character))
                        targets.Add(enemy.Character);
                    else if (cheeseTransporter && enemy.Character.CheeseTransporter?.IsTransportingCheese == true)
                        targets.Add(enemy.Character);
                }

                return targets.Count > 0;
            }

            private bool FilterTargets_Enemy(IList<Character> targets, float distance)
            {
                // Comparing squared distances avoids a square root. Example: a radius of 6 gives
                // 36, so an enemy at DistanceSquared 40 is skipped and one at 36 is kept.
                float distanceSquared = distance * distance;

                foreach (EnemyView.Enemy enemy in Observation.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible(true, true) || enemy.Character.Life.IsDead)
                        continue;

                    if (enemy.DistanceSquared > distanceSquared)
                        continue;

                    targets.Add(enemy.Character);
                }

                return targets.Count > 0;
            }

            protected override float CalculateTargetScore(Character target)
            {
                // Enemies are scored by EnemyScore from their main-target status and distance. All
                // other targets get the flat BaseScore, and the base class drops any score that is
                // not above 0.
                if (Character.Team.IsEnemy(target.Team))
                {
                    bool isMainTarget = Observation.IsMainTarget(target);
                    float distance = Observation.CalculateDistance(Character.Transform, target.Transform);
                    return AgentTemplate.UseSkill.EnemyScore.CalculateScore(Character, target, isMainTarget, distance);
                }
                else
                {
                    return AgentTemplate.UseSkill.BaseScore;
                }
            }

            protected override UseSkillAction? EvaluateNew(Character target)
            {
                Vector2D? direction = null;

                // Only Flash, Rush and ThrowItem get a direction; other skills are used with a
                // null direction.
                switch (Character.CharacterSkill)
                {
                    case Flash flash:
                        direction = GetRandomDirector(target,
                            AgentTemplate.UseSkill.FlashRandomMinAngle, AgentTemplate.UseSkill.FlashRandomMaxAngle,
                            requireDirection: true);
                        break;

                    case Rush rush:
                        direction = GetRandomDirector(target,
                            AgentTemplate.UseSkill.RushRandomMinAngle, AgentTemplate.UseSkill.RushRandomMaxAngle,
                            requireDirection: true);
                        break;

                    case ThrowItem throwItem:
                        direction = GetRandomDirector(target,
                            AgentTemplate.UseSkill.ThrowItemMinAngle, AgentTemplate.UseSkill.ThrowItemMaxAngle,
                            requireDirection: false);
                        break;
                }

                return new UseSkillAction(Character.CharacterSkill, target, direction);
            }

            private Vector2D? GetRandomDirector(Character target, float minAngle, float maxAngle, bool requireDirection = true)
            {
                // The direction is taken between collider centers, not transform positions.
                Vector2D targetPosition = target.Collider.Position + target.Collider.Center;
                Vector2D position = Character.Collider.Position + Character.Collider.Center;

                Vector2D direction = Vector2D.Normalize(targetPosition - position);
                // A normalized vector has length 1, so a squared length under 0.5 means no usable
                // direction came out. In that case the character's input direction is used
                // instead.
                if (direction.LengthSquared() < 0.5f)
                    direction = Character.Motion.InputDirection;

                // The random offset is applied only when both angle bounds are non-zero. If either
                // bound is zero, Flash and Rush use the raw direction and ThrowItem gets no
                // direction.
                if (minAngle != 0f && maxAngle != 0f)
                {
                    float angle = MathUtils.GetRotationAngle(direction) + Character.Random.Range(minAngle, maxAngle);
                    return MathUtils.GetRotationDirection(angle);
                }
                else
                {
                    return requireDirection ? direction : (Vector2D?)null;
                }
            }

            protected override bool EvaluateContinue(UseSkillAction action)
            {
                // A skill use is never continued by score: the base EvaluateContinue turns this
                // into NegativeScore.
                return false;
            }

            private Character GetTarget()
            {
                // When Character.Cat is set, the chase-mouse target is used; otherwise the
                // escape-cat target. If that is null, the nearest enemy within the field-of-view
                // radius is used.
                Character target = Character.Cat != null ? Observation.ChaseMouseTarget : Observation.EscapeCatTarget;
                if (target != null)
                    return target;

                return Observation.GetNearestEnemy(Character.FieldOfView.Radius, true)?.Character;
            }

            /// <summary>
            /// Adds a template delay after the last completed skill. Example: a skill completed at
            /// 4000 with an ExtraCooldownDuration of 1500 stays blocked while the time is below
            /// 5500.
            /// </summary>
            private bool IsExtraCoolingDown => Observation.LastSkillCompleteTime + AgentTemplate.UseSkill.ExtraCooldownDuration > Character.Simulator.Time;
        }
    }
}
