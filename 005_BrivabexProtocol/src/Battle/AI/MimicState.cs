
/*
 * Each update, makes the character move opposite to its owner character's input, at the same
 * magnitude.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class MimicState : CharacterState
    {
        private MoveCharacterCommand m_moveCommand;

        protected internal override StateMachine.State OnUpdate()
        {
            var pCharacterMotion = Character.OwnerCharacter.Motion;

            // MoveCharacterCommand is an instantaneous command.
            if (pCharacterMotion.InputMagnitude > 0 || m_moveCommand == null)
            {
                // With no owner input, the previous command is resent unchanged, so the last
                // mirrored motion continues. The first update always builds one. Example: owner
                // input (1,0) at magnitude 1 gives (-1,0) at magnitude 1.
                m_moveCommand = new MoveCharacterCommand
                {
                    Direction = pCharacterMotion.InputDirection * -1,
                    Magnitude = pCharacterMotion.InputMagnitude,
                };
            }

            Owner.Simulator.DispatchCommand(Character.Motion, m_moveCommand);

            return base.OnUpdate();
        }
    }
}
