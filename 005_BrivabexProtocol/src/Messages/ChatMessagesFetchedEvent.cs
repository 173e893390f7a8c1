/*
 * Defines the event returning fetched chat messages for a room: a result, the room id, an optional
 * room type and last sequence, and the message list. The optional fields are nullable, so null
 * means not set.
 */
using System.Collections.Generic;
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Chat;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ChatMessagesFetchedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            ChatRoomNotExist,
            QueryChatMessagesFailure,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong ChatRoomId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public ChatRoomType? ChatRoomType;

        /// <summary>
        /// This is nullable, so a fetch can leave it null instead of using 0.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public ulong? LastMessageSequence;

        /// <summary>
        /// It starts as an empty list, so a fresh instance can be iterated without a null check.
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Required)]
        public List<ChatMessage> Messages = new List<ChatMessage>();

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ChatMessagesFetchedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
