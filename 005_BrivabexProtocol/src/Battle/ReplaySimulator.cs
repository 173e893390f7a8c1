using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 模拟回放
    /// </summary>
    public sealed class ReplaySimulator : Simulator
    {
        private ServerReplay m_replay;

        private int m_index;

        public ReplaySimulator(IContext context, ServerReplay replay, ulong localUserId) : base(context, false, false, 0, localUserId)
        {
            m_replay = replay;
        }

        public override Command InputCommand(Component component, Command.IArgs commandArgs)
        {
            // Playback takes no input, so no command is created.
            return null;
        }

        public override void Simulate(uint deltaTime)
        {
            if (deltaTime == 0)
                throw new ArgumentOutOfRangeException(nameof(deltaTime));

            base.Simulate(deltaTime);

            // m_index persists across calls, so each recorded frame is applied once, in stored
            // order, when the clock reaches its time.
            for (; m_index < m_replay.Frames.Count && m_replay.Frames[m_index].Time <= Time; ++m_index)
            {
                var frame = m_replay.Frames[m_index];
                // A saved full snapshot already holds that frame's events, so it replaces them.
                if (frame.FullSyncFrame != null)
                    RecoverFullSync(frame.FullSyncFrame);
                else if (frame.DeltaSyncFrame != null && frame.DeltaSyncFrame.Events != null)
                {
                    foreach (var e in frame.DeltaSyncFrame.Events)
                        DispatchEvent(e);
                }
            }

            Scene.Update();
            Scene.LateUpdate();
        }

        /// <summary>
        /// Brings the scene to a saved full snapshot the way ClientSimulator does: entities the
        /// snapshot lacks are removed, the others recovered or created.
        /// </summary>
        private void RecoverFullSync(FullSyncFrame frame)
        {
            foreach (var entity in Scene.Entities.Where(e => !frame.Entities.Any(s => s.EntityId == e.Id.Value)).ToArray())
                Scene.RemoveEntity(entity);

            foreach (var snapshot in frame.Entities)
            {
                var entity = Scene.FindEntity(new InstanceId(snapshot.EntityId)) ?? Scene.CreateEntity(new InstanceId(snapshot.EntityId), snapshot.Settings);
                entity.RecoverSnapshot(frame.Time, snapshot);
            }
        }
    }
}
