/*
 * Decides whether an AI character already hidden in grass should keep hiding, with separate rules
 * for cats and mice. Each evaluator proposes the shared Default action only while the character is
 * hiding and GetNearestEnemy, called with the current grass group id, finds no enemy in range. The
 * runner for this action is an idle state, so the character stays where it is. Cats also need a
 * cheese lamp or storage spot nearby before they start hiding, and which of the two counts depends
 * on the cheese spawner's state. Once a mouse is hiding, it keeps hiding only while dead mice
 * outnumber living ones or at most one mouse is alive.
 */
using System.Linq;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct StayHidingAction : IAction
    {
        /// <summary>
        /// One shared instance is enough because the struct holds no fields, so every
        /// StayHidingAction is interchangeable.
        /// </summary>
        public static readonly StayHidingAction Default = new StayHidingAction();

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as StayHidingAction?;
            // Any StayHidingAction matches any other, since there is no target to compare.
            return actualOther != null;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            // Hiding is carried out by idling in place.
            return new ActionRunner(runner, new IdleState(false));
        }

        public override string ToString()
        {
            return "StayHidingAction";
        }

        #endregion IAction

        #region CatEvaluator

        internal class CatEvaluator : SimpleActionEvaluator
        {
            public CatEvaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                if (Character.GrassHider.IsHiding)
                {
                    // The cat's search range is its field-of-view radius, and the grass group it
                    // is hiding in is passed along.
                    var nearestEnemy =
                        Observation.GetNearestEnemy(Character.FieldOfView.Radius, false, Character.GrassHider.GrassGroupId);

                    if (nearestEnemy == null)
                    {
                        var isCheeseStuffNearby = false;
                        // Lamps are checked while the spawner is idle or spawning. Storage spots
                        // are checked only when no lamp was found and the spawner is spawning or
                        // disabled. For example, while spawning, a lamp in view is enough and a
                        // storage spot is the fallback; while idle, only lamps count.
                        if (Character.Scene.CheeseSpawner2.IsIdle || Character.Scene.CheeseSpawner2.IsSpawning)
                        {
                            var cheeseLamp = Observation.GetNearestCheeseLamp(AgentTemplate.ViewRadius, 0);
                            isCheeseStuffNearby = cheeseLamp != null;
                        }

                        if (!isCheeseStuffNearby &&
                            (Character.Scene.CheeseSpawner2.IsSpawning || Character.Scene.CheeseSpawner2.IsDisabled))
                        {
                            var spot = Observation.GetNearestCheeseStorageSpot(AgentTemplate.ViewRadius, 0);
                            isCheeseStuffNearby = spot != null;
                        }

                        // Without cheese objects nearby the cat returns null and does not start
                        // hiding, even when no enemy is in range.
                        if (isCheeseStuffNearby)
                            return StayHidingAction.Default;
                    }
                }

                return null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                // Continuing needs only that the cat is still hidden and no enemy is within view
                // radius; the cheese check applies only when starting.
                if (Character.GrassHider.IsHiding)
                {
                    var nearestEnemy =
                        Observation.GetNearestEnemy(Character.FieldOfView.Radius, false, Character.GrassHider.GrassGroupId);

                    if (nearestEnemy == null)
                        return true;
                }

                return false;
            }

            protected override float CalculateTargetScore()
            {
                // A fixed template score, or NegativeScore when HideInGrass is not an allowed
                // action.
                return AgentTemplate.CanDoAction(CharacterAIActionMask.HideInGrass)
                           ? (float)AgentTemplate.HideInGrass.StayHidingScore
                           : NegativeScore;
            }
        }

        #endregion CatEvaluator

        //####################################################################

        #region MouseEvaluator

        internal class MouseEvaluator : SimpleActionEvaluator
        {
            public MouseEvaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                if (Character.GrassHider.IsHiding)
                {
                    // Mice search up to the template's abort-hiding distance rather than their
                    // field of view.
                    var nearestEnemy =
                        Observation.GetNearestEnemy(AgentTemplate.HideInGrass.AbortHidingDistance, false, Character.GrassHider.GrassGroupId);

                    if (nearestEnemy == null)
                        // continue hiding...
                        return StayHidingAction.Default;
                }

                return null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                if (Character.GrassHider.IsHiding)
                {
                    // Counts run over the scene's whole mouse list. With 3 dead and 2 alive, or a
                    // single survivor, hiding may go on; with 1 dead and 3 alive it ends.
                    var deadMouseCount = Character.Scene.Mice.Count(m => m.Life.IsDead);
                    var aliveMouseCount = Character.Scene.Mice.Count(m => m.Life.IsAlive);

                    if (deadMouseCount > aliveMouseCount || aliveMouseCount <= 1)
                    {
                        var nearestEnemy =
                            Observation.GetNearestEnemy(AgentTemplate.HideInGrass.AbortHidingDistance, false, Character.GrassHider.GrassGroupId);

                        if (nearestEnemy == null)
                            // continue hiding...
                            return true;
                    }
                }

                return false;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.HideInGrass)
                           ? (float)AgentTemplate.HideInGrass.StayHidingScore
                           : NegativeScore;
            }
        }

        #endregion MouseEvaluator
    }
}
