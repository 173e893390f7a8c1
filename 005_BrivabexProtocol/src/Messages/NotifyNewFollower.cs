/*
 * A single-field notification carrying the user id of a new follower, tagged as field 1 in both
 * serializers.
 */
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotifyNewFollower: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong UserId;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
