/*
 * Makes the character run and then roll, either away from a target character or toward a given
 * destination. An update that finds the character not running sets a move direction and starts
 * running. A later update that finds it running issues a roll and sets m_rolled. From then on the
 * state holds while the character is running or rolling and returns null when both stop.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Run firstly and then roll to avoid getting stuck.
    /// </summary>
    internal class RollingState : CharacterState
    {
        private Character m_target;
        private Vector2D? m_destination;
        private bool m_rolled;

        public RollingState(Character target, Vector2D? destination = null)
        {
            m_target = target;
            m_destination = destination;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            // This state only has these four step actions: running, stopping, rolling and ending.

            if (m_rolled)
            {
                // Keep this state until the rolling is done.
                if (Character.Runner.IsRunning || Character.Runner.IsRolling)
                    return this;

                // Reached only after the roll was sent and both running and rolling have ended.
                return null;
            }

            var position = Character.Collider.Position + Character.Collider.Center;
            Vector2D direction;
            // Without a destination the direction points away from the target. Example: self at
            // (0,0) and target at (3,4) gives (-0.6,-0.8). With a destination, the target is
            // ignored.
            if (!m_destination.HasValue)
            {
                var target = m_target.Collider.Position + m_target.Collider.Center;
                direction = Vector2D.Normalize(position - target);
            }
            else
                direction = Vector2D.Normalize(m_destination.Value - position);

            // The direction is recomputed each update, so it tracks a moving target until the roll
            // is sent.
            if (!Character.Runner.IsRunning)
            {
                MoveCharacter(direction);
                Owner.Simulator.DispatchCommand(Character.Runner, new StartRunningCommand());
            }
            else if (!Character.Runner.IsRolling)
            {
                Owner.Simulator.DispatchCommand(Character.Runner, new StartRollingCommand { Direction = direction });
                // The flag is set when the roll is dispatched, not when IsRolling turns true; the
                // hold check above covers that gap.
                m_rolled = true;
            }

            return base.OnUpdate();
        }
    }
}
