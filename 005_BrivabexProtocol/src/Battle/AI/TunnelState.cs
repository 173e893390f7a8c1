/*
 * Steers the character straight toward a fixed position every update, measured from its collider
 * centre. Nothing here checks for arrival, so reaching the point does not end the state.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class TunnelState : CharacterState
    {
        private Vector2D m_position;

        public TunnelState(Vector2D position)
        {
            m_position = position;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            var selfPos = Character.Collider.Position + Character.Collider.Center;
            var direction = Vector2D.Normalize(m_position - selfPos);
            MoveCharacter(direction);

            return base.OnUpdate();
        }
    }
}
