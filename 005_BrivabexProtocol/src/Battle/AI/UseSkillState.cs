/*
 * A character state that, on entering, has the simulator dispatch a use-skill command with the
 * optional direction to the given skill. Its OnUpdate returns null every time.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class UseSkillState : CharacterState
    {
        private Skill m_skill;
        private Vector2D? m_direction;

        public UseSkillState(Skill skill, Vector2D? direction)
        {
            m_skill = skill;
            m_direction = direction;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();
            Owner.Simulator.DispatchCommand(m_skill, new UseSkillCommand() { Direction = m_direction });
        }

        protected internal override StateMachine.State OnUpdate()
        {
            return null;
        }
    }
}
