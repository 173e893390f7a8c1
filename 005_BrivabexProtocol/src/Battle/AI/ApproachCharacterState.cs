/*
 * Follows a precomputed path toward another character and can switch to running on entry. It
 * returns null as soon as the target character is destroyed.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachCharacterState : MoveCharacterState
    {
        private Character m_character;
        private bool m_useRunning;

        /// <summary>
        /// Passing false means path completion does not call StopCharacter, so the character keeps
        /// its current input when this state ends.
        /// </summary>
        public ApproachCharacterState(Character character, EscapePathFinder.Path path, bool useRunning = false) : base(path, false)
        {
            m_character = character;
            m_useRunning = useRunning;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();

            // Running is only started here, never stopped.
            if (m_useRunning && !Character.Runner.IsRunning)
                Owner.Simulator.DispatchCommand(Character.Runner, new StartRunningCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (m_character.IsDestroyed)
                return null;

            return base.OnUpdate();
        }
    }
}
