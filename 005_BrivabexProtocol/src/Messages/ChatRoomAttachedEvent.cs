/*
 * Holds two result events, one for attaching to a chat room and one for detaching. Each carries a
 * result code whose zero value, Ok, is also the default on a new instance, plus the room's
 * identifiers.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using Brivabex.Protocol.Chat;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class ChatRoomAttachedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            AlreadyAttached = 1,
            QueryChatRoomFailure = 2,
            ChatRoomNotExist = 3,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public ChatRoomUid ChatRoomUid;
        /// <summary>
        /// Nullable and optional, unlike the required ChatRoomId of ChatRoomDetachedEvent, so an
        /// attach result can carry the ChatRoomUid without any numeric id.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage, FbMessage]
    public class ChatRoomDetachedEvent : Event
    {
        public enum Result : Int32
        {
            Ok = 0,
            AlreadyDetached = 1,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        [ProtoField(2), FbField(2)]
        public UInt64 ChatRoomId;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
