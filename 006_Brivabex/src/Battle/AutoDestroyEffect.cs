/*
 * A pooled effect that restarts its child DOTween animations on Initialize. It returns its
 * GameObject to the pool after the main duration of the first particle system found on it or its
 * children, or after m_destroyDuration when there is none. Both the timed release and OnRelease
 * rewind the tweens, so a reused instance starts from their initial state.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Brivabex.Battle
{
    class AutoDestroyEffect : EffectPawn
    {
        private DOTweenAnimation[] m_animations;

        [SerializeField]
        private float m_destroyDuration = 0.5f;

        protected override void Awake()
        {
            base.Awake();
            m_animations = GetComponentsInChildren<DOTweenAnimation>();
        }

        private void OnValidate()
        {
            // Editor-time check that rejects tweens set to auto-kill, since this class restarts
            // and rewinds the same tweens on every reuse.
            foreach (var animations in GetComponentsInChildren<DOTweenAnimation>())
            {
                if (animations.autoKill)
                {
                    throw new NotSupportedException(string.Format("Tween {0} AutoKill is true!", animations.name));
                }
            }
        }

        public override void Initialize(ScenePawn scenePawn)
        {

            base.Initialize(scenePawn);
            var particleSystem = GetComponentInChildren<ParticleSystem>();
            Invoke("ReleaseAfterCompleted", particleSystem != null ? particleSystem.main.duration : m_destroyDuration);

            foreach (var animator in m_animations)
            {
                animator.DORestart();
            }
        }

        protected override void OnRelease()
        {
            // Cancelling the pending release stops a second return to the pool when the effect is
            // released before its timer ends.
            CancelInvoke("ReleaseAfterCompleted");
            foreach (var animator in m_animations)
            {
                animator.DORewind();
            }
            base.OnRelease();
        }

        private void ReleaseAfterCompleted()
        {
            foreach (var animator in m_animations)
            {
                animator.DORewind();
            }
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }

    }
}
