/*
 * Wraps a ChatDirector: it returns that director once, then polls it for the director it names as
 * next, and returns that one in its place.
 */
using Brivabex.App;
using Brivabex.Protocol.Chat;
using UnityEngine;

namespace Brivabex.Chat
{
    class ChatProxyDirector : GameDirector
    {
        public static ChatProxyDirector Create(ChatDirector.IHost host, ChatRoomUid chatRoomUid = null)
        {
            var me = CreateDefault<ChatProxyDirector>();
            me.Initialize(host, chatRoomUid);
            return me;
        }

        void Initialize(ChatDirector.IHost host, ChatRoomUid chatRoomUid)
        {
            m_host = host;
            m_chatRoomUid = chatRoomUid;
            m_chatDirector = ChatDirector.Create(m_host, m_chatRoomUid);
        }

        public override GameDirector Tick()
        {
            // The reference itself: the chat director is destroyed once it has ended, and its
            // NextDirector is read after that.
            if ((object)m_chatDirector == null)
            {
                return null;
            }

            // On the first tick the chat director is returned; later ticks poll its NextDirector.
            if (!m_pushed)
            {
                m_pushed = true;
                return m_chatDirector;
            }

            var n = m_chatDirector.NextDirector?.Invoke();
            // No next director yet, so null is returned and polling continues on the next tick.
            if (n == null)
            {
                return null;
            }

            // The reference is dropped once a next director is returned, so every later tick
            // returns null.
            m_chatDirector = null;
            return n;
        }

        ChatDirector.IHost m_host;
        ChatRoomUid m_chatRoomUid;
        ChatDirector m_chatDirector;
        bool m_pushed;
    }
}
