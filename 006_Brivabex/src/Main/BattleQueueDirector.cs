/*
 * Runs the matchmaking queue screen as a sequence of steps. One main coroutine takes the next
 * queued step each frame, either a status refresh or an abort request, and waits for it to finish,
 * so steps never overlap. Server status notifications, a missing network stream and the window's
 * abort button all add steps. Setting Result once clears pending steps and ends the director;
 * setting it a second time throws. The shown wait time counts toward a fixed deadline, is rounded
 * up to a multiple of five, and refreshes every five seconds.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Brivabex.App;
using Brivabex.UI;
using UnityEngine;
using Brivabex.Protocol.Messages;

namespace Brivabex.Main
{
    class BattleQueueDirector : CoroutineDirector
    {
        /// <summary>
        /// Ok comes from a queued or matched result, Abort from a server-confirmed abort, and Error
        /// from an invalid or unrecognized result.
        /// </summary>
        public enum QueueResult
        {
            Ok,
            Abort,
            Error,
        }

        bool m_isAbortable;
        BattleQueueWindow m_window;
        QueueResult? m_result;
        /// <summary>
        /// Pending steps, run one at a time by MainCoroutine in the order they were enqueued.
        /// </summary>
        Queue<System.Collections.IEnumerator> m_coroutines = new Queue<System.Collections.IEnumerator>();
        float m_waitEndTime;
        bool m_showLackCount;

        public static BattleQueueDirector Create(bool isAbortable, bool showLackCount)
        {
            // Start reads these two flags, so they must be set on the new instance right after
            // creation, as done here.
            var instance = GameDirector.Create<BattleQueueDirector>();
            instance.m_isAbortable = isAbortable;
            instance.m_showLackCount = showLackCount;
            return instance;
        }

        void Start()
        {
            m_window = (BattleQueueWindow)Window;
            m_window.Initialize(m_showLackCount);

            if (m_isAbortable)
            {
                // Confirming the abort enqueues an AbortQueue step instead of running it, so it
                // waits for any refresh that is already running.
                m_window.OnAbort += () => { m_coroutines.Enqueue(AbortQueue()); };
            }
            else
            {
                m_window.VisibleAbort = false;
            }

            // The deadline is in game time, taken from the freestyle matchmaker config;
            // GetWaitTime counts down toward it.
            m_waitEndTime = Time.time + Protocol.DataConfig.User.Lobby.FreestyleMatchMaker.MaxWaitingSeconds;

            m_coroutines.Enqueue(UpdateQueue());
            CreateMainCoroutine(MainCoroutine());

            // Unregistered in OnDispose, but only if a user is still logged in at that point.
            AppRuntime.User.Entity.Notifications.RegisterProcessor(OnProcessNotification);
            InvokeRepeating("UpdateWaitTime", 5.0f, 5.0f);
        }

        protected override void OnDispose()
        {
            if (AppRuntime.User != null)
            {
                AppRuntime.User.Entity.Notifications.UnregisterProcessor(OnProcessNotification);
            }

            base.OnDispose();
        }

        /// <summary>
        /// Returns true to claim the two status-change notifications, whether or not a refresh is
        /// queued, and false for any other message.
        /// </summary>
        bool OnProcessNotification(ulong sequence, Dvm.Message notify)
        {
            if (notify is NotifyLobbyApplicationStatusChange || notify is NotifyBattleRoomStatusChange)
            {
                // 正在等完成结果不去打扰，等完成后直接看最新的状态
                if (!m_result.HasValue)
                {
                    m_coroutines.Enqueue(UpdateQueue());
                }

                return true;
            }

            return false;
        }

        IEnumerator MainCoroutine()
        {
            while (true)
            {
                // 用户登出，一般是掉线了
                if (AppRuntime.User == null)
                {
                    yield break;
                }

                // NetStream 空才认为需要重启，掉线或者重启，或者重新开包，这个状态框架没有给
                if (AppRuntime.User.NetStream == null)
                {
                    // While NetStream stays null, a forced refresh is enqueued on every pass of
                    // this loop.
                    m_coroutines.Enqueue(UpdateQueue(true));
                }

                if (m_coroutines.Count > 0)
                {
                    // Waits until the step completes before looking at the queue again.
                    yield return CreateCoroutine(m_coroutines.Dequeue());
                }

                yield return null;
            }
        }

        /// <summary>
        /// First asks the local battle entity for the result. It resends the request to the server
        /// when forced or when the local answer is Queueing, and then uses the server's response.
        /// </summary>
        IEnumerator UpdateQueue(bool force = false)
        {
            var msg = new StartLobbyBattle();
            var e = AppRuntime.User.Entity.Battle.StartLobbyBattle(msg);

            // 重新进来这个界面时重发一个请求
            if (force || e.R == LobbyBattleStartedEvent.Result.Queueing)
            {
                var req = AppRuntime.User.StartLobbyBattle(msg);
                yield return req;
                e = (LobbyBattleStartedEvent)req.ResponseMessage;
            }

            switch (e.R)
            {
                case LobbyBattleStartedEvent.Result.Queueing:
                case LobbyBattleStartedEvent.Result.MatchOk:
                    Result = QueueResult.Ok;
                    break;
                // Three display cases follow. Both lack counts null shows generic queueing text;
                // either count nonzero shows the counts and wait time; both zero means the room is
                // preparing, so abort is hidden.
                case LobbyBattleStartedEvent.Result.Matching:
                case LobbyBattleStartedEvent.Result.Battling:
                    var battle = AppRuntime.User.Entity.Battle.CurrentBattle;
                    if (battle.CatLackCount == null && battle.MouseLackCount == null)
                    {
                        m_window.UpdateStatus(AppRuntime.StringTable["BattleQueueWindow.Status.Queueing"]);
                    }
                    else if (battle.CatLackCount.GetValueOrDefault() != 0 || battle.MouseLackCount.GetValueOrDefault() != 0)
                    {
                        m_window.UpdateStatus(battle.CatLackCount, battle.MouseLackCount, GetWaitTime(m_waitEndTime));
                    }
                    else
                    {
                        m_window.VisibleAbort = false;
                        m_window.UpdateStatus(AppRuntime.StringTable["BattleQueueWindow.Status.RoomPreparing"]);
                    }
                    break;
                // When abortable, a box is shown and the step waits for its dismissal; otherwise a
                // brief tip uses the fixed BattleAborted key. Both paths end in Error.
                case LobbyBattleStartedEvent.Result.Invalid:
                    if (m_isAbortable)
                    {
                        var key = string.Format("LobbyBattleStartedEvent.Result.{0}", e.R);
                        yield return MessageBox.Show(AppRuntime.StringTable[key], PopupBox.Button.Ok, null, null, false);
                    }
                    else
                    {
                        var key = "LobbyBattleStartedEvent.Result.BattleAborted";
                        TipsBox.Show(AppRuntime.StringTable[key]);
                    }
                    Result = QueueResult.Error;
                    break;
                default:
                    // Any other result shows a box keyed by the result's enum name, waits for it,
                    // and ends in Error.
                    var id = string.Format("LobbyBattleStartedEvent.Result.{0}", e.R);
                    yield return MessageBox.Show(
                        AppRuntime.StringTable[id],
                        PopupBox.Button.Ok,
                        null,
                        null,
                        false);
                    Result = QueueResult.Error;
                    break;
            }
        }

        IEnumerator AbortQueue()
        {
            m_window.UpdateStatus(AppRuntime.StringTable["BattleQueueWindow.Status.Aborting"]);

            var req = AppRuntime.User.AbortLobbyBattle(false);
            yield return req;

            var e = (LobbyBattleAbortedEvent)req.ResponseMessage;
            if (e.R == LobbyBattleAbortedEvent.Result.Ok)
            {
                Result = QueueResult.Abort;
            }
            else if (e.R == LobbyBattleAbortedEvent.Result.AlreadyMatched)
            {
                m_coroutines.Enqueue(UpdateQueue(true));
            }
            else
            {
                var id = string.Format("LobbyBattleAbortedEvent.Result.{0}", e.R);
                yield return MessageBox.Show(
                    AppRuntime.StringTable[id],
                    PopupBox.Button.Ok,
                    null,
                    null,
                    false);
            }
        }

        void UpdateWaitTime()
        {
            m_window.UpdateWaitTime(GetWaitTime(m_waitEndTime));
        }

        /// <summary>
        /// For example, 12.3 seconds left gives ceil(2.46) = 3, so 15. With 3 seconds left or the
        /// deadline passed, the value is clamped to 5, so it never shows less than 5.
        /// </summary>
        static int GetWaitTime(float waitEndTime)
        {
            // 等待时间取5的倍数能在进入队列已久，多少秒后和5的倍数对齐
            var second = Mathf.Max(waitEndTime - Time.time, 5.0f);
            return Mathf.CeilToInt(second / 5.0f) * 5;
        }

        public QueueResult? Result
        {
            get { return m_result; }
            // Clearing the queue drops steps that were still pending, so nothing runs after End.
            private set
            {
                if (m_result.HasValue)
                {
                    throw new InvalidOperationException("Already has result");
                }

                m_result = value;
                m_coroutines.Clear();
                End();
            }
        }
    }
}
