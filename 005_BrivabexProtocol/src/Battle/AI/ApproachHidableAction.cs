/*
 * Proposes moving into a hiding spot, with separate rules for cats and mice. Each evaluator
 * refuses while the character is already hiding or preparing to hide. Otherwise it finds the
 * nearest hidable element in view, picks a random point inside it and plans a path there, and the
 * action follows that path through ApproachPositionState. Cats hide only when cheese is nearby and
 * no enemy is in view, while mice decide from how many mice are still alive. Both evaluators give
 * the same score, the HideInGrass base score, when that action is allowed.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System.Linq;


    internal struct ApproachHidableAction : IAction
    {
        public readonly HidableElement Hidable;
        public readonly EscapePathFinder.Path Path;

        public ApproachHidableAction(HidableElement hidable, EscapePathFinder.Path path)
        {
            this.Hidable = hidable;
            this.Path = path;
        }

        /// <summary>
        /// Matches on the hidable element alone, so a new path to the same element counts as the
        /// same action.
        /// </summary>
        public bool IsSameAction(IAction other)
        {
            return other is ApproachHidableAction eventAction && eventAction.Hidable == this.Hidable;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachPositionState(this.Path));
        }

        public override string ToString()
        {
            return $"{nameof(ApproachHidableAction)} -> {this.Hidable.TheTemplate.GroupId}";
        }

        internal class CatEvaluator : SimpleActionEvaluator
        {
            public CatEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            /// <summary>
            /// The checks run in order, and any of them can end the search with null: hiding state,
            /// enemy in view, nearby cheese, then a hidable element and a path to it.
            /// </summary>
            protected override IAction EvaluateNew()
            {
                if (this.Character.GrassHider.IsHidePreparing || this.Character.GrassHider.IsHiding)
                {
                    return null;
                }
                var nearestEnemy = this.Observation.GetNearestEnemy(AgentTemplate.ViewRadius);
                if (nearestEnemy != null)
                {
                    return null;
                }
                // Cheese counts as present if a cheese lamp is in view while CheeseSpawner2 is
                // idle or spawning. Failing that, it counts if a cheese storage spot is in view
                // while the spawner is spawning or disabled, so in the spawning state both lookups
                // can run.
                var hasCheese = false;
                if (this.Character.Scene.CheeseSpawner2.IsIdle || this.Character.Scene.CheeseSpawner2.IsSpawning)
                {
                    var cheeseLamp = this.Observation.GetNearestCheeseLamp(AgentTemplate.ViewRadius, 0);
                    hasCheese = cheeseLamp != null;
                }
                if (!hasCheese && (this.Character.Scene.CheeseSpawner2.IsSpawning || this.Character.Scene.CheeseSpawner2.IsDisabled))
                {
                    var statureSpot = this.Observation.GetNearestCheeseStorageSpot(AgentTemplate.ViewRadius, 0);
                    hasCheese = statureSpot != null;
                }
                if (!hasCheese)
                {
                    return null;
                }
                var hidable = this.Observation.GetNearestHidable(AgentTemplate.ViewRadius);
                if (hidable == null)
                {
                    return null;
                }
                var position = this.Observation.GetRandomPositionInHidable(hidable);
                var path = this.Observation.PathFinder.FindPath(position, true);
                return path == null ? null : new ApproachHidableAction(hidable, path);
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var approachHidableAction = (ApproachHidableAction)action;
                // Stops once hiding has begun, or once the path is no longer valid or has been
                // walked to the end.
                return !this.Character.GrassHider.IsHiding && approachHidableAction.Path.IsValid && !approachHidableAction.Path.IsCompleted;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.HideInGrass) ? AgentTemplate.HideInGrass.BaseScore : NegativeScore;
            }
        }

        internal class MouseEvaluator : SimpleActionEvaluator
        {
            public MouseEvaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                if (this.Character.GrassHider.IsHiding || this.Character.GrassHider.IsHidePreparing)
                {
                    return null;
                }
                var deadMiceCount = this.Character.Scene.Mice.Count(m => m.Life.IsDead);
                var aliveMiceCount = this.Character.Scene.Mice.Count(m => m.Life.IsAlive);
                // Unless the template ignores mouse counts, the mouse hides only when dead mice
                // outnumber living ones or at most one mouse is alive. With 3 alive and 1 dead it
                // does not hide; with 2 alive and 3 dead it does, and with a single living mouse
                // it always may.
                if (!AgentTemplate.HideInGrass.HideInGrassIgnoreMouseCount && deadMiceCount <= aliveMiceCount && aliveMiceCount > 1)
                {
                    return null;
                }
                // The enemy check uses the dedicated HideInGrassFindCatRadius rather than the view
                // radius used by the cat rule.
                if (this.Observation.GetNearestEnemy(AgentTemplate.HideInGrass.HideInGrassFindCatRadius) != null)
                {
                    return null;
                }
                var hidable = this.Observation.GetNearestHidable(AgentTemplate.ViewRadius);
                if (hidable == null)
                {
                    return null;
                }
                var position = this.Observation.GetRandomPositionInHidable(hidable);
                var path = this.Observation.PathFinder.FindPath(position, true);
                return path == null ? null : new ApproachHidableAction(hidable, path);
            }

            protected override bool EvaluateContinue(IAction action)
            {
                // Unlike the cat rule, continuation ignores the path and depends only on whether
                // hiding has started.
                return !this.Character.GrassHider.IsHiding;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.HideInGrass) ? AgentTemplate.HideInGrass.BaseScore : NegativeScore;
            }
        }
    }
}
