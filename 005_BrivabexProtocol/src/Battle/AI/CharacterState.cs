/*
 * Abstract base for character AI states. It gives subclasses move, stop and door helpers, each
 * issued as a command through the owner's simulator, plus accessors that cast the owner to
 * StatedCharacterAI. Moving and stopping act on the vehicle's motion while the character is
 * driving and on the character's own motion otherwise. Door helpers are gated first by the agent
 * template flags and then by the door operator.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class CharacterState : StateMachine.State
    {
        #region Character operators
        /// <summary>
        /// Callers in these states pass only a direction, so magnitude stays 1.
        /// </summary>
        protected void MoveCharacter(Vector2D direction, int magnitude = 1)
        {
            // If driving, move the vehicle.
            if (Character.VehicleDriver != null && Character.VehicleDriver.IsDriving)
            {
                Owner.Simulator.DispatchCommand(Character.VehicleDriver.Vehicle.Motion, new MoveVehicleCommand
                {
                    Direction = direction,
                    Magnitude = magnitude
                });
            }
            else
            {
                Owner.Simulator.DispatchCommand(Character.Motion, new MoveCharacterCommand
                {
                    Direction = direction,
                    Magnitude = magnitude
                });
            }
        }

        protected void StopCharacter()
        {
            // Stopping sends a zero-magnitude move that reuses the last input direction. A command
            // is sent only when input magnitude is above zero, so an already-stopped character
            // gets none. A driver whose vehicle has no input falls through to the character's own
            // motion check.
            if (Character.VehicleDriver != null && Character.VehicleDriver.IsDriving && Character.VehicleDriver.Vehicle.Motion.InputDirection.HasValue && Character.VehicleDriver.Vehicle.Motion.InputMagnitude > 0f)
            {
                Owner.Simulator.DispatchCommand(Character.VehicleDriver.Vehicle.Motion, new MoveVehicleCommand
                {
                    Direction = Character.VehicleDriver.Vehicle.Motion.InputDirection.Value,
                    Magnitude = 0
                });
            }
            else if (Character.Motion.InputMagnitude > 0)
            {
                Owner.Simulator.DispatchCommand(Character.Motion, new MoveCharacterCommand
                {
                    Direction = Character.Motion.InputDirection,
                    Magnitude = 0
                });
            }
        }

        protected void TryOpenDoor()
        {
            // A character without a DoorOperator gets null from the null-conditional call and
            // sends nothing.
            if (!AgentTemplate.CanOpenDoor)
                return;

            var name = Character.DoorOperator?.CanOpenDoor();
            if (name != null)
            {
                Owner.Simulator.DispatchCommand(Character.DoorOperator, new OpenDoorCommand());
            }
        }

        protected void TryCloseDoor()
        {
            if (!AgentTemplate.CanCloseDoor)
                return;

            // Only a non-null result from CanCloseDoor leads to the close command.
            var name = Character.DoorOperator?.CanCloseDoor();
            if (name != null)
            {
                Owner.Simulator.DispatchCommand(Character.DoorOperator, new CloseDoorCommand());
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// These casts throw if Owner is not a StatedCharacterAI or if its Entity is not a
        /// Character.
        /// </summary>
        protected AIAgentTemplate AgentTemplate => ((StatedCharacterAI)Owner).AgentTemplate;
        protected Character Character => (Character)((StatedCharacterAI)Owner).Entity;
        protected Player Player => Character.Player;
        #endregion
    }
}
