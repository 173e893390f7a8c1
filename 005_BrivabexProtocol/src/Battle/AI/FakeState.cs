/*
 * A placeholder state that stops the character on entry and then only defers to the base update.
 * It has no exit of its own, and ToString returns a fixed name.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class FakeState : CharacterState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();
            StopCharacter();
        }

        protected internal override StateMachine.State OnUpdate()
        {
            return base.OnUpdate();
        }

        public override string ToString()
        {
            return "FakeState";
        }
    }
}
