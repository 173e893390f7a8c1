using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Rankings
{
    /// <summary>
    /// Names one version of a ranking board: the template, the ladder season (ladder boards only)
    /// and the date the period starts. Two uids with the same values are equal, so it can key a
    /// dictionary.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class RankingsUid : IEquatable<RankingsUid>
    {
        [ProtoField(1), FbField(1)]
        public string TemplateId;

        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public uint? LadderTournamentSeasonId;

        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public DateTime? CreateDate;

        public bool Equals(RankingsUid other)
        {
            return !ReferenceEquals(other, null) && TemplateId == other.TemplateId
                && LadderTournamentSeasonId == other.LadderTournamentSeasonId && CreateDate == other.CreateDate;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RankingsUid);
        }

        public override int GetHashCode()
        {
            var hash = TemplateId == null ? 0 : TemplateId.GetHashCode();
            hash = hash * 31 + LadderTournamentSeasonId.GetHashCode();
            return hash * 31 + CreateDate.GetHashCode();
        }

        public static bool operator ==(RankingsUid a, RankingsUid b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(RankingsUid a, RankingsUid b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}-{2:yyyyMMddHHmm}", TemplateId, LadderTournamentSeasonId, CreateDate);
        }
    }
}
