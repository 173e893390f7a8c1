/*
 * Carries a user's chat state as a gameplay snapshot: a list of chat rooms, the world chat room id
 * and the time of the last world chat message. Each room records its numeric id, its ChatRoomUid,
 * the last message sequence, and its creation and update times.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ChatSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<ChatRoom> ChatRooms = new List<ChatRoom>();

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public ChatRoomUid WorldChatRoomUid;

        /// <summary>
        /// Nullable; null means no world chat message time is recorded.
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public long? LastWorldChatMessageTime;

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class ChatRoom
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public ulong Id;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public ChatRoomUid Uid;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public ulong LastMessageSequence;

            [ProtoSharp.ProtoField(5)]
            [FastBuff.FbField(5)]
            public long CreateTime;

            [ProtoSharp.ProtoField(6)]
            [FastBuff.FbField(6)]
            public long UpdateTime;
        }
    }
}
