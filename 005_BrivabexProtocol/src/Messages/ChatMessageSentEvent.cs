/*
 * Defines the event reporting a sent chat message. The result and room id are plain fields. The
 * room uid and the message content are optional for ProtoSharp but required for FastBuff, and both
 * stay null until set.
 */
using Dvm;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Chat;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ChatMessageSentEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values run implicitly from Ok 0 to WorldChatCooldown 10, so adding a member anywhere but
        /// the end renumbers the members after it.
        /// </summary>
        public enum Result
        {
            Ok,

            InvalidMessageContent,
            MaxMessageContentLength,
            InvalidSender,
            ChatRoomNotExist,
            BattleTeamNotExist,
            InvalidTeamLobbyUid,
            InvalidTeamId,
            InvalidChatRoomId,
            InvalidMessageContentType,
            WorldChatCooldown,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong ChatRoomId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public ChatRoomUid ChatRoomUid;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public string MessageContent;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ChatMessageSentEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
