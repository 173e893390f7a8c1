/*
 * Reconnects a network battle after its stream is lost. Create only accepts network-mode users,
 * and Start runs CoMain as the main coroutine. CoMain pauses the simulator, then loops. Each pass
 * asks the lobby whether the battle already ended, showing a message and leaving if it has;
 * otherwise it shows a waiting window, connects, and relogs in. On failure it shows a retry box
 * and tries again. The simulator is unpaused only after a successful login.
 */
using System;
using Brivabex.App;
using System.Collections;
using Brivabex.UI;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    /// <summary>
    /// ネットワーク対戦向け ゲームルーム接続処理ディレクター
    /// </summary>
    internal class BattleReloginDirector : CoroutineDirector
    {
        public static BattleReloginDirector Create(BattleUser user)
        {
            if (user.Mode != BattleMode.Network)
            {
                throw new ArgumentException("Battle mode is not Network");
            }
            var director = CreateDefault<BattleReloginDirector>();
            director.m_user = user;
            return director;
        }

        void Start()
        {
            CreateMainCoroutine(CoMain());
        }

        IEnumerator CoMain()
        {
            m_user.PauseSimulator(true);
            // Each pass is one full attempt, and the loop ends only on a live stream with an Ok
            // ack, or when the lobby reports the battle completed.
            while (IsLoginCompleted == false)
            {
                // 切断時のバトル継続判定
                yield return AppRuntime.User.CompleteLobbyBattle();

                if (m_user.IsBattleCompleted)
                {
                    // 切断時のバトル継続判定の通信ですでに終了していたケース
                    var buttons = new[] { AppRuntime.StringTable["PopupBox.Ok"] };
                    yield return MessageBox.Create(AppRuntime.StringTable["BattleReloginDirector.BattleComplete"], buttons);
                    break;
                }

                // The waiting window is created per attempt and disposed in the finally block when
                // that attempt ends, whether it succeeds or fails.
                WaitingWindow waiting = WaitingWindow.Create(1.0f);
                try
                {
                    yield return CreateCoroutine(m_user.Connect());
                    if (IsConnected)
                    {
                        yield return CreateCoroutine(m_user.Relogin());
                        // A null ack or any result other than Ok counts as failure and leads to
                        // the retry box.
                        if (m_user.ReloginAck != null && m_user.ReloginAck.R == ReloginBattleUserAck.Result.Ok)
                        {
                            m_loginCompleted = true;
                        }
                    }

                    if (IsLoginCompleted == false)
                    {
                        var buttons = new[] { AppRuntime.StringTable["PopupBox.Retry"] };
                        yield return MessageBox.Create(AppRuntime.StringTable["BattleReloginDirector.Disconnect"], buttons);
                    }
                }
                finally
                {
                    if (waiting != null)
                    {
                        ((IDisposable)waiting).Dispose();
                    }
                }
            }

            // After leaving through the battle-completed break, the simulator stays paused.
            if (IsLoginCompleted)
            {
                m_user.PauseSimulator(false);
            }
        }

        private bool IsConnected { get { return (m_user.NetStream != null && m_user.NetStream.Connected); } }

        /// <summary>
        /// A login flagged earlier no longer counts once the stream has dropped, which keeps the
        /// loop going.
        /// </summary>
        private bool IsLoginCompleted { get { return IsConnected && m_loginCompleted; } }

        private BattleUser m_user = null;
        private bool m_loginCompleted = false;
    }
}
