/*
 * Extends the template list with tuning values for stretching raw rankings into displayed ones.
 * CalculateRankingAdjustmentPower turns a player count into an exponent. AdjustRanking applies
 * that exponent to each raw ranking past the fixed top, picks a random place in the stretched
 * interval, and clamps it against the previous player and the previous published version. Validate
 * enforces the parameter limits both methods rely on.
 */
using ProtoSharp;
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;


namespace Brivabex.Protocol.Rankings
{
    [ProtoMessage, FbMessage]
    public class RankingsConfig : RankingsTemplateList
    {
        // 世界排名调整参数
        [ProtoField(1), FbField(1), XmlAttribute]
        public float[] WorldRankingAdjustmentParams = new[] { 1000f, 10f, 2000f };

        // 排名调整参数平均玩家数的采样数
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint RankingAdjustmentSamplePlayerCount = 7;

        // 历史榜单的默认平均玩家采样数
        [ProtoField(3), FbField(3), XmlAttribute]
        public uint AllTimeRankingAdjustmentDefaultPlayerCount = 1000000;

        // 查询限制的数量
        [ProtoField(4), FbField(4), XmlAttribute]
        public uint QueryMaxTopCount = 50;

        // 数据生成间隔检查：（分钟）
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint CheckGenerationIntervalMinutes = 1;

        public override void Validate()
        {
            base.Validate();

            // The three parameters are the fixed top count, the ratio of expected to actual
            // players and the lower bound on actual players; the bound must exceed the fixed count
            // so the logarithm base below stays positive.
            WorldRankingAdjustmentParams.ValidateLength(3, "世界排名调整参数");
            WorldRankingAdjustmentParams[0].ValidateGreaterThanZero("世界排名调整参数0（固定排名的人数）");
            WorldRankingAdjustmentParams[1].ValidateGreaterThan(1f, "世界排名调整参数1（实际人数和期望人数的比值）");
            WorldRankingAdjustmentParams[2].ValidateGreaterThan(WorldRankingAdjustmentParams[0], "世界排名调整参数2（实际玩家人数下限）");
            RankingAdjustmentSamplePlayerCount.ValidateNotZero("排名调整参数平均玩家数的采样数");
            AllTimeRankingAdjustmentDefaultPlayerCount.ValidateNotZero("历史榜单的默认平均玩家采样数");
            QueryMaxTopCount.ValidateNotZero("查询限制的数量");
        }

        private static readonly char[] RankingIdSeperator = new[] { '-' };

        public float CalculateRankingAdjustmentPower(float actualPlayers)
        {
            var fixRankings = WorldRankingAdjustmentParams[0];
            var expectlyPlayersRatio = WorldRankingAdjustmentParams[1];
            var actualPlayersThreshold = WorldRankingAdjustmentParams[2];
            // Player counts below the lower bound are raised to it.
            actualPlayers = Math.Max(actualPlayersThreshold, actualPlayers);

            var expectlyPlayers = actualPlayers * expectlyPlayersRatio;
            // The exponent maps the last actual place onto the expected count: with parameters
            // 1000, 10, 2000 and 2000 players, log base 1000 of 19000 is about 1.426, and 1000 +
            // 1000^1.426 ≈ 20000 = 2000 × 10.
            return (float)Math.Log(expectlyPlayers - fixRankings, actualPlayers - fixRankings);
        }

        public uint AdjustRanking(Random random, float adjustmentPower, uint score, uint ranking, uint? lastPlayerScore, uint? lastPlayerRanking, uint? lastVersionScore, uint? lastVersionRanking)
        {
            // Players are passed in falling score order: a higher score than the previous player's
            // is rejected, and an equal score is placed right after that player. With no previous
            // player the null comparisons are false, so both checks pass.
            if (score > lastPlayerScore) throw new ArgumentOutOfRangeException("score");
            if (score == lastPlayerScore) return lastPlayerRanking.Value + 1;

            var fixRankings = WorldRankingAdjustmentParams[0];
            var expectlyPlayersRatio = WorldRankingAdjustmentParams[1];
            
            // Places within the fixed top are kept as they are.
            if (ranking <= fixRankings) return ranking;
            var adjustedRanking1 = fixRankings + Math.Pow(ranking - fixRankings, adjustmentPower);
            var adjustedRanking2 = fixRankings + Math.Pow(ranking + 1 - fixRankings, adjustmentPower);
            // The place is drawn between the stretched values of ranking and ranking + 1: with
            // power 1.426, ranking 1001 spans 1001 to about 1002.69, which rounds to 1001 through
            // 1003.
            var adjustedRanking = (uint)Math.Round(random.NextDouble() * (adjustedRanking2 - adjustedRanking1) + adjustedRanking1);
            // Keeps displayed places strictly rising after the previous player.
            if (adjustedRanking < lastPlayerRanking.Value + 1) adjustedRanking = lastPlayerRanking.Value + 1;
            // A player whose score has not grown since the last version stays no higher than the
            // place shown then; null last-version values skip this.
            if (score <= lastVersionScore && adjustedRanking <= lastVersionRanking) adjustedRanking = lastVersionRanking.Value;
            return adjustedRanking;
        }

        public T[] GetEnumValues<T>()
        {
            // Enum.GetValues throws when T is not an enum type.
            return (T[])Enum.GetValues(typeof(T));
        }
    }
}
