/*
 * Draws one ranking list: a scroll view of RankingListItem rows and a footer with the viewer's own
 * standing. Reset removes the old active rows, fills new ones through UIHelpers.FillScrollView and
 * then formats the footer, where distant ranks are shown only in coarse units of 10000.
 * OnClickItem subscribes a handler to each row present at that moment, so it has to be added after
 * Reset.
 */
using Brivabex.App;
using Brivabex.UI;
using Brivabex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RankingListView : CmBehaviour
    {
        /// <summary>
        /// Ranks are compared in units of 10000; below this many units, the exact rank is shown.
        /// </summary>
        [SerializeField]
        [Tooltip("Units:10000")]
        uint m_minBlurRank = 10;

        /// <summary>
        /// At or above this many units of 10000, the footer shows this cap instead of the actual
        /// count.
        /// </summary>
        [SerializeField]
        [Tooltip("Units:10000")]
        uint m_maxBlurRank = 1000;

        public void Reset(IEnumerable<PlayerRankingData> playerRankings, PlayerRankingData self, RankingListWindow.RankType type)
        {
            var scrollView = transform.Find("ScrollView");
            foreach (RectTransform child in scrollView.Find("Viewport/Content"))
            {
                // Only active rows are destroyed; inactive children stay in the content.
                if (child.gameObject.activeSelf)
                    Destroy(child.gameObject);
            }

            UIHelpers.FillScrollView<RankingListItem, PlayerRankingData>(scrollView, playerRankings,
                (player, t, index) =>
                {
                    var item = t.GetComponent<RankingListItem>();
                    item.Initialize(player, type);
                    return item;
                });

            // Self.
            var selfRank = transform.Find("SelfRank");
            var intro = selfRank.Find("Intro").GetComponent<Text>();
            var tierWidget = selfRank.Find("Tier").GetComponent<TierWidget>();
            var score = selfRank.Find("Score").GetComponent<Text>();
            string rankingText = null;
            if (self.Ranking.Ranking > 0)
            {
                // Integer division: rank 80000 gives 8, under 10, so the exact rank is shown. Rank
                // 150000 gives 15 and shows 15, and rank 12000000 gives 1200, which is capped at
                // 1000.
                var blurRank = self.Ranking.Ranking / 10000;
                if (blurRank >= m_maxBlurRank)
                    rankingText = string.Format(AppRuntime.StringTable["RankingListWindow.OutOfList"], m_maxBlurRank);
                else if (blurRank >= m_minBlurRank)
                    rankingText = string.Format(AppRuntime.StringTable["RankingListWindow.OutOfList"], blurRank);
                else
                    rankingText = string.Format(AppRuntime.StringTable["RankingListWindow.Me"], self.Ranking.Ranking);
            }
            else
                rankingText = AppRuntime.StringTable["RankingListWindow.NoRanking"];
            intro.text = rankingText;

            // Both are hidden first, so a Score list shows no tier and a Tier list shows no score,
            // whatever the previous type was.
            tierWidget.gameObject.SetActive(false);
            score.gameObject.SetActive(false);
            if (type == RankingListWindow.RankType.Tier)
            {
                tierWidget.gameObject.SetActive(true);

                Protocol.Users.LadderTier rankTier;
                uint cups;
                Protocol.DataConfig.User.LadderTournament.Tiers.CalculateCurrentTierAndCups(self.Ranking.Score, out rankTier, out cups);
                tierWidget.Reset(rankTier, cups);
            }
            else if (type == RankingListWindow.RankType.TodayMvp)
            {
                tierWidget.gameObject.SetActive(true);
                tierWidget.Reset(self.Player.LadderTier.ResetTier(), self.Player.LadderTierCups);
            }

            if (type == RankingListWindow.RankType.Score || type == RankingListWindow.RankType.TodayMvp)
            {
                score.gameObject.SetActive(true);
                var rankString = type == RankingListWindow.RankType.Score ? "RankingListWindow.Times" : "TodayMvpRankingListWindow.Score";
                score.text = self.Ranking.Score + AppRuntime.StringTable[rankString];
            }
        }


        public event Action<ulong> OnClickItem
        {
            add
            {
                foreach (Transform playerItem in transform.Find("ScrollView/Viewport/Content"))
                    playerItem.GetComponent<RankingListItem>().OnClick += value;
            }
            remove
            {
                foreach (Transform playerItem in transform.Find("ScrollView/Viewport/Content"))
                    playerItem.GetComponent<RankingListItem>().OnClick -= value;
            }
        }


    }
}
