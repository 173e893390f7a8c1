/*
 * Stops the character on entry and then idles. With checkMovable set, it returns null as soon as
 * the character's motion can move again; without it, the state never ends by itself.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class IdleState : CharacterState
    {
        private bool m_checkMovable;

        public IdleState(bool checkMovable)
        {
            m_checkMovable = checkMovable;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();
            StopCharacter();
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (m_checkMovable && Character.Motion.CanMove())
                return null;

            return base.OnUpdate();
        }
    }
}
