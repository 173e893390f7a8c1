/*
 * Runs the authoritative battle simulation. Commands received from clients are tagged with their
 * user and collected, then the next Simulate dispatches them and updates the scene. Each event
 * reported through OnEventApplied is recorded until CreateDeltaSyncFrame packs the events, merged,
 * with each user's highest processed command sequence, and clears that state. CreateFullSyncFrame
 * snapshots all entities in id order. Commands input on the server side collect in a separate
 * frame handed out by CreateCommandFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 模拟服务器
    /// </summary>
    public sealed class ServerSimulator : Simulator
    {
        private CommandFrame m_commandFrame;

        private uint m_lastCommandSeq;

        /// <summary>
        /// Commands waiting for the next Simulate; the list is replaced by a fresh one there rather
        /// than cleared.
        /// </summary>
        private List<Command> m_unprocessedCommands = new List<Command>();

        /// <summary>
        /// Holds only the batch dispatched by the latest Simulate; the next delta frame's
        /// acknowledgements come from it.
        /// </summary>
        private List<Command> m_processedCommands = new List<Command>();

        /// <summary>
        /// Events accumulate across Simulate calls until the next delta frame is created.
        /// </summary>
        private List<Event> m_processedEvents = new List<Event>();

        public ServerSimulator(IContext context, int randomSeed) : base(context, true, false, randomSeed, 0)
        {
            OnEventApplied += e => m_processedEvents.Add(e);
        }

        public override Command InputCommand(Component component, Command.IArgs commandArgs)
        {
            var command = new Command(component, ++m_lastCommandSeq, commandArgs);
            (m_commandFrame ?? (m_commandFrame = new CommandFrame())).AddCommand(command);
            return command;
        }

        /// <summary>
        /// Stamps each command with the sending user so acknowledgements can be grouped per user;
        /// the commands run at the next Simulate.
        /// </summary>
        public void OnCommandReceived(ulong userId, CommandFrame frame)
        {
            foreach (var command in frame.Commands)
            {
                command.UserId = userId;
                m_unprocessedCommands.Add(command);
            }
        }

        public override void Simulate(uint deltaTime)
        {
            if (deltaTime == 0)
                throw new ArgumentOutOfRangeException(nameof(deltaTime));

            base.Simulate(deltaTime);

            foreach (var command in m_unprocessedCommands)
                DispatchCommand(command);
            // The dispatched list becomes the processed batch, and a new list takes later
            // arrivals.
            m_processedCommands = m_unprocessedCommands;
            m_unprocessedCommands = new List<Command>();

            Scene.Update();
            Scene.LateUpdate();
        }

        public FullSyncFrame CreateFullSyncFrame()
        {
            return new FullSyncFrame(
                Time,
                Scene.Entities
                    .OrderBy(e => e.Id.Value)
                    .Select(e => e.CreateSnapshot()));
        }

        public DeltaSyncFrame CreateDeltaSyncFrame()
        {
            // One acknowledgement per user, carrying the highest sequence processed; commands with
            // user id 0 are left out.
            var acknowledgedCommandSeqs = m_processedCommands
                .Where(c => c.UserId != 0)
                .GroupBy(c => c.UserId)
                .Select(g => new AcknowledgedCommandSeq()
                {
                    UserId = g.Key,
                    CommandSeq = g.Max(c1 => c1.Sequence)
                });
            // The lazy queries run inside the frame constructor, which copies them to arrays, so
            // the frame must be built before the lists and merge sets below are cleared.
            var frame = new DeltaSyncFrame(
                Time,
                MergeProcessedEvents().Reverse(),
                acknowledgedCommandSeqs);
            m_processedEvents.Clear();
            m_processedCommands.Clear();
            m_mergedMoveInputChangedEvents.Clear();
            m_mergedTransformSyncedEvents.Clear();

            return frame;
        }

        /// <summary>
        /// Component ids already seen during the current merge; cleared after each delta frame.
        /// </summary>
        private HashSet<InstanceId> m_mergedMoveInputChangedEvents = new HashSet<InstanceId>();

        private HashSet<InstanceId> m_mergedTransformSyncedEvents = new HashSet<InstanceId>();

        /// <summary>
        /// Walks events newest first and keeps only the newest MoveInputChangedEvent and
        /// TransformSyncedEvent per component; all other events pass. Example: older move(c1),
        /// newer move(c1), then other. It yields other and the newer move, and the caller reverses
        /// that to newer move, other.
        /// </summary>
        private IEnumerable<Event> MergeProcessedEvents()
        {
            for (var i = m_processedEvents.Count - 1; i >= 0; --i)
            {
                var e = m_processedEvents[i];
                var componentEvent = e as ComponentEvent;
                if (componentEvent != null)
                {
                    var isMerge = false;
                    switch (e.Args)
                    {
                        case MoveInputChangedEvent moveInputChangedEvent:
                            isMerge = !m_mergedMoveInputChangedEvents.Add((InstanceId)componentEvent.ComponentId);
                            break;
                        case TransformSyncedEvent transformSyncedEvent:
                            isMerge = !m_mergedTransformSyncedEvents.Add((InstanceId)componentEvent.ComponentId);
                            break;
                    }

                    if (isMerge)
                        continue;
                }

                yield return e;
            }
        }

        private bool CanBeMerged(Event e)
        {
            return true;
        }

        /// <summary>
        /// Returns the commands input on the server since the last call and resets the frame; null
        /// if there were none.
        /// </summary>
        public CommandFrame CreateCommandFrame()
        {
            var frame = m_commandFrame;
            m_commandFrame = null;
            return frame;
        }
    }
}
