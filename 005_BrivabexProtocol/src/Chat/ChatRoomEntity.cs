/*
 * Keeps one chat room's state (members, stored messages, block list and the highest message
 * sequence) in a snapshot, and changes it only through events. Most command methods check a
 * request against the current snapshot and return an event whose R field holds the outcome,
 * without touching the snapshot. Applying the event reaches OnApplyEvent, which routes it to a
 * handler that mutates the snapshot only when R is Ok. QueryChatMessages reads the snapshot
 * directly to return a reader's window of messages, filtered by the block list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Chat
{
    public class ChatRoomEntity : Entity<Messages.ChatRoomSnapshot>
    {
        public ChatRoomEntity(Messages.ChatRoomSnapshot snapshot)
            : base(snapshot)
        {
            ChatRoomType type;
            ulong uid;
            // The entity id encodes both the room type and a numeric uid, and the constructor
            // relies on both.
            EntityIdHelper.ParseChatRoomEntityId(Snapshot.EntityId, out type, out uid);

            // A snapshot without a RoomId (0) takes the uid parsed from the entity id.
            if (Snapshot.RoomId == 0)
                Snapshot.RoomId = uid;

            // The template's Id is the room type that ValidateSender and ValidateReceiver switch
            // on.
            Template = DataConfig.User.Chat.FindElement(type);
        }

        public ulong RoomId
        {
            get { return Snapshot.RoomId; }
        }

        public ChatRoomUid RoomUid
        {
            get { return Snapshot.RoomUid; }
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public ChatRoomTemplate Template
        {
            get;
        }

        public virtual IEnumerable<ChatRoomSnapshot.User> Users
        {
            get { return Snapshot.Users; }
        }

        public virtual int UserCount
        {
            get { return Snapshot.Users.Count; }
        }

        public int MessageCount
        {
            get { return Snapshot.Messages.Count; }
        }

        /// <summary>
        /// 初始化房间
        /// </summary>
        public ChatRoomInitializedEvent InitializeChatRoom(InitializeChatRoom request)
        {
            // Only a snapshot without a RoomUid can be initialized; a second call yields
            // AlreadyInitialized and leaves the event's Users unset.
            var e = CreateEvent<ChatRoomInitializedEvent>();
            e.RoomUid = request.Uid;

            if (Snapshot.RoomUid != null)
            {
                e.R = ChatRoomInitializedEvent.Result.AlreadyInitialized;
            }
            else
            {
                e.R = ChatRoomInitializedEvent.Result.Ok;
                // Contact rooms start with both participants and System rooms with their single
                // owner. Every other type seeds no users, so Users stays null, which the apply
                // handler accepts. For these two types the needed ids must be present, since
                // .Value throws InvalidOperationException on a null.
                switch (e.RoomUid.Type)
                {
                    case ChatRoomType.Contact:
                        e.Users = new[]
                        {
                            new ChatRoomSnapshot.User{ UserId = e.RoomUid.UserId1.Value },
                            new ChatRoomSnapshot.User{ UserId = e.RoomUid.UserId2.Value },
                        };
                        break;
                    case ChatRoomType.System:
                        e.Users = new[]
                        {
                            new ChatRoomSnapshot.User{ UserId = e.RoomUid.UserId.Value },
                        };
                        break;
                }
            }

            return e;
        }

        #region ChatMessage

        /// <summary>
        /// 新消息
        /// </summary>
        public ChatMessageCreatedEvent CreateChatMessage(CreateChatMessage req)
        {
            // A failed check returns the event with its failure result and no Message, so applying
            // it changes nothing.
            var e = CreateEvent<ChatMessageCreatedEvent>();
            if (!ValidateSender(e, req.Sender))
                return e;
            if (!ValidateContent(e, req.Content))
                return e;

            e.R = ChatMessageCreatedEvent.Result.Ok;
            // The sequence is one past the snapshot's current maximum, e.g. 41 gives 42. The
            // maximum only advances when OnChatMessageCreatedEvent applies the event, so each
            // created event must be applied before the next message is created, or two messages
            // get the same sequence.
            e.Message = new Messages.ChatMessage
            {
                Sequence = this.Snapshot.MaxMessageSequence + 1,
                Sender = req.Sender,
                Content = req.Content,
                Timestamp = e.Timestamp,
            };

            return e;
        }

        private bool ValidateSender(ChatMessageCreatedEvent e, Messages.ChatSender sender)
        {
            // Battle, Contact and LobbyTeam rooms accept a user sender only if that user is
            // already a member, while non-user senders pass. System rooms accept only system
            // senders. Any other room type, World included, accepts every sender.
            switch (Template.Id)
            {
                case ChatRoomType.Battle:
                case ChatRoomType.Contact:
                case ChatRoomType.LobbyTeam:
                    if (sender.Type == ChatSenderType.User && Snapshot.Users.All(u => u.UserId != sender.UserId.Value))
                    {
                        e.R = ChatMessageCreatedEvent.Result.InvalidSender;
                        return false;
                    }
                    break;

                case ChatRoomType.System:
                    if (sender.Type != ChatSenderType.System)
                    {
                        e.R = ChatMessageCreatedEvent.Result.InvalidSender;
                        return false;
                    }
                    break;
            }

            return true;
        }

        private bool ValidateContent(ChatMessageCreatedEvent e, Messages.ChatContent content)
        {
            return true;
        }

        #endregion

        #region ChatRoomUser

        /// <summary>
        /// 添加一个用户
        /// </summary>
        public ChatRoomUserAddedEvent AddChatRoomUser(AddChatRoomUser request)
        {
            // A user already in the room yields UserAlreadyExists. On Ok the handler adds them
            // with MinMessageSequence one past the current maximum, so by default their queries
            // start after the messages that already exist.
            var e = CreateEvent<ChatRoomUserAddedEvent>();
            e.UserId = request.UserId;

            var user = FindUser(e.UserId);
            if (user != null)
                e.R = ChatRoomUserAddedEvent.Result.UserAlreadyExists;
            else
                e.R = ChatRoomUserAddedEvent.Result.Ok;

            return e;
        }

        /// <summary>
        /// 移除一个用户
        /// </summary>
        public ChatRoomUserRemovedEvent RemoveChatRoomUser(RemoveChatRoomUser request)
        {
            // Removing a non-member yields UserNotExist; on Ok the handler deletes every list
            // entry with that id.
            var e = CreateEvent<ChatRoomUserRemovedEvent>();
            e.UserId = request.UserId;

            var user = FindUser(e.UserId);
            if (user == null)
                e.R = ChatRoomUserRemovedEvent.Result.UserNotExist;
            else
                e.R = ChatRoomUserRemovedEvent.Result.Ok;

            return e;
        }

        /// <summary>
        /// 修改屏蔽的用户列表
        /// </summary>
        public ChatRoomBlockedUsersUpdatedEvent UpdateBlockedUsers(ulong[] users)
        {
            // Always Ok: when applied, the given array replaces the whole block list, so callers
            // pass the complete set rather than a change.
            var e = CreateEvent<ChatRoomBlockedUsersUpdatedEvent>();
            e.R = ChatRoomBlockedUsersUpdatedEvent.Result.Ok;
            e.UserIds = users;
            return e;
        }

        /// <summary>
        /// 更新一个用户
        /// </summary>
        public ChatRoomUserUpdatedEvent UpdateChatRoomUser(UpdateChatRoomUser request)
        {
            // Carries only the user id; when applied with an Ok result it refreshes that user's
            // UpdateTime, adding the user if absent.
            var e = CreateEvent<ChatRoomUserUpdatedEvent>();
            e.UserId = request.UserId;
            return e;
        }

        /// <summary>
        /// 生成删除过期聊天室用户事件
        /// </summary>
        public virtual ChatRoomUsersExpiredEvent ExpireChatRoomUsers()
        {
            // The base room never expires users; null means there is no event to apply.
            return null;
        }

        /// <summary>
        /// 生成删除过期聊天消息事件
        /// </summary>
        public ChatMessagesExpiredEvent ExpireChatMessages()
        {
            // Nothing is expired while the room holds no more than MaxQueryMessageCount messages,
            // so a full query window always stays stored.
            if (Snapshot.Messages.Count == 0 ||
                Snapshot.Messages.Count <= DataConfig.User.Chat.MaxQueryMessageCount)
                return null;

            ulong? minSequence = null;
            // Count limit: points at the oldest of the newest MaxStoreMessageCount messages, e.g.
            // 10 stored with a limit of 8 gives index 2, so indexes 2 to 9 are kept.
            if (Snapshot.Messages.Count > DataConfig.User.Chat.MaxStoreMessageCount)
            {
                minSequence = Snapshot.Messages[Snapshot.Messages.Count - (int)DataConfig.User.Chat.MaxStoreMessageCount]
                    .Sequence;
            }

            // Age limit: expireTime is now minus ChatMessageExpirationDays in milliseconds. The
            // scan starts just below the newest MaxQueryMessageCount messages and walks back to
            // the first message older than expireTime. The sequence after that message then
            // replaces the count-based bound. E.g. with 10 messages and a window of 3 the scan
            // starts at index 6, and if index 4 is the newest expired one, messages from index 5
            // on are kept.
            var expireTime = ServerTimeHelper.TimestampNow - (long)TimeSpan.FromDays(DataConfig.User.Chat.ChatMessageExpirationDays).TotalMilliseconds;
            for (int i = Snapshot.Messages.Count - (int)DataConfig.User.Chat.MaxQueryMessageCount - 1; i >= 0; --i)
            {
                var message = Snapshot.Messages[i];
                if (message.Timestamp >= expireTime) continue;

                minSequence = message.Sequence + 1;
                break;
            }

            // The event carries only the first sequence to keep; the handler drops everything
            // stored before it.
            if (minSequence != null)
            {
                var e = CreateEvent<ChatMessagesExpiredEvent>();
                e.MinMessageSequence = minSequence.Value;
                return e;
            }

            return null;
        }

        protected override void OnApplyEvent(Event @event)
        {
            // An unrecognized event type throws NotSupportedException, so each new event type
            // needs a case here.
            switch (@event)
            {
                case ChatRoomInitializedEvent chatRoomInitializedEvent: OnChatRoomInitializedEvent(chatRoomInitializedEvent); break;
                case ChatMessageCreatedEvent chatMessageCreatedEvent: OnChatMessageCreatedEvent(chatMessageCreatedEvent); break;
                case ChatRoomUserAddedEvent chatRoomUserAddedEvent: OnChatRoomUserAddedEvent(chatRoomUserAddedEvent); break;
                case ChatRoomUserRemovedEvent chatRoomUserRemovedEvent: OnChatRoomUserRemovedEvent(chatRoomUserRemovedEvent); break;
                case ChatRoomBlockedUsersUpdatedEvent chatRoomBlockedUsersUpdatedEvent: OnChatRoomBlockedUsersUpdatedEvent(chatRoomBlockedUsersUpdatedEvent); break;
                case ChatRoomUserUpdatedEvent chatRoomUserUpdatedEvent: OnChatRoomUserUpdatedEvent(chatRoomUserUpdatedEvent); break;
                case ChatRoomUsersExpiredEvent chatRoomUsersExpiredEvent: OnChatRoomUsersExpiredEvent(chatRoomUsersExpiredEvent); break;
                case ChatMessagesExpiredEvent chatMessagesExpiredEvent: OnChatMessagesExpiredEvent(chatMessagesExpiredEvent); break;
                default: throw new NotSupportedException(@event.ToString());
            }
        }

        private void OnChatRoomInitializedEvent(ChatRoomInitializedEvent e)
        {
            if (e.R != ChatRoomInitializedEvent.Result.Ok)
                return;

            Snapshot.RoomUid = e.RoomUid;
            Snapshot.CreateTime = Snapshot.UpdateTime = e.Timestamp;
            // Seeded users are added as the event carries them. EnsureUser then finds each of them
            // and only stamps UpdateTime, so their MinMessageSequence stays as the event set it.
            if (e.Users != null && e.Users.Length > 0)
                Snapshot.Users.AddRange(e.Users);

            if (Snapshot.Users.Count > 0)
            {
                foreach (var user in Snapshot.Users)
                    EnsureUser(user.UserId, e.Timestamp);
            }
        }

        private void OnChatMessageCreatedEvent(ChatMessageCreatedEvent e)
        {
            if (e.R != ChatMessageCreatedEvent.Result.Ok)
                return;

            Snapshot.Messages.Add(e.Message);
            // Math.Max keeps the maximum from going backwards if an event with a lower sequence is
            // applied.
            Snapshot.MaxMessageSequence = Math.Max(Snapshot.MaxMessageSequence, e.Message.Sequence);
            Snapshot.UpdateTime = e.Timestamp;

            // A user sender who is not yet a member, as in a World room, joins here. The maximum
            // was raised first, so their MinMessageSequence is one past their own message: message
            // 42 gives 43.
            if (e.Message.Sender.Type == ChatSenderType.User)
                EnsureUser(e.Message.Sender.UserId.Value, e.Timestamp);
        }

        private void OnChatRoomUserAddedEvent(ChatRoomUserAddedEvent e)
        {
            if (e.R != ChatRoomUserAddedEvent.Result.Ok)
                return;

            EnsureUser(e.UserId, e.Timestamp);
        }

        private void OnChatRoomUserRemovedEvent(ChatRoomUserRemovedEvent e)
        {
            if (e.R != ChatRoomUserRemovedEvent.Result.Ok)
                return;

            RemoveUser(e.UserId);
        }

        private void OnChatRoomBlockedUsersUpdatedEvent(ChatRoomBlockedUsersUpdatedEvent e)
        {
            if (e.R != ChatRoomBlockedUsersUpdatedEvent.Result.Ok)
                return;

            UpdateBlockUsers(e.UserIds);
        }

        private void OnChatRoomUserUpdatedEvent(ChatRoomUserUpdatedEvent e)
        {
            if (e.R != ChatRoomUserUpdatedEvent.Result.Ok)
                return;

            EnsureUser(e.UserId, e.Timestamp);
        }

        private void OnChatRoomUsersExpiredEvent(ChatRoomUsersExpiredEvent e)
        {
            if (e.R != ChatRoomUsersExpiredEvent.Result.Ok)
                return;

            foreach (var userId in e.UserIds)
                RemoveUser(userId);
        }

        private void OnChatMessagesExpiredEvent(ChatMessagesExpiredEvent e)
        {
            if (e.R != ChatMessagesExpiredEvent.Result.Ok)
                return;

            // Messages before the one whose sequence equals MinMessageSequence are removed. If no
            // message has that sequence, or it is already first, nothing changes.
            var index = Snapshot.Messages.FindIndex(m => m.Sequence == e.MinMessageSequence);
            if (index > 0)
                Snapshot.Messages.RemoveRange(0, index);
        }

        #endregion

        /// <summary>
        /// 查询聊天消息
        /// </summary>
        public QueryChatMessagesAck QueryChatMessages(QueryChatMessages q)
        {
            // MaxMessageSequence is reported even when the query is rejected.
            var ack = new QueryChatMessagesAck
            {
                MaxMessageSequence = Snapshot.MaxMessageSequence,
            };

            if (!ValidateReceiver(ack, q.UserId))
                return ack;

            // A larger requested count is rejected rather than clamped.
            if (q.MaxMessageCount > DataConfig.User.Chat.MaxQueryMessageCount)
            {
                ack.R = QueryChatMessagesAck.Result.InvalidMaxMessageCount;
                return ack;
            }

            if (Snapshot.Messages.Count > 0)
            {
                var minSequence = CalculateMinSequence(q);
                // The upper bound is the newest stored message, not the snapshot's
                // MaxMessageSequence.
                var maxSequence = Snapshot.Messages[Snapshot.Messages.Count - 1].Sequence;
                if (minSequence <= maxSequence)
                {
                    var firstSequence = Snapshot.Messages[0].Sequence;
                    // A sequence is turned into a list index by its offset from the first stored
                    // sequence, which treats stored sequences as consecutive. First 100 and
                    // minimum 105 start at index 5, and an offset past the end returns nothing.
                    // Messages from blocked senders are skipped and the scan continues.
                    for (var index = minSequence > firstSequence ? (int)(minSequence - firstSequence) : 0;
                         index < Snapshot.Messages.Count && ack.Messages.Count <= q.MaxMessageCount; ++index)
                    {
                        var message = Snapshot.Messages[index];
                        if (CanReceiveMessage(q.UserId, message))
                            ack.Messages.Add(message);
                    }
                }
            }

            return ack;
        }

        private bool ValidateReceiver(QueryChatMessagesAck ack, ulong userId)
        {
            // World rooms are readable by anyone; other rooms only by members, with UserNotExist
            // for everyone else.
            switch (this.Template.Id)
            {
                case ChatRoomType.World:
                    return true;
                default:
                    if (Snapshot.Users.Any(u => u.UserId == userId))
                        return true;

                    ack.R = QueryChatMessagesAck.Result.UserNotExist;
                    return false;
            }
        }

        private ulong CalculateMinSequence(QueryChatMessages q)
        {
            ulong minSequence;
            // An explicit StartMessageSequence above 1 wins. Otherwise a member starts at their
            // own MinMessageSequence, and a non-member starts one past the maximum, which matches
            // no stored message.
            if (q.StartMessageSequence > 1)
            {
                minSequence = q.StartMessageSequence;
            }
            else
            {
                var user = FindUser(q.UserId);
                if (user != null)
                    minSequence = user.MinMessageSequence;
                else
                    minSequence = Snapshot.MaxMessageSequence + 1;
            }

            // The start is then moved forward so the range ends at the maximum and spans at most
            // MaxMessageCount sequences: maximum 50, start 20 and count 10 give 41, covering 41 to
            // 50.
            if (Snapshot.MaxMessageSequence > minSequence && Snapshot.MaxMessageSequence - minSequence > q.MaxMessageCount)
                minSequence = Snapshot.MaxMessageSequence - q.MaxMessageCount + 1;
            return minSequence;
        }

        #region ChatRoomUser helper

        protected virtual ChatRoomSnapshot.User FindUser(ulong userId)
        {
            // Returns the first entry with that id, or null.
            return Snapshot.Users.Find(u => u.UserId == userId);
        }

        protected virtual void RemoveUser(ulong userId)
        {
            Snapshot.Users.RemoveAll(u => u.UserId == userId);
        }

        /// <summary>
        /// Adds a missing user with MinMessageSequence one past the current maximum, or refreshes
        /// an existing user's UpdateTime. Either way the room's UpdateTime moves to the timestamp.
        /// </summary>
        protected virtual ChatRoomSnapshot.User EnsureUser(ulong userId, long timestamp)
        {
            var user = FindUser(userId);
            if (user == null)
            {
                user = new ChatRoomSnapshot.User
                {
                    UserId = userId,
                    MinMessageSequence = Snapshot.MaxMessageSequence + 1,
                    UpdateTime = timestamp
                };
                Snapshot.Users.Add(user);
            }
            else
            {
                user.UpdateTime = timestamp;
            }

            Snapshot.UpdateTime = timestamp;
            return user;
        }

        /// <summary>
        /// 筛选接收人
        /// </summary>
        public virtual IEnumerable<ChatRoomSnapshot.User> FilterReceivers()
        {
            // The base room sends to every member.
            return Snapshot.Users;
        }

        /// <summary>
        /// 能否接收到聊天消息，根据屏蔽列表进行过滤
        /// </summary>
        public virtual bool CanReceiveMessage(ulong userId, ChatMessage message)
        {
            // 如果发送方被屏蔽，那么自己看不到发送方的信息
            if (IsSenderBlocked(message.Sender) && message.Sender.UserId != userId)
                return false;

            // The blocked sender still sees their own messages, and every message from a non-user
            // sender is visible.
            return true;
        }

        protected virtual void UpdateBlockUsers(ulong[] userIds)
        {
            Snapshot.BlockedUsers = userIds;
        }

        protected virtual bool IsSenderBlocked(ChatSender sender)
        {
            // Only user senders can be blocked, and a null block list blocks nobody.
            return sender.Type == ChatSenderType.User && Snapshot.BlockedUsers?.Contains(sender.UserId.Value) == true;
        }

        #endregion
    }
}
