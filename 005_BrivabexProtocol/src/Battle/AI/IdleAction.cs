/*
 * Action that puts the character into IdleState created with false; every IdleAction counts as the
 * same action.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal struct IdleAction : IAction
    {
        public static readonly IdleAction Default = default(IdleAction);

        public bool IsSameAction(IAction other)
        {
            return other is IdleAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new IdleState(false));
        }

        public override string ToString()
        {
            return $"{nameof(IdleAction)}";
        }
    }
}
