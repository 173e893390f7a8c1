/*
 * Releases the given skill exactly once, on entry, with a zero direction vector instead of an
 * aimed one. Updates are left entirely to the base state.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class AnywhereReleasingState : CharacterState
    {
        private Skill m_skill;

        public AnywhereReleasingState(Skill skill)
        {
            m_skill = skill;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();

            Owner.Simulator.DispatchCommand(m_skill, new ReleaseSkillCommand { Direction = Vector2D.Zero });
        }
    }
}
