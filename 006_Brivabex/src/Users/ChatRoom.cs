/*
 * Holds one chat room's sequence markers, last text and visibility. Changes are reported through
 * callbacks held on the owning ChatRoomTable. The constructor sets the fields directly, so it
 * raises no events. The private setters raise an event only when the value actually changes. The
 * Has* properties compare the markers to tell whether there are unread, unreminded or unfetched
 * messages.
 */
using Brivabex.Protocol.Chat;

namespace Brivabex.Users
{
    internal class ChatRoom
    {
        private ChatRoomTable m_table;

        /// <summary>
        /// ReadMessageSeq records the last sequence the user has read. UnreadMessageSeq records the
        /// newest sequence known. UnremindMessageSeq is compared against ReadMessageSeq for
        /// reminders. FetchedMessageSeq records how far messages have been fetched.
        /// </summary>
        private ulong m_readMessageSeq;
        private ulong m_unreadMessageSeq;
        private ulong m_unremindMessageSeq;
        private ulong m_fetchedMessageSeq;
        private string m_lastMessageText;

        internal ChatRoom(
            ChatRoomTable table,
            ulong id,
            ChatRoomUid uid,
            ulong readMessageSeq,
            ulong unreadMessageSeq,
            ulong unremindMessageSeq,
            ulong fetchedMessageSeq,
            long createTime,
            long updateTime,
            string lastMessageText,
            bool visible)
        {
            m_table = table;
            Id = id;
            Uid = uid;
            m_readMessageSeq = readMessageSeq;
            m_unreadMessageSeq = unreadMessageSeq;
            m_unremindMessageSeq = unremindMessageSeq;
            m_fetchedMessageSeq = fetchedMessageSeq;
            m_lastMessageText = lastMessageText;
            CreateTime = createTime;
            UpdateTime = updateTime;
            Visible = visible;
        }

        public override string ToString()
        {
            return string.Format("{0}(#{1})", Uid, Id);
        }

        internal void Update(ulong unreadMessageSeq, ulong unremindMessageSeq, long updateTime, string lastMessageText)
        {
            // Each assignment may fire its own event, in this order: new message, remind,
            // last-text change. Update then makes the room visible.
            UnreadMessageSeq = unreadMessageSeq;
            UnremindMessageSeq = unremindMessageSeq;
            UpdateTime = updateTime;
            LastMessageText = lastMessageText;
            Visible = true;
        }

        internal void MarkAsRead()
        {
            // Example: with unread 10 and read 7, this sets read to 10, so HasUnreadMessages
            // becomes false and a remind event fires.
            ReadMessageSeq = UnreadMessageSeq;
        }

        internal void MarkAsFetched(ulong messageSeq)
        {
            FetchedMessageSeq = messageSeq;
        }

        public ulong Id { get; private set; }
        public ChatRoomUid Uid { get; private set; }

        public ulong ReadMessageSeq
        {
            get { return m_readMessageSeq; }
            private set
            {
                // A change to the read marker fires the remind callback, not a separate read
                // callback.
                if (m_readMessageSeq == value) return;
                m_readMessageSeq = value;
                if (m_table.OnNewChatMessageRemind != null) m_table.OnNewChatMessageRemind(this);
            }
        }

        public ulong UnreadMessageSeq
        {
            get { return m_unreadMessageSeq; }
            private set
            {
                if (m_unreadMessageSeq == value) return;
                m_unreadMessageSeq = value;
                if (m_table.OnNewChatMessage != null) m_table.OnNewChatMessage(this);
            }
        }

        public ulong UnremindMessageSeq
        {
            get { return m_unremindMessageSeq; }
            private set
            {
                if (m_unremindMessageSeq == value) return;
                m_unremindMessageSeq = value;
                if (m_table.OnNewChatMessageRemind != null) m_table.OnNewChatMessageRemind(this);
            }
        }

        public ulong FetchedMessageSeq
        {
            get { return m_fetchedMessageSeq; }
            private set
            {
                // Unlike the other markers, this one raises no event.
                if (m_fetchedMessageSeq == value) return;
                m_fetchedMessageSeq = value;
            }
        }

        public string LastMessageText
        {
            get { return m_lastMessageText; }
            set
            {
                // The comparison is by string value, and null counts as a value here.
                if (m_lastMessageText == value) return;
                m_lastMessageText = value;
                if (m_table.OnLastMessageChange != null) m_table.OnLastMessageChange(this);
            }
        }

        public long CreateTime { get; private set; }
        public long UpdateTime { get; private set; }

        public bool HasUnreadMessages
        {
            // Example: unread 10 and read 7 gives true. After MarkAsRead, both are 10 and this
            // gives false.
            get { return UnreadMessageSeq > ReadMessageSeq; }
        }

        public bool HasUnremindMessages
        {
            get { return UnremindMessageSeq > ReadMessageSeq; }
        }

        public bool HasUnfetchedMessages
        {
            // Example: unread 10 and fetched 8 gives true. MarkAsFetched(10) makes it false.
            get { return UnreadMessageSeq > FetchedMessageSeq; }
        }

        public bool Visible { get; set; }
    }
}
