/*
 * Steers straight at the target's centre every update, with no pathfinding. It returns null once
 * the target is dead.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ClimbOverWallState : CharacterState
    {
        private Character m_target;

        public ClimbOverWallState(Character target)
        {
            m_target = target;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (m_target.Life.IsDead)
                return null;

            // Positions here come from Transform.Position plus the collider centre, not from
            // Collider.Position.
            var targetPos = m_target.Transform.Position + m_target.Collider.Center;
            var selfPos = Character.Transform.Position + Character.Collider.Center;
            MoveCharacter(Vector2D.Normalize(targetPos - selfPos));

            return base.OnUpdate();
        }
    }
}
