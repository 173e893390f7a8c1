/*
 * Configuration templates that decide which ranking board a moment belongs to and when that board
 * stops changing; they carry ProtoSharp, FastBuff and XML attributes. A caller asks a template for
 * GetRankingsUid at some time to get the board key. It then passes that key and a later time to
 * IsFinalVersion to learn whether the board is closed. Ladder templates key boards by tournament
 * season plus a day, week or season start, and best-player templates key them by the start of a
 * daily round. RankingsTemplateList gathers both kinds and runs their Validate methods.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Rankings;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Rankings
{
    /// <summary>
    /// Base of the ladder and best-player templates, holding the settings they share; the
    /// time-based lookups are left to the subclasses.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class RankingsTemplate : IConfigElement<string>, IConfg
    {
        // 模板ID
        [ProtoField(1), FbField(1), XmlAttribute]
        public string Id { get; set; }

        // 世界排名类型
        [ProtoField(2), FbField(2), XmlAttribute]
        public WorldRankingType RankingType;

        // 世界排名时间
        [ProtoField(3), FbField(3), XmlAttribute]
        public WorldRankingTime RankingTime;

        // 数据生成间隔：（分钟）
        [ProtoField(4), FbField(4), XmlAttribute]
        public uint GenerateIntervalMinutes = 1;

        // 触发客户端急速刷新的前N名
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint NotifyTopPlayerCount = 0;

        // 远端数据过期时间：（分钟）
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint CacheExpirationMinutes = 5;

        /// <summary>
        /// Only checks that Id is set; an override that adds its own checks calls this first, as
        /// the best-player template does.
        /// </summary>
        public virtual void Validate()
        {
            Id.ValidateNotEmpty("ID");
        }

        /// <summary>
        /// The base version throws, so any template asked for a board key must override it;
        /// onlyCurrent limits the answer to a board that is still running.
        /// </summary>
        public virtual RankingsUid GetRankingsUid(DateTime time, bool onlyCurrent = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Also throws in the base; overrides return true once the board named by rankingsUid can
        /// no longer change at time.
        /// </summary>
        public virtual bool IsFinalVersion(RankingsUid rankingsUid, DateTime time)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Ladder boards are tied to a tournament season looked up in
    /// DataConfig.User.LadderTournament.Seasons, which must be loaded before either method runs.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class LadderRankingsTemplate : RankingsTemplate
    {
        public override RankingsUid GetRankingsUid(DateTime time, bool onlyCurrent = true)
        {
            // Every date below is taken from the converted time, so day and week boundaries follow
            // ToServerResetTime rather than the raw clock; IsFinalVersion converts the same way,
            // so both methods agree on them.
            time = Utils.ServerTimeHelper.ToServerResetTime(time);
            var season = DataConfig.User.LadderTournament.Seasons.FindSeason(time);
            // No season covers this time, so there is no board; with onlyCurrent set, a season
            // that has already ended also yields none.
            if (season == null) return null;
            if (onlyCurrent && season.IsEnded(time)) return null;
            // The season id is in every key, and CreateDate sets how often a new board starts:
            // once per season for AllTime, per day for Daily, and per week for Weekly, where all
            // days of one week share the date GetFirstDateOfWeek returns.
            switch (RankingTime)
            {
                case WorldRankingTime.AllTime:
                    return new RankingsUid() { TemplateId = Id, LadderTournamentSeasonId = season.Id, CreateDate = season.StartTime.Date };
                case WorldRankingTime.Daily:
                    return new RankingsUid() { TemplateId = Id, LadderTournamentSeasonId = season.Id, CreateDate = time.Date };
                case WorldRankingTime.Weekly:
                    return new RankingsUid() { TemplateId = Id, LadderTournamentSeasonId = season.Id, CreateDate = Utils.ServerTimeHelper.GetFirstDateOfWeek(time.Date) };
                default:
                    // Any other RankingTime value throws rather than producing a key.
                    throw new NotSupportedException(RankingTime.ToString());
            }
        }

        public override bool IsFinalVersion(RankingsUid rankingsUid, DateTime time)
        {
            time = Utils.ServerTimeHelper.ToServerResetTime(time);
            // The key must carry a season id, as the keys built above do; a season missing from
            // the configuration makes the board final.
            var season = DataConfig.User.LadderTournament.Seasons.FindElement(rankingsUid.LadderTournamentSeasonId.Value);
            if (season == null) return true;
            // After the season's end every board of that season is final, whatever its time span.
            if (time > season.EndTime) return true;
            switch (RankingTime)
            {
                case WorldRankingTime.AllTime:
                    // Inside its season an all-time board keeps changing, so only the end-time
                    // check above can close it.
                    return false;
                case WorldRankingTime.Daily:
                    // A daily board closes when the converted day passes its date: a CreateDate of
                    // the 10th is still open on the 10th and final from the 11th.
                    return time.Date > rankingsUid.CreateDate.Value;
                case WorldRankingTime.Weekly:
                    // A weekly board is final once the week start of the converted day is later
                    // than the key's week start.
                    return Utils.ServerTimeHelper.GetFirstDateOfWeek(time.Date) > rankingsUid.CreateDate.Value;
                default:
                    throw new NotSupportedException(RankingTime.ToString());
            }
        }
    }

    /// <summary>
    /// Holds every ranking template of the configuration; LadderRankings is marked optional on the
    /// wire, while BestPlayerRankings is required by its serializer.
    /// </summary>
    [ProtoMessage]
    public class RankingsTemplateList : IConfg
    {
        [ProtoField(1, IsOptional = true)]
        public LadderRankingsTemplate[] LadderRankings;

        [ProtoField(2)]
        public BestPlayerRankingsTemplate BestPlayerRankings;

        public virtual void Validate()
        {
            // Null entries in LadderRankings are skipped rather than rejected, and a missing
            // best-player template is not a validation error here.
            if (LadderRankings != null)
            {
                foreach (var ranking in LadderRankings)
                {
                    if (ranking != null) ranking.Validate();
                }
            }
            if (BestPlayerRankings != null) BestPlayerRankings.Validate();
        }
    }

    /// <summary>
    /// Best-player boards follow fixed daily rounds rather than seasons, and the time methods below
    /// are all built on the Rounds array.
    /// </summary>
    [ProtoMessage]
    public class BestPlayerRankingsTemplate : RankingsTemplate
    {
        /// <summary>
        /// One daily time window; because Validate demands EndTime later than BeginTime as times of
        /// day, a valid round never spans midnight.
        /// </summary>
        [ProtoMessage]
        public class Round : IConfg
        {
            // 分析时间
            [ProtoField(1, IsXmlElement = true)]
            public Time BeginTime;

            // 结束时间
            [ProtoField(2, IsXmlElement = true)]
            public Time EndTime;

            // 计算玩家排名天数(BeginTime-Days+1)
            [ProtoField(3)]
            public uint Days = 1;

            public void Validate()
            {
                if (BeginTime == null) throw new ValidationNullException("开始时间");
                if (EndTime == null) throw new ValidationNullException("结束时间");
                if (EndTime.TimeOfDay <= BeginTime.TimeOfDay) throw new ValidationException("结束时间须晚于开始时间");
            }

            public TimeSpan RoundStartTime { get { return BeginTime.TimeOfDay; } }

            public TimeSpan RoundEndTime { get { return EndTime.TimeOfDay; } }

            /// <summary>
            /// True when the time of day lies in [RoundStartTime, RoundEndTime).
            /// </summary>
            public bool Contains(DateTime time)
            {
                return time.TimeOfDay >= RoundStartTime && time.TimeOfDay < RoundEndTime;
            }

            /// <summary>
            /// Time left until the round ends today; negative once it has ended.
            /// </summary>
            public TimeSpan RemainingTime(DateTime now)
            {
                // Example: for a round ending at 20:00 this gives 1:30 at 18:30 and -1:00 at 21:00
                // on the same day.
                return now.Date + RoundEndTime - now;
            }
        }

        // 上局
        [ProtoField(1, IsOptional = true)]
        public Round[] Rounds;

        // 奖品列对象
        [ProtoField(2)]
        public RewardList Rewards;

        // 第一名的得分
        [ProtoField(3)]
        public uint WinScore;

        // 最近3场的激赞数(最近20场，如果超过3场，算3场)
        [ProtoField(4)]
        public uint LikedScore;

        // 发放奖励的名次
        [ProtoField(5)]
        public string[] RewardIds;

        public override void Validate()
        {
            base.Validate();
            Rounds.ValidateNotEmpty("轮次");
            Rewards.ValidateNotNull("奖励");
            if (RewardIds != null)
            {
                // Each RewardId must name an entry in Rewards, so FindReward can resolve every
                // rank the list covers.
                foreach (var rewardId in RewardIds)
                {
                    if (Rewards.FindElement(rewardId) == null)
                        throw new ArgumentException("找不到奖励模板. RewardId:" + rewardId);
                }
            }
        }

        /// <summary>
        /// The round open at the time of day of time, or null between rounds.
        /// </summary>
        public Round FindCurrentRound(DateTime time)
        {
            // If two rounds overlap, array order decides and the first containing round wins.
            return Rounds.FirstOrDefault(r => r.Contains(time));
        }

        /// <summary>
        /// The round that starts next after time, wrapping to the first round of the next day.
        /// </summary>
        public Round FindNextRound(DateTime time)
        {
            // Rounds are sorted by how long until each next starts, adding a day when its start
            // today is not later than time. With rounds at 10:00 and 20:00, at 15:00 the keys are
            // 19h and 5h, giving 20:00; at 21:00 they are 13h and 23h, giving tomorrow's 10:00. A
            // round starting exactly at time counts as tomorrow's.
            return Rounds.OrderBy(r => r.RoundStartTime > time.TimeOfDay ? r.RoundStartTime - time.TimeOfDay : r.RoundStartTime - time.TimeOfDay + TimeSpan.FromDays(1)).FirstOrDefault();
        }

        /// <summary>
        /// The round that ended last before time, wrapping to the last round of the day before.
        /// </summary>
        public Round FindLastRound(DateTime time)
        {
            // Mirror of FindNextRound using how long ago each round ended, adding a day when it
            // has not yet ended today. With rounds 10-12 and 20-22, at 15:00 the keys are 3h and
            // 17h, giving 10-12; at 09:00 they are 21h and 11h, giving yesterday's 20-22.
            return Rounds.OrderBy(r => r.RoundEndTime <= time.TimeOfDay ? time.TimeOfDay - r.RoundEndTime : time.TimeOfDay - r.RoundEndTime + TimeSpan.FromDays(1)).FirstOrDefault();
        }

        /// <summary>
        /// The reward of a 1-based ranking, or null when the ranking gets none.
        /// </summary>
        public RewardConfig FindReward(uint ranking)
        {
            // Ranking is 1-based, so ranking 1 reads RewardIds[0]; zero, a missing list or a rank
            // past its end give no reward.
            if (ranking == 0 || RewardIds == null || ranking > RewardIds.Length) return null;
            return Rewards.FindElement(RewardIds[ranking - 1]);
        }

        /// <summary>
        /// The board of the round open at time, keyed by the round's start. Without an open round
        /// it is null when onlyCurrent is set, else the board of the round that ended last.
        /// </summary>
        public override RankingsUid GetRankingsUid(DateTime time, bool onlyCurrent = true)
        {
            var round = FindCurrentRound(time);
            if (round == null)
            {
                if (onlyCurrent) return null;
                round = FindLastRound(time);
                if (round == null) return null;
                // The ended round belongs to today when its end is not later than the time of day,
                // else to yesterday: with rounds 10-12 and 20-22 at 09:00 the key is yesterday at
                // 20:00.
                var date = round.RoundEndTime <= time.TimeOfDay ? time.Date : time.Date.AddDays(-1);
                return new RankingsUid() { TemplateId = Id, CreateDate = date + round.RoundStartTime };
            }
            // CreateDate joins the day with the round's start, so each round on each day has its
            // own key and IsFinalVersion can find the round again from the time of day.
            return new RankingsUid() { TemplateId = Id, CreateDate = time.Date + round.RoundStartTime };
        }

        /// <summary>
        /// A board is final once its round has ended.
        /// </summary>
        public override bool IsFinalVersion(RankingsUid rankingsUid, DateTime time)
        {
            var start = rankingsUid.CreateDate.Value;
            // The round is recovered by matching its start to the key's time of day; if no
            // configured round starts there, the board counts as final.
            var round = Rounds.FirstOrDefault(r => r.RoundStartTime == start.TimeOfDay);
            if (round == null) return true;
            // The board is final from that day's round end onward: a key of day D at 20:00 for a
            // round ending at 22:00 is final from D 22:00.
            return time >= start.Date + round.RoundEndTime;
        }

        /// <summary>
        /// A time of day written as hours, minutes and seconds.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class Time
        {
            [ProtoField(1), FbField(1), XmlAttribute]
            public uint Hour;

            [ProtoField(2), FbField(2), XmlAttribute]
            public uint Minute;

            [ProtoField(3), FbField(3), XmlAttribute]
            public uint Second;

            /// <summary>
            /// The fields are not limited to clock ranges; the TimeSpan constructor adds them up,
            /// so a Minute of 90 counts as one hour thirty.
            /// </summary>
            public TimeSpan TimeOfDay { get { return new TimeSpan((int)Hour, (int)Minute, (int)Second); } }
        }
    }
}
