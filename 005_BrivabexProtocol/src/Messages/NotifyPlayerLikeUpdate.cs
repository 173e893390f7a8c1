/*
 * Pairs a UserId with an unsigned LikeCount, so the count ranges from 0 to 4,294,967,295.
 */
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotifyPlayerLikeUpdate: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong UserId;

        [ProtoField(2)]
        [FbField(2)]
        public uint LikeCount;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
