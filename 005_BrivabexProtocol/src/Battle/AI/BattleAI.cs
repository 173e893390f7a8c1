/*
 * Defines battle AI actions, each a struct implementing IAction paired with a nested Evaluator
 * derived from ActionEvaluator. Each evaluator overrides FilterTarget or FilterTargets to decide
 * whether the action applies and to collect candidates. CalculateTargetScore scores them,
 * EvaluateNew builds the action (usually after a path search, returning null when no path exists),
 * and EvaluateContinue says whether a running action should be kept. An action turns itself into
 * an ActionRunner around a state that approaches a character, item, scene element or position, or
 * that aborts the current activity.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Data-free action that drops the cheese this character is transporting; every instance is
    /// interchangeable, so Default is shared.
    /// </summary>
    internal struct AbortCheeseTransportAction : IAction
    {
        public static readonly AbortCheeseTransportAction Default = new AbortCheeseTransportAction();

        public bool IsSameAction(IAction other)
        {
            return other is AbortCheeseTransportAction;
        }

        /// <summary>
        /// Runs AbortCheeseTransportState, which carries no parameters.
        /// </summary>
        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new AbortCheeseTransportState());
        }

        public override string ToString()
        {
            return "AbortCheeseTransportAction";
        }

        internal class Evaluator : ActionEvaluator<AbortCheeseTransportAction>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Returns true when the character holds cheese and must let it go. That happens when
            /// the template forbids cheese transport at all, or when it forbids carrying winning
            /// cheese and this cheese would close the gap.
            /// </summary>
            protected override bool FilterTarget()
            {
                // Without a transporter or a cheese there is nothing to abort, so the action does
                // not apply.
                if (Character.CheeseTransporter?.Cheese == null) return false;
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.TransportCheese)) return true;

                // Points the team still needs; for example MaxScore 10 and Score 7 give a gap of
                // 3.
                var scoreDiff = MathUtils.SafeSub(Character.Team.MaxScore, Character.Team.Score);
                // With a gap of 3 and a cheese worth 3 TeamScore, 3 <= 3 holds, so carrying it
                // would win and the template forbids that.
                if (!AgentTemplate.TransportCheese.EnableTransportWinningCheese && scoreDiff <= Character.CheeseTransporter.Cheese.TheTemplate.TeamScore)
                    return true;

                return false;
            }

            /// <summary>
            /// Fixed score, higher than the 140000 and 100000 used by the other abort evaluators in
            /// this file.
            /// </summary>
            protected override float CalculateTargetScore()
            {
                return 150000;
            }

            protected override AbortCheeseTransportAction? EvaluateNew()
            {
                return Default;
            }

            /// <summary>
            /// Returns false, so this evaluator never keeps an already running abort action.
            /// </summary>
            protected override bool EvaluateContinue(AbortCheeseTransportAction action)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A character carrying a time bomb walks to a living teammate; Path is the route found for
    /// that approach.
    /// </summary>
    internal struct AbortTimeBombByFriendAction : IAction
    {
        public readonly TimeBomb TimeBomb;
        public readonly Character Target;
        public readonly EscapePathFinder.Path Path;

        public AbortTimeBombByFriendAction(TimeBomb timeBomb, Character target, EscapePathFinder.Path path)
        {
            TimeBomb = timeBomb;
            Target = target;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Identity is the bomb and the teammate only, so a recomputed Path still counts as the
            // same action.
            return other is AbortTimeBombByFriendAction && ((AbortTimeBombByFriendAction) other).TimeBomb == TimeBomb && ((AbortTimeBombByFriendAction) other).Target == Target;
        }

        /// <summary>
        /// Approaches the teammate without running, following the stored path.
        /// </summary>
        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachCharacterState(Target, Path, useRunning: false));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "AbortTimeBombByFriendAction", Target);
        }

        internal class Evaluator : ActionEvaluator<AbortTimeBombByFriendAction, Character>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Collects teammates close enough to meet before this character's bomb runs out.
            /// Returns false only when the action is disallowed or no bomb is carried; with no
            /// teammate in reach it still returns true with an empty list.
            /// </summary>
            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.AbortTimeBomb)) return false;
                if (Character.TimeBombTransporter?.TimeBomb == null) return false;

                // Remaining bomb time converted from thousandths to seconds; 2000 gives 2.
                var timeBombRemainingSeconds = Character.TimeBombTransporter.TimeBomb.RemainingDuration.Value / 1000;

                float friendMaxSpeed = Character.MaxSpeed;
                // Squared reach of this character in the remaining time; at speed 5 for 2 seconds
                // this is 25 * 4 = 100.
                float distance1 = friendMaxSpeed * friendMaxSpeed * timeBombRemainingSeconds * timeBombRemainingSeconds;
                foreach (var target in Character.Team.Characters)
                {
                    if (target == Character || !target.Life.IsAlive)
                        continue;

                    float targetMaxSpeed = target.MaxSpeed;
                    float distance2 = targetMaxSpeed * targetMaxSpeed * timeBombRemainingSeconds * timeBombRemainingSeconds;

                    // The squared distance is tested against the sum of both squared reaches. With
                    // both at 100 the limit is 200, so a teammate at squared distance 150 (about
                    // 12.2) is kept and one at 250 is skipped.
                    float targetDistanceSquared = Observation.QueryDistanceSquared(target.Transform, Character.Transform);
                    if (targetDistanceSquared > distance1 + distance2)
                        continue;

                    // Teammates standing where an enemy is dangerous are excluded.
                    if (Observation.IsEnemyDangerous(target.Transform.Position))
                        continue;

                    targets.Add(target);
                }
                return true;
            }

            protected override float CalculateTargetScore(Character target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                return AgentTemplate.AbortTimeBomb.CalculateScore(distance);
            }

            /// <summary>
            /// Builds a path to the teammate; with no path, no action is produced for this target.
            /// </summary>
            protected override AbortTimeBombByFriendAction? EvaluateNew(Character target)
            {
                var path = Observation.PathFinder.FindPath(target, null);
                if (path == null) return null;

                return new AbortTimeBombByFriendAction(Character.TimeBombTransporter.TimeBomb, target, path);
            }

            /// <summary>
            /// Continues while this character still holds a bomb and the path is valid and not yet
            /// finished.
            /// </summary>
            protected override bool EvaluateContinue(AbortTimeBombByFriendAction action)
            {
                return Character.TimeBombTransporter.TimeBomb != null
                    && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }

    /// <summary>
    /// This character walks to a living teammate who carries a time bomb; Path is the route to that
    /// teammate.
    /// </summary>
    internal struct AbortTimeBombBySelfAction : IAction
    {
        public readonly TimeBomb TimeBomb;
        public readonly Character Target;
        public readonly EscapePathFinder.Path Path;

        public AbortTimeBombBySelfAction(TimeBomb timeBomb, Character target, EscapePathFinder.Path path)
        {
            TimeBomb = timeBomb;
            Target = target;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Identity is the teammate's bomb and the teammate, not the path.
            return other is AbortTimeBombBySelfAction && ((AbortTimeBombBySelfAction) other).TimeBomb == TimeBomb && ((AbortTimeBombBySelfAction) other).Target == Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachCharacterState(Target, Path, useRunning: false));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "AbortTimeBombBySelfAction", Target);
        }

        internal class Evaluator : ActionEvaluator<AbortTimeBombBySelfAction, Character>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Collects teammates carrying a bomb whom this character can reach in time, skipping
            /// any already targeted by another AI. Unlike the other time-bomb evaluators, it
            /// returns false when no teammate qualifies.
            /// </summary>
            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.AbortTimeBomb)) return false;

                foreach (var target in Character.Team.Characters)
                {
                    if (target == Character || !target.Life.IsAlive)
                        continue;

                    if (target.TimeBombTransporter?.TimeBomb == null)
                        continue;

                    // Seconds left on the teammate's bomb, not on any bomb of this character.
                    var timeBombRemainingSeconds = target.TimeBombTransporter.TimeBomb.RemainingDuration.Value / 1000;

                    float friendMaxSpeedSelf = Character.MaxSpeed;
                    float distance1 = friendMaxSpeedSelf * friendMaxSpeedSelf * timeBombRemainingSeconds * timeBombRemainingSeconds;

                    float friendMaxSpeedOther = target.MaxSpeed;
                    float distance2 = friendMaxSpeedOther * friendMaxSpeedOther * timeBombRemainingSeconds * timeBombRemainingSeconds;

                    // Same reach test as the friend variant: squared distance must not exceed the
                    // sum of both characters' squared reach over the teammate's remaining bomb
                    // time.
                    float targetDistanceSquared = Observation.QueryDistanceSquared(target.Transform, Character.Transform);
                    if (targetDistanceSquared > distance1 + distance2)
                        continue;

                    // Leaves a teammate to whichever AI already targets it, so two agents do not
                    // converge on the same carrier.
                    if (Observation.IsTargetedByOtherAI(target))
                        continue;

                    if (Observation.IsEnemyDangerous(target.Transform.Position))
                        continue;

                    targets.Add(target);
                }

                if (targets.Count <= 0) return false;
                return true;
            }

            protected override float CalculateTargetScore(Character target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                var score = AgentTemplate.AbortTimeBomb.CalculateScore(distance);
                return score;
            }

            /// <summary>
            /// The action records the teammate's bomb, taken when the action is built.
            /// </summary>
            protected override AbortTimeBombBySelfAction? EvaluateNew(Character target)
            {
                var path = Observation.PathFinder.FindPath(target, null);
                if (path == null) return null;

                return new AbortTimeBombBySelfAction(target.TimeBombTransporter.TimeBomb, target, path);
            }

            /// <summary>
            /// Continues while the target teammate still carries a bomb and the path is valid and
            /// unfinished.
            /// </summary>
            protected override bool EvaluateContinue(AbortTimeBombBySelfAction action)
            {
                return action.Target.TimeBombTransporter.TimeBomb != null
                       && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }

    /// <summary>
    /// A character carrying a time bomb walks to one of its team's character spawners.
    /// </summary>
    internal struct AbortTimeBombBySpawnerAction : IAction
    {
        public readonly TimeBomb TimeBomb;
        public readonly CharacterSpawner MouseSpawner;
        public readonly EscapePathFinder.Path Path;

        public AbortTimeBombBySpawnerAction(TimeBomb timeBomb, CharacterSpawner mouseSpawner, EscapePathFinder.Path path)
        {
            TimeBomb = timeBomb;
            MouseSpawner = mouseSpawner;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Identity is the bomb and the spawner, not the path.
            return other is AbortTimeBombBySpawnerAction && ((AbortTimeBombBySpawnerAction) other).TimeBomb == TimeBomb && ((AbortTimeBombBySpawnerAction) other).MouseSpawner == MouseSpawner;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // Approaches the spawner's scene element rather than its position.
            return new ActionRunner(runner, new ApproachSceneElementState(MouseSpawner.Element, Path));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "AbortTimeBombBySpawnerAction", MouseSpawner);
        }

        internal class Evaluator : ActionEvaluator<AbortTimeBombBySpawnerAction, CharacterSpawner>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Collects spawners owned by this team within reach before the bomb runs out. It
            /// returns true even when none qualify.
            /// </summary>
            protected override bool FilterTargets(IList<CharacterSpawner> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.AbortTimeBomb)) return false;
                if (Character.TimeBombTransporter?.TimeBomb == null) return false;

                var timeBombRemainingSeconds = Character.TimeBombTransporter.TimeBomb.RemainingDuration.Value / 1000;

                float friendMaxSpeed = Character.MaxSpeed;
                // Only this character moves here, so the limit is its own squared reach; at speed
                // 5 for 2 seconds a spawner at squared distance 100 or less is kept.
                float distance = friendMaxSpeed * friendMaxSpeed * timeBombRemainingSeconds * timeBombRemainingSeconds;
                foreach (var spawner in Character.Scene.CharacterSpawners)
                {
                    // Spawners owned by other teams are ignored.
                    if (!spawner.IsOwnerTeam(Character.Team))
                        continue;

                    float targetDistanceSquared = Observation.QueryDistanceSquared(spawner.Transform, Character.Transform);
                    if (targetDistanceSquared > distance)
                        continue;

                    if (Observation.IsEnemyDangerous(spawner.Transform.Position))
                        continue;

                    targets.Add(spawner);
                }
                return true;
            }

            protected override float CalculateTargetScore(CharacterSpawner target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                return AgentTemplate.AbortTimeBomb.CalculateScore(distance);
            }

            protected override AbortTimeBombBySpawnerAction? EvaluateNew(CharacterSpawner target)
            {
                // The path targets the spawner's element, matching what the runner approaches.
                var path = Observation.PathFinder.FindPath(target.Element, null);
                if (path == null) return null;

                return new AbortTimeBombBySpawnerAction(Character.TimeBombTransporter.TimeBomb, target, path);
            }

            protected override bool EvaluateContinue(AbortTimeBombBySpawnerAction action)
            {
                // Continues while this character still holds a bomb and the path is valid and
                // unfinished.
                return Character.TimeBombTransporter.TimeBomb != null
                    && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }

    /// <summary>
    /// Data-free action that cancels trampoline aiming; Default is the shared instance.
    /// </summary>
    internal struct AbortTrampolineAimAction : IAction
    {
        public static readonly AbortTrampolineAimAction Default = new AbortTrampolineAimAction();

        public bool IsSameAction(IAction other)
        {
            return other is AbortTrampolineAimAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new AbortTrampolineAimState());
        }

        public override string ToString()
        {
            return "AbortTrampolineAimAction";
        }

        internal class Evaluator : ActionEvaluator<AbortTrampolineAimAction>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Applies only when the character has a trampolinist component that can jump; a
            /// missing component counts as false.
            /// </summary>
            protected override bool FilterTarget()
            {
                return Character.Trampolinist?.CanJump() ?? false;
            }

            protected override float CalculateTargetScore()
            {
                // Fixed score, the lowest of the three abort evaluators here.
                return 100000;
            }

            protected override AbortTrampolineAimAction? EvaluateNew()
            {
                return Default;
            }

            /// <summary>
            /// Returns false, so a running trampoline abort is never kept by this evaluator.
            /// </summary>
            protected override bool EvaluateContinue(AbortTrampolineAimAction action)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Data-free action that stops the character from driving a vehicle.
    /// </summary>
    internal struct AbortVehicleDrivingAction : IAction
    {
        public static readonly AbortVehicleDrivingAction Default = new AbortVehicleDrivingAction();

        public bool IsSameAction(IAction other)
        {
            return other is AbortVehicleDrivingAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new AbortVehicleDrivingState());
        }

        public override string ToString()
        {
            return "AbortVehicleDrivingAction";
        }

        internal class Evaluator : ActionEvaluator<AbortVehicleDrivingAction>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTarget()
            {
                // Applies only when the template forbids driving and the character is currently
                // driving; a missing driver component counts as not driving.
                return !AgentTemplate.CanDoAction(CharacterAIActionMask.DriveVehicle) && (Character.VehicleDriver?.IsDriving ?? false);
            }

            protected override float CalculateTargetScore()
            {
                return 140000;
            }

            protected override AbortVehicleDrivingAction? EvaluateNew()
            {
                return Default;
            }

            /// <summary>
            /// Returns false, so a running driving abort is never kept by this evaluator.
            /// </summary>
            protected override bool EvaluateContinue(AbortVehicleDrivingAction action)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Approach toward a cheese lamp or cheese, identified by its Transform, along a path ending
    /// near it.
    /// </summary>
    internal struct ApproachCheeseLampAction : IAction
    {
        public readonly Transform Transform;
        public readonly EscapePathFinder.Path Path;

        public ApproachCheeseLampAction(Transform transform, EscapePathFinder.Path path)
        {
            Transform = transform;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Identity is the Transform only; the path is ignored.
            return other is ApproachCheeseLampAction && ((ApproachCheeseLampAction) other).Transform == Transform;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // If the transform belongs to an Item the runner approaches that item, otherwise it
            // just walks the path to its end position.
            var item = Transform.Entity as Item;
            if (item != null) return new ActionRunner(runner, new ApproachItemState(item, Path));

            return new ActionRunner(runner, new ApproachPositionState(Path));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "ApproachCheeseLampAction", Transform.Id);
        }

        internal class Evaluator : ActionEvaluator<ApproachCheeseLampAction, Collider>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// Picks targets by the state of CheeseSpawner2. A cat aims at the lamp nearest the
            /// enemy mice while the spawner is idle; anyone aims at the spawning lamp while it
            /// spawns. When the spawner is disabled and the template enables it, idle cheeses are
            /// the targets. In any other state it returns true with no targets.
            /// </summary>
            protected override bool FilterTargets(IList<Collider> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.ApproachCheeseLamp)) return false;

                // For a cat, no enemy mouse centre or no nearby lamp makes the whole action
                // inapplicable.
                if (Character.Cat != null && Character.Scene.CheeseSpawner2.IsIdle)
                {
                    var enemyMouseCenter = Observation.GetEnemyMouseCenter();
                    if (enemyMouseCenter == null) return false;

                    var cheeseLamp = Observation.GetNearestCheeseLamp(enemyMouseCenter.Value);
                    if (cheeseLamp == null) return false;

                    targets.Add(cheeseLamp.Collider);
                }
                else if (Character.Scene.CheeseSpawner2.IsSpawning)
                {
                    // Only one lamp spawns at a time, so it is the sole candidate.
                    var spawningLamp = Character.Scene.CheeseSpawner2.SpawningLamp;

                    // A mouse abandons the action entirely if the spawning lamp is near a
                    // dangerous enemy; cats ignore this check.
                    if (Character.Mouse != null && Observation.IsEnemyDangerous(spawningLamp.Transform.Position))
                        return false;

                    targets.Add(spawningLamp.Collider);
                }
                else if (AgentTemplate.ApproachCheeseLamp.EnableApproachCheese && Character.Scene.CheeseSpawner2.IsDisabled)
                {
                    // Each idle cheese is a candidate, except those near a dangerous enemy when
                    // this character is a mouse.
                    foreach (var target in Character.Scene.Cheeses)
                    {
                        if (!target.IsIdle)
                            continue;

                        if (Character.Mouse != null && Observation.IsEnemyDangerous(target.Transform.Position))
                            continue;

                        targets.Add(target.Collider);
                    }
                }
                return true;
            }

            /// <summary>
            /// Scores by distance and, for cats, by time since the enemy was last seen; mice always
            /// pass 0 elapsed time.
            /// </summary>
            protected override float CalculateTargetScore(Collider target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                uint seenElapsedTime = 0;
                if (Character.Cat != null) seenElapsedTime = MathUtils.SafeSub(CurrentTime, Observation.EnemyView.LastSeeTime);
                var score = AgentTemplate.ApproachCheeseLamp.CalculateScore(distance, seenElapsedTime);
                return score;
            }

            protected override ApproachCheeseLampAction? EvaluateNew(Collider target)
            {
                // Picks a point around the target within ApproachRadius, passing NegativeScore to
                // the lookup, so the agent stops near the lamp rather than on it.
                var approachAround = Observation.GetAroundPosition(target, AgentTemplate.ApproachCheeseLamp.ApproachRadius, NegativeScore);
                // Escape is enabled for this path search, unlike the time-bomb approaches which
                // pass null.
                var path = Observation.PathFinder.FindPath(approachAround, enableEscape: true);
                if (path == null) return null;

                return new ApproachCheeseLampAction(target.Transform, path);
            }

            /// <summary>
            /// Stops when the target is destroyed or the path becomes invalid or completes.
            /// </summary>
            protected override bool EvaluateContinue(ApproachCheeseLampAction action)
            {
                return !action.Transform.IsDestroyed && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }

    /// <summary>
    /// Approach to an energy potion item, shared by the eat and pick-up evaluators.
    /// </summary>
    internal struct ApproachEnergyPotionAction : IAction
    {
        public readonly EnergyPotion EnergyPotion;
        public readonly EscapePathFinder.Path Path;

        public ApproachEnergyPotionAction(EnergyPotion potion, EscapePathFinder.Path path)
        {
            EnergyPotion = potion;
            Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Identity is the potion, not the path.
            return other is ApproachEnergyPotionAction && ((ApproachEnergyPotionAction) other).EnergyPotion == EnergyPotion;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachItemState(EnergyPotion.Item, Path));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "ApproachEnergyPotionAction", EnergyPotion);
        }

        /// <summary>
        /// Base for both potion evaluators: it gathers potions passing the subclass's per-potion
        /// FilterTarget and builds paths to them.
        /// </summary>
        internal abstract class Evaluator : ActionEvaluator<ApproachEnergyPotionAction, EnergyPotion>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnergyPotion> targets)
            {
                // Potions are only considered while CheeseSpawner2 is idle.
                if (!Character.Scene.CheeseSpawner2.IsIdle) return false;

                foreach (var target in Character.Scene.EnergyPotions)
                {
                    if (!FilterTarget(target))
                        continue;

                    targets.Add(target);
                }
                return true;
            }

            protected abstract bool FilterTarget(EnergyPotion potion);

            protected override ApproachEnergyPotionAction? EvaluateNew(EnergyPotion target)
            {
                // Escape-enabled path to the potion's item; no path means no action for that
                // potion.
                var path = Observation.PathFinder.FindPath(target.Item, enableEscape: true);
                if (path == null) return null;

                return new ApproachEnergyPotionAction(target, path);
            }

            protected override bool EvaluateContinue(ApproachEnergyPotionAction action)
            {
                // Stops once the potion is destroyed or the path is invalid or completed.
                return !action.EnergyPotion.IsDestroyed && action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        /// <summary>
        /// Evaluator for eating a potion, gated by the EatEnergyPotion action flag and cooldown.
        /// </summary>
        internal class EatEvaluator : Evaluator
        {
            public EatEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnergyPotion> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.EatEnergyPotion)) return false;
                return base.FilterTargets(targets);
            }

            protected override bool FilterTarget(EnergyPotion potion)
            {
                // The check ignores the potion, so during cooldown every potion is rejected and
                // afterwards every one passes.
                if (CurrentTime - Observation.LastEatEnergyPotion < AgentTemplate.EatEnergyPotion.CooldownDuration)
                    return false;
                return true;
            }

            protected override float CalculateTargetScore(EnergyPotion target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                return AgentTemplate.EatEnergyPotion.CalculateScore(distance);
            }
        }

        /// <summary>
        /// Evaluator for picking up a potion to carry, gated by flag, cooldown and a full
        /// inventory.
        /// </summary>
        internal class PickUpEvaluator : Evaluator
        {
            public PickUpEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTargets(IList<EnergyPotion> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.PickUpEnergyPotion)) return false;
                // Cooldown counts from the last pickup; while it runs no candidates are gathered
                // at all.
                if (CurrentTime - Observation.LastPickEnergyPotion < AgentTemplate.PickUpEnergyPotion.CooldownDuration) return false;
                // A character already holding the maximum potions gathers no candidates.
                if (Character.EnergyPotionPicker.IsFullEnergyPotion) return false;
                return base.FilterTargets(targets);
            }

            /// <summary>
            /// Rejects potions near a dangerous enemy or already targeted by another AI.
            /// </summary>
            protected override bool FilterTarget(EnergyPotion potion)
            {
                if (Observation.IsEnemyDangerous(potion.Transform.Position))
                    return false;

                if (Observation.IsTargetedByOtherAI(potion))
                    return false;

                return true;
            }

            protected override float CalculateTargetScore(EnergyPotion target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);
                var score = AgentTemplate.PickUpEnergyPotion.CalculateScore(distance);
                return score;
            }

            /// <summary>
            /// Abandons an in-progress pickup as soon as the inventory becomes full, before the
            /// base checks on the potion and path.
            /// </summary>
            protected override bool EvaluateContinue(ApproachEnergyPotionAction action)
            {
                if (Character.EnergyPotionPicker.IsFullEnergyPotion) return false;
                return base.EvaluateContinue(action);
            }
        }
    }
}
