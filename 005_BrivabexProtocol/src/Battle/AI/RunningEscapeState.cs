/*
 * An escape along a path that stops at its end. It can start running on entry and may drop carried
 * cheese first.
 */
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal class RunningEscapeState : ApproachPositionState
    {
        private bool m_useRunning;

        public RunningEscapeState(EscapePathFinder.Path path, bool useRunning) : base(path)
        {
            m_useRunning = useRunning;
        }

        protected internal override void OnEnter()
        {
            base.OnEnter();

            // Abort transporting cheese because It's too slow when running away.
            if (Character.CheeseTransporter?.IsTransportingCheese == true && Character.RuneManager.TransportCheeseSpeedOffset < 0)
            {
                // The cheese is dropped only when the rune speed offset is negative; a zero or
                // positive offset keeps carrying.
                Owner.Simulator.DispatchCommand(Character.CheeseTransporter, new AbortTransportingCheeseCommand());
            }

            // Running is started only if it is requested and not already on.
            if (m_useRunning && !Character.Runner.IsRunning)
                Owner.Simulator.DispatchCommand(Character.Runner, new StartRunningCommand());
        }
    }
}
