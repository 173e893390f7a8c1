/*
 * Carries a user's contact list with follower and liked counts as a gameplay snapshot. Each
 * Contact holds independent flags for following, being followed and blocking, so one entry can
 * combine several relations. A contact also holds a chat room id and a creation time.
 */
namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ContactsSnapshot : UserSnapshot.GameplaySnapshot
    {
        /// <summary>
        /// An array rather than a list, and not initialized, so it is null until assigned or
        /// deserialized.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Contact[] Contacts;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint FollowerCount;

        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint LikedCount;

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Contact
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public ulong UserId;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public bool IsFollowing;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public bool IsFollowed;

            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public bool IsBlocking;

            [ProtoSharp.ProtoField(5)]
            [FastBuff.FbField(5)]
            public ulong ChatRoomId;

            [ProtoSharp.ProtoField(6)]
            [FastBuff.FbField(6)]
            public long CreateTime;
        }
    }
}
