/*
 * Announces a new chat message in a room, identified both by its numeric id and by ChatRoomUid. It
 * carries the message sequence, the content type, a reminder flag and, optionally, the text.
 */
using Dvm;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotifyNewChatMessage : Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong ChatRoomId;

        [ProtoField(2)]
        [FbField(2)]
        public Chat.ChatRoomUid ChatRoomUid;
        
        [ProtoField(3)]
        [FbField(3)]
        public bool RequireReminding;

        [ProtoField(4)]
        [FbField(4)]
        public ulong MessageSequence;

        [ProtoField(5)]
        [FbField(5)]
        public ChatContentType MessageContentType;

        /// <summary>
        /// Optional, so a notification can omit the text and leave this null.
        /// </summary>
        [ProtoField(6, Rule = ProtoFieldRule.Optional)] 
        [FbField(6, Rule = FbFieldRule.Optional)]
        public string MessageText;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static MetaInfo s_metaInfo = null;
    }
}
