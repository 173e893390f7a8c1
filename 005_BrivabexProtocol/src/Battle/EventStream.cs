/*
 * Keeps events in append order and lets callers scan backward or forward from a given event for
 * the nearest one matching a predicate. Each event records its own list position in StreamIndex
 * when appended, so a scan starts at that position without searching for the event.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 事件数据流。
    /// </summary>
    public sealed class EventStream
    {
        /// <summary>
        /// 事件列表。
        /// </summary>
        private List<Event> m_events = new List<Event>();

        /// <summary>
        /// 追加并存储事件。
        /// </summary>
        /// <param name="e">事件。</param>
        public void AppendEvent(Event e)
        {
            // An index of zero or more means the event was already appended, so no event is added
            // twice.
            if (e.StreamIndex >= 0)
                throw new InvalidOperationException("Already added to the stream");

            // The index is taken before Add, so it equals the event's position in the list.
            e.StreamIndex = m_events.Count;
            m_events.Add(e);
        }

        /// <summary>
        /// 获取使用谓词找到的前一个事件。
        /// </summary>
        /// <param name="e">开始查找的事件。</param>
        /// <param name="predicate">谓词。</param>
        /// <returns>返回指定事件之前的匹配事件，如果找不到则返回null。</returns>
        public Event FindEventBefore(Event e, Predicate<Event> predicate)
        {
            if (e.StreamIndex < 0)
                throw new InvalidOperationException("Event does not belong to the stream");

            // Walks backward from the nearest earlier event and skips e itself: for e at index 3
            // it checks 2, 1 and 0, and returns null if none match.
            for (var i = e.StreamIndex - 1; i >= 0; i--)
            {
                var ev = m_events[i];
                if (predicate(ev))
                    return ev;
            }

            return null;
        }

        /// <summary>
        /// 获取使用谓词找到的后一个事件。
        /// </summary>
        /// <param name="e">开始查找的事件。</param>
        /// <param name="predicate">谓词。</param>
        /// <returns>返回指定事件之后的匹配事件，如果找不到则返回null。</returns>
        public Event FindEventAfter(Event e, Predicate<Event> predicate)
        {
            if (e.StreamIndex < 0)
                throw new InvalidOperationException("Event does not belong to the stream");

            // Mirrors FindEventBefore, checking from the next index to the end.
            for (var i = e.StreamIndex + 1; i < m_events.Count; i++)
            {
                var ev = m_events[i];
                if (predicate(ev))
                    return ev;
            }

            return null;
        }
    }
}
