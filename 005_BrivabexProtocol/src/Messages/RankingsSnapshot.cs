/*
 * Gameplay snapshot holding the user's best player rankings in a list that is not initialized, so
 * it is null until assigned or deserialized.
 */
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class RankingsSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<PlayerRanking> BestPlayerRankings;
    }
}
