using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Dvm;
using ProtoSharp;

namespace Brivabex.Users
{
    /// <summary>
    /// The user's chat rooms with their read, unread, remind and fetch marks, kept in the local
    /// ChatRoom table, and the store of fetched messages in the ChatMessage table. New messages are
    /// announced by NotifyNewChatMessage notifications; the messages themselves are fetched by the
    /// chat screen and stored through CreateMessages.
    /// </summary>
    internal class ChatRoomTable : DbTable
    {
        private readonly User m_user;
        private readonly Dictionary<ulong, ChatRoom> m_chatRooms = new Dictionary<ulong, ChatRoom>();
        private NotificationsContext.NotificationProcessor m_processor;
        private bool m_hasUnremindChatMessages;

        /// <summary>
        /// Raised with HasUnremindChatMessges whenever it changes.
        /// </summary>
        public event Action<bool> OnRedPointChange;

        /// <summary>
        /// Raised with the text of a new message that asks to remind the user.
        /// </summary>
        public event Action<string> OnNewMessageBubble;

        // Raised by ChatRoom when its marks change.
        public Action<ChatRoom> OnNewChatMessage;
        public Action<ChatRoom> OnNewChatMessageRemind;
        public Action<ChatRoom> OnLastMessageChange;

        public ChatRoomTable(User user) : base(user.Db)
        {
            m_user = user;
        }

        protected override void DisposeManaged()
        {
            if (m_processor != null)
            {
                m_user.Entity.Notifications.UnregisterProcessor(m_processor);
                m_processor = null;
            }
            base.DisposeManaged();
        }

        /// <summary>
        /// Loads the cached rooms of the user, adds the rooms the user entity holds, then starts
        /// taking chat notifications, including those already fetched.
        /// </summary>
        public IEnumerator Initialize()
        {
            var reader = Db.Execute<Db.ExecuteReader>(
                "SELECT `Id`, `Uid`, `ReadMessageSequence`, `UnreadMessageSequence`, `UnremindMessageSequence`, `FetchedMessageSequence`, `CreateTime`, `UpdateTime`, `LastMessageText`, `Visible` FROM `ChatRoom` WHERE `UserId` = @0",
                (long)m_user.Entity.UserId);
            yield return reader;

            m_chatRooms.Clear();
            foreach (System.Data.DataRow row in reader.Table.Rows)
            {
                var chatRoom = new ChatRoom(this,
                    (ulong)Convert.ToInt64(row[0]),
                    ChatRoomUid.Parse((string)row[1]),
                    (ulong)Convert.ToInt64(row[2]),
                    (ulong)Convert.ToInt64(row[3]),
                    (ulong)Convert.ToInt64(row[4]),
                    (ulong)Convert.ToInt64(row[5]),
                    Convert.ToInt64(row[6]),
                    Convert.ToInt64(row[7]),
                    (string)row[8],
                    Convert.ToInt64(row[9]) != 0);
                m_chatRooms.Add(chatRoom.Id, chatRoom);
            }
            LogDebug("Loaded {0} chat rooms", m_chatRooms.Count);

            foreach (var chatRoom in m_user.Entity.Chat.AllChatRooms.ToArray())
            {
                FindOrCreate(chatRoom.Id, chatRoom.Uid);
            }

            if (m_processor == null)
            {
                m_processor = ProcessNotification;
                m_user.Entity.Notifications.RegisterProcessor(m_processor);
            }
            UpdateRedPoint();
        }

        /// <summary>
        /// The visible rooms; closed contact rooms stay cached but hidden until a new message.
        /// </summary>
        public IEnumerable<ChatRoom> ChatRooms
        {
            get { return m_chatRooms.Values.Where(r => r.Visible).ToArray(); }
        }

        public bool HasUnremindChatMessges
        {
            get { return m_chatRooms.Values.Any(r => r.Visible && r.HasUnremindMessages); }
        }

        public ChatRoom Find(ChatRoomUid uid)
        {
            return m_chatRooms.Values.FirstOrDefault(r => r.Uid == uid);
        }

        public ChatRoom FindOrCreate(ulong id, ChatRoomUid uid)
        {
            ChatRoom chatRoom;
            if (m_chatRooms.TryGetValue(id, out chatRoom))
            {
                return chatRoom;
            }

            var now = ServerTimeHelper.TimestampNow;
            chatRoom = new ChatRoom(this, id, uid, 0, 0, 0, 0, now, now, string.Empty, true);
            Db.Execute<Db.ExecuteNonQuery>(
                "INSERT OR REPLACE INTO `ChatRoom` (`UserId`, `Id`, `Uid`, `ReadMessageSequence`, `UnreadMessageSequence`, `UnremindMessageSequence`, `FetchedMessageSequence`, `CreateTime`, `UpdateTime`, `LastMessageText`, `Visible`) VALUES (@0, @1, @2, 0, 0, 0, 0, @3, @3, '', 1)",
                (long)m_user.Entity.UserId, (long)id, uid.ToString(), now);
            m_chatRooms.Add(id, chatRoom);
            LogDebug("Created chat room {0}", chatRoom);
            return chatRoom;
        }

        /// <summary>
        /// Drops the room and its messages, e.g. when its team or battle has ended.
        /// </summary>
        public void Remove(ChatRoomUid uid)
        {
            var chatRoom = Find(uid);
            if (chatRoom == null)
            {
                return;
            }

            DeleteMessages(chatRoom);
            Db.Execute<Db.ExecuteNonQuery>("DELETE FROM `ChatRoom` WHERE `UserId` = @0 AND `Id` = @1",
                (long)m_user.Entity.UserId, (long)chatRoom.Id);
            m_chatRooms.Remove(chatRoom.Id);
            UpdateRedPoint();
        }

