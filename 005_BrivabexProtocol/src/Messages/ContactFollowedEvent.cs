/*
 * Defines the event reporting an attempt to follow a contact: a result and user id as plain
 * fields, plus a nullable chat room id and followed flag that stay null when not set.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ContactFollowedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0 through CheckContactFailure 6, then CreateChatRoomFailure 7
        /// and MaxFollowingCount 8. The blank line does not reset numbering.
        /// </summary>
        public enum Result
        {
            Ok,

            InvalidUserId,
            ContactAlreadyFollowing,
            CreateContactFailure,
            ContactNotExist,
            InContactsBlacklist,
            CheckContactFailure,

            CreateChatRoomFailure,
            MaxFollowingCount, 
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong UserId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Required)]
        public ulong? ChatRoomId;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public bool? IsFollowed;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ContactFollowedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
