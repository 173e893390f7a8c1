/*
 * Runs the daily mission window. DailyMission turns a server mission snapshot into display data by
 * looking up its group config and string table entries. The director wires the window's reward and
 * refresh events to coroutines. Each coroutine first calls the matching operation on the local
 * user entity. Only when that local result is Ok does it send the request to the server, and it
 * then acts on the server's answer. Failures show a localised message box, and a successful reward
 * claim rebuilds the whole window through RefreshWindow.
 */
using System;
using System.Collections;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    public class DailyMissionDirector : CoroutineDirector
    {
        /// <summary>
        /// Display data for one mission slot. All fields are read-only and fixed at construction.
        /// </summary>
        public class DailyMission
        {
            public readonly uint Slot;
            public readonly MissionSnapshot.Mission Mission;
            public readonly MissionDifficulty Difficulty;
            public readonly string Name;
            public readonly string Description;
            public readonly uint Progress;
            public readonly uint MaxProgress;
            public readonly bool Refresh;
            public readonly RewardConfig RewardConfig;
            public readonly MissionCounterType Type;

            /// <summary>
            /// Leaves Mission null and all display fields at their defaults. The widget treats a
            /// refreshed entry without a Mission as a slot that collapses and hides.
            /// </summary>
            public DailyMission(uint slot, bool refresh = false)
            {
                Refresh = refresh;
                Slot = slot;
            }

            public DailyMission(MissionSnapshot.Mission mission, bool refresh = false)
            {
                Refresh = refresh;
                Slot = mission.Slot;
                Mission = mission;
                Difficulty = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(mission.GroupId).MissionDifficulty;
                Progress = mission.Count;
                // The current level's mission config must be a CountMission. Its Count is the
                // target, for example 5 when the player must reach 5.
                MaxProgress = ((CountMission)DataConfig.User.Missions.EveryDayMission.FindMissionGroup(mission.GroupId).GetCurrentLevelMission(mission.Level)).Count;
                Type = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(mission.GroupId).Type;
                Name = AppRuntime.StringTable[string.Format("DailyMissions.Name:{0}",Type)];
                // The description template receives MaxProgress as its {0} argument.
                Description = string.Format(AppRuntime.StringTable[string.Format("DailyMissions.Description:{0}", Type)], MaxProgress);
                string id = DataConfig.User.Missions.EveryDayMission.FindMissionGroup(mission.GroupId).GetCurrentLevelMission(mission.Level).RewardId;
                RewardConfig = DataConfig.User.Missions.Rewards.FindElement(id);
            }
        }

        private DailyMissionWindow m_window;

        private void Start()
        {
            m_window = (DailyMissionWindow)Window;
            m_window.OnGetRewards += mission => CreateCoroutine(OnGetRewards(mission));
            m_window.OnRefreshMission += mission => CreateCoroutine(OnRefreshMission(mission));
            m_window.OnDisposing += End;
            CreateCoroutine(RefreshWindow(true));
        }

        private IEnumerator OnRefreshMission(MissionSnapshot.Mission mission)
        {
            RefreshEveryDayMission message = new RefreshEveryDayMission { Mission = mission };

            // The local entity is asked first. If it returns anything but Ok, no request is sent
            // and its result code is shown to the player.
            var response = AppRuntime.User.Entity.Missions.RefreshEveryDayMission(message, true);
            if (response.R == EveryDayMissionRefreshedEvent.Result.Ok)
            {
                var request = AppRuntime.User.RefreshEveryDayMission(message);
                yield return request;

                response = (EveryDayMissionRefreshedEvent)request.ResponseMessage;
            }

            if (response.R == EveryDayMissionRefreshedEvent.Result.Ok)
            {
                // Passing refresh = true makes the widget play its zoom-out/zoom-in swap instead
                // of redrawing at once.
                m_window.RefreshWidget(new DailyMission(response.NewMission, true));
                m_window.RefreshWindowState((uint)AppRuntime.User.Entity.Missions.CompletedEveryDayMissionsCount, AppRuntime.User.Entity.Missions.RefreshCount);
            }
            else
            {
                // The window's effect root is routed through EffectToggle for as long as the
                // message box is shown.
                using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
                {
                    var failedMessageFormat = AppRuntime.StringTable[string.Format("EveryDayMissionRefreshedEvent.Result.{0}",response.R)];
                    yield return MessageBox.Show(failedMessageFormat);
                }
            }
        }

        private IEnumerator OnGetRewards(MissionSnapshot.Mission mission)
        {
            var message = new AcquireEveryDayMissionReward { Mission = mission };
            var response = AppRuntime.User.Entity.Missions.AcquireEveryDayMissionReward(message);
            // Kept separately so the error branch uses the final result, whether it came from the
            // local check or from the server.
            EveryDayMissionRewardAcquiredEvent.Result result = response.R;

            if (result == EveryDayMissionRewardAcquiredEvent.Result.Ok)
            {
                var request = AppRuntime.User.AcquireEveryDayMissionReward(message);
                yield return request;

                response = (EveryDayMissionRewardAcquiredEvent)request.ResponseMessage;
                result = response.R;
            }

            if (result == EveryDayMissionRewardAcquiredEvent.Result.Ok)
            {
                // A successful claim changes counts and possibly every slot, so the whole window
                // is rebuilt rather than a single widget.
                yield return RefreshWindow();
            }
            else
            {
                using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
                {
                    // Builds a key such as "<event type>.Result.<code>". The key itself is shown
                    // if the string table has no entry for it.
                    string errCode = string.Concat(response.GetType().Name, ".Result.", result.ToString());
                    string message2 = Brivabex.App.AppRuntime.StringTable[errCode] ?? errCode;
                    yield return MessageBox.Show(message2);
                }
            }
    }

        private IEnumerator RefreshWindow(bool initialize = false)
        {
            // The local reset is applied first, and the server is told only when it reports Ok.
            // The server's reply is awaited but not inspected.
            var response = AppRuntime.User.Entity.Missions.ResetEveryDayMission(null, true);
            if (response.R == EveryDayMissionResetEvent.Result.Ok)
            {
                yield return AppRuntime.User.ResetEveryDayMission();
            }

            var missions = AppRuntime.User.Entity.Missions.EveryDayProcessMissions;
            // The query is lazy: every enumeration builds new DailyMission objects from the
            // current entity missions, skipping empty slots.
            var dailyMissions = missions
                .Where(mission => mission != null)
                .Select(mission => new DailyMission(mission));
            // The first run passes the diamond count and mission list to Initialize. Later runs
            // only update the counters and the existing widgets.
            if (initialize)
            {
                m_window.Initialize((uint)AppRuntime.User.Entity.Player.Diamonds, dailyMissions, (uint)AppRuntime.User.Entity.Missions.CompletedEveryDayMissionsCount, AppRuntime.User.Entity.Missions.RefreshCount);
            }
            else
            {
                m_window.RefreshWindowState((uint)AppRuntime.User.Entity.Missions.CompletedEveryDayMissionsCount, AppRuntime.User.Entity.Missions.RefreshCount);
                m_window.RefreshWidgets(dailyMissions);
            }
        }
    }
}
