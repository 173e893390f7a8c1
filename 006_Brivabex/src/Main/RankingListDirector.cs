/*
 * Connects RankingListWindow to ranking queries. The window reports tab changes as a pair of tab
 * names, which are mapped to a ranking type and a time span and passed to the base class's
 * GetRankingList, capped at m_maxQueryCount rows. Its callback refills the window and wires item
 * clicks to a player-info lookup.
 */
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Rankings;
using Brivabex.UI;
using Brivabex.Users;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RankingListDirector : BaseRankingListDirector
    {
        RankingListWindow m_window;
        [SerializeField]
        uint m_maxQueryCount = 20;

        void Start()
        {
            m_window = (RankingListWindow)Window;
            // Subscribed before Initialize, which turns on the default tab and can raise the first
            // OnChange.
            m_window.OnChange += OnRefresh;
            m_window.OnDisposing += End;
            m_window.Initialize();
        }

        void OnRefresh(string primaryType, string secondaryType)
        {
            WorldRankingType rankingType;
            // Unknown names throw, so these strings must match the tab object names the window
            // sends, for example "MVP" with "Daily".
            switch (primaryType)
            {
                case "MVP":
                    rankingType = WorldRankingType.Popularity;
                    break;
                case "Ladder":
                    rankingType = WorldRankingType.Tier;
                    break;
                default:
                    throw new ArgumentException(string.Format("Unknonw primary type '{0}'", primaryType), nameof(primaryType));
            }

            WorldRankingTime rankingTime;
            switch (secondaryType)
            {
                case "Daily":
                    rankingTime = WorldRankingTime.Daily;
                    break;
                case "Weekly":
                    rankingTime = WorldRankingTime.Weekly;
                    break;
                case "Total":
                    rankingTime = WorldRankingTime.Total;
                    break;
                default:
                    throw new ArgumentException(string.Format("Unknonw secondary type '{0}'", secondaryType), nameof(secondaryType));
            }

            CreateCoroutine(GetRankingList(rankingType, rankingTime, m_maxQueryCount, ResetWindow));
        }

        void ResetWindow(IEnumerable<PlayerRankingData> playerRankings, PlayerRankingData self, DateTime? updateTime, bool finalVersion)
        {
            m_window.Reset(playerRankings, self, updateTime);
            // Subscribed after Reset, because the window forwards the handler to the items that
            // Reset has just built.
            m_window.OnClickItem += userId =>
            {
                CreateCoroutine(GetPlayerInfo(userId));
            };
        }
    }
}
