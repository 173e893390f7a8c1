/*
 * Proposes chasing the nearest mouse that is a ghost. The evaluator chooses a point around that
 * mouse's collider using the template's ChaseMouseGhostDistance and plans a path to the mouse's
 * character toward that point. The runner follows the path with ApproachCharacterState. The chase
 * lasts while the mouse is still a ghost and the path is valid and unfinished, and it scores
 * ChaseMouseGhostScore when the action mask allows it.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using Brivabex.Physics;

    internal struct ChaseMouseGhostAction : IAction
    {
        public readonly Mouse Target;
        public readonly EscapePathFinder.Path Path;

        public ChaseMouseGhostAction(Mouse target, EscapePathFinder.Path path)
        {
            this.Target = target;
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // The same target means the same action, regardless of the path.
            return other is ChaseMouseGhostAction eventAction && eventAction.Target == this.Target;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachCharacterState(this.Target.Character, this.Path, false));
        }

        public override string ToString()
        {
            return $"{nameof(ChaseMouseGhostAction)} -> {this.Target}";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                var target = this.Observation.GetNearestGhost();
                if (target == null)
                {
                    return null;
                }
                var position = this.Observation.GetAroundPosition(target.Collider, AgentTemplate.ChaseMouseGhostDistance, NegativeScore);
                var path = this.Observation.PathFinder.FindPath(target.Character, position, false);
                return path == null ? null : new ChaseMouseGhostAction(target, path);
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var chaseMouseGhostAction = (ChaseMouseGhostAction)action;
                return chaseMouseGhostAction.Target.IsGhost && chaseMouseGhostAction.Path.IsValid && !chaseMouseGhostAction.Path.IsCompleted;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.ChaseMouseGhost) ? AgentTemplate.ChaseMouseGhostScore : NegativeScore;
            }
        }
    }
}
