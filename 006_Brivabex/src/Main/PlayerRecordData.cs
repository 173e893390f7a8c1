/*
 * Builds a player's match statistics once, at construction, from the signed-in user's freestyle
 * and ladder results. Both result lists are merged into one list ordered newest first. A single
 * pass over that list fills three things: path-like string counters of games and wins, the count
 * of ladder games the user topped, and the longest run of consecutive wins. GetCount and
 * GetWinRate later read the counters by the same key path. Because the keys are plain strings, a
 * lookup matches only when each key's ToString equals the value used when counting.
 */
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brivabex.Main
{
    internal class PlayerRecordData
    {
        /// <summary>
        /// A reference type, so a counter fetched from the dictionary can be incremented in place
        /// without writing it back.
        /// </summary>
        private class Counter
        {
            #region Public Fields

            public uint Count;

            #endregion Public Fields
        }

        #region Public Constructors

        public PlayerRecordData()
        {
            // Captured once and used to find this user's own player and team in every game result.
            UserId = App.AppRuntime.User.Entity.UserId;
            var freeStyle = App.AppRuntime.User.Entity.FreestyleMatch;
            var ladder = App.AppRuntime.User.Entity.LadderTournament;

            // Ordered newest first by Time; PlayerRecordView takes the leading entries as the most
            // recent games.
            TotalGameResults =
                freeStyle.LobbyGameResults
                .Concat(ladder.LobbyGameResults)
                .OrderByDescending(r => r.Time.ToLocalTime())
                .ToArray();

            // lastIsFirst is true when the previous result in this order was a win. For W W L W W
            // W the streak goes 1, 2, reset, 1, 2, 3, so the highest streak ends at 3.
            var lastIsFirst = false;
            var winStreakCount = 0u;

            foreach (var result in TotalGameResults)
            {
                IncreaseCounters(result);

                if (result.LobbyUid.BattleEntry == Protocol.Battle.BattleEntry.LadderTournament)
                {
                    var player = result.GameResult.GetPlayer(UserId);
                    // A tie for the top score also counts as first; with scores 40, 40 and 10, a
                    // player on 40 is counted.
                    if (result.GameResult.Players.Max(p => p.PlayerScore) == player.PlayerScore)
                    {
                        LadderFirstCount++;
                    }
                }
                if (result.GameResult.GetTeam(result.GameResult.GetPlayer(UserId).TeamId).Result == Protocol.Battle.GameResultType.Win)
                {
                    if (lastIsFirst)
                    {
                        winStreakCount++;
                    }
                    else
                    {
                        winStreakCount = 1;
                    }

                    lastIsFirst = true;

                    if (winStreakCount > HistoryHighestWinStreakCount)
                    {
                        HistoryHighestWinStreakCount = winStreakCount;
                    }
                }
                else
                {
                    lastIsFirst = false;
                }
            }

            // Enum values compare by their underlying number. With no seasons, or when the best
            // tier is Default, Bronze is used instead.
            HistoryHighestRank = ladder.Seasons.Any() ? ladder.Seasons.Max(s => s.BestTier) : Protocol.Users.LadderTier.Bronze;

            if (HistoryHighestRank == Protocol.Users.LadderTier.Default)
            {
                HistoryHighestRank = Protocol.Users.LadderTier.Bronze;
            }
        }

        #endregion Public Constructors

        #region Public Fields

        public readonly Protocol.Users.LadderTier HistoryHighestRank;

        public readonly uint HistoryHighestWinStreakCount;

        public readonly uint LadderFirstCount;

        /// <summary>
        /// An array sorted newest first, exposed only as a sequence.
        /// </summary>
        public readonly IEnumerable<MatchSnapshot.LobbyGameResult> TotalGameResults;

        public readonly ulong UserId;

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// Keys form a path, so GetCount(Cheese, "WinCount") reads "/Cheese/WinCount".
        /// </summary>
        public uint GetCount(params object[] keys)
        {
            return GetCounter(GetKey(keys));
        }

        public float GetWinRate(params object[] keys)
        {
            var key = GetKey(keys);

            // GetWinRate(Cheese, FreestyleMatch) reads "/Cheese/FreestyleMatch/WinCount" and
            // "/Cheese/FreestyleMatch/TotalCount".
            var winCount = GetCounter(CombineKey(key, "WinCount"));
            var totalCount = GetCounter(CombineKey(key, "TotalCount"));

            // With no games the rate is 0 rather than a division by zero; 3 wins in 4 games give
            // 0.75.
            return totalCount > 0 ? (float)winCount / totalCount : 0;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Each game is counted under five paths: overall, by entry, by gameplay and entry, by
        /// gameplay, entry and role, and by gameplay alone. Only these orders can be queried with a
        /// nonzero result.
        /// </summary>
        private void IncreaseCounters(MatchSnapshot.LobbyGameResult result)
        {
            var entry = result.LobbyUid.BattleEntry;
            var role = result.GameResult.GetPlayer(UserId).CharacterRole;

            IncreaseCounter("TotalCount");
            IncreaseCounter(entry, "TotalCount");
            IncreaseCounter(result.GameResult.BattleGameplay, entry, "TotalCount");
            IncreaseCounter(result.GameResult.BattleGameplay, entry, role, "TotalCount");
            IncreaseCounter(result.GameResult.BattleGameplay, "TotalCount");

            if (IsWin(result))
            {
                IncreaseCounter("WinCount");
                IncreaseCounter(entry, "WinCount");
                IncreaseCounter(result.GameResult.BattleGameplay, entry, "WinCount");
                IncreaseCounter(result.GameResult.BattleGameplay, entry, role, "WinCount");
                IncreaseCounter(result.GameResult.BattleGameplay, "WinCount");
            }
        }

        private bool IsWin(MatchSnapshot.LobbyGameResult result)
        {
            return result.GameResult.GetTeam(result.GameResult.GetPlayer(UserId).TeamId).Result ==
                Protocol.Battle.GameResultType.Win;
        }

        #region Counter

        /// <summary>
        /// Each key becomes "/" plus its ToString, so (Cheese, "TotalCount") gives
        /// "/Cheese/TotalCount". With no keys it returns the root "/".
        /// </summary>
        private string GetKey(params object[] keys)
        {
            var builder = new StringBuilder();

            if (keys.Length == 0)
            {
                return "/";
            }

            foreach (var key in keys)
            {
                builder.AppendFormat("/{0}", key);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Special-cases the root so no keys plus "WinCount" gives "/WinCount", the same key
        /// IncreaseCounter("WinCount") wrote, and not "//WinCount".
        /// </summary>
        private string CombineKey(string key1, string key2)
        {
            if (key1 == "/")
            {
                return $"/{key2}";
            }
            else
            {
                return $"{key1}/{key2}";
            }
        }

        private void Increase(string key)
        {
            if (!m_counters.TryGetValue(key, out Counter count))
            {
                count = new Counter();
                m_counters.Add(key, count);
            }

            count.Count += 1;
        }

        private void IncreaseCounter(params object[] keys)
        {
            Increase(GetKey(keys));
        }

        /// <summary>
        /// A key never counted reads as 0 and is not added to the dictionary.
        /// </summary>
        private uint GetCounter(string key)
        {
            if (!m_counters.TryGetValue(key, out Counter count))
            {
                count = new Counter
                {
                    Count = 0
                };
            }

            return count.Count;
        }

        #endregion Counter

        #endregion Private Methods

        #region Private Fields

        private Dictionary<string, Counter> m_counters = new Dictionary<string, Counter>();

        #endregion Private Fields
    }
}
