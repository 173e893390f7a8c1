/*
 * Defines the bot's movement actions as small value types, each with the evaluators that pick and
 * keep them. Each action struct stores its target plus a path or a point. IsSameAction compares
 * targets and flags but never the path or point. CreateRunner wraps a movement state in an
 * ActionRunner. Each nested evaluator follows one pattern: FilterTargets checks the template's
 * action mask and the character's state, then collects candidates; CalculateTargetScore rates
 * them; EvaluateNew builds an action or null when no path is found; EvaluateContinue decides
 * whether a running action is kept. ChaseMouseEvaluator caches two flags in FilterTargets that its
 * later calls read, so FilterTargets must run first in each round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    #region Mouse

    /// <summary>
    /// Approaches an enemy character along a precomputed path, optionally running. PretendChaseing
    /// records that the path was built toward a point near the enemy rather than toward the enemy.
    /// </summary>
    internal struct RunningChaseEnemyAction : IAction
    {
        public readonly EnemyView.Enemy Enemy;
        public readonly EscapePathFinder.Path Path;
        public readonly bool UseRunning;
        public readonly bool PretendChaseing;

        public RunningChaseEnemyAction(EnemyView.Enemy target, EscapePathFinder.Path path, bool useRunning, bool pretendChaseing)
        {
            Enemy = target;
            Path = path;
            UseRunning = useRunning;
            PretendChaseing = pretendChaseing;
        }

        /// <summary>
        /// The Path field is left out of the comparison, so a re-evaluated chase of the same enemy
        /// with the same flags counts as the same action even when its path differs.
        /// </summary>
        public bool IsSameAction(IAction other)
        {
            // Casting to the nullable struct yields null for any other action type or a null
            // argument, which makes the first clause fail.
            var action = other as RunningChaseEnemyAction?;
            return null != action
                   && action.Value.Enemy == Enemy
                   && action.Value.UseRunning == UseRunning
                   && action.Value.PretendChaseing == PretendChaseing;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // Both plain and pretended chases use the approach state; the pretend case differs
            // only in the path passed in.
            return new ActionRunner(
                runner,
                new ApproachCharacterState(Enemy.Character, Path, UseRunning)
            );
        }

        public override string ToString()
        {
            return $"RunningChaseEnemyAction -> {Enemy}({UseRunning}, {PretendChaseing})";
        }

        #region Evaluator

        // for mouse
        internal class ChaseMouseEvaluator : ActionEvaluator<RunningChaseEnemyAction, EnemyView.Enemy>
        {
            /// <summary>
            /// Set in FilterTargets and read by EvaluateNew: true while the chase-mouse cooldown is
            /// active, meaning a chase may only be pretended.
            /// </summary>
            private bool m_enablePretending;
            /// <summary>
            /// Set in FilterTargets and read by CalculateTargetScore and EvaluateNew, so every
            /// candidate in one round shares the same running choice.
            /// </summary>
            private bool m_useRunning;

            public ChaseMouseEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.ChaseMouse))
                    return false;

                // Unless the template allows it, the bot does not chase when one or no living mice
                // remain in the scene.
                if (!AgentTemplate.ChaseMouse.EnableChaseLastMouse
                    && Character.Scene.Mice.Count(m => m.Life.IsAlive) <= 1)
                    return false;

                // During the cooldown the chase is still allowed, but only as a pretend chase, and
                // only when the template enables pretending.
                m_enablePretending = Observation.IsChaseMouseCoolingDown();
                if (m_enablePretending && !AgentTemplate.ChaseMouse.EnablePretending)
                    return false;

                m_useRunning = AgentTemplate.ChaseMouse.EnableRunning && Observation.CanRun();
                foreach (var observed in Observation.EnemyView.Enemies)
                {
                    if (Observation.CanChaseMouse(observed.Character))
                        targets.Add(observed);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                // The trailing false marks this as the non-rolling score; the rolling evaluator
                // passes true for the same target.
                float score = AgentTemplate.ChaseMouse.CalculateScore(target, m_useRunning, false);
                return score;
            }

            protected override RunningChaseEnemyAction? EvaluateNew(EnemyView.Enemy target)
            {
                Vector2D? pretendDestination = null;
                // A pretend destination is only computed for a target that is currently visible.
                // While cooling down, an invisible target therefore gets an ordinary chase path.
                if (m_enablePretending && target.IsVisible(false, false))
                    pretendDestination = Observation.GetAroundPosition(target, AgentTemplate.ChaseMouse.PretendDistance, target.Character.Collider.Radius);

                bool pretendChaseing = pretendDestination.HasValue;
                // A pretend chase passes PretendDistance plus 0.1 as the deviation distance. For
                // example, with PretendDistance 2 the value is 2.1, slightly more than the ring
                // the destination was placed on. Ordinary chases use the template's default
                // deviation.
                var path = Observation.PathFinder.FindPath(
                    target,
                    pretendDestination,
                    true,
                    pretendChaseing ? (AgentTemplate.ChaseMouse.PretendDistance + 0.1f) : AgentTemplate.EscapePath.DefaultDeviationDistance,
                    enableFallback: true);
                // When no path is found, no action is produced for this target.
                return null != path ? (RunningChaseEnemyAction?)new RunningChaseEnemyAction(target, path, m_useRunning, pretendChaseing) : null;
            }

            protected override bool EvaluateContinue(RunningChaseEnemyAction action)
            {
                // The chase ends as soon as the enemy can no longer be chased, the path becomes
                // invalid, or the path is completed.
                return Observation.CanChaseMouse(action.Enemy.Character) && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        // for cat
        internal class ChaseCatEvaluator : ActionEvaluator<RunningChaseEnemyAction, EnemyView.Enemy>
        {
            public ChaseCatEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseGhostHammer))
                    return false;

                if (!Character.Mouse.IsGhost)
                    return false;

                // When there is no mouse or no tombstone, the lifted comparison is false and the
                // check passes. It only rejects when the remaining tombstone time is known and
                // below the threshold; GhostEvaluator below uses the opposite test.
                if (Character.Mouse?.Tombstone?.RemainingTime < AgentTemplate.GhostEscapeTimeThreshold)
                    return false;

                foreach (var observed in Observation.EnemyView.Enemies)
                {
                    if (!observed.IsVisible(true, true))
                        continue;

                    // Only characters with a Cat component are candidates.
                    if (null == observed.Character.Cat)
                        continue;

                    targets.Add(observed);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                return AgentTemplate.ChaseCat.CalculateScore(target.Distance);
            }

            protected override RunningChaseEnemyAction? EvaluateNew(EnemyView.Enemy target)
            {
                // The destination is a point around the cat at the ghost-hammer distance. The path
                // below allows 0.1 extra, so for a distance of 1.5 it tolerates 1.6.
                Vector2D destination = Observation.GetAroundPosition(target, DataConfig.Battle.MouseGhostHammerDistance, minDistance: NegativeScore);
                EscapePathFinder.Path path = Observation.PathFinder.FindPath(
                    target,
                    destination,
                    false,
                    DataConfig.Battle.MouseGhostHammerDistance + 0.1f);
                return null != path ? (RunningChaseEnemyAction?)new RunningChaseEnemyAction(target, path, false, false) : null;
            }

            protected override bool EvaluateContinue(RunningChaseEnemyAction action)
            {
                // Continuing also requires the character to still be a ghost and the cat to remain
                // visible.
                return Character.Mouse.IsGhost && action.Enemy.IsVisible(true, true) && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        /// <summary>
        /// Chases a visible enemy that is carrying cheese, but only while this character holds a
        /// Tire that is releasing.
        /// </summary>
        internal class ChaseCheeseTransporterEvaluator : ActionEvaluator<RunningChaseEnemyAction, EnemyView.Enemy>
        {
            public ChaseCheeseTransporterEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseItem))
                    return false;

                // The parameterless overload checks this character's own state; the overload
                // taking an enemy checks each candidate.
                if (!CanChaseeCheeseTransporter())
                    return false;

                foreach (var target in Observation.EnemyView.Enemies)
                {
                    if (CanChaseeCheeseTransporter(target))
                        targets.Add(target);
                }

                return true;
            }

            private bool CanChaseeCheeseTransporter()
            {
                // The pattern match fails for a missing picker, an empty hand or any item that is
                // not a Tire.
                return Character.ItemPicker?.HoldingItem is Tire tire
                    && tire.IsReleasing;
            }

            private bool CanChaseeCheeseTransporter(EnemyView.Enemy enemy)
            {
                if (!enemy.IsVisible(true, true))
                    return false;

                // Comparing with true treats a missing CheeseTransporter component as not
                // transporting.
                return enemy.Character.CheeseTransporter?.IsTransportingCheese == true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                return AgentTemplate.UseItem.EnemyScore.CalculateScore(Character, target.Character, false, target.Distance);
            }

            protected override RunningChaseEnemyAction? EvaluateNew(EnemyView.Enemy target)
            {
                // Running reuses the chase-mouse template setting, not a setting of its own.
                bool useRunning = AgentTemplate.ChaseMouse.EnableRunning && Observation.CanRun();
                var path = Observation.PathFinder.FindPath(target, enableEscape: true);
                return null != path ? (RunningChaseEnemyAction?)new RunningChaseEnemyAction(target, path, useRunning, false) : null;
            }

            protected override bool EvaluateContinue(RunningChaseEnemyAction action)
            {
                // Both the held releasing Tire and the target's visibility with cheese are
                // rechecked every time, so dropping the tire or the enemy losing the cheese ends
                // the chase.
                return CanChaseeCheeseTransporter()
                       && CanChaseeCheeseTransporter(action.Enemy)
                       && action.Path.IsValid
                       && !action.Path.IsCompleted;
            }
        }
        #endregion
    }

    /// <summary>
    /// Flees from a character along a path toward an escape position, optionally running.
    /// </summary>
    internal struct RunningEscapeAction : IAction
    {
        public readonly Character Target;
        public readonly EscapePathFinder.Path Path;
        public readonly bool UseRunning;

        public RunningEscapeAction(Character target, EscapePathFinder.Path path, bool useRunning)
        {
            Target = target;
            Path = path;
            UseRunning = useRunning;
        }

        public bool IsSameAction(IAction other)
        {
            var action = other as RunningEscapeAction?;
            // Like the chase action, the path is ignored, so only the fled-from character and the
            // running flag decide sameness.
            return null != action && action.Value.Target == Target && action.Value.UseRunning == UseRunning;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(
                runner,
                new RunningEscapeState(Path, UseRunning)
            );
        }

        public override string ToString()
        {
            return $"RunningEscapeAction -> {Target}";
        }

        #region Evaluator

        internal class MouseEvaluator : ActionEvaluator<RunningEscapeAction, EnemyView.Enemy>
        {
            public MouseEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.EscapeFromCat))
                    return false;

                // The Max safe-distance figure is used while already escaping and the Min figure
                // otherwise, so the radius that starts an escape can differ from the one that
                // sustains it.
                float escapeFromEnemyDistance = Observation.IsEscaping
                    ? AgentTemplate.EscapeFromEnemy.CalculateMaxSafeDistance(Character)
                    : AgentTemplate.EscapeFromEnemy.CalculateMinSafeDistance(Character);
                // Comparing squared distances avoids a square root. For example, a safe distance
                // of 6 gives 36, so an enemy with DistanceSquared 40 is skipped and one with 30 is
                // kept.
                float escapeFromEnemyDistanceSquared = escapeFromEnemyDistance * escapeFromEnemyDistance;
                foreach (var enemy in Observation.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible(true, true))
                        continue;
                    if (enemy.DistanceSquared > escapeFromEnemyDistanceSquared)
                        continue;
                    targets.Add(enemy);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                return AgentTemplate.EscapeFromEnemy.CalculateScore(Character, target, false);
            }

            protected override RunningEscapeAction? EvaluateNew(EnemyView.Enemy target)
            {
                bool useRunning = AgentTemplate.EscapeFromEnemy.EnableRunning && Observation.CanRun();
                // The escape position is derived from the chosen enemy alone; other nearby enemies
                // only affect which enemy scores highest.
                Vector2D escapePosition = Observation.GetEscapePosition(target.Character);
                var path = Observation.PathFinder.FindPath(escapePosition, enableEscape: true);
                return null != path ? (RunningEscapeAction?)new RunningEscapeAction(target.Character, path, useRunning) : null;
            }

            protected override bool EvaluateContinue(RunningEscapeAction action)
            {
                // The fled-from enemy's position is not rechecked; the escape lasts until the path
                // becomes invalid or is completed.
                return action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        /// <summary>
        /// Flees from any visible enemy, regardless of distance, once a ghost mouse's tombstone
        /// time has run down to the threshold.
        /// </summary>
        internal class GhostEvaluator : ActionEvaluator<RunningEscapeAction, EnemyView.Enemy>
        {
            public GhostEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.EscapeFromCat))
                    return false;

                // When the tombstone time is unknown, the lifted comparison is false and fleeing
                // stays allowed. With a threshold of 5, a remaining time of 8 rejects fleeing and
                // a remaining time of 4 allows it.
                if (Character.Mouse?.Tombstone?.RemainingTime > AgentTemplate.GhostEscapeTimeThreshold)
                    return false;

                foreach (var enemy in Observation.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible(true, true))
                        continue;

                    targets.Add(enemy);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                return AgentTemplate.EscapeFromEnemy.CalculateScore(Character, target, false);
            }

            protected override RunningEscapeAction? EvaluateNew(EnemyView.Enemy target)
            {
                Vector2D escapeTarget = Observation.GetEscapePosition(target.Character);
                var path = Observation.PathFinder.FindPath(escapeTarget, enableEscape: true);
                // Ghosts never run while fleeing.
                return null != path ? (RunningEscapeAction?)new RunningEscapeAction(target.Character, path, false) : null;
            }

            protected override bool EvaluateContinue(RunningEscapeAction action)
            {
                return action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Walks a path to a treasure's item in order to pick it up. Sameness depends on the treasure
    /// only.
    /// </summary>
    internal struct PickUpTreasureAction : IAction
    {
        public readonly Treasure Treasure;
        public readonly EscapePathFinder.Path Path;

        public PickUpTreasureAction(Treasure treasure, EscapePathFinder.Path path)
        {
            Treasure = treasure;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            var action = other as PickUpTreasureAction?;
            return null != action && action.Value.Treasure == Treasure;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new PickUpTreasureState(Treasure, Path));
        }

        public override string ToString()
        {
            return $"{nameof(PickUpTreasureAction)} -> {Treasure}";
        }

        #region Evaluator

        internal class Evaluator : ActionEvaluator<PickUpTreasureAction, Treasure>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<Treasure> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.PickUpTreasure))
                    return false;
                // Nothing is picked up while the held item is releasing or while cheese is being
                // carried.
                if (Character.ItemPicker.HoldingItem?.IsReleasing == true || Character.CheeseTransporter?.IsTransportingCheese == true)
                    return false;

                int supplyTreasureCount = Character.Scene.Treasures.Count(c => c.Template.IsSupply);
                // The reserve is the sum of MaxTreasureCount over spawners of supply treasure,
                // times the template percentage. For example, spawners with 4 and 6 and a
                // percentage of 0.3 give a reserve of 3.
                float supplyTreasureMax = Character.Scene.TreasureSpawners.Sum(s => s.TreasureTemplate.IsSupply ? s.Template.MaxTreasureCount : 0) * AgentTemplate.PickUpSupplyTreasure.ReserveTreasurePercent;
                // Attack treasures are every treasure in the scene that is not supply.
                int attackTreasureCount = Character.Scene.Treasures.Count - supplyTreasureCount;
                float attackTreasureMax = Character.Scene.TreasureSpawners.Sum(s => !s.TreasureTemplate.IsSupply ? s.Template.MaxTreasureCount : 0) * AgentTemplate.PickUpAttackTreasure.ReserveTreasurePercent;

                foreach (var treasure in Character.Scene.Treasures)
                {
                    if (treasure.Template.IsSupply)
                    {
                        // Treasures of a kind are ignored while the scene holds fewer of that kind
                        // than its reserve. With a reserve of 3, two supply treasures on the map
                        // are all skipped; once there are three, they all become candidates.
                        if (supplyTreasureCount < supplyTreasureMax)
                            continue;
                        if (!Observation.CanPickUpTreasure(true))
                            continue;
                    }
                    else
                    {
                        // An attack treasure is skipped while any item is already held. Supply
                        // treasures do not have this check.
                        if (Character.ItemPicker.IsHoldingItem)
                            continue;
                        if (attackTreasureCount < attackTreasureMax)
                            continue;
                        if (!Observation.CanPickUpTreasure(false))
                            continue;
                    }

                    if (!Observation.IsVisible(treasure))
                        continue;

                    // A treasure is skipped when its position is near a dangerous enemy, or when
                    // another AI already targets it, so bots do not compete for the same one.
                    if (Observation.IsEnemyDangerous(treasure.Transform.Position))
                        continue;

                    if (Observation.IsTargetedByOtherAI(treasure))
                        continue;

                    targets.Add(treasure);
                }

                return true;
            }

            protected override float CalculateTargetScore(Treasure target)
            {
                float distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                // The distance is scored by the template matching the treasure's kind.
                return target.Template.IsSupply
                    ? AgentTemplate.PickUpSupplyTreasure.CalculateScore(distance)
                    : AgentTemplate.PickUpAttackTreasure.CalculateScore(distance);
            }

            protected override PickUpTreasureAction? EvaluateNew(Treasure target)
            {
                var path = Observation.PathFinder.FindPath(target.Item, true);
                return null != path ? (PickUpTreasureAction?)new PickUpTreasureAction(target, path) : null;
            }

            protected override bool EvaluateContinue(PickUpTreasureAction action)
            {
                // Continuing also stops once the treasure is destroyed, for example after it has
                // been picked up.
                return !action.Treasure.IsDestroyed && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        #endregion
    }

    /// <summary>
    /// Moves toward an endangered teammate, either by rolling straight at them or by approaching
    /// along a path, running or not.
    /// </summary>
    internal struct RescueFriendAction : IAction
    {
        public readonly Character Friend;
        public readonly EscapePathFinder.Path Path;
        public readonly bool UseRunning;
        public readonly bool UseRolling;

        public RescueFriendAction(Character friend, EscapePathFinder.Path path, bool useRunning, bool useRolling)
        {
            Friend = friend;
            Path = path;
            UseRunning = useRunning;
            UseRolling = useRolling;
        }

        public bool IsSameAction(IAction other)
        {
            // Only the friend matters; switching between rolling and running for the same friend
            // counts as the same action.
            return other is RescueFriendAction action && action.Friend == Friend;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // Rolling ignores the stored path and passes no position, so RollingState gets only
            // the friend.
            return UseRolling
                ? new ActionRunner(
                    runner,
                    new RollingState(Friend, null)
                )
                : new ActionRunner(
                     runner,
                     new ApproachCharacterState(Friend, Path, UseRunning)
                );
        }

        public override string ToString()
        {
            return $"{nameof(RescueFriendAction)} -> ({Friend})";
        }

        #region Evaluator

        internal class Evaluator : ActionEvaluator<RescueFriendAction, Character>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.RescueMouse))
                    return false;

                if (!CanRescueFriend())
                    return false;

                // A friend qualifies when it is another living character with a Mouse component.
                foreach (var friend in Character.Team.Characters)
                {
                    if (friend == Character || friend.Life.IsDead)
                        continue;
                    if (null == friend.Mouse)
                        continue;

                    // An AI-controlled friend that is already escaping is taken without checking
                    // distance to enemies.
                    if (friend.AI.IsAIEnabled && friend.AI.IsEscaping)
                    {
                        targets.Add(friend);
                        continue;
                    }

                    // Any other friend qualifies when at least one visible enemy is inside
                    // DangerDistance. The break stops a friend from being added twice. For
                    // example, a DangerDistance of 5 gives 25, so an enemy 4 away (16) counts.
                    foreach (var enemy in Observation.EnemyView.Enemies)
                    {
                        if (!enemy.IsVisible(true, true))
                            continue;

                        float dangerDistance = AgentTemplate.RescueMouse.DangerDistance;
                        float distanceSquared = Vector2D.DistanceSquared(friend.Transform.Position, enemy.Position);
                        if (distanceSquared < dangerDistance * dangerDistance)
                        {
                            targets.Add(friend);
                            break;
                        }
                    }
                }

                return true;
            }

            private bool CanRescueFriend()
            {
                // A cat can always rescue.
                if (Character.Cat != null)
                    return true;

                if (Character.Mouse != null)
                {
                    if (Character.CheeseTransporter?.IsTransportingCheese == true)
                        return false;

                    // A mouse needs either a held, non-releasing item whose template id is listed
                    // in RescueItems, or an idle skill whose id is listed in RescueSkills.
                    // Carrying cheese rules both out.
                    var item = Character.ItemPicker.HoldingItem;
                    bool useItemRecue = null != item && false == item.IsReleasing && Array.Exists(
                                                AgentTemplate.RescueMouse.RescueItems,
                                                i => i == item.ItemTemplate.Id);

                    var skill = Character.CharacterSkill;
                    bool useSkillRecue = skill.IsIdle && Array.Exists(
                                             AgentTemplate.RescueMouse.RescueSkills,
                                             i => i == skill.SkillTemplate.Id);

                    return useItemRecue || useSkillRecue;
                }

                // Neither cat nor mouse: no rescue.
                return false;
            }

            protected override float CalculateTargetScore(Character target)
            {
                float distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                return AgentTemplate.RescueMouse.CalculateScore(distance);
            }

            protected override RescueFriendAction? EvaluateNew(Character target)
            {
                // Rolling takes priority; running is considered only when rolling is not possible,
                // so both flags are never true together.
                bool useRolling = Observation.CanRoll();
                bool useRunning = !useRolling && Observation.CanRun();
                // The path leads to a point at SafeDistance around the friend's collider, not onto
                // the friend.
                Vector2D destination = Observation.GetAroundPosition(target.Collider, AgentTemplate.RescueMouse.SafeDistance, minDistance: NegativeScore);
                var path = Observation.PathFinder.FindPath(
                    target,
                    destination,
                    enableEscape: true);
                return null != path ? (RescueFriendAction?)new RescueFriendAction(target, path, useRunning, useRolling) : null;
            }

            protected override bool EvaluateContinue(RescueFriendAction action)
            {
                // The friend's danger is not rechecked while the action continues; only the path
                // state decides.
                return action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        #endregion
    }

    /// <summary>
    /// Rolls toward a point set when the action is created, either the target's position at that
    /// moment or a randomly rotated point. No path is used.
    /// </summary>
    internal struct RollingChaseEnemyAction : IAction
    {
        public readonly Character Target;
        public readonly Vector2D ChasePosition;

        public RollingChaseEnemyAction(Character target, Vector2D chasePosition)
        {
            Target = target;
            ChasePosition = chasePosition;
        }

        public bool IsSameAction(IAction other)
        {
            // Only the target matters, so a new random chase point for the same target counts as
            // the same action.
            return other is RollingChaseEnemyAction action && action.Target == Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(
                runner,
                new RollingState(Target, ChasePosition)
            );
        }

        public override string ToString()
        {
            return $"{nameof(RollingChaseEnemyAction)} -> {Target}({ChasePosition})";
        }

        #region Evaluator

        internal class Evaluator : ActionEvaluator<RollingChaseEnemyAction, EnemyView.Enemy>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.ChaseMouse))
                    return false;

                if (!AgentTemplate.ChaseMouse.EnableRolling)
                    return false;

                // These gates mirror ChaseMouseEvaluator, except that an active cooldown rejects
                // rolling outright instead of allowing a pretend chase.
                if (!AgentTemplate.ChaseMouse.EnableChaseLastMouse
                    && Character.Scene.Mice.Count(m => m.Life.IsAlive) <= 1)
                    return false;

                if (Observation.IsChaseMouseCoolingDown())
                    return false;

                bool useRolling = Observation.CanRoll();
                if (!useRolling)
                    return false;

                foreach (var observed in Observation.EnemyView.Enemies)
                {
                    if (Observation.CanChaseMouse(observed.Character))
                        targets.Add(observed);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                return AgentTemplate.ChaseMouse.CalculateScore(target, false, true);
            }

            protected override RollingChaseEnemyAction? EvaluateNew(EnemyView.Enemy target)
            {
                // A zero bound on either angle disables the random offset, and the roll aims
                // straight at the target's current position.
                if (AgentTemplate.ChaseMouse.MinRollingAngle == 0f || AgentTemplate.ChaseMouse.MaxRollingAngle == 0f)
                    return new RollingChaseEnemyAction(target.Character, target.Position);

                // The random point keeps the distance to the target but turns the direction by
                // randomAngle. For example, a target offset of (3,4) has length 5, so the point
                // lies 5 units from the character along the rotated direction.
                float randomAngle = Character.Random.Range(AgentTemplate.ChaseMouse.MinRollingAngle, AgentTemplate.ChaseMouse.MaxRollingAngle);
                Vector2D vector = target.Position - Character.Transform.Position;
                Vector2D direction = MathUtils.GetRotationDirection(MathUtils.GetRotationAngle(vector) + randomAngle);
                Vector2D random = Character.Transform.Position + direction * vector.Length();
                return new RollingChaseEnemyAction(target.Character, random);
            }

            protected override bool EvaluateContinue(RollingChaseEnemyAction action)
            {
                // Unlike the path-based actions, this continues only while the character's runner
                // is running or rolling.
                return Character.Runner.IsRunning || Character.Runner.IsRolling;
            }
        }

        #endregion
    }

    /// <summary>
    /// Rolls toward an escape position computed once from the enemy when the action is created.
    /// </summary>
    internal struct RollingEscapeAction : IAction
    {
        public readonly Character Target;
        public readonly Vector2D EscapePosition;

        public RollingEscapeAction(Character target, Vector2D escapePosition)
        {
            Target = target;
            EscapePosition = escapePosition;
        }

        public bool IsSameAction(IAction other)
        {
            // The escape position is ignored in the comparison, so the same enemy means the same
            // action.
            return other is RollingEscapeAction action && action.Target == Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(
                runner,
                new RollingState(Target, EscapePosition)
            );
        }

        public override string ToString()
        {
            return $"{nameof(RollingEscapeAction)} -> {Target}({EscapePosition})";
        }

        #region Evaluator

        internal class Evaluator : ActionEvaluator<RollingEscapeAction, EnemyView.Enemy>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnemyView.Enemy> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.EscapeFromCat))
                    return false;
                if (!AgentTemplate.EscapeFromEnemy.EnableRolling)
                    return false;

                bool useRolling = Observation.CanRoll();
                if (!useRolling)
                    return false;

                // The distance gate matches the one in RunningEscapeAction.MouseEvaluator, with
                // Max while already escaping and Min otherwise, but it also requires rolling to be
                // enabled and possible.
                float escapeFromEnemyDistance = Observation.IsEscaping
                    ? AgentTemplate.EscapeFromEnemy.CalculateMaxSafeDistance(Character)
                    : AgentTemplate.EscapeFromEnemy.CalculateMinSafeDistance(Character);
                float escapeFromEnemyDistanceSquared = escapeFromEnemyDistance * escapeFromEnemyDistance;
                foreach (var enemy in Observation.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible(true, true))
                        continue;
                    if (enemy.DistanceSquared > escapeFromEnemyDistanceSquared)
                        continue;
                    targets.Add(enemy);
                }

                return true;
            }

            protected override float CalculateTargetScore(EnemyView.Enemy target)
            {
                // The trailing true asks for the rolling variant of the escape score.
                return AgentTemplate.EscapeFromEnemy.CalculateScore(Character, target, true);
            }

            protected override RollingEscapeAction? EvaluateNew(EnemyView.Enemy target)
            {
                var escapePosition = Observation.GetEscapePosition(target.Character);
                // No path is searched, so this evaluator produces an action for every chosen
                // target.
                return new RollingEscapeAction(target.Character, escapePosition);
            }

            protected override bool EvaluateContinue(RollingEscapeAction action)
            {
                // The escape lasts only while the runner is running or rolling.
                return Character.Runner.IsRunning || Character.Runner.IsRolling;
            }
        }

        #endregion
    }
}
