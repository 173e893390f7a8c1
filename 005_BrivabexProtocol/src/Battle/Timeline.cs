/*
 * Keeps snapshots in a doubly linked list sorted by time, with m_first and m_last as its two ends,
 * and samples a state for any time from the neighbouring points. AddPoint keeps the order by
 * inserting in place. InterpolatePoint chooses between an exact match, interpolation and
 * extrapolation. RemovePointsBefore trims the head and keeps the one point needed to sample the
 * cut-off time.
 */
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 时间线：按时间排序的快照点链表，供 <see cref="Predictor"/> 采样。
    /// </summary>
    internal class Timeline
    {
        Timepoint m_first;
        Timepoint m_last;

        /// <summary>
        /// 最新的时间点，时间线为空时为null。
        /// </summary>
        public Timepoint Last
        {
            get { return m_last; }
        }

        public bool IsEmpty
        {
            get { return m_last == null; }
        }

        /// <summary>
        /// 按时间插入快照点；同一时间已有点时替换其快照。
        /// </summary>
        public void AddPoint(int time, Timepoint.ISnapshotArgs state)
        {
            var previous = m_last;
            // Because the walk starts at the newest point, adding at or after the end takes one
            // step. For example, with points 10 and 20, adding 15 stops at 10 and links 15 between
            // them.
            while (previous != null && previous.Time > time)
                previous = previous.Prev;

            if (previous != null && previous.Time == time)
            {
                previous.State = state;
                return;
            }

            var point = new Timepoint(time, state);
            point.Prev = previous;
            // When there is no earlier point, the new node becomes the head and links to the old
            // m_first. That is null when the list is empty, so the node then becomes both ends.
            point.Next = previous != null ? previous.Next : m_first;
            if (point.Next != null)
                point.Next.Prev = point;
            else
                m_last = point;
            if (previous != null)
                previous.Next = point;
            else
                m_first = point;
        }

        /// <summary>
        /// 采样给定时间的快照：两点之间插值，最后一点之后外推，第一点之前取第一点。
        /// </summary>
        public Timepoint.ISnapshotArgs InterpolatePoint(int time)
        {
            if (m_last == null)
                return null;

            if (time >= m_last.Time)
                return time == m_last.Time ? m_last.State : m_last.State.Extrapolate(time - m_last.Time);

            var next = m_last;
            // This leaves next as the earliest point later than time. With points 10, 20 and 30
            // and a time of 25, it stops at 30, and previous is 20.
            while (next.Prev != null && next.Prev.Time > time)
                next = next.Prev;

            var previous = next.Prev;
            if (previous == null)
                return next.State;
            if (previous.Time == time)
                return previous.State;

            return previous.State.Interpolate(time, previous.Time, next.State, next.Time);
        }

        public void RemoveAllPoints()
        {
            m_first = null;
            m_last = null;
        }

        /// <summary>
        /// 移除给定时间之前的点，保留采样该时间所需的最后一个不晚于它的点。
        /// </summary>
        public void RemovePointsBefore(int time)
        {
            var keep = m_first;
            while (keep != null && keep.Next != null && keep.Next.Time <= time)
                keep = keep.Next;

            if (keep != null && keep != m_first)
            {
                keep.Prev.Next = null;
                keep.Prev = null;
                m_first = keep;
            }
        }
    }
}
