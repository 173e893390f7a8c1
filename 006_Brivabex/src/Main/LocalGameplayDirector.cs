/*
 * Runs a local newbie battle behind a simulated matchmaking queue. The main coroutine opens a
 * queue window and yields on it. Meanwhile a second coroutine counts down the freestyle match
 * maker's maximum wait, showing shrinking player counts, then shows a preparing message and closes
 * the window. If the user aborts, the countdown stops, the window closes and no battle is created.
 * Otherwise a local battle starts with newbie scene settings for the chosen side. QueueOk turns
 * true at the end of either path.
 */
using System.Collections;
using UnityEngine;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol;
using static Brivabex.Protocol.DataConfig;
using Brivabex.UI;

namespace Brivabex.Main
{
    class LocalGameplayDirector : CoroutineDirector
    {
        const float RefreshStatusInterval = 5;
        BattleQueueWindow m_localQueueWindow;
        Coroutine m_localRefreshCoroutine;
        bool m_queueWindowAbort;
        private bool m_localBattleIsCat;

        public static LocalGameplayDirector Create(bool localBattleIsCat)
        {
            var  director = GameDirector.CreateDefault<LocalGameplayDirector>();
            director.Initialize(localBattleIsCat);
            return director;
        }

        void Initialize(bool localBattleIsCat)
        {
            m_localBattleIsCat = localBattleIsCat;
            CreateMainCoroutine(MainCoroutine());
        }

        IEnumerator MainCoroutine()
        {
            CreateLocalQueueWindow();
            // The abort flag checked next tells an abort apart from a finished countdown.
            yield return m_localQueueWindow;
            if (m_queueWindowAbort)
            {
                QueueOk = true;
                yield break;
            }

            var sceneSetting = AppRuntime.User.Entity.Battle.CreateNewbieSceneSettings(m_localBattleIsCat);
            yield return BattleRootDirector.CreateLocalNetwork(AppRuntime.User.Entity.UserId, sceneSetting);
            QueueOk = true;
        }

        void CreateLocalQueueWindow()
        {
            m_localQueueWindow = BattleQueueWindow.Create();
            m_localQueueWindow.Initialize(true);
            m_localQueueWindow.OnAbort += QueueWindowAbort;
            m_queueWindowAbort = false;
            m_localRefreshCoroutine = CreateCoroutine(RefreshLocalNetworkQueueStatus());
        }

        /// <summary>
        /// Stops the countdown before disposing the window so the countdown no longer updates it.
        /// It then sets the flag that makes the main coroutine skip the battle.
        /// </summary>
        void QueueWindowAbort()
        {
            StopCoroutine(m_localRefreshCoroutine);
            m_localQueueWindow.Dispose();
            m_queueWindowAbort = true;
        }

        IEnumerator RefreshLocalNetworkQueueStatus()
        {
            var gameplay = DataConfig.Battle.FindGameplay(BattleGameplay.Cheese);
            var room = gameplay.FindRoom(BattleRoomSize.Shared);
            var waitTime = DataConfig.User.Lobby.FreestyleMatchMaker.MaxWaitingSeconds;
            // The local player's own side has one fewer open seat: playing cat removes one cat,
            // otherwise one mouse.
            var maxCatCount = room.TotalCatCount - (uint) (m_localBattleIsCat ? 1 : 0);
            var maxMouseCount = room.TotalMouseCount - (uint) (m_localBattleIsCat ? 0 : 1);

            var refreshTime = (uint) RefreshStatusInterval;
            // Steps down by the refresh interval, and the final step takes whatever time remains.
            // Example: a 12 second wait shows 12, 7 and then 2 seconds left, waiting 5, 5 and 2
            // seconds.
            for (var time = waitTime; time > 0; time -= (time > refreshTime ? refreshTime : time))
            {
                // Counts shrink with the remaining time. Cats round down and mice round up, so
                // while time remains and a mouse seat exists, at least one mouse is shown.
                // Example: 4 cats at ratio 0.6 shows 2, and 3 mice shows 2.
                var ratio = (float) time / waitTime;
                var catCount = (uint) (maxCatCount * ratio);
                var mouseCount = (uint) Mathf.CeilToInt(maxMouseCount * ratio);
                m_localQueueWindow.UpdateStatus(catCount, mouseCount, (int) time);
                yield return new WaitForSeconds(time > refreshTime ? refreshTime : time);
            }

            // The abort button is hidden once the countdown ends, so the user cannot cancel during
            // the final 2 seconds.
            m_localQueueWindow.VisibleAbort = false;
            m_localQueueWindow.UpdateStatus(AppRuntime.StringTable["BattleQueueWindow.Status.RoomPreparing"]);
            yield return new WaitForSeconds(2f);

            m_localQueueWindow.Dispose();
        }

        public bool QueueOk { get; private set; }
    }
}
