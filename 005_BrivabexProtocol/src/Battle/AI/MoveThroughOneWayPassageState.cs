/*
 * Pushes the character along the passage's fixed direction every update. The state has no exit
 * check of its own.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class MoveThroughOneWayPassageState : CharacterState
    {
        private OneWayPassage m_oneWayPassage;

        public MoveThroughOneWayPassageState(OneWayPassage oneWayPassage)
        {
            m_oneWayPassage = oneWayPassage;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            MoveCharacter(m_oneWayPassage.Direction);

            return base.OnUpdate();
        }
    }
}
