/*
 * Action that runs MimicState, with an evaluator that always proposes it, never ends it and gives
 * it a fixed score.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal struct MimicAction : IAction
    {
        public static readonly MimicAction Default = default(MimicAction);

        public bool IsSameAction(IAction other)
        {
            return other is MimicAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new MimicState());
        }

        public override string ToString()
        {
            return $"{nameof(MimicAction)}";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                return MimicAction.Default;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                return true;
            }

            protected override float CalculateTargetScore()
            {
                // This fixed value is below the 130000 used by MoveThroughOneWayPassageAction's
                // evaluator.
                return 100000;
            }
        }
    }
}
