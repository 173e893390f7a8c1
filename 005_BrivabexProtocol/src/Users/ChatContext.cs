/*
 * Chat handling for one user works in two halves. The public command methods only read the
 * ChatSnapshot state and fill in a result event from User.CreateEvent. OnApplyEvent is the only
 * path here that changes that state, and it ignores any event whose result is not Ok, so failed
 * commands are recorded without effect. Several commands take an optional server response: without
 * it they run local checks, and with it they turn the response's result into their own.
 * AddChatRoom and RemoveChatRoom change the room list and raise the attach and detach events for
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    public sealed class ChatContext : GameplayContext<ChatSnapshot>
    {
        /// <summary>
        /// Listeners get the room that was added or removed. They are raised from AddChatRoom and
        /// RemoveChatRoom, so they also fire while events are being applied.
        /// </summary>
        public delegate void ChatRoomEventHandler(ChatSnapshot.ChatRoom chatRoom);

        public event ChatRoomEventHandler OnChatRoomAttached;
        public event ChatRoomEventHandler OnChatRoomDetached;

        internal ChatContext(UserEntity user, ChatSnapshot snapshot) : base(user, snapshot) { }

        //
        // coming commands
        //

        public ChatMessageSentEvent SendChatMessage(SendChatMessage request, ChatMessageCreatedEvent response = null)
        {
            var e = User.CreateEvent<ChatMessageSentEvent>();
            e.R = ChatMessageSentEvent.Result.Ok;
            e.ChatRoomId = request.ChatRoomId;
            e.MessageContent = request.MessageContent;

            // The room is looked up by numeric Id; a missing room skips every other check.
            var chatRoom = FindChatRoom(e.ChatRoomId);
            if (chatRoom == null)
                e.R = ChatMessageSentEvent.Result.ChatRoomNotExist;
            else
            {
                // modifyContent is true only when no response is given, so keyword masking happens
                // on that call alone and the content is not masked again when a response arrives.
                ValidateChatRoomUid(e, chatRoom, response == null);
                ValidateChatContent(e, chatRoom, response == null);
                // A response can only turn an Ok result into a failure. Earlier validation
                // failures are kept and the response is ignored.
                if (e.R == ChatMessageSentEvent.Result.Ok && response != null)
                    SendChatMessage(e, response);
            }

            return e;
        }

        private void ValidateChatRoomUid(ChatMessageSentEvent e, ChatSnapshot.ChatRoom chatRoom, bool modifyContent)
        {
            // The room's Uid is copied onto the event because OnChatMessageSentEvent reads its
            // Type when the event is applied.
            e.ChatRoomUid = chatRoom.Uid;

            var chatRoomType = chatRoom.Uid.Type;
            if (chatRoomType == ChatRoomType.System)
            {
                e.R = ChatMessageSentEvent.Result.InvalidChatRoomId;
                return;
            }
        }

        private void ValidateChatContent(ChatMessageSentEvent e, ChatSnapshot.ChatRoom chatRoom, bool modifyContent)
        {
            // LastWorldChatMessageTime is nullable, so before the first world message the
            // subtraction gives null, the comparison is false and no cooldown applies. For
            // example, with timestamp 1000, last send 990 and cooldown 30, 10 < 30 gives
            // WorldChatCooldown. The cooldown is tested first, so during a cooldown empty content
            // still reports WorldChatCooldown.
            if (chatRoom.Uid.Type == ChatRoomType.World &&
                e.Timestamp - State.LastWorldChatMessageTime < DataConfig.User.Chat.WorldChatCooldownDuration)
                e.R = ChatMessageSentEvent.Result.WorldChatCooldown;
            else if (string.IsNullOrEmpty(e.MessageContent))
                e.R = ChatMessageSentEvent.Result.InvalidMessageContent;
            else if (e.MessageContent.Length > DataConfig.User.Chat.MaxMessageContentLength)
                e.R = ChatMessageSentEvent.Result.MaxMessageContentLength;
            else if (modifyContent)
                e.MessageContent = DataConfig.ForbiddenKeywords.Replace(e.MessageContent, '*');
        }

        private void SendChatMessage(ChatMessageSentEvent e, ChatMessageCreatedEvent response)
        {
            switch (response.R)
            {
                case ChatMessageCreatedEvent.Result.Ok:
                    break;
                case ChatMessageCreatedEvent.Result.InvalidSender:
                    e.R = ChatMessageSentEvent.Result.InvalidSender;
                    break;
                default:
                    // Any response result not listed here throws instead of being mapped, so new
                    // server results must be added to this switch.
                    throw new NotSupportedException(response.R.ToString());
            }
        }

        public ChatMessagesFetchedEvent FetchChatMessages(FetchChatMessages request, QueryChatMessagesAck ack = null)
        {
            var e = User.CreateEvent<ChatMessagesFetchedEvent>();
            e.R = ChatMessagesFetchedEvent.Result.Ok;
            e.ChatRoomId = request.ChatRoomId;

            var chatRoom = FindChatRoom(request.ChatRoomId);
            if (chatRoom == null)
                e.R = ChatMessagesFetchedEvent.Result.ChatRoomNotExist;
            else
            {
                e.ChatRoomType = chatRoom.Uid.Type;
                // This is the locally known sequence. It is replaced below only when the
                // acknowledgement reports Ok.
                e.LastMessageSequence = chatRoom.LastMessageSequence;
                if (ack != null)
                {
                    switch (ack.R)
                    {
                        case QueryChatMessagesAck.Result.Ok:
                            e.LastMessageSequence = ack.MaxMessageSequence;
                            // The null-conditional gives null for a missing list, and null > 0 is
                            // false, so null and empty lists are both skipped.
                            if (ack.Messages?.Count > 0)
                                e.Messages.AddRange(ack.Messages);
                            break;
                        default:
                            // Any result other than Ok, including ones added later, is reported as
                            // a query failure rather than throwing.
                            e.R = ChatMessagesFetchedEvent.Result.QueryChatMessagesFailure;
                            break;
                    }
                }
            }

            return e;
        }

        public ChatRoomAttachedEvent AttachChatRoom(AttachChatRoom request, QueryChatRoomAck response = null)
        {
            var e = User.CreateEvent<ChatRoomAttachedEvent>();
            e.ChatRoomUid = request.ChatRoomUid;

            // Rooms are matched by Uid here, not Id, because the Id is not known until the server
            // answers.
            var chatRoom = FindChatRoom(e.ChatRoomUid);
            if (chatRoom != null)
            {
                e.R = ChatRoomAttachedEvent.Result.AlreadyAttached;
                e.ChatRoomId = chatRoom.Id;
            }
            else if (response == null)
            {
                // With no response the result is Ok, but no ChatRoomId is set on this path.
                e.R = ChatRoomAttachedEvent.Result.Ok;
            }
            else
            {
                AttachChatRoom(e, response);
            }

            return e;
        }

        private static void AttachChatRoom(ChatRoomAttachedEvent e, QueryChatRoomAck response)
        {
            switch (response.R)
            {
                case QueryChatRoomAck.Result.Ok:
                    e.R = ChatRoomAttachedEvent.Result.Ok;
                    e.ChatRoomId = response.ChatRoomId;
                    break;
                case QueryChatRoomAck.Result.ChatRoomNotExist:
                    e.R = ChatRoomAttachedEvent.Result.ChatRoomNotExist;
                    break;
                case QueryChatRoomAck.Result.QueryChatRoomFailure:
                    e.R = ChatRoomAttachedEvent.Result.QueryChatRoomFailure;
                    break;
                default:
                    // Unknown acknowledgement results throw, as in the message-send mapping.
                    throw new NotSupportedException(response.R.ToString());
            }
        }

        public ChatRoomDetachedEvent DetachChatRoom(DetachChatRoom request)
        {
            var e = User.CreateEvent<ChatRoomDetachedEvent>();
            e.ChatRoomId = request.ChatRoomId;

            var chatRoom = FindChatRoom(e.ChatRoomId);
            // Detaching a room that is not present gives AlreadyDetached, so repeating a detach is
            // reported, not treated as an error.
            if (chatRoom == null)
                e.R = ChatRoomDetachedEvent.Result.AlreadyDetached;
            else
                e.R = ChatRoomDetachedEvent.Result.Ok;

            return e;
        }

        public WorldChatRoomJoinedEvent JoinWorldChatRoom()
        {
            var e = User.CreateEvent<WorldChatRoomJoinedEvent>();
            e.ChatRoomUid = State.WorldChatRoomUid;
            e.ChatRoomId = FindChatRoom(e.ChatRoomUid)?.Id;
            // Both the stored Uid and a matching room must exist to count as joined. A Uid with no
            // room still in the list allows a rejoin.
            if (e.ChatRoomUid != null && e.ChatRoomId != null)
            {
                e.R = WorldChatRoomJoinedEvent.Result.AlreadyJoined;
                return e;
            }

            return e;
        }

        public WorldChatRoomJoinedEvent JoinWorldChatRoom(ChatRoomUid chatRoomUid, ulong? chatRoomId, ChatRoomUserAddedEvent response)
        {
            var e = JoinWorldChatRoom();
            // Any result other than Ok set by the parameterless overload, such as AlreadyJoined,
            // is returned unchanged.
            if (e.R != WorldChatRoomJoinedEvent.Result.Ok)
                return e;

            e.ChatRoomUid = chatRoomUid;
            e.ChatRoomId = chatRoomId;
            // The response is only read after both identifiers are known to be non-null.
            if (chatRoomUid == null || chatRoomId == null)
            {
                e.R = WorldChatRoomJoinedEvent.Result.QueryChatRoomFailure;
                return e;
            }

            // A user who is already a member counts as a successful join.
            if (response.R == ChatRoomUserAddedEvent.Result.Ok ||
                response.R == ChatRoomUserAddedEvent.Result.UserAlreadyExists)
                e.R = WorldChatRoomJoinedEvent.Result.Ok;
            else
                e.R = WorldChatRoomJoinedEvent.Result.JoinChatRoomFailure;

            return e;
        }

        //
        // history events
        //

        internal override void OnApplyEvent(Event @event)
        {
            // Events of other types fall through and leave state untouched.
            switch (@event)
            {
                case ChatMessageSentEvent e: OnChatMessageSentEvent(e); break;
                case ChatMessagesFetchedEvent e: OnChatMessagesFetchedEvent(e); break;
                case ChatRoomAttachedEvent e: OnChatRoomAttachedEvent(e); break;
                case ChatRoomDetachedEvent e: OnChatRoomDetachedEvent(e); break;
                case WorldChatRoomJoinedEvent e: OnWorldChatRoomJoinedEvent(e); break;
            }
        }

        private void OnChatMessageSentEvent(ChatMessageSentEvent e)
        {
            if (e.R != ChatMessageSentEvent.Result.Ok)
                return;

            if (e.ChatRoomUid.Type == ChatRoomType.World)
                State.LastWorldChatMessageTime = e.Timestamp;
        }

        private void OnChatMessagesFetchedEvent(ChatMessagesFetchedEvent e)
        {
            if (e.R != ChatMessagesFetchedEvent.Result.Ok)
                return;

            var chatRoom = FindChatRoom(e.ChatRoomId);
            // The fetched sequence replaces the stored one; .Value expects the command to have set
            // it.
            chatRoom.LastMessageSequence = e.LastMessageSequence.Value;
            if (e.Messages?.Count > 0)
                chatRoom.UpdateTime = Math.Max(chatRoom.CreateTime, e.Messages[e.Messages.Count - 1].Timestamp);
        }

        private void OnChatRoomAttachedEvent(ChatRoomAttachedEvent e)
        {
            if (e.R != ChatRoomAttachedEvent.Result.Ok)
                return;

            AddChatRoom(e.ChatRoomId.Value, e.ChatRoomUid, e.Timestamp);
        }

        private void OnChatRoomDetachedEvent(ChatRoomDetachedEvent e)
        {
            if (e.R != ChatRoomDetachedEvent.Result.Ok)
                return;

            RemoveChatRoom(e.ChatRoomId);
        }

        private void OnWorldChatRoomJoinedEvent(WorldChatRoomJoinedEvent e)
        {
            if (e.R != WorldChatRoomJoinedEvent.Result.Ok)
                return;

            // The world room's Uid is stored even when the room is already in the list.
            State.WorldChatRoomUid = e.ChatRoomUid;
            // The Id check stops a second entry being added when the room was already attached.
            if (FindChatRoom(e.ChatRoomId.Value) == null)
                AddChatRoom(e.ChatRoomId.Value, e.ChatRoomUid, e.Timestamp);
        }

        public ChatSnapshot.ChatRoom FindChatRoom(ulong chatRoomId) =>
            State.ChatRooms.Find(r => r.Id == chatRoomId);

        public ChatSnapshot.ChatRoom FindChatRoom(ChatRoomUid chatRoomUid) =>
            State.ChatRooms.Find(r => r.Uid == chatRoomUid);

        /// <summary>
        /// Nothing here checks for duplicates, so callers check with FindChatRoom first. The new
        /// room starts with CreateTime and UpdateTime both equal to the event timestamp.
        /// </summary>
        internal void AddChatRoom(ulong chatRoomId, ChatRoomUid chatRoomUid, long timestamp)
        {
            var chatRoom = new ChatSnapshot.ChatRoom()
            {
                Id = chatRoomId,
                Uid = chatRoomUid,
                CreateTime = timestamp,
                UpdateTime = timestamp,
            };
            State.ChatRooms.Add(chatRoom);
            OnChatRoomAttached?.Invoke(chatRoom);
        }

        internal void RemoveChatRoom(ulong chatRoomId)
        {
            var chatRoom = FindChatRoom(chatRoomId);
            // Every entry with this Id is removed. Listeners still receive the first match found
            // above, or null when none existed.
            State.ChatRooms.RemoveAll(r => r.Id == chatRoomId);
            OnChatRoomDetached?.Invoke(chatRoom);
        }

        public IEnumerable<ChatSnapshot.ChatRoom> FindChatRooms(ChatRoomType chatRoomType) =>
            State.ChatRooms.Where(r => r.Uid.Type == chatRoomType);
        /// <summary>
        /// This returns the snapshot's own collection rather than a copy.
        /// </summary>
        public IEnumerable<ChatSnapshot.ChatRoom> AllChatRooms => State.ChatRooms;
        public ChatSnapshot.ChatRoom WorldChatRoom => FindChatRoom(State.WorldChatRoomUid);
        /// <summary>
        /// The stored timestamp is converted with ServerTimeHelper.ToUtcTime, and a null value
        /// stays null.
        /// </summary>
        public DateTime? LastWorldChatMessageTime =>
            State.LastWorldChatMessageTime == null ? (DateTime?)null :
            ServerTimeHelper.ToUtcTime(State.LastWorldChatMessageTime.Value);
    }
}
