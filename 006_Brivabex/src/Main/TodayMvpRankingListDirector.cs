/*
 * Drives the today-MVP ranking popup. Start wires the window's rules and reward buttons to
 * coroutines and ends this director when the window is disposing. It also requests up to
 * m_maxQueryCount rankings for today, and InitializeTodayMvps feeds the result into the window.
 * GetReward first checks the synchronous result of AcquireBestPlayerReward and sends the server
 * request only when that result is Ok. It then shows the rewards or a localized failure tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex.App;
using Brivabex.UI;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Rankings;
using Brivabex.Users;
using UnityEngine;

namespace Brivabex.Main
{
    class TodayMvpRankingListDirector : BaseRankingListDirector
    {
        [SerializeField]
        uint m_maxQueryCount = 10;

        TodayMvpRankingListWindow m_window;

        void Start()
        {
            m_window = (TodayMvpRankingListWindow)Window;
            m_window.OnClickRulesButton += () => { CreateCoroutine(ShowRules()); };
            m_window.OnClickRewardButton += () => { CreateCoroutine(GetReward()); };

            m_window.OnDisposing += End;

            CreateCoroutine(GetRankingList(WorldRankingType.TodayMvp, WorldRankingTime.Today,
                                           m_maxQueryCount, InitializeTodayMvps));
        }

        IEnumerator ShowRules()
        {
            yield return RulesWindow.Create(AppRuntime.StringTable["TodayMvpRankingListWindow.RulesTitle"],
                                            AppRuntime.StringTable["TodayMvpRankingListWindow.RulesContent"]);
        }

        IEnumerator GetReward()
        {
            // Checked synchronously first. Only an Ok result leads to the server request; any
            // other result code goes straight to the failure tip.
            var req = AppRuntime.User.Entity.Rankings.AcquireBestPlayerReward(new AcquireBestPlayerReward(), null);
            if (req.R == BestPlayerRewardAcquiredEvent.Result.Ok)
            {
                var request = AppRuntime.User.AcquireBestPlayerReward();
                yield return request;
                // The server response replaces the first result, so the branch below follows the
                // server's answer.
                req = (BestPlayerRewardAcquiredEvent)request.ResponseMessage;
            }

            if (req.R == BestPlayerRewardAcquiredEvent.Result.Ok)
            {//领奖成功
                m_window.GetRewardComplete();
                yield return RewardsWindow.Create(req.CurrenciesIncreased, req.ItemsIncreased,
                    string.Format(AppRuntime.StringTable["TodayMvpRankingListWindow.Reward"], req.PlayerRanking.Ranking));
            }
            else
            {
                // The tip text is looked up by the result's name, so every result value needs a
                // matching string-table entry.
                TipsBox.Show(AppRuntime.StringTable[string.Format("BestPlayerRewardAcquiredEvent.Result.{0}", req.R)]);
            }
        }

        void InitializeTodayMvps(IEnumerable<PlayerRankingData> playerRankings, PlayerRankingData self,
                                 DateTime? updateTime, bool finalVersion)
        {
            bool rewardAcquired = false;
            // Only a final ranking can offer the reward. In that case the same check tells whether
            // it was already acquired, and that decides whether the window shows the reward
            // button.
            if (finalVersion)
            {
                var ack = AppRuntime.User.Entity.Rankings.AcquireBestPlayerReward(new AcquireBestPlayerReward(), null);
                rewardAcquired = ack.R == BestPlayerRewardAcquiredEvent.Result.AlreadyAcquired;
            }

            m_window.Initialize(playerRankings, self, finalVersion, rewardAcquired);
            // Item clicks are hooked after Initialize because the window's OnClickItem accessors
            // use the ranking list view that Initialize creates.
            m_window.OnClickItem += userId => { CreateCoroutine(GetPlayerInfo(userId)); };
        }
    }
}
