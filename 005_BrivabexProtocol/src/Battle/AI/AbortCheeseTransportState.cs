/*
 * A character AI state that aborts cheese transport. On entry it sends an abort command if cheese
 * is being carried. Each update then defers to the base state until carrying stops.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class AbortCheeseTransportState : CharacterState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();

            if (Character.CheeseTransporter != null && Character.CheeseTransporter.IsTransportingCheese)
                Character.Simulator.DispatchCommand(Character.CheeseTransporter, new AbortTransportingCheeseCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            // The transporter is null-checked again here, so a character with no transporter
            // returns null at once.
            if (Character.CheeseTransporter == null || !Character.CheeseTransporter.IsTransportingCheese)
                return null;

            return base.OnUpdate();
        }
    }
}
