/*
 * Sends a ghost hammer command to the character's Mouse on entry. It then holds while the hammer
 * is preparing or releasing and returns null once both flags are false.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class UseGhostHammerState : CharacterState
    {
        private Character m_target;

        public UseGhostHammerState(Character target)
        {
            m_target = target;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();

            Owner.Simulator.DispatchCommand(Character.Mouse, new UseGhostHammerCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            // If neither flag is set by the first update, the state ends at once.
            if (Character.Mouse.IsGhostHammerPreparing || Character.Mouse.IsGhostHammerReleasing)
                return this;

            return null;
        }
    }
}
