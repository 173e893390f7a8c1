/*
 * A character state that, on entering, has the simulator dispatch a use-item command with the
 * stored optional direction to the character's ItemPicker. Its OnUpdate returns null on every
 * call.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class UseItemState : CharacterState
    {
        private Character m_target;
        private Vector2D? m_direction;

        public UseItemState(Character target, Vector2D? direction)
        {
            m_target = target;
            m_direction = direction;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();
            Owner.Simulator.DispatchCommand(Character.ItemPicker, new UseItemCommand() { Direction = m_direction });
        }

        protected internal override StateMachine.State OnUpdate()
        {
            return null;
        }
    }
}
