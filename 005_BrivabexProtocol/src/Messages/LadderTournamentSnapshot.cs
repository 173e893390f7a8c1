/*
 * Extends the match snapshot with per-season ladder data: season id, total cups, current tier and
 * best tier, plus cups within the current tier computed from the tier table.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LadderTournamentSnapshot : MatchSnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<Season> Seasons;

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Season
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public uint Id;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public uint TotalCups;

            /// <summary>
            /// Both tiers start at Bronze0 for a newly created season entry.
            /// </summary>
            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public LadderTier Tier = LadderTier.Bronze0;

            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public LadderTier BestTier = LadderTier.Bronze0;

            /// <summary>
            /// Recomputed on every read by passing TotalCups to the tier table in DataConfig. The
            /// tier that the call also returns is discarded, and the result is not serialized.
            /// </summary>
            public uint TierCups
            {
                get
                {
                    LadderTier tier;
                    uint tierCups;
                    DataConfig.User.LadderTournament.Tiers.CalculateCurrentTierAndCups(TotalCups, out tier,
                        out tierCups);
                    return tierCups;
                }
            }
        }
    }
}
