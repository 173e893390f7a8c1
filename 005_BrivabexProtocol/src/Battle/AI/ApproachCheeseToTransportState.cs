/*
 * Walks to a cheese item to carry it. Near the cheese it leaves any vehicle being driven, and it
 * returns null once transport begins.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachCheeseToTransportState : ApproachItemState
    {
        private Cheese m_cheese;

        public ApproachCheeseToTransportState(Cheese cheese, EscapePathFinder.Path path) : base(cheese.Item, path)
        {
            m_cheese = cheese;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (Character.VehicleDriver.IsDriving)
            {
                // Same check as the eating approach: squared centre distance against the squared
                // config distance. Example: config 3 and 4 units away gives 16, not below 9, so
                // driving continues.
                var dSqr = Vector2D.DistanceSquared(Character.Collider.Position + Character.Collider.Center, m_cheese.Collider.Position + m_cheese.Collider.Center);
                var dd = DataConfig.AI.AbortVehicleToCheeseDistance;
                if (dSqr < dd * dd)
                    Owner.Simulator.DispatchCommand(Character.VehicleDriver, new AbortDrivingVehicleCommand());
            }

            // Unlike the eating approach, transport starting ends this state with null rather than
            // switching to another state.
            if (Character.CheeseTransporter.IsTransportingCheese)
                return null;

            return base.OnUpdate();
        }
    }
}
