/*
 * On each Tick, first runs the base director tick. If no child director took over, it checks
 * whether a logged-in network battle has lost its stream. If the battle is not complete and the
 * game is not over, it pushes a BattleReloginDirector and sets the relogin flag. When that
 * director pops, this director ends if the battle finished meanwhile, or clears the flag
 * otherwise. Initialize must run before Tick, since Tick reads m_user.
 */
using Brivabex.App;
using UnityEngine;

namespace Brivabex.Battle
{
    /// <summary>
    /// バトルシーンに存在する全GameDirectorが継承すべき基底クラス
    /// </summary>
    internal abstract class BaseBattleDirector : CoroutineDirector
    {
        public virtual void Initialize(BattleUser user)
        {
            m_user = user;
        }

        public override GameDirector Tick()
        {
            var child = base.Tick();
            // A different director from the base tick means a child is active, so it is passed
            // through and the connection is not checked this frame.
            if (child != this)
            {
                return child;
            }

            // A null NetStream after a successful login is taken as a lost connection; offline
            // modes and battles not yet logged in never reach the relogin path.
            if (m_user.Mode == BattleMode.Network && m_user.IsLoginOk && m_user.NetStream == null)
            {
                if (m_user.IsBattleCompleted == false)
                {
                    // 回線切断にともなった切断
                    if (m_user.Scene == null || m_user.Scene.GameManager == null || m_user.Scene.GameManager.ProcessController.IsGameOver == false)
                    {
                        // 通信切断
                        m_isReloginRequesting = true;
                        var director = BattleReloginDirector.Create(m_user);
                        director.OnPop += Relogin_OnPop;
                        return director;
                    }
                    else
                    {
                        // 対戦終了の表示中にバトルサーバーが立ちきりした場合は、タイムアウトまで放っておく
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Runs when the relogin director pops; the flag stays set if the battle completed, because
        /// this director ends instead.
        /// </summary>
        private void Relogin_OnPop(GameDirector director)
        {
            if (m_user.IsBattleCompleted)
            {
                End();
            }
            else
            {
                m_isReloginRequesting = false;
            }
        }

        private BattleUser m_user = null;

        private bool m_isReloginRequesting = false;

        /// <summary>
        /// ディレクターが保有するモデル
        /// </summary>
        protected BattleUser User { get { return m_user; } }

        /// <summary>
        /// True from the moment a relogin director is pushed until it pops with the battle still
        /// running.
        /// </summary>
        protected bool IsReloginRequesting { get { return m_isReloginRequesting; } }
    }
}
