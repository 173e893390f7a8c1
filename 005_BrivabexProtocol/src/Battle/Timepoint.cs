/*
 * Holds one point of a timeline: a node of a doubly linked list carrying an integer time and a
 * state snapshot. ISnapshotArgs lists the operations on such states: cloning, interpolating toward
 * a later point, extrapolating by a time span and testing closeness. Reset lets an existing node
 * take a new time and state.
 */
namespace Brivabex.Protocol.Battle
{
    internal class Timepoint : Brivabex.Physics.DoublyLinkedNode<Timepoint>
    {
        public interface ISnapshotArgs : ComponentSnapshot.IArgs
        {
            /// <summary>
            /// 复制当前状态，生成新插值状态快照
            /// </summary>
            ISnapshotArgs Clone();
            /// <summary>
            /// 当前状态与下一个插值状态快照插值生成时间点的插值状态快照
            /// </summary>
            ISnapshotArgs Interpolate(int time, int previousTime, ISnapshotArgs nextSnapshot, int nextTime);
            /// <summary>
            /// 当前状态与当前控制器速度沿时间方向推算得到的状态插值生成时间点的插值状态快照
            /// </summary>
            ISnapshotArgs Extrapolate(int deltaTime);
            /// <summary>
            /// 与提供快照状态是否近似
            /// </summary>
            bool IsApproximate(ISnapshotArgs snapshot);
        }

        /// <summary>
        /// Signed int, unlike the uint times used by the simulators and sync frames.
        /// </summary>
        private int m_time;

        /// <summary>
        /// Can be replaced through State without changing the time; Reset changes both.
        /// </summary>
        private Timepoint.ISnapshotArgs m_state;

        public Timepoint(int time, Timepoint.ISnapshotArgs snapshot)
        {
            m_time = time;
            m_state = snapshot;
        }

        /// <summary>
        /// Overwrites both fields so an existing node can stand for another time and state.
        /// </summary>
        public void Reset(int time, Timepoint.ISnapshotArgs snapshot)
        {
            m_time = time;
            m_state = snapshot;
        }

        /// <summary>
        /// 时间
        /// </summary>
        public int Time
        {
            get
            {
                return m_time;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public Timepoint.ISnapshotArgs State
        {
            get
            {
                return m_state;
            }

            set
            {
                m_state = value;
            }
        }
    }
}
