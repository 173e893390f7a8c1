/*
 * Sends an abort-driving command through the simulator on entry if the character is driving.
 * Updates then keep deferring to the base state and return null once the driver reports not
 * driving.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class AbortVehicleDrivingState : CharacterState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();

            if (Character.VehicleDriver.IsDriving)
                Character.Simulator.DispatchCommand(Character.VehicleDriver, new AbortDrivingVehicleCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (!Character.VehicleDriver.IsDriving)
                return null;

            return base.OnUpdate();
        }
    }
}
