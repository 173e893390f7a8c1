/*
 * Defines the event reporting an unfollow: a result, where Ok is 0 and ContactNotExist 1, and the
 * user id. Both are plain fields that default to 0 when unset.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ContactUnfollowedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            ContactNotExist,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ulong UserId;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ContactUnfollowedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
