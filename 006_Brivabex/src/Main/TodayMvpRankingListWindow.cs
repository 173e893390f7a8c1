/*
 * Lays out the today-MVP popup. The first three rankings fill the First, Second and Third podium
 * items. The rest go into an instantiated RankingListView together with the user's own entry, and
 * a tips line describes the round timing. When the list is final and the reward not yet acquired,
 * the reward button moves onto the current user's podium item, and GetRewardComplete later hides
 * it there. Button handlers forward to public Action fields. OnClickItem spreads each subscription
 * over the podium items and the list view, so it is used after Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.UI;
using Brivabex.Utils;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class TodayMvpRankingListWindow : PopupWindow
    {
        [SerializeField]
        RankingListView m_rankingListViewPrefab;

        RankingListView m_rankingListView;
        RectTransform m_rewardButton;
        TodayTopMvpItem m_selfItem;
        Transform m_shareButton;

        public Action OnClickRulesButton = null;
        public Action OnClickRewardButton = null;

        public void Initialize(IEnumerable<PlayerRankingData> playerRankings, PlayerRankingData self,
                               bool finalVersion, bool rewardAcquired)
        {
            m_rewardButton = transform.Find("RewardButton").GetComponent<RectTransform>();
            // The first three entries go to the podium and the rest to the list. With fewer than
            // three rankings, the remaining podium items are not initialized.
            var topMvps = playerRankings.Take(3);
            var topRankings = playerRankings.Skip(3);

            var topMvpsHolder = transform.Find("TopMvps");
            int i = 0;
            foreach (var topMvp in topMvps)
            {
                ++i;
                if (i == 1)
                {
                    InitializeTopMvp(topMvpsHolder.Find("First").GetComponent<TodayTopMvpItem>(),
                                     topMvp, finalVersion && !rewardAcquired);
                }
                else if (i == 2)
                {
                    InitializeTopMvp(topMvpsHolder.Find("Second").GetComponent<TodayTopMvpItem>(),
                                     topMvp, finalVersion && !rewardAcquired);
                }
                else if (i == 3)
                {
                    InitializeTopMvp(topMvpsHolder.Find("Third").GetComponent<TodayTopMvpItem>(),
                                     topMvp, finalVersion && !rewardAcquired);
                }
            }
            
            m_rankingListView = Instantiate(m_rankingListViewPrefab, transform.Find("RankingListViewHolder"));
            m_rankingListView.Reset(topRankings, self, RankingListWindow.RankType.TodayMvp);

            var tipsText = transform.Find("Tips").GetComponent<Text>();
            var currentRound = DataConfig.User.Rankings.BestPlayerRankings.FindCurrentRound(ServerTimeHelper.UtcNow);
            TimeSpan? remainTime = null;
            if (currentRound != null)
            {
                remainTime = currentRound.RemainingTime(ServerTimeHelper.UtcNow);
            }
            // Three cases for the tips. A running round with at least one second left shows its
            // end time and remaining time. A list that is not final shows a calculating notice. A
            // final list shows when the next round starts.
            if (remainTime != null && remainTime.Value.TotalSeconds >= 1)
            {
                System.Text.StringBuilder remainTimeText = new System.Text.StringBuilder();
                // Only the largest non-zero unit is shown. For example, 1h 20m left shows only
                // hours with value 1, and 0h 5m 30s shows 5 minutes.
                if (remainTime.Value.Hours > 0)
                {
                    remainTimeText.AppendFormat(AppRuntime.StringTable["TodayMvpRankingListWindow.Hour"], remainTime.Value.Hours);
                }
                else if (remainTime.Value.Minutes > 0)
                {
                    remainTimeText.AppendFormat(AppRuntime.StringTable["TodayMvpRankingListWindow.Minute"], remainTime.Value.Minutes);
                }
                else if (remainTime.Value.Seconds > 0)
                {
                    remainTimeText.AppendFormat(AppRuntime.StringTable["TodayMvpRankingListWindow.Second"], remainTime.Value.Seconds);
                }

                // The round end is printed as hours and minutes with two digits each, for example
                // 08:05.
                tipsText.text = string.Format(AppRuntime.StringTable["TodayMvpRankingListWindow.RemainTime"],
                                                    string.Format("{0:00}:{1:00}", currentRound.RoundEndTime.Hours, currentRound.RoundEndTime.Minutes),
                                                    remainTimeText);
            }
            else if (!finalVersion)
            {
                tipsText.text = AppRuntime.StringTable["TodayMvpRankingListWindow.Calculating"];
            }
            else
            {
                // The last start time comes from the current round if one exists; otherwise it
                // comes from the round FindLastRound returns.
                var nextRound = DataConfig.User.Rankings.BestPlayerRankings.FindNextRound(ServerTimeHelper.UtcNow);
                TimeSpan? lastTime = null;
                if (currentRound != null)
                {  
                    lastTime = currentRound.RoundStartTime;
                }
                else
                {
                    var lastRound = DataConfig.User.Rankings.BestPlayerRankings.FindLastRound(ServerTimeHelper.UtcNow);
                    lastTime = lastRound.RoundStartTime;
                }

                var nextTime = nextRound.RoundStartTime;
                string text = string.Empty;
                // A next start earlier in the day than the last start means the next round falls
                // tomorrow. For example, last 20:00 and next 08:00 picks the tomorrow text.
                if (nextTime < lastTime.Value)
                {
                    text = "TodayMvpRankingListWindow.TomorrowNextRound";
                }
                else
                {
                    text = "TodayMvpRankingListWindow.TodayNextRound";
                }

                tipsText.text = string.Format(AppRuntime.StringTable[text],
                                                string.Format("{0:00}:{1:00}", nextTime.Hours, nextTime.Minutes));
            }

            m_shareButton = transform.Find("ShareButton");
            m_shareButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The reward button goes to this item only when rewards are claimable and the item shows
        /// the current user. m_selfItem keeps that item for GetRewardComplete.
        /// </summary>
        void InitializeTopMvp(TodayTopMvpItem item, PlayerRankingData player, bool canGetReward)
        {
            item.Initialize(player);
            if (canGetReward && player.Player.UserId == AppRuntime.User.Entity.UserId)
            {
                item.ShowRewardButton(m_rewardButton);
                m_selfItem = item;
            }
        }

        public void GetRewardComplete()
        {
            m_selfItem.CloseRewardButton(m_rewardButton);
        }

        public void Event_OnClickRewardButton()
        {
            if (OnClickRewardButton != null)
            {
                OnClickRewardButton();
            }
        }

        public void Event_OnClickRulesButton()
        {
            if (OnClickRulesButton != null)
            {
                OnClickRulesButton();
            }
        }

        public void Event_OnClickShareButton()
        {
            ShareWindow.ShareScreenshot(m_shareButton, true);
        }

        /// <summary>
        /// The custom accessors attach the handler to each child of TopMvps and to the list view,
        /// so removing it needs the same delegate instance.
        /// </summary>
        public event Action<ulong> OnClickItem
        {
            add
            {
                // Walks each direct child of TopMvps, and each child needs a TodayTopMvpItem
                // component.
                foreach (Transform top in transform.Find("TopMvps"))
                {
                    top.GetComponent<TodayTopMvpItem>().OnClick += value;
                }
                m_rankingListView.OnClickItem += value;
            }
            remove
            {
                foreach (Transform top in transform.Find("TopMvps"))
                {
                    top.GetComponent<TodayTopMvpItem>().OnClick -= value;
                }
                m_rankingListView.OnClickItem -= value;
            }
        }
    }
}
