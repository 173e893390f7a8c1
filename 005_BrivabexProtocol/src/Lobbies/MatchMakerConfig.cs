/*
 * Holds the matchmaking settings that are read from XML or the two binary formats, and uses them
 * to answer matching questions. Validate requires at least one step and stores the largest
 * player-level and ladder-cups offsets found across the steps. The two properties that hold those
 * offsets are set only there, so they read zero until Validate has run. GetStep picks the step
 * rule for the current step count, and each Step turns a player's value and its offset into an
 * allowed range. CalculateMaxAICount caps how many AI players may fill a match and releases them
 * gradually over the waiting time.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using FastBuff;
using ProtoSharp;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Lobbies
{
    /// <summary>
    /// 匹配器配置。
    /// 该配置可以有多个步骤，每个步骤可以包含多个匹配条件。
    /// </summary>
    [ProtoMessage, FbMessage]
    public class MatchMakerConfig : IConfg
    {
        /// <summary>
        /// 每一步匹配都与阶梯赛杯数、胜率等相关。
        /// </summary>
        [ProtoField(1), FbField(1), XmlElement("Step")] // 禁止将这个字段的类型改为其他集合类型，因为还依赖它的有序性。
        public Step[] Steps;

        /// <summary>
        /// 评估指标：玩家最高等级差异。
        /// </summary>
        public uint MaxPlayerLevelDifference { get; private set; }

        /// <summary>
        /// 评估指标：阶梯赛最大差异值。
        /// </summary>
        public uint MaxLadderCupsDifference { get; private set; }

        /// <summary>
        /// 步骤时间间隔（单位：秒）。
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public uint StepIntervalSeconds = 5;

        /// <summary>
        /// 允许匹配的最大等待时间（单位：秒）。
        /// 当设为 0 时，则不会因为排队超时而中断匹配。
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint MaxWaitingSeconds = 0;

        /// <summary>
        /// AI 玩家在玩家玩家中的最大占比（[0, 1]）。
        /// 当设为 0 时，则不会启用 AI 玩家。
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public float MaxAIRatio = 0.5f;

        /// <summary>
        /// 最大阶级差距。
        /// </summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public uint MaxLadderTierDifference = 0;

        /// <summary>
        /// 匹配步骤执行的超时时间（单位：ms）。
        /// </summary>
        [ProtoField(8), FbField(8), XmlAttribute]
        public uint MatchStepTimeoutMs = 500;

        /// <summary>
        /// 步骤搜索数量上限。
        /// </summary>
        [ProtoField(9), FbField(9), XmlAttribute]
        public uint StepSearchLimit = 500;

        void IConfg.Validate()
        {
            Steps.ValidateNotEmpty("步骤");

            // A step whose offset is null counts as 0 here, so if every step leaves PlayerLevel
            // null the result is 0.
            MaxPlayerLevelDifference = (uint)Math.Round(Steps.Max(s => s.PlayerLevel ?? 0));
            MaxLadderCupsDifference = (uint)Math.Round(Steps.Max(s => s.LadderCups ?? 0));
        }

        internal Step GetStep(uint steps)
        {
            // Counts past the last step stay on the last step. With three steps, a count of 0
            // gives index 0 and a count of 7 gives index 2.
            var index = (int)Math.Min(steps, Steps.Length - 1);
            return Steps[index];
        }

        /// <summary>
        /// The waiting time is measured against MaxWaitingSeconds × 1000, so it is in milliseconds.
        /// </summary>
        internal uint CalculateMaxAICount(long waitingTime, uint userCount, uint maxUserCount)
        {
            // No AI is added when the match is already full or the player has not waited yet.
            if (userCount >= maxUserCount || waitingTime <= 0)
            {
                return 0;
            }

            // The cap comes first from the ratio and then from the free slots. For 10 slots, 4
            // players and a ratio of 0.5: round(5) = 5, then min(5, 6) = 5.
            var maxCount = (uint)Math.Round(maxUserCount * MaxAIRatio);
            maxCount = Math.Min(maxCount, maxUserCount - userCount);
            // When MaxWaitingSeconds is 0 there is no time limit to spread the AI players over, so
            // the whole cap is allowed at once.
            if (maxCount == 0 || MaxWaitingSeconds == 0)
            {
                return maxCount;
            }

            // The waiting window is split evenly, one AI player per slice. For 20 s and a cap of
            // 5, each slice is 4000 ms, and a wait of 9000 ms allows floor(2.25) = 2.
            var aiTime = MaxWaitingSeconds * 1000.0f / maxCount;
            var count = (uint)Math.Floor(waitingTime / aiTime);

            // Waits longer than the window still never go past the cap.
            return Math.Min(count, maxCount);
        }

        /// <summary>
        /// 是否启用 AI。
        /// </summary>
        [XmlIgnore]
        public bool EnableAI => MaxAIRatio > 0;

        /// <summary>
        /// 每一步匹配都与阶梯赛杯数、胜率等相关。
        /// </summary>
        [ProtoMessage, FbMessage]
        public class Step : IConfg
        {
            /// <summary>
            /// 阶梯杯数的偏移值，偏移值是指相对角色的阶梯杯数偏移的差。
            /// 也就是即角色的阶梯杯数上下浮动，使用一定的偏移值。
            /// 如果为 null 时，不限制角色的阶梯杯数范围。
            /// </summary>
            [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional), XmlAttribute]
            public float? LadderCups;

            /// <summary>
            /// 玩家胜率。
            /// </summary>
            [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional), XmlAttribute]
            public float? WinRate;

            /// <summary>
            /// 玩家的等级偏移值，偏移值是指相对角色玩家等级偏移的差。
            /// 也就是即角色的玩家等级偏移值上下浮动，使用一定的偏移值。
            /// 如果为 null 时，不限制角色的玩家等级范围。
            /// </summary>
            [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional), XmlAttribute]
            public float? PlayerLevel;

            void IConfg.Validate()
            {
            }

            public void CalculateLadderCupsRange(float value, out float minValue, out float maxValue)
            {
                CalculateRange(value, LadderCups, out minValue, out maxValue);
            }

            public void CalculateWinRateRange(float value, out float minValue, out float maxValue)
            {
                CalculateRange(value, WinRate, out minValue, out maxValue);
            }

            public void CalculatePlayerLevelRange(float value, out float minValue, out float maxValue)
            {
                CalculateRange(value, PlayerLevel, out minValue, out maxValue);
            }

            /// <summary>
            /// A null offset means no limit, giving the range [0, float.MaxValue]. Otherwise the
            /// range is symmetric around the base value: a base of 1500 with an offset of 100 gives
            /// [1400, 1600].
            /// </summary>
            private void CalculateRange(float baseValue, float? offset, out float minValue, out float maxValue)
            {
                if (offset is null)
                {
                    minValue = 0;
                    maxValue = float.MaxValue;
                }
                else
                {
                    minValue = baseValue - offset.Value;
                    maxValue = baseValue + offset.Value;
                }
            }
        }
    }
}
