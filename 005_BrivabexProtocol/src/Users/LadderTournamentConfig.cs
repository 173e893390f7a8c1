/*
 * Holds the ladder tournament settings: the tier list, the season list, the reward curve
 * coefficients and the unlock level. Rewards come from a score-to-reward curve. Rank and winner
 * adjustments scale that base result and clamp it to at least 1. IConfg.Validate checks the
 * arrays. TierTemplateList.Validate also links neighbouring tiers and computes each tier's
 * cumulative cup threshold (TotalCups). CalculateTier, CalculateCurrentTierAndCups,
 * CalculateTotalCups and FindTierIndex all read that state, so validation must run before they are
 * used.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;
namespace Brivabex.Protocol.Users {
    [ProtoMessage, FbMessage]
    public sealed class LadderTournamentConfig : IConfg {
        [ProtoField(1), FbField(1)]
        public TierTemplateList Tiers;

        [ProtoField(2), FbField(2)]
        public SeasonTemplateList Seasons;

        // ---- 预热补偿 ----

        [ProtoField(3), FbField(3)]
        [XmlAttribute]
        public float[] BaseRewardGoldParams = { -8e-7f, 16e-3f, 0f, 1500f };

        [ProtoField(4), FbField(4)]
        [XmlAttribute]
        public float[] BaseRewardExpParams = { -1.2e-6f, 24e-3f, 0, 1500f, 20000f };

        [ProtoField(5), FbField(5)]
        [XmlAttribute]
        public float[] RankRewardParams = {0.2f, 0.1f, 0.05f};

        [ProtoField(6), FbField(6)]
        [XmlAttribute]
        public float WinnerRewardParam = 0.2f;

        [ProtoField(7), FbField(7)]
        [XmlAttribute]
        public uint UnlockLevel = 5;


        #region IConfg

        void IConfg.Validate() {
            Tiers.ValidateNotNull("段位");
            Seasons.ValidateNotNull("赛季");

            // 计算参数检查
            BaseRewardGoldParams.ValidateLength(4, "基础奖励金币系数");
            // Exp needs five coefficients because a fifth element turns on the score cap in
            // CalculateBaseReward. Gold has four, so its score is not capped.
            BaseRewardExpParams.ValidateLength(5, "基础奖励经验系数");
            RankRewardParams.ValidateGreaterThanZero("排名调整参数");
            WinnerRewardParam.ValidateGreaterThanZero("胜负调整参数");
            UnlockLevel.ValidateNotZero("解锁等级");
        }
        #endregion


        /// <summary>
        /// 计算基础奖励数量
        /// </summary>
        /// <param name="score">活动得分</param>
        /// <param name="exp">经验结果</param>
        /// <param name="gold">金币结果</param>
        /// <returns>true: 总是返回true</returns>
        public bool CalculateBaseReward(uint score, out uint exp, out uint gold) {
            // Both outputs go through the same curve, each with its own coefficient array. The
            // bool result is always true.
            exp  = CalculateBaseReward(score, BaseRewardExpParams);
            gold = CalculateBaseReward(score, BaseRewardGoldParams);
            return true;
        }

        // Score -> Reward 转换函数
        private static uint CalculateBaseReward(uint score, float[] parameters) {
            // Caps the score at the fifth coefficient. With the default exp parameters, a score of
            // 30000 is treated as 20000.
            if (parameters.Length == 5) {
                // 可限制携带上限
                score = Math.Min(score, (uint) parameters[4]);
            }

            // The turning point is the vertex of a*s^2+b*s+c. For the default gold parameters it
            // is 0.016 / -2 / -8e-7 = 10000. Below it the quadratic applies. Above it the
            // quadratic is frozen at the vertex value, and one extra unit is added per
            // parameters[3] points past it.
            var turning = parameters[1] / -2f / parameters[0];       // 曲线拐点
            var s       = score > turning ? turning : score;

            // Gold example at score 5000: ceil(-8e-7*5000^2 + 0.016*5000 + 0) = ceil(-20+80) = 60,
            // before float rounding. At score 13000: the vertex gives 80, plus floor(3000/1500) =
            // 2, for 82.
            var reward = Math.Ceiling(parameters[0] * s * s + parameters[1] * s + parameters[2]);
            if (score > turning)
                reward += Math.Floor((score - turning) / parameters[3]);

            return (uint) Math.Ceiling(reward);
        }

        /// <summary>
        /// 计算排名调整奖励数据
        /// </summary>
        /// <param name="score">活动得分</param>
        /// <param name="rank">排名</param>
        /// <param name="exp">经验调整结果</param>
        /// <param name="gold">金币调整结果</param>
        /// <returns>true表示成功，false表示失败</returns>
        public bool CalculateRankReward(uint score, uint rank, out uint exp, out uint gold) {
            // 计算基础奖励
            CalculateBaseReward(score, out exp, out gold);

            // Rank is 1-based. Any rank past the end of RankRewardParams (past 3 with the
            // defaults) zeroes both outputs and returns false.
            if (rank > RankRewardParams.Length) {
                exp = gold = 0;
                return false;                   // 3 名外不奖励
            }

            // 排名调整参数
            exp  = Clamp(exp * RankRewardParams[rank - 1]);
            // With the defaults, rank 2 on a base gold of 60 gives Clamp(60*0.1) = 6.
            gold = Clamp(gold * RankRewardParams[rank - 1]);
            return true;
        }

        /// <summary>
        /// 计算胜负调整奖励数据
        /// </summary>
        /// <param name="score">活动得分</param>
        /// <param name="winner">是否是胜方</param>
        /// <param name="exp">经验调整结果</param>
        /// <param name="gold">金币调整结果</param>
        /// <returns>true表示胜方，false表示负方</returns>
        public bool CalculateWinnerReward(uint score, bool winner, out uint exp, out uint gold) {
            if (winner) // 胜负调整参数
            {
                // Only the winner gets a scaled base reward. With the default 0.2, a base of 60
                // becomes 12.
                CalculateBaseReward(score, out exp, out gold);
                exp  = Clamp(exp * WinnerRewardParam);
                gold = Clamp(gold * WinnerRewardParam);
            }
            else {
                exp = gold = 0;     // 负方不奖励
            }

            return winner;
        }


        private static uint Clamp(float value) {
            // Math.Round uses banker's rounding by default, so 2.5 becomes 2. The Max makes every
            // adjusted reward at least 1, even when the base reward is 0.
            return Math.Max(1, (uint) Math.Round(value));
        }


        #region Nested Types

        /// <summary>
        /// Tier array that must stay sorted by ascending Id. It also acts as its own IComparer so
        /// that FindTierIndex can binary search it by LadderTier.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class TierTemplateList : DataConfigContainer<LadderTier, TierTemplate>, IComparer {
            [ProtoField(1), FbField(1)]
            [XmlElement("Tier")]
            public TierTemplate[] Tiers;

            public override System.Collections.Generic.IEnumerable<TierTemplate> GetElements() {
                return Tiers;
            }

            public override void Validate() {
                base.Validate();

                // Reset before summing so that running Validate again does not keep adding to the
                // previous total.
                MaxTotalCups = 0;
                for (var i = 0; i < Tiers.Length; i++) {
                    // 连接上一级
                    if (i - 1 >= 0)
                        Tiers[i].LastTier = Tiers[i - 1];

                    // 连接下一级
                    if (i + 1 < Tiers.Length)
                        Tiers[i].NextTier = Tiers[i + 1];

                    // TotalCups is the sum of Cups over all earlier tiers. For Cups {10,20,30} the
                    // thresholds are {0,10,30} and MaxTotalCups is 60.
                    Tiers[i].TotalCups =  MaxTotalCups;
                    MaxTotalCups       += Tiers[i].Cups;

                    // Checking against both neighbours enforces a strictly ascending Id order,
                    // which the binary search in FindTierIndex depends on.
                    if (Tiers[i].LastTier?.Id >= Tiers[i].Id)
                        throw new ValidationException("段位 ID 必须为升序");
                    if (Tiers[i].NextTier?.Id <= Tiers[i].Id)
                        throw new ValidationException("段位 ID 必须为升序");
                }
            }

            /// <summary>
            /// 根据杯数计算段位
            /// </summary>
            /// <param name="cups">杯数。杯数越多，段位越高</param>
            /// <returns>段位结果</returns>
            public LadderTier CalculateTier(uint cups) {
                // Zero cups maps to Bronze0 directly.
                if (cups == 0)
                    return LadderTier.Bronze0;

                // Scans from the highest tier down and returns the first tier whose threshold is
                // strictly below the cup count. With thresholds {0,10,30}, 10 cups stays in the
                // first tier and 11 cups reaches the second. The last return is hit only when no
                // tier matches.
                for (var i = Tiers.Length - 1; i >= 0; --i) {
                    var tier = Tiers[i];
                    if (cups > tier.TotalCups)
                        return tier.Id;
                }
                return LadderTier.Bronze0;
            }

            internal uint MaxTotalCups { get; private set; }

            public TierTemplate FirstTier { get { return Tiers[0]; } }
            public TierTemplate LastTier { get { return Tiers[Tiers.Length - 1]; } }

            /// <summary>
            /// 根据总杯数计算当前段位和段位内的杯数
            /// </summary>
            /// <param name="totalCups">总杯数</param>
            /// <param name="tier">段位结果</param>
            /// <param name="tierCups">段位内的杯数</param>
            public void CalculateCurrentTierAndCups(uint totalCups, out LadderTier tier, out uint tierCups) {
                // The in-tier count is the total minus the tier's threshold. With thresholds
                // {0,10,30}, 11 cups gives the second tier with 1 cup inside it.
                tier = CalculateTier(totalCups);
                if (tier == LadderTier.Bronze0) // 初级，段位内杯数为总杯数
                {
                    tierCups = 0;
                    return;
                }

                // 段位内{ 杯数={总杯数} - {总杯数门槛} }
                var tmpl = FindElement(tier);
                if (tmpl == null)
                    throw new InvalidOperationException(string.Format("Missing tier '{0}'", tier));

                tierCups = MathUtils.SafeSub(totalCups, tmpl.TotalCups);
            }

            /// <summary>
            /// 根据段位和段位内杯数计算总杯数
            /// </summary>
            /// <param name="tier">段位</param>
            /// <param name="tierCups">段位内杯数</param>
            /// <returns>总杯数。{段位内杯数} + {总杯数门槛}</returns>
            public uint CalculateTotalCups(LadderTier tier, uint tierCups) {
                // Inverse of CalculateCurrentTierAndCups: Bronze0 gives 0, and any other tier
                // gives its threshold plus the in-tier cups. For example, the second tier with 1
                // cup gives 10+1 = 11.
                if (tier == LadderTier.Bronze0)
                    return 0;
                var tmpl = FindElement(tier);
                if (tmpl == null)
                    throw new InvalidOperationException("tier");
                return tmpl.TotalCups + tierCups;
            }

            public int FindTierIndex(LadderTier tier) {
                if (tier == LadderTier.Bronze0)
                    return -1;
                // Array.BinarySearch returns the index when the tier is found and a negative
                // complement when it is not. The Bronze0 check above also returns -1.
                return Array.BinarySearch(Tiers, tier, this);
            }

            int IComparer.Compare(object x, object y) {
                // Each side may be either a TierTemplate from the array or the LadderTier being
                // searched for, so both are reduced to their LadderTier before comparing.
                var tx = x is TierTemplate ? ((TierTemplate) x).Id : (LadderTier) x;
                var ty = y is TierTemplate ? ((TierTemplate) y).Id : (LadderTier) y;
                return tx.CompareTo(ty);
            }
        }

        [ProtoMessage, FbMessage]
        public class TierTemplate : IConfigElement<LadderTier> {
            [XmlAttribute]
            [ProtoField(1), FbField(1)]
            public LadderTier Id { get; set; }                      // 段位ID

            [XmlAttribute]
            [ProtoField(2), FbField(2)]
            public uint Cups;                                       // 本段位拥有的杯数


            /// <summary>
            /// 胜利奖杯数，假设 WinCupChanges 等于{5,2,1,1,1}, 如果名次为1,那么获得杯数是5,2通过
            /// 1,3 ~ 7名各为 1点杯数，,  跟Rewards数组一样，按名次获取
            /// </summary>
            [XmlAttribute]
            [ProtoField(11), FbField(11)]
            public int[] WinCupChanges;        // 按名次的排位赛获得杯数描述

            [XmlAttribute]
            [ProtoField(12), FbField(12)]
            public int[] LoseCupChanges;       // 失败时杯数变化

            [XmlAttribute]
            [ProtoField(20), FbField(20)]
            public string[] Rewards;                                // 段位的排位奖励

            public void Validate() {
                Id.ValidateIsDefined("ID");
                WinCupChanges.ValidateNotEmpty("胜利奖杯数");
                LoseCupChanges.ValidateNotEmpty("失败奖杯数");
                Rewards.ValidateNotEmpty("排位奖励");

                // Every reward id must exist in UserItems.ItemFallLists, so that table must be
                // loaded before this validation runs.
                foreach (var reward in Rewards)
                    if (UserItems.ItemFallLists.FindElement(reward) == null)
                        throw new ArgumentException("找不到排位奖励模板. RewardId:" + reward);
            }

            /// <summary>
            /// Rank is 1-based. Ranks beyond the array reuse its last entry: with {5,2,1}, rank 2
            /// gives 2 and rank 7 gives 1.
            /// </summary>
            internal int CalculateCupChanges(bool win, uint rank) {
                var changes = win ? WinCupChanges : LoseCupChanges;
                if (rank <= changes.Length)
                    return changes[rank - 1];
                return changes[changes.Length - 1];   // 名词没设定杯数默认给他最后一名的
            }

            [XmlIgnore]
            public TierTemplate LastTier { get; internal set; }
            [XmlIgnore]
            public TierTemplate NextTier { get; internal set; }

            /// <summary>
            /// Filled in by TierTemplateList.Validate rather than read from configuration, so it
            /// stays 0 until validation has run.
            /// </summary>
            [XmlIgnore]
            public uint TotalCups { get; internal set; }            // 总杯数门槛，有多少杯才能到本段位
        }


        [ProtoMessage, FbMessage]
        public class SeasonTemplateList : DataConfigContainer<uint, SeasonTemplate> {
            /// <summary>
            /// 赛季模板
            /// </summary>
            [ProtoField(1), FbField(1)]
            [XmlElement("Season")]
            public SeasonTemplate[] Seasons;

            public override System.Collections.Generic.IEnumerable<SeasonTemplate> GetElements() {
                return Seasons;
            }

            /// <summary>
            /// Scans from the end of the array and returns the last season in array order whose
            /// StartTime is at or before the adjusted time. EndTime is not checked, and the result
            /// is null if no season has started yet. This picks the most recent season only when
            /// the array is ordered by start time.
            /// </summary>
            public SeasonTemplate FindSeason(DateTime time) {
                time = time.ToServerResetTime();
                for (var i = Seasons.Length - 1; i >= 0; --i) {
                    var season = Seasons[i];
                    if (season.IsStarted(time))
                        return season;
                }
                return null;
            }
        }

        [ProtoMessage, FbMessage]
        public class SeasonTemplate : IConfigElement<uint> {
            [XmlAttribute]
            [ProtoField(1), FbField(1)]
            public uint Id { get; set; }

            [XmlAttribute]
            [ProtoField(2), FbField(2)]
            public DateTime StartTime;              // 赛季开始时间

            [XmlAttribute]
            [ProtoField(3), FbField(3)]
            public DateTime EndTime;                // 赛季结束时间


            #region IConfg

            void IConfg.Validate() {
                Id.ValidateNotZero("ID");
                // A season must end strictly after it starts. Equal times are rejected.
                if (EndTime <= StartTime)
                    throw new ValidationException("EndTime <= StartTime");
            }

            #endregion


            internal bool IsStarted(DateTime time) {
                return StartTime <= time;
            }

            /// <summary>
            /// Strictly greater, so a time exactly equal to EndTime does not yet count as ended.
            /// </summary>
            public bool IsEnded(DateTime time) {
                return time > EndTime;
            }
        }

        #endregion
    }
}
