/*
 * Sends a character that is carrying cheese toward a cheese storage spot owned by its own team.
 * The evaluator gathers candidate spots, scores each one by distance through the template, and
 * builds a path to the chosen spot. The runner then approaches the spot's scene element along that
 * stored path. The action stays alive while cheese is still carried and the path is valid and not
 * yet completed.
 */
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal struct TransportCheeseAction : IAction
    {
        public readonly CheeseStorageSpot Spot;
        /// <summary>
        /// This path is found at evaluation time and is reused both by the runner and by
        /// EvaluateContinue.
        /// </summary>
        public readonly EscapePathFinder.Path Path;

        public TransportCheeseAction(CheeseStorageSpot spot, EscapePathFinder.Path path)
        {
            Spot = spot;
            Path = path;
        }

        #region IAction

        public bool IsSameAction(IAction other)
        {
            var actualOther = other as TransportCheeseAction?;
            // Two actions match when they target the same spot, whatever their paths.
            return actualOther != null && actualOther.Value.Spot == Spot;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachSceneElementState(Spot.Element, Path));
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", "TransportCheeseAction", Spot);
        }

        #endregion IAction

        //####################################################################

        #region Evaluator

        internal class Evaluator : ActionEvaluator<TransportCheeseAction, CheeseStorageSpot>
        {
            public Evaluator(SimpleAgent agent) :
                base(agent)
            {
            }

            /// <summary>
            /// Returning false rules out the action. Returning true with an empty list happens when
            /// every owned spot is filtered out.
            /// </summary>
            protected override bool FilterTargets(IList<CheeseStorageSpot> targets)
            {
                if (!AgentTemplate.CanDoAction(CharacterAIActionMask.TransportCheese))
                    return false;

                if (!Character.CheeseTransporter.IsTransportingCheese)
                    return false;

                foreach (var spot in Character.Scene.CheeseStorageSpots)
                {
                    if (!spot.IsOwnerTeam(Character.Team))
                        continue;

                    // Owned spots near a dangerous enemy are skipped.
                    if (Observation.IsEnemyDangerous(spot.Transform.Position))
                        continue;

                    targets.Add(spot);
                }

                return true;
            }

            protected override float CalculateTargetScore(CheeseStorageSpot target)
            {
                var distance = Observation.CalculateDistance(target.Transform, Character.Transform);

                // Closer spots are scored through the template's distance curve.
                return AgentTemplate.TransportCheese.CalculateScore(distance);
            }

            protected override TransportCheeseAction? EvaluateNew(CheeseStorageSpot target)
            {
                // If FindPath returns null, this target yields no action.
                var path = Observation.PathFinder.FindPath(target.Element, null, true, -1, -1, false);
                if (path != null)
                    return new TransportCheeseAction(target, path);

                return null;
            }

            protected override bool EvaluateContinue(TransportCheeseAction action)
            {
                // Dropping the cheese, invalidating the path or reaching its end each stop the
                // action.
                return Character.CheeseTransporter.IsTransportingCheese &&
                       action.Path.IsValid && !action.Path.IsCompleted;
            }
        }

        #endregion Evaluator
    }
}
