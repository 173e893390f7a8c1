/*
 * While the character cannot move, offers an idle action that waits until movement becomes
 * possible.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal struct WaitForMovableAction : IAction
    {
        public static readonly WaitForMovableAction Default = new WaitForMovableAction();

        public bool IsSameAction(IAction other)
        {
            return other is WaitForMovableAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new IdleState(checkMovable: true));
        }

        public override string ToString()
        {
            return nameof(WaitForMovableAction);
        }

        internal class Evaluator : ActionEvaluator<WaitForMovableAction>
        {
            public Evaluator(SimpleAgent agent)
                : base(agent)
            { }

            protected override bool FilterTarget()
            {
                // Only a character that cannot move gets this action, and the action keeps running
                // while that holds.
                return !CanMove();
            }

            protected override float CalculateTargetScore()
            {
                // A fixed score, the same on every evaluation; ActionEvaluator<TAction> only
                // requires it to be above 0.
                return 110000f;
            }

            protected override WaitForMovableAction? EvaluateNew()
            {
                return WaitForMovableAction.Default;
            }

            protected override bool EvaluateContinue(WaitForMovableAction action)
            {
                return !CanMove();
            }

            private bool CanMove()
            {
                // The lambda is true for every motion entry except one whose Id equals the current
                // skill's Id. When there is no skill, the comparison is against null.
                return Character.Motion.CanMove(m => (InstanceId)m.Id != Character.CharacterSkill?.Id, false);
            }
        }
    }
}
