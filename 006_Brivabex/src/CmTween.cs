/*
 * Wraps a DOTween tween in a disposable object and adds null-tolerant helpers for DOTweenAnimation
 * components. Tweens convert implicitly in both directions. Wrapping turns off auto-kill so the
 * tween survives completion and can be replayed, restarted or rewound; disposing the wrapper kills
 * it instead. The chaining methods return the wrapper itself.
 */
using DG.Tweening;
using Dvm;

namespace Brivabex
{
    class CmTween : DisposableObject
    {
        private CmTween(Tween tween)
            : base()
        {
            m_tween = tween;
            // Without this, DOTween kills the tween when it completes, and later Restart or Rewind
            // calls would act on a dead tween.
            m_tween.SetAutoKill(false);
        }

        protected override void DisposeUnmanaged()
        {
            if (m_tween != null)
            {
                // Kill(false) stops the tween without jumping to its end state. Nulling the field
                // makes a second dispose a no-op.
                m_tween.Kill(false);
                m_tween = null;
            }
            base.DisposeUnmanaged();
        }

        public static implicit operator CmTween(Tween tween)
        {
            return new CmTween(tween);
        }

        public static implicit operator Tween(CmTween tween)
        {
            return tween.m_tween;
        }

        public CmTween Play()
        {
            m_tween.Play();
            return this;
        }

        public CmTween Pause()
        {
            m_tween.Pause();
            return this;
        }

        public CmTween Restart()
        {
            m_tween.Restart();
            return this;
        }

        public CmTween Rewind()
        {
            m_tween.Rewind();
            return this;
        }

        public bool IsPlaying { get { return m_tween.IsPlaying(); } }

        Tween m_tween;
    }

    static class CmTweenExtensions
    {
        public static bool CmIsPlaying(this DOTweenAnimation animation)
        {
            return animation.tween != null && animation.tween.IsPlaying();
        }

        public static void CmRewind(this DOTweenAnimation animation)
        {
            if (animation.tween != null)
            {
                animation.tween.Rewind();
            }
        }

        public static void CmPlay(this DOTweenAnimation animation)
        {
            // Plays by id through the component, not through the tween field that the other
            // helpers null-check.
            animation.DOPlayById(animation.id);
        }

        public static void CmRestart(this DOTweenAnimation animation)
        {
            animation.DORestartById(animation.id);
        }

        public static void CmComplete(this DOTweenAnimation animation, bool withCallbacks = false)
        {
            if (animation.tween != null)
            {
                animation.tween.Complete(withCallbacks);
            }
        }
    }
}
