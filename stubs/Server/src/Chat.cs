// Plain stand-in for the game's lobby server, which is not rebuilt: chat rooms held in memory
// as 005 ChatRoomEntity objects, and the user chat requests that go through them.
using System.Collections.Generic;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed class ChatRoom
    {
        public ChatRoom(ChatRoomSnapshot snapshot, ChatRoomEntity entity)
        {
            Snapshot = snapshot;
            Entity = entity;
        }

        public ChatRoomSnapshot Snapshot { get; }

        public ChatRoomEntity Entity { get; }

        public ulong Id => Entity.RoomId;

        public ChatRoomUid Uid => Entity.RoomUid;

        public TEvent Commit<TEvent>(TEvent e) where TEvent : Brivabex.Protocol.EventSourcing.Event
        {
            return EventStore.Commit(Entity, Snapshot, e);
        }

        /// <summary>Adds the user unless already in; both count as being in the room.</summary>
        public ChatRoomUserAddedEvent AddUser(ulong userId)
        {
            return Commit(Entity.AddChatRoomUser(new AddChatRoomUser { UserId = userId }));
        }
    }

    internal sealed class ChatRoomHost
    {
        private readonly Dictionary<ulong, ChatRoom> m_rooms = new Dictionary<ulong, ChatRoom>();
        private readonly Dictionary<ChatRoomUid, ChatRoom> m_roomsByUid = new Dictionary<ChatRoomUid, ChatRoom>();
        private ulong m_nextRoomId = 1;

        public ChatRoom Find(ulong id)
        {
            ChatRoom room;
            return m_rooms.TryGetValue(id, out room) ? room : null;
        }

        public ChatRoom Find(ChatRoomUid uid)
        {
            ChatRoom room;
            return uid != null && m_roomsByUid.TryGetValue(uid, out room) ? room : null;
        }

        /// <summary>Room ids are unique over all room types.</summary>
        public ChatRoom FindOrCreate(ChatRoomUid uid)
        {
            var room = Find(uid);
            if (room != null)
                return room;

            var snapshot = new ChatRoomSnapshot { EntityId = EntityIdHelper.CreateChatRoomEntityId(uid.Type, m_nextRoomId++) };
            var entity = uid.Type == ChatRoomType.World ? new WorldChatRoomEntity(snapshot) : new ChatRoomEntity(snapshot);
            room = new ChatRoom(snapshot, entity);
            room.Commit(entity.InitializeChatRoom(new InitializeChatRoom { Uid = uid }));
            m_rooms.Add(room.Id, room);
            m_roomsByUid.Add(uid, room);
            return room;
        }
    }

    internal sealed partial class UserService
    {
        private readonly ChatRoomHost m_chatRooms = new ChatRoomHost();

        private void RegisterChat()
        {
            Route<JoinWorldChatRoom>((s, u, r) => JoinWorldChatRoom(u));
            Route<AttachChatRoom>((s, u, r) =>
            {
                var e = u.Entity.Chat.AttachChatRoom(r);
                if (e.R != ChatRoomAttachedEvent.Result.Ok)
                    return u.Commit(e);
                // A contact room is opened on first use by one of its two users.
                var uid = r.ChatRoomUid;
                var room = uid.Type == ChatRoomType.Contact && (uid.UserId1 == u.UserId || uid.UserId2 == u.UserId) && FindUser(uid.GetAnotherContactUserId(u.UserId)) != null
                    ? m_chatRooms.FindOrCreate(uid)
                    : m_chatRooms.Find(uid);
                var query = room == null
                    ? new QueryChatRoomAck { R = QueryChatRoomAck.Result.ChatRoomNotExist, ChatRoomUid = r.ChatRoomUid }
                    : new QueryChatRoomAck { R = QueryChatRoomAck.Result.Ok, ChatRoomUid = room.Uid, ChatRoomId = room.Id };
                return u.Commit(u.Entity.Chat.AttachChatRoom(r, query));
            });
            Command<DetachChatRoom>((u, r) => u.Entity.Chat.DetachChatRoom(r));

            Route<SendChatMessage>((s, u, r) =>
            {
                // The first pass checks the request and masks forbidden words in it.
                var e = u.Entity.Chat.SendChatMessage(r);
                var room = m_chatRooms.Find(r.ChatRoomId);
                if (e.R != ChatMessageSentEvent.Result.Ok || room == null)
                    return u.Commit(e);

                r.MessageContent = e.MessageContent;
                var created = room.Commit(room.Entity.CreateChatMessage(new CreateChatMessage
                {
                    Sender = ChatSender.CreateUser(u.UserId),
                    Content = new ChatContent { Type = ChatContentType.Text, Text = e.MessageContent },
                }));
                e = u.Commit(u.Entity.Chat.SendChatMessage(r, created));
                if (e.R == ChatMessageSentEvent.Result.Ok)
                    NotifyChatMessage(room, created.Message);
                return e;
            });

            Route<FetchChatMessages>((s, u, r) =>
            {
                var e = u.Entity.Chat.FetchChatMessages(r);
                var room = m_chatRooms.Find(r.ChatRoomId);
                if (e.R != ChatMessagesFetchedEvent.Result.Ok || room == null)
                    return u.Commit(e);
                var ack = room.Entity.QueryChatMessages(new QueryChatMessages
                {
                    UserId = u.UserId,
                    StartMessageSequence = r.StartMessageSequence ?? 0,
                    MaxMessageCount = r.MaxMessageCount,
                });
                return u.Commit(u.Entity.Chat.FetchChatMessages(r, ack));
            });
        }

        /// <summary>
        /// Puts the user in the world chat room its snapshot names, as a login does.
        /// </summary>
        private WorldChatRoomJoinedEvent JoinWorldChatRoom(UserRecord user)
        {
            var e = user.Entity.Chat.JoinWorldChatRoom();
            if (e.R != WorldChatRoomJoinedEvent.Result.Ok || e.ChatRoomUid == null)
                return user.Commit(e);
            var room = m_chatRooms.FindOrCreate(e.ChatRoomUid);
            return user.Commit(user.Entity.Chat.JoinWorldChatRoom(room.Uid, room.Id, room.AddUser(user.UserId)));
        }

        /// <summary>A message from the system in the user's System room, where its client reads new followers and likes.</summary>
        private void PostSystemMessage(ulong userId, ChatContent content)
        {
            PostChatMessage(m_chatRooms.FindOrCreate(ChatRoomUid.CreateSystem(userId)), ChatSender.CreateSystem(), content);
        }

        /// <summary>
        /// Tells the room's users, the sender too, through their notification queues: the clients
        /// fetch a room's messages on its notifications (a user's own text does not remind it).
        /// </summary>
        private void NotifyChatMessage(ChatRoom room, ChatMessage message)
        {
            foreach (var member in room.Entity.Users)
            {
                var user = FindUser(member.UserId);
                if (user == null)
                    continue;
                user.Notify(new NotifyNewChatMessage
                {
                    ChatRoomId = room.Id,
                    ChatRoomUid = room.Uid,
                    RequireReminding = message.RequireReminding(user.UserId),
                    MessageSequence = message.Sequence,
                    MessageContentType = message.Content.Type,
                    MessageText = message.Content.Text,
                });
            }
        }
    }
}
