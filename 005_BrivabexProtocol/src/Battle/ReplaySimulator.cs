using System;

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
                if (frame.DeltaSyncFrame != null && frame.DeltaSyncFrame.Events != null)
                {
                    foreach (var e in frame.DeltaSyncFrame.Events)
                        DispatchEvent(e);
                }
            }

            Scene.Update();
            Scene.LateUpdate();
        }
    }
}