        public void SetVisible(ChatRoom chatRoom)
        {
            chatRoom.Visible = true;
            Save(chatRoom);
            UpdateRedPoint();
        }

        public void MarkAsRead(ChatRoom chatRoom)
        {
            chatRoom.MarkAsRead();
            Save(chatRoom);
            UpdateRedPoint();
        }

        /// <summary>
        /// Deletes the stored messages and marks them read; the fetched mark stays, so they are not
        /// fetched again. A room that is not kept is hidden.
        /// </summary>
        public void ClearMessages(ChatRoom chatRoom, bool keepVisible)
        {
            DeleteMessages(chatRoom);
            chatRoom.MarkAsRead();
            chatRoom.LastMessageText = string.Empty;
            if (!keepVisible)
            {
                chatRoom.Visible = false;
            }
            Save(chatRoom);
            UpdateRedPoint();
        }

        /// <summary>
        /// Stores fetched messages and moves the fetched mark to the last of them; lastMessageSequence
        /// is the newest sequence the room holds on the server.
        /// </summary>
        public void CreateMessages(ChatRoom chatRoom, IList<ChatMessage> messages, ulong lastMessageSequence)
        {
            foreach (var message in messages)
            {
                Db.Execute<Db.ExecuteNonQuery>(
                    "INSERT OR REPLACE INTO `ChatMessage` (`UserId`, `ChatRoomId`, `Sequence`, `Timestamp`, `Data`) VALUES (@0, @1, @2, @3, @4)",
                    (long)m_user.Entity.UserId, (long)chatRoom.Id, (long)message.Sequence, message.Timestamp,
                    ProtoSerializer<ChatMessage>.Serialize(message));
            }

            if (messages.Count > 0)
            {
                var last = messages[messages.Count - 1];
                chatRoom.MarkAsFetched(Math.Max(chatRoom.FetchedMessageSeq, last.Sequence));
                var text = last.Content != null && last.Content.Type == ChatContentType.Text ? last.Content.Text : chatRoom.LastMessageText;
                chatRoom.Update(Math.Max(chatRoom.UnreadMessageSeq, lastMessageSequence), chatRoom.UnremindMessageSeq,
                    Math.Max(chatRoom.UpdateTime, last.Timestamp), text);
            }
            Save(chatRoom);
            UpdateRedPoint();
        }

        private bool ProcessNotification(ulong sequence, Message message)
        {
            var notify = message as NotifyNewChatMessage;
            if (notify == null)
            {
                return false;
            }

            LogDebug("New chat message #{0} in {1}", notify.MessageSequence, notify.ChatRoomUid);
            var chatRoom = FindOrCreate(notify.ChatRoomId, notify.ChatRoomUid);
            // A fetch brings the last notification again; its message is no longer new.
            var isNewMessage = notify.MessageSequence > chatRoom.UnreadMessageSeq;
            var unremindMessageSeq = notify.RequireReminding
                ? Math.Max(chatRoom.UnremindMessageSeq, notify.MessageSequence)
                : chatRoom.UnremindMessageSeq;
            chatRoom.Update(Math.Max(chatRoom.UnreadMessageSeq, notify.MessageSequence), unremindMessageSeq,
                ServerTimeHelper.TimestampNow, notify.MessageText ?? chatRoom.LastMessageText);
            Save(chatRoom);

            if (isNewMessage && notify.RequireReminding && !string.IsNullOrEmpty(notify.MessageText) && OnNewMessageBubble != null)
            {
                OnNewMessageBubble(notify.MessageText);
            }
            UpdateRedPoint();
            return true;
        }

        private void Save(ChatRoom chatRoom)
        {
            Db.Execute<Db.ExecuteNonQuery>(
                "UPDATE `ChatRoom` SET `ReadMessageSequence` = @2, `UnreadMessageSequence` = @3, `UnremindMessageSequence` = @4, `FetchedMessageSequence` = @5, `UpdateTime` = @6, `LastMessageText` = @7, `Visible` = @8 WHERE `UserId` = @0 AND `Id` = @1",
                (long)m_user.Entity.UserId, (long)chatRoom.Id,
                (long)chatRoom.ReadMessageSeq, (long)chatRoom.UnreadMessageSeq, (long)chatRoom.UnremindMessageSeq,
                (long)chatRoom.FetchedMessageSeq, chatRoom.UpdateTime, chatRoom.LastMessageText ?? string.Empty,
                chatRoom.Visible ? 1 : 0);
        }

        private void DeleteMessages(ChatRoom chatRoom)
        {
            Db.Execute<Db.ExecuteNonQuery>("DELETE FROM `ChatMessage` WHERE `UserId` = @0 AND `ChatRoomId` = @1",
                (long)m_user.Entity.UserId, (long)chatRoom.Id);
        }

        private void UpdateRedPoint()
        {
            var hasUnremind = HasUnremindChatMessges;
            if (hasUnremind == m_hasUnremindChatMessages)
            {
                return;
            }
            m_hasUnremindChatMessages = hasUnremind;
            if (OnRedPointChange != null)
            {
                OnRedPointChange(hasUnremind);
            }
        }
    }
}
