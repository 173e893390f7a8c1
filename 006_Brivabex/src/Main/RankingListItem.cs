/*
 * Draws one row of a ranking list. Initialize fills the inherited player portrait and shows a
 * medal for ranks 1 to 3, or the number for any other rank. It also trims the name and, depending
 * on RankType, shows a tier badge, a score text or both. Clicking raises OnClick with the player's
 * user id.
 */
using System;
using Brivabex.App;
using Brivabex.UI;
using Brivabex.Utils;
using Brivabex.Protocol;
using Brivabex.Protocol.Users;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RankingListItem : PlayerPortraitWidget
    {
        public event Action<ulong> OnClick;

        [SerializeField]
        private float m_maxNameLength = 7;

        /// <summary>
        /// Elements are only switched on here, never off, so each rank, tier and score child keeps
        /// its prefab state unless it is chosen below.
        /// </summary>
        public void Initialize(PlayerRankingData data, RankingListWindow.RankType type)
        {
            ResetPlayer(data.Player);

            var ranking = data.Ranking.Ranking;
            // For rank 4, for example, the object is named "Item_4_" followed by the display name.
            gameObject.name = string.Format("Item_{0}_{1}", ranking, data.Player.DisplayName);

            var rank = transform.Find("Rank");
            if (ranking == 1)
                rank.Find("First").gameObject.SetActive(true);
            else if (ranking == 2)
                rank.Find("Second").gameObject.SetActive(true);
            else if (ranking == 3)
                rank.Find("Third").gameObject.SetActive(true);
            else
            {
                var other = rank.Find("Other");
                other.gameObject.SetActive(true);
                other.Find("Text").GetComponent<Text>().text = ranking.ToString();
            }

            transform.Find("Name").GetComponent<Text>().text = StringHelpers.TrimString(data.Player.DisplayName, m_maxNameLength);

            TierWidget tierWidget = transform.Find("Tier").GetComponent<TierWidget>();

            // Tier rows derive tier and cups from the ranking score, and TodayMvp rows use the
            // player's own ladder tier and cups. Score rows show no tier.
            if (type == RankingListWindow.RankType.Tier)
            {
                tierWidget.gameObject.SetActive(true);
                LadderTier rankTier;
                uint cups;
                DataConfig.User.LadderTournament.Tiers.CalculateCurrentTierAndCups(data.Ranking.Score, out rankTier, out cups);
                tierWidget.Reset(rankTier, cups);
            }
            else if (type == RankingListWindow.RankType.TodayMvp)
            {
                tierWidget.gameObject.SetActive(true);
                tierWidget.Reset(data.Player.LadderTier.ResetTier(), data.Player.LadderTierCups);
            }

            if (type == RankingListWindow.RankType.Score || type == RankingListWindow.RankType.TodayMvp)
            {
                var score = transform.Find("Score").GetComponent<Text>();
                score.gameObject.SetActive(true);
                // Score rows and TodayMvp rows each append a different string-table suffix to the
                // raw score.
                var rankString = type == RankingListWindow.RankType.Score ? "RankingListWindow.Times" : "TodayMvpRankingListWindow.Score";
                score.text = data.Ranking.Score + AppRuntime.StringTable[rankString];
            }
        }

        public void Event_OnClick()
        {
            if (OnClick != null)
                OnClick(Player.UserId);
        }
    }
}
