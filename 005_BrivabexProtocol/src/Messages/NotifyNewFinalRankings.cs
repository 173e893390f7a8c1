/*
 * Tells a receiver its final Rank within the rankings named by RankingsUid. Rank is unsigned, so
 * it cannot be negative.
 */
using FastBuff;
using ProtoSharp;
using Dvm;
using Brivabex.Protocol.Rankings;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotifyNewFinalRankings: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public RankingsUid RankingsUid;
        
        [ProtoField(2)]
        [FbField(2)]
        public uint Rank;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
