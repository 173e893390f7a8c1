/*
 * Shows the daily mission popup: a diamond counter, a completed-missions counter with a progress
 * bar, a free-refresh counter and one widget per mission slot, each cloned from a template.
 * Initialize must run first: it looks up the text and progress components that RefreshWindowState
 * and the private setters write to, and it builds the widget list that the other methods index by
 * slot. Widget clicks come back here. Reward previews open a rewards window, reward claims go out
 * through OnGetRewards, and refresh requests pass a confirmation flow that depends on the
 * remaining free refreshes before OnRefreshMission is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;
using DailyMission = Brivabex.Main.DailyMissionDirector.DailyMission;

namespace Brivabex.Main
{
    internal class DailyMissionWindow : PopupWindow
    {
        // --------------------
        // FIELD
        // --------------------
        [SerializeField]
        private CurrencyWidget m_currencyWidgetPrefab;

        /// <summary>
        /// One widget per slot, in slot order; the index in this list is the slot number that
        /// RefreshWidgets and RefreshWidget rely on.
        /// </summary>
        private readonly List<DailyMissionWidget> m_dailyMissionWidgets = new List<DailyMissionWidget>();
        private Text m_missionCompleted;
        private CmProgressBar m_missionCompletedProgressBar;
        private Text m_freeRefreshTimes;
        /// <summary>
        /// Remaining free refreshes, as last set by RefreshWindowState; when it is zero,
        /// RefreshMission asks the player to confirm spending diamonds.
        /// </summary>
        private uint m_freeRefreshTimesCount;
        private GameObject m_completeAllMission;
        /// <summary>
        /// The "Content/Slot" child, used as the template for every slot widget.
        /// </summary>
        private DailyMissionWidget m_dailyMissionWidgetPrefab;

        // --------------------
        // EVENT
        // --------------------
        public event Action<MissionSnapshot.Mission> OnGetRewards;

        /// <summary>
        /// Raised only after RefreshMission's checks pass and, where a dialog is shown, after the
        /// button at index 0 is chosen.
        /// </summary>
        public event Action<MissionSnapshot.Mission> OnRefreshMission;

        // --------------------
        // PUBLIC
        // --------------------
        public void Initialize(uint diamonds, IEnumerable<DailyMission> missions, uint completedMissionsCount,
            uint refreshCount)
        {
            CurrencyWidget.Create(
                m_currencyWidgetPrefab, transform.Find("Top/Diamonds"), CurrencyType.Diamond);

            // These lookups must come before RefreshWindowState, whose setters write into these
            // components.
            m_missionCompleted = transform.Find("Top/MissionCompleted/Bg/Text").GetComponent<Text>();
            m_missionCompletedProgressBar = transform.Find("Top/MissionCompleted/Bg/Progress").GetComponent<CmProgressBar>();
            m_freeRefreshTimes = transform.Find("FreeRefreshTimes").GetComponent<Text>();
            m_completeAllMission = transform.Find("CompleteAllMission").gameObject;

            // The widget list is still empty here, so a full completion count schedules
            // CompleteAllMission with a zero delay.
            RefreshWindowState(completedMissionsCount, refreshCount);

            // auto data config count
            var content = transform.Find("Content");
            m_dailyMissionWidgetPrefab = content.Find("Slot").GetComponent<DailyMissionWidget>();
            // The slot count comes from the data config, not from the missions passed in; slots
            // are numbered from 0.
            for (uint slot = 0; slot < DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount; slot++)
            {
                var missionWidget = Instantiate(m_dailyMissionWidgetPrefab, content);
                missionWidget.Initialize(slot);
                // Each widget reports its own mission, so one set of handlers serves every slot.
                missionWidget.OnClickShowRewards += mission => StartCoroutine(ShowRewards(mission));
                missionWidget.OnClickGetRewards += GetRewards;
                missionWidget.OnRefreshMission += (mission, withProgress) => StartCoroutine(RefreshMission(mission, withProgress));
                m_dailyMissionWidgets.Add(missionWidget);
            }

            RefreshWidgets(missions);
        }

        public void RefreshWindowState(uint completedMissionsCount, uint refreshCount)
        {
            MissionCompleted = completedMissionsCount;
            // Clamped at 0 so the uint subtraction cannot wrap: with a free count of 3, a
            // refreshCount of 1 gives 2 and a refreshCount of 5 gives 0.
            FreeRefreshTimes = DataConfig.User.Missions.EveryDayMission.FreeRefreshCount > refreshCount ?
                DataConfig.User.Missions.EveryDayMission.FreeRefreshCount - refreshCount :  0;
        }

        public void RefreshWidgets(IEnumerable<DailyMission> missions)
        {
            // Every slot is reset, so a slot with no matching mission gets the default value from
            // FirstOrDefault.
            for (int i = 0; i < m_dailyMissionWidgets.Count; i++)
            {
                var m = missions.FirstOrDefault(mission => mission.Slot == i);
                m_dailyMissionWidgets[i].Reset(m);
            }

            // An empty mission set shows the all-complete panel and hides the free-refresh text; a
            // non-empty set does the reverse.
            EnableAllMissionComplete(!missions.Any());
        }

        public void RefreshWidget(DailyMission mission)
        {
            // Slot is used directly as the list index; a slot at or beyond the widget count
            // throws.
            m_dailyMissionWidgets[(int) mission.Slot].Reset(mission);
        }

        // --------------------
        // PRIVATE
        // --------------------
        private IEnumerator ShowRewards(DailyMission mission)
        {
            // EffectEnable's setter is handed to EffectToggle for as long as the rewards window
            // stays open.
            using (new UIHelpers.EffectToggle(b => EffectEnable = b))
            {
                var reward = mission.RewardConfig;
                var window = RewardsWindow.Create(reward.Currencies, reward.Items);
                // Polls once per frame until window evaluates false.
                while (window)
                {
                    yield return null;
                }
            }
        }

        private void GetRewards(MissionSnapshot.Mission mission)
        {
            OnGetRewards?.Invoke(mission);
        }

        private IEnumerator RefreshMission(MissionSnapshot.Mission mission, bool withProgress)
        {
            // With no subscriber there is nothing to do, so no dialog is shown either.
            if (OnRefreshMission == null) yield break;

            // If free refreshes remain, a mission with progress needs a confirmation and one
            // without progress is refreshed at once. If none remain, the player must confirm the
            // diamond cost taken from the data config.
            if (m_freeRefreshTimesCount != 0)
            {
                if (withProgress)
                {
                    using (new UIHelpers.EffectToggle(b => EffectEnable = b))
                    {
                        var messageBox = MessageBox.ShowYesNo(
                            AppRuntime.StringTable["DailyMission.RefreshMission"], index =>
                            {
                                // Index 0 is taken as the confirming button; any other index drops
                                // the request.
                                if (index == 0)
                                {
                                    OnRefreshMission(mission);
                                }
                            }, null, false);
                        
                        // Waits frame by frame until messageBox compares equal to null.
                        while (messageBox != null)
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    OnRefreshMission(mission);
                }
            }
            else
            {
                using (new UIHelpers.EffectToggle(b => EffectEnable = b))
                {
                    var messageBox = MessageBox.ShowYesNo(
                        string.Format(
                            AppRuntime.StringTable["DailyMission.UseDiamondsCloseMission"],
                            DataConfig.User.Missions.EveryDayMission.RefreshConsumeDiamond), index =>
                        {
                            if (index == 0)
                            {
                                OnRefreshMission(mission);
                            }
                        }, null, false);
                    
                    while (messageBox != null)
                    {
                        yield return null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Write-only; pushes the same value to every slot widget.
        /// </summary>
        public bool EffectEnable
        {
            set
            {
                foreach (var dailyMissionWidget in m_dailyMissionWidgets)
                {
                    dailyMissionWidget.EffectEnable = value;
                }
            }
        }

        private uint FreeRefreshTimes
        {
            set
            {
                // Stored for RefreshMission's choice between the free path and the diamond path,
                // then shown through the localized format string.
                m_freeRefreshTimesCount = value;
                
                m_freeRefreshTimes.text = string.Format(AppRuntime.StringTable["DailyMission.FreeRefreshTimes"], value);
            }
        }

        private uint MissionCompleted
        {
            set
            {
                // Reaching the configured maximum schedules CompleteAllMission by name. The delay
                // is the first widget's ZoomOutTweenDuration, or 0 when there are no widgets.
                // Renaming that method breaks this call without a compile error.
                if (value >= DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount)
                {
                    Invoke("CompleteAllMission", m_dailyMissionWidgets.Count > 0 ?
                        m_dailyMissionWidgets[0].ZoomOutTweenDuration : 0);
                }
                m_missionCompleted.text = $"{value}/{DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount}";
                // The float cast avoids integer division: 3 of a maximum of 5 shows "3/5" and a
                // progress of 0.6.
                m_missionCompletedProgressBar.Progress = (float)value/DataConfig.User.Missions.EveryDayMission.EveryDayMissionMaxCount;
            }
        }

        /// <summary>
        /// The all-complete panel and the free-refresh text are never shown together.
        /// </summary>
        private void EnableAllMissionComplete(bool enable)
        {
            m_completeAllMission.SetActive(enable);
            m_freeRefreshTimes.gameObject.SetActive(!enable);
        }

        private void CompleteAllMission()
        {
            EnableAllMissionComplete(true);
        }

        // --------------------
        // EVENT_HANDLER
        // --------------------
        public void Event_OnClickCloseButton()
        {
            Dispose();
        }
    }
}
