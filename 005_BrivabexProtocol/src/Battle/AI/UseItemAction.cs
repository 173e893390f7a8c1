/*
 * Decides when and at whom an AI character uses its held item. Filtering first checks that the
 * action is allowed, that the extra cooldown has passed and that the item picker can use an item.
 * It then branches on the item type: Catcher and Fake target the character itself when nearby
 * scene objects make them worthwhile, while other items target visible living enemies within a
 * per-item distance. Enemy targets are scored through the template's enemy score and other targets
 * get a flat base score. For thrown items a randomly offset direction toward the target is
 * computed, and the action is never continued.
 */
using System;
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct UseItemAction : IAction
    {
        public readonly Character Target;
        public readonly Vector2D? Direction;

        public UseItemAction(Character target, Vector2D? direction)
        {
            Target = target;
            Direction = direction;
        }

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as UseItemAction?;
            // Any UseItemAction matches any other, whatever its target or direction.
            return actualOther != null;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new UseItemState(Target, Direction));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "UseItemAction", Target);
        }

        #region Evaluator

        internal class Evaluator : ActionEvaluator<UseItemAction, Character>
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override bool FilterTargets(IList<Character> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.UseItem))
                    return false;

                // IsExtraCoolingdown adds a template delay after the last use that Observation
                // records.
                if (IsExtraCoolingdown || !Character.ItemPicker.CanUseItem())
                    return false;

                // Each item type chooses its own filter, and any type not listed here is rejected
                // with a warning.
                switch (Character.ItemPicker.HoldingItem)
                {
                    case Catcher catcher:
                        return FilterCatcherTargets(targets);

                    case Fake fake:
                        return FilterFakeTargets(targets);

                    case Tire tire:
                        return FilterEnemies(targets, AgentTemplate.UseItem.TireUseDistance);

                    case Slingshot slingshot:
                        return FilterEnemies(targets, AgentTemplate.UseItem.SlingshotUseDistance);

                    case GluePuddle gluePuddle:
                        // Glue puddle disables cheese transporters as targets, so only natural
                        // enemies qualify.
                        return FilterEnemies(targets, AgentTemplate.UseItem.GluePuddleUseDistance, true, false);

                    case Push push:
                        return FilterEnemies(targets, AgentTemplate.UseItem.PushUseDistance);

                    case BananaPeel bananaPeel:
                        return FilterEnemies(targets, AgentTemplate.UseItem.BananaPeelUseDistance);

                    default:
                        Observation.Character.LogWarning("Unsupported item to use: {0}",
                                                         Character.ItemPicker.HoldingItem.ItemTemplate.Id);
                        return false;
                }
            }

            private bool FilterCatcherTargets(IList<Character> targets)
            {
                if (CanUseCatcher())
                {
                    targets.Add(Character);
                    return true;
                }

                return false;
            }

            private bool FilterFakeTargets(IList<Character> targets)
            {
                if (CanUseFake())
                {
                    targets.Add(Character);
                    return true;
                }

                return false;
            }

            private bool FilterEnemies(IList<Character> targets, float distance, bool enableNaturalEnemy = true,
                                       bool enableCheeseTransporter = true)
            {
                var distanceSquared = distance * distance;
                foreach (var enemy in Observation.EnemyView.Enemies)
                {
                    // Enemies are skipped when they are not visible, beyond the item's distance or
                    // dead.
                    if (!enemy.IsVisible(true, true) || enemy.DistanceSquared > distanceSquared ||
                        enemy.Character.Life.IsDead)
                        continue;

                    // A natural enemy is added and the cheese check is skipped, so no enemy is
                    // added twice.
                    if (enableNaturalEnemy && Character.Role.IsNatualEnemy(enemy.Character))
                    {
                        targets.Add(enemy.Character);
                        continue;
                    }

                    if (enableCheeseTransporter && enemy.Character.CheeseTransporter?.IsTransportingCheese == true)
                        targets.Add(enemy.Character);
                }

                // The result is true when the list holds any target after the loop.
                return targets.Count > 0;
            }

            protected override float CalculateTargetScore(Character target)
            {
                // Only enemy-team targets use the main-target flag and distance; any other target
                // gets BaseScore.
                if (Character.Team.IsEnemy(target.Team))
                {
                    var isMainTarget = Observation.IsMainTarget(target);
                    var distance = Observation.CalculateDistance(Character.Transform, target.Transform);
                    return AgentTemplate.UseItem.EnemyScore.CalculateScore(Character, target, isMainTarget, distance);
                }

                return (float)AgentTemplate.UseItem.BaseScore;
            }

            protected override UseItemAction? EvaluateNew(Character target)
            {
                Vector2D? direction = null;

                // Only Slingshot, Push and BananaPeel get a direction; every other item keeps
                // null.
                switch (Character.ItemPicker.HoldingItem)
                {
                    case Slingshot slingshot:
                    case Push push:
                    case BananaPeel bananaPeel:
                        // The random spread is used only when both angle bounds are nonzero.
                        if (AgentTemplate.UseItem.ThrowItemMinAngle != 0 &&
                            AgentTemplate.UseItem.ThrowItemMaxAngle != 0)
                        {
                            var angleOffset =
                                Character.Random.Range(AgentTemplate.UseItem.ThrowItemMinAngle,
                                                       AgentTemplate.UseItem.ThrowItemMaxAngle);
                            // The aim runs from the character's collider center to the target's
                            // collider center.
                            var characterToEnemy = target.Transform.Position + target.Collider.Center -
                                                   Character.Transform.Position - Character.Collider.Center;
                            // For example, a target at angle 90 with an offset of 5 gives 95
                            // before conversion to a direction.
                            var angle = MathUtils.GetRotationAngle(characterToEnemy) + angleOffset;

                            direction = MathUtils.GetRotationDirection(angle);
                        }

                        break;
                }

                return new UseItemAction(target, direction);
            }

            protected override bool EvaluateContinue(UseItemAction action)
            {
                // Returns false for every action, so this evaluator never asks to keep a use
                // going.
                return false;
            }

            #region Can Use Item

            private bool CanUseFake()
            {
                // A Fake is used only when no enemy is within view radius.
                var nearestEnemy = Observation.GetNearestEnemy(Character.FieldOfView.Radius, false)?.Character;
                if (nearestEnemy != null)
                    return false;

                // While the spawner is not disabled only lamps count; once it is disabled, storage
                // spots or eatable cheese within the same distance qualify.
                if (!Character.Scene.CheeseSpawner2.IsDisabled)
                {
                    var cheeseLamp = Observation.GetNearestCheeseLamp(AgentTemplate.UseItem.FakeNearbyDistance, 0);
                    if (cheeseLamp != null)
                        return true;
                }
                else
                {
                    var cheeseStorageSpot =
                        Observation.GetNearestCheeseStorageSpot(AgentTemplate.UseItem.FakeNearbyDistance, 0);
                    if (cheeseStorageSpot != null)
                        return true;

                    var eatableCheeseNearby = Observation.IsEatableCheeseNearby(AgentTemplate.UseItem.FakeNearbyDistance);
                    if (eatableCheeseNearby)
                        return true;
                }

                return false;
            }

            private bool CanUseCatcher()
            {
                // No Catcher is placed when another one lies within the overlap radius. Otherwise
                // a door, storage spot or lamp within use distance is enough, checked in that
                // order.
                if (Observation.HasNearbyCatcher(AgentTemplate.UseItem.CatcherOverlapRadius))
                    return false;

                var nearestDoor = Observation.GetNearestDoor(AgentTemplate.UseItem.CatcherUseDistance, 0);
                if (nearestDoor != null)
                    return true;

                var spot = Observation.GetNearestCheeseStorageSpot(AgentTemplate.UseItem.CatcherUseDistance, 0);
                if (spot != null)
                    return true;

                var lamp = Observation.GetNearestCheeseLamp(AgentTemplate.UseItem.CatcherUseDistance, 0);
                if (lamp != null)
                    return true;

                return false;
            }

            /// <summary>
            /// For example, with the last use at 10 and a duration of 2, items stay blocked while
            /// the time is below 12.
            /// </summary>
            private bool IsExtraCoolingdown =>
                Observation.LastItemUseTime + AgentTemplate.UseItem.ExtraCooldownDuration >
                Character.Simulator.Time;

            #endregion Can Use Item
        }

        #endregion
    }
}
