/*
 * Holds sign-in reward configuration split into time segments. Each segment has a reward list, a
 * rotation of weekly daily-reward tables and continuous-sign milestones. Validate checks that
 * every referenced reward id exists and also fills each Week's day-of-week lookup, so it has to
 * run before FindEveryDayReward. FindEveryDayReward chooses a Week by how far the date lies into
 * its month, then takes that weekday's entry. FindContinuousSignReward cycles a streak count
 * through the milestones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Users
{
    [ProtoMessage, FbMessage]
    public class SignInConfigContainer : TimeSegmentConfig<SignInConfig>
    {
        [ProtoField(1), FbField(1), XmlElement("SignIn")]
        public SignInConfig[] SignIns;

        /// <summary>
        /// Supplies the segments that the base class chooses between by their StartTime.
        /// </summary>
        public override IEnumerable<SignInConfig> GetSegments()
        {
            return SignIns;
        }
    }

    [ProtoMessage, FbMessage]
    public class SignInConfig : TimeSegmentConfig<SignInConfig>.IConfigSegment, IConfg
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public DateTime StartTime { get; set; }

        [ProtoField(2), FbField(2)]
        public RewardList Rewards;

        [ProtoField(3), FbField(3), XmlArray]
        public Week[] Weeks;

        [ProtoField(4), FbField(4), XmlArray]
        public ContinuousSign[] ContinuousSigns;

        public void Validate()
        {
            Rewards.ValidateNotNull("签到奖励 ");
            Weeks.ValidateNotEmpty("周奖励");
            ContinuousSigns.ValidateNotEmpty("连续签到奖励");

            // Initialze fills each Week's lookup table. SortedList.Add throws on a duplicate key,
            // so this step must run only once per Week instance.
            foreach (var week in Weeks)
            {
                week.Initialze(Rewards);
            }

            foreach (var continuousSign in ContinuousSigns)
            {
                if (Rewards.FindElement(continuousSign.RewardId) == null)
                {
                    throw new ArgumentException("连续签到奖励模板. RewardId:RewardId");
                }
            }
        }

        [ProtoMessage, FbMessage]
        public class Week : IConfg
        {
            [XmlAttribute, ProtoField(1), FbField(1)]
            public string[] RewardIds;

            /// <summary>
            /// Requires exactly seven ids ordered Monday to Sunday. DayOfWeek numbers Sunday as 0,
            /// so ids 1 to 6 map directly to Monday through Saturday, and the seventh is mapped to
            /// Sunday explicitly.
            /// </summary>
            internal void Initialze(RewardList rewards)
            {
                if (!(RewardIds.Length == 7))
                {
                    throw new ArgumentException("缺少每日配置");
                }

                var j = 1;
                foreach (var rewardId in RewardIds)
                {
                    if (rewards.FindElement(rewardId) == null)
                    {
                        throw new ArgumentException("找不到每日奖励模板. RewardId:rewardId");
                    }

                    if (j == RewardIds.Length)
                    {
                        m_rewardIds.Add(DayOfWeek.Sunday, rewardId);
                    }
                    else
                    {
                        m_rewardIds.Add((DayOfWeek) j, rewardId);
                    }

                    ++j;
                }
            }

            public void Validate()
            {
                // Checks only that the list is non-empty; the count of seven is enforced later in
                // Initialze.
                RewardIds.ValidateNotEmpty("每日奖励");
            }

            public string GetRewardId(DayOfWeek dayOfWeek)
            {
                // Throws if Initialze has not filled the table.
                return m_rewardIds[dayOfWeek];
            }

            [XmlIgnore]
            private SortedList<DayOfWeek, string> m_rewardIds = new SortedList<DayOfWeek, string>(7);
        }

        [ProtoMessage, FbMessage]
        public class ContinuousSign : IConfg
        {
            [XmlAttribute, ProtoField(1), FbField(1)]
            public uint Count;

            [XmlAttribute, ProtoField(2), FbField(2)]
            public string RewardId;

            public void Validate()
            {
                Count.ValidateNotZero("连续签到次数");
                RewardId.ValidateNotEmpty("奖励ID");
            }
        }

        public RewardConfig FindEveryDayReward(DateTime? time = null)
        {
            // With no time given, the current server time after its daily reset is used.
            time = time ?? ServerTimeHelper.UtcNow.ToServerResetTime();
            var firstDayDateTime = new DateTime(time.Value.Year, time.Value.Month, 1);
            var rewardId = string.Empty;
            //当前依据DateTime.DayOfWeek查询，目前制定每周日为一周的开始，这部分以后都可能会有改变
            var currentWeek = time.Value.GetWeekOfYear();
            var firstDayWeek = firstDayDateTime.GetWeekOfYear();
            //如果所求时间所在的那一周第一天的年份为上一年份，就有可能周期错乱
            if (firstDayDateTime.GetYearOfWeek() != time.Value.Year)
            {
                //所求时间的那一周的第一天同时为那一年的第一周
                if (currentWeek == firstDayWeek)
                {
                    rewardId = this.Weeks[0].GetRewardId(time.Value.DayOfWeek);
                }
                else
                {
                    // Here the rotation index comes from the raw week number, because subtracting
                    // the first day's week would mix week numbers from two years.
                    rewardId = this.Weeks[currentWeek%this.Weeks.Length].GetRewardId(time.Value.DayOfWeek);
                }
            }
            else
            {
                // Uses the number of weeks since the month's first week, wrapped around the Weeks
                // rotation. With 4 Weeks, a first day in week 10 and a date in week 12, Weeks[2]
                // is used.
                rewardId = this.Weeks[(currentWeek - firstDayWeek)%this.Weeks.Length].GetRewardId(time.Value.DayOfWeek);
            }

            return Rewards.FindElement(rewardId);
        }

        public RewardConfig FindContinuousSignReward(uint continuousSignCount)
        {
            // The last milestone's Count sets the cycle length. With Counts [3, 7], a streak of 7
            // or 0 gives the 7 reward, 10 gives the 3 reward, and 5 matches nothing and returns
            // null.
            var maxContinuousSign = ContinuousSigns.Last();
            var count = continuousSignCount%maxContinuousSign.Count;
            var continuousSign = count == 0 ? maxContinuousSign : ContinuousSigns.FirstOrDefault(s => count == s.Count);
            return continuousSign == null ? null : Rewards.FindElement(continuousSign.RewardId);
        }
    }
}
