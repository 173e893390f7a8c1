/*
 * Proposes passing through a one-way passage whenever the character stands on one. The evaluator
 * tests the character's collider circle against the one-way passage collision layer. If the
 * overlapped box belongs to a scene element that has a OneWayPassage, it proposes moving through
 * it with MoveThroughOneWayPassageState. The action continues only while that same passage is
 * still overlapped, and its fixed score of 130000 is above MimicAction's 100000.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using Brivabex.Protocol.Battle.Physics;

    internal struct MoveThroughOneWayPassageAction : IAction
    {
        public readonly OneWayPassage OneWayPassage;

        public MoveThroughOneWayPassageAction(OneWayPassage oneWayPassage)
        {
            this.OneWayPassage = oneWayPassage;
        }

        public bool IsSameAction(IAction other)
        {
            return other is MoveThroughOneWayPassageAction eventAction && eventAction.OneWayPassage == this.OneWayPassage;
        }

        public ActionRunner CreateRunner(Agent.Runner runner)
        {
            return new ActionRunner(runner, new MoveThroughOneWayPassageState(this.OneWayPassage));
        }

        public override string ToString()
        {
            return $"{nameof(MoveThroughOneWayPassageAction)} -> {this.OneWayPassage}";
        }

        internal class Evaluator : SimpleActionEvaluator
        {
            /// <summary>
            /// Computed once and shared by every evaluator instance.
            /// </summary>
            private static readonly int LayerMask = CollisionLayerUtils.GetMask(CollisionLayer.OneWayPassage);

            public Evaluator(SimpleAgent agent) : base(agent)
            {
            }

            protected override IAction EvaluateNew()
            {
                OneWayPassage oneWayPassage;
                return this.IsStayOneWayPassage(out oneWayPassage) ? new MoveThroughOneWayPassageAction(oneWayPassage) : null;
            }

            protected override bool EvaluateContinue(IAction action)
            {
                var eventAction = (MoveThroughOneWayPassageAction)action;
                OneWayPassage oneWayPassage;
                // A different passage ends this action, even though the character is still on a
                // one-way passage.
                return this.IsStayOneWayPassage(out oneWayPassage) && eventAction.OneWayPassage == oneWayPassage;
            }

            private bool IsStayOneWayPassage(out OneWayPassage oneWayPassage)
            {
                oneWayPassage = null;
                // The circle is centred on the collider position plus its center offset and uses
                // the collider radius.
                if (!this.Character.Scene.Physics.OverlapCircle(out ICollider collider, this.Character.Collider.Position + this.Character.Collider.Center, this.Character.Collider.Radius, LayerMask))
                {
                    return false;
                }
                // A hit on another kind of collider, or on an element without a OneWayPassage,
                // leaves the out value null and returns false.
                if (collider.Context is BoxCollider boxCollider && boxCollider.Entity is SceneElement sceneElement && sceneElement.OneWayPassage != null)
                {
                    oneWayPassage = sceneElement.OneWayPassage;
                    return true;
                }
                return false;
            }

            protected override float CalculateTargetScore()
            {
                return 130000;
            }
        }
    }
}
