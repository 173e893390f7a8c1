/*
 * Walks to a cheese item to eat it. Near the cheese it leaves any vehicle being driven, and once
 * eating starts it switches to EatCheeseState.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachCheeseToEatState : ApproachItemState
    {
        private Cheese m_cheese;

        public ApproachCheeseToEatState(Cheese cheese, EscapePathFinder.Path path) : base(cheese.Item, path)
        {
            m_cheese = cheese;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (Character.VehicleDriver.IsDriving)
            {
                // Squared distance between collider centres is compared against the squared config
                // distance, which avoids a square root. Example: with a config distance of 3, 2
                // units away gives 4 < 9, so driving is aborted.
                var dSqr = Vector2D.DistanceSquared(Character.Collider.Position + Character.Collider.Center, m_cheese.Collider.Position + m_cheese.Collider.Center);
                var dd = DataConfig.AI.AbortVehicleToCheeseDistance;
                if (dSqr < dd * dd)
                    Owner.Simulator.DispatchCommand(Character.VehicleDriver, new AbortDrivingVehicleCommand());
            }

            // Eating is detected from the eater's flag, not from reaching the path end.
            if (Character.CheeseEater.IsEating)
                return new EatCheeseState();

            return base.OnUpdate();
        }
    }
}
