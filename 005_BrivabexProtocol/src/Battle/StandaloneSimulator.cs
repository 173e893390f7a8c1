/*
 * Runs server and client roles in one process. Commands queued by InputCommand are dispatched at
 * the next Simulate, before the scene's Update and LateUpdate.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
    public sealed class StandaloneSimulator : Simulator
    {
        uint m_lastCommandSeq;
        List<Command> m_unprocessedCommands = new List<Command>();

        public StandaloneSimulator(IContext context, int randomSeed, ulong localUserId)
            : base(context, true, true, randomSeed, localUserId)
        {
        }

        public override Command InputCommand(Component component, Command.IArgs commandArgs)
        {
            // Sequence numbers start at 1.
            var command = new Command(component, ++m_lastCommandSeq, commandArgs);
            m_unprocessedCommands.Add(command);
            return command;
        }

        public override void Simulate(uint deltaTime)
        {
            if (deltaTime == 0)
                throw new ArgumentOutOfRangeException("deltaTime");
            // The clock advances first, so queued commands and updates see Time at the end of this
            // step.
            base.Simulate(deltaTime);

            if(m_unprocessedCommands.Count > 0)
            {
                foreach (var command in m_unprocessedCommands)
                    DispatchCommand(command);
                m_unprocessedCommands.Clear();
            }
      
            // Needs Start<T> to have been called, since Scene is null before it.
            Scene.Update();
            Scene.LateUpdate();
        }
    }
}
