/*
 * Proposes using a held Fake item while it is releasing and no enemy is within the field-of-view
 * radius. The same test both starts and keeps the action, which runs FakeState.
 */
namespace Brivabex.Protocol.Battle.AI
{

    internal struct FakeAction : IAction
    {
        public static readonly FakeAction Default = default(FakeAction);

        public bool IsSameAction(IAction other)
        {
            return other is FakeAction;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new FakeState());
        }

        public override string ToString()
        {
            return $"{nameof(FakeAction)} ";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                // The shared Default value is cast to IAction so the conditional can return null.
                return this.CanFake() ? (IAction)FakeAction.Default : null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                return this.CanFake();
            }

            private bool CanFake()
            {
                // The null-conditional gives null when there is no ItemPicker, and the pattern
                // fails for null, so such characters never fake.
                return (this.Character.ItemPicker?.HoldingItem as Fake) is Fake {IsReleasing: true} && this.Observation.GetNearestEnemy(this.Character.FieldOfView.Radius) == null;
            }

            protected override float CalculateTargetScore()
            {
                return AgentTemplate.CanDoAction(CharacterAIActionMask.UseItem) ? AgentTemplate.UseItem.FakeScore : NegativeScore;
            }
        }
    }
}
