/*
 * Proposes walking to a random position when the template allows patrolling. Each new action plans
 * a path to a fresh random point and runs it with ApproachPositionState. It scores the template's
 * Patrol base score and lasts until the path is invalid or completed.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using Brivabex.Physics;

    internal struct PatrolAction : IAction
    {
        public readonly EscapePathFinder.Path Path;

        public PatrolAction(EscapePathFinder.Path path)
        {
            this.Path = path;
        }

        public bool IsSameAction(IAction other)
        {
            // Any PatrolAction matches, so a newly planned random path is treated as the same
            // action.
            return other is PatrolAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new ApproachPositionState(this.Path));
        }

        public override string ToString()
        {
            return $"{nameof(PatrolAction)}";
        }

        internal class Evaluator : ActionEvaluator<PatrolAction>
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override bool FilterTarget()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.Patrol);
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.Patrol.BaseScore;
            }

            protected override PatrolAction? EvaluateNew()
            {
                var position = this.Observation.GetRandomPosition();
                var path = this.Observation.PathFinder.FindPath(position, true, -1f, -1f, true);
                // When no path to the random point is found, no patrol is proposed on this
                // evaluation.
                return path == null ? (PatrolAction?)null : new PatrolAction(path);
            }

            protected override bool EvaluateContinue(PatrolAction action)
            {
                return action.Path.IsValid && !action.Path.IsCompleted;
            }
        }
    }
}
