/*
 * Drives the animator, audio and hammer range hint of a mouse's ghost form. Initialize subscribes
 * to the mouse's hammer, ghost and game-over events and plays Appear or Disappear to match the
 * mouse's current state. It shows the range hint if a target is already in range, registers the
 * child audio source and tints the body with a lightened team colour. While the mouse is a ghost
 * and not in a hammer animation, Update sets a walk or idle trigger each frame. The range hint is
 * only shown or hidden for the local character. OnRelease undoes the subscriptions and
 * registration in the reverse direction.
 */
using UnityEngine;

using Anima2D;

using DG.Tweening;

using Brivabex.App;
using static Brivabex.Protocol.DataConfig;

using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class GhostPawn : AnimationPawn
    {
        [SerializeField]
        private CharacterEffectConfig m_hammerEffect;

        [SerializeField]
        private float m_hideHammerHintDelay = 0.5f;
        [SerializeField]
        [Range(0f, 1f)]
        private float m_teamColorOffset = 0.5f;

        private Mouse m_mouse;
        private CharacterPawn m_mousePawn;

        private AudioSource m_audio;

        /// <summary>
        /// Must be called before Update runs, because Update and every handler dereference m_mouse
        /// with no null check.
        /// </summary>
        public void Initialize(ScenePawn scenePawn, Mouse mouse)
        {
            base.Initialize(scenePawn);
            InitializeAnimator(GetComponent<Animator>());

            name = "Ghost";

            m_mouse = mouse;
            // The mouse's character context is assumed to be a CharacterPawn; any other type
            // throws here.
            m_mousePawn = (CharacterPawn)m_mouse.Character.Context;

            // 准备锤子中
            m_mouse.OnHammerPreparingStarted += OnHammerPreparingStarted;
			// 发射锤子中
            m_mouse.OnHammerReleasingStarted += OnHammerReleasingStarted;
			// 完成发射锤子
            m_mouse.OnHammerReleasingCompleted += OnHammerReleasingCompleted;
			// 锤子目标进入锤子范围
            m_mouse.OnHammerTargetEntered += OnHammerTargetEntered;
			// 锤子目标进入锤子范围后又离开锤子范围
            m_mouse.OnHammerTargetLeft += OnHammerTargetLeft;
			// 幽灵消失
            m_mouse.OnGhostDisappeared += OnGhostDisappeared;
			// 游戏结束
            m_mouse.GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;

            transform.localScale = Vector3.one;

            if (m_mouse.IsGhostAppear)
            {
                SetTrigger("Appear", false);
            }
            else if (m_mouse.IsGhostDisappear)
            {
                SetTrigger("Disappear", true);
            }


            // Brings the hint up for a target that was already in range at setup time, since
            // OnHammerTargetEntered only fires for later entries.
            if (m_mouse.HasHammerTarget && m_mouse.IsLocalCharacter)
            {
                m_mousePawn.ShowRangeHint(Brivabex.Protocol.DataConfig.Battle.MouseGhostHammerDistance);
            }

            // Expects a child named Audio that carries an AudioSource, and the hammer release
            // plays this source.
            m_audio = transform.Find("Audio").GetComponent<AudioSource>();

            AppRuntime.AudioControl.RegisterSfx(m_audio);

            var __teamColor = ScenePawn.GetTeamColor(m_mouse.Team.TeamId);
            if (__teamColor != null)
            {
                // Adds m_teamColorOffset to each channel and clamps the result to 0–1. With an
                // offset of 0.5, a team red of 0.2 becomes 0.7 and a green of 0.8 becomes 1.
                var __color = new global::UnityEngine.Color(
                    Mathf.Clamp01(__teamColor.Value.r + m_teamColorOffset),
                    Mathf.Clamp01(__teamColor.Value.g + m_teamColorOffset),
                    Mathf.Clamp01(__teamColor.Value.b + m_teamColorOffset)
                );
                transform.Find("Root/MeshBody").GetComponent<SpriteMeshInstance>().color = __color;
            }
        }

        protected override void OnRelease()
        {
            // This runs before m_mouse is cleared below, because the check needs it.
            if (m_mouse.IsLocalCharacter)
            {
                m_mousePawn.HideRangeHint();
            }

            // Drops any delayed hint hide left over from a hammer release, so it cannot fire on a
            // pooled instance after m_mouse is null.
            CancelInvoke("HideHammerRangeHint");

            m_mouse.OnHammerPreparingStarted -= OnHammerPreparingStarted;
            m_mouse.OnHammerReleasingStarted -= OnHammerReleasingStarted;
            m_mouse.OnHammerReleasingCompleted -= OnHammerReleasingCompleted;
            m_mouse.OnHammerTargetEntered -= OnHammerTargetEntered;
            m_mouse.OnHammerTargetLeft -= OnHammerTargetLeft;
            m_mouse.OnGhostDisappeared -= OnGhostDisappeared;
            m_mouse.GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;

            m_mouse = null;
            m_mousePawn = null;

            // The audio control may be gone during shutdown, so unregistering is guarded.
            // OnDispose repeats the same guarded call.
            if (AppRuntime.HasAudioControl)
            {
                AppRuntime.AudioControl.UnregisterSfx(m_audio);
            }

            base.OnRelease();
        }

        protected override void OnDispose()
        {
            if (AppRuntime.HasAudioControl)
            {
                AppRuntime.AudioControl.UnregisterSfx(m_audio);
            }
            base.OnDispose();
        }

        private void Update()
        {
            // Only the ghost form needs per-frame move triggers.
            if (m_mouse.IsGhost == false)
            {
                return;
            }

            // 锤子动画中
            if (m_mouse.IsGhostHammerPreparing || m_mouse.IsGhostHammerReleasing)
            {
                return;
            }

            SetTrigger(GetMoveTrigger(), false);
        }

        private string GetMoveTrigger()
        {
            // 是否移动中
            var __moving = m_mouse.Motion.CanMove()
                           && m_mouse.Motion.InputMagnitude > 0;
            // Ghosts that can still use the hammer get the hammer-holding variants of walk and
            // idle.
            if (m_mouse.CanUseGhostHammer())
            {
                return __moving ? "WalkHammer" : "IdleHammer";
            }
            else
            {
                return __moving ? "Walk" : "Idle";
            }
        }

        private void OnHammerPreparingStarted(Mouse sender)
        {
            SetTrigger("HammerPrepare", false);
        }

        private void OnHammerReleasingStarted(Mouse sender)
        {
            SetTrigger("HammerRelease", false);

            m_audio.Play();

            // 延迟隐藏锤子范围提示
            Invoke("HideHammerRangeHint", m_hideHammerHintDelay);
        }

        private void HideHammerRangeHint()
        {
            if (m_mouse.IsLocalCharacter)
            {
                m_mousePawn.HideRangeHint();
            }
        }

        private void OnHammerReleasingCompleted(Mouse sender)
        {
            // The sender's id is passed as a string along with the configured hammer effect.
            m_mousePawn.EffectManager.CreateEffect(m_hammerEffect, sender.Id.ToString());
        }

        private void OnHammerTargetEntered(Mouse sender, Cat target)
        {
            if (m_mouse.IsLocalCharacter)
            {
                m_mousePawn.ShowRangeHint(Brivabex.Protocol.DataConfig.Battle.MouseGhostHammerDistance);
            }
        }

        private void OnHammerTargetLeft(Mouse sender, Cat target)
        {
            if (m_mouse.IsLocalCharacter)
            {
                m_mousePawn.HideRangeHint();
            }
        }

        /// <summary>
        /// Freezes the ghost in an idle pose at game over, and keeps the hammer pose if the hammer
        /// is still usable.
        /// </summary>
        private void ProcessController_OnGameOver(ProcessController sender)
        {
            if (m_mouse.CanUseGhostHammer())
            {
                SetTrigger("IdleHammer", false);
            }
            else
            {
                SetTrigger("Idle", false);
            }
        }

        private void OnGhostDisappeared(Mouse sender)
        {
            SetTrigger("Disappear", true);
        }
    }
}
