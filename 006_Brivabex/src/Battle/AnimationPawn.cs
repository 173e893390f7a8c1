/*
 * Queues one Animator trigger per frame and fires it in LateUpdate, skipping a repeat of the last
 * accepted trigger unless forced, and also writes the Direction, Angle and Speed parameters.
 * InitializeAnimator must run before SetDirection, SetSpeed or any queued trigger reaches
 * LateUpdate, because m_animator is only assigned there. OnRelease and ResetTrigger clear both the
 * pending and the last trigger, so the next trigger, even a repeat, is accepted.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    abstract class AnimationPawn : EntityPawn
    {
        private Animator m_animator;
        /// <summary>
        /// Trigger waiting for this frame's LateUpdate; null means nothing is queued.
        /// </summary>
        private string m_currentTrigger;

        protected string LastTrigger
        {
            get;
            private set;
        }

        protected AnimationPawn()
        {
        }

        protected void InitializeAnimator(Animator animator)
        {
            if (!animator)
                throw new System.ArgumentNullException("animator");

            m_animator = animator;
        }


        protected override void OnRelease()
        {
            LastTrigger = null;
            m_currentTrigger = null;

            base.OnRelease();
        }

        private void LateUpdate()
        {
            if (m_currentTrigger != null)
            {
                // A trigger queued while the animator is inactive is dropped, not kept, because
                // the field is cleared either way.
                if (m_animator.isActiveAndEnabled)
                    m_animator.SetTrigger(m_currentTrigger);

                m_currentTrigger = null;
            }
        }

        protected void SetTrigger(string trigger, bool force = false)
        {
            if (string.IsNullOrEmpty(trigger))
                throw new System.ArgumentNullException("trigger");

            // A second, different trigger in the same frame replaces the first after a warning, so
            // only the later one fires.
            if (force || LastTrigger != trigger)
            {
                LastTrigger = trigger;

                if (m_currentTrigger != null)
                {
                    this.LogWarning("[{0}] {1}: Multiple trigger is set in same frame '{2}' -> '{3}'",
                        Time.time, name, m_currentTrigger, trigger);
                }

                m_currentTrigger = trigger;
            }
        }

        protected void ResetTrigger()
        {
            LastTrigger = null;
            m_currentTrigger = null;
        }

        protected void SetDirection(float rotationAngle)
        {
            if (m_animator.isActiveAndEnabled)
            {
                m_animator.SetInteger("Direction", (int)GetDirection(rotationAngle));
                m_animator.SetFloat("Angle", rotationAngle);
            }
        }

        protected void SetSpeed(float speed)
        {
            if (m_animator.isActiveAndEnabled)
            {
                m_animator.SetFloat("Speed", speed);
            }
        }

        public static Direction GetDirection(float rotationAngle)
        {
            // DeltaAngle maps the angle into -180..180. For example, 300 becomes -60 and gives
            // Front, 270 becomes -90 and gives Left, 90 gives Right, and 150 gives Back. Exactly
            // 60 counts as Front and exactly 120 as Back.
            var angle = Mathf.DeltaAngle(0, rotationAngle);
            var abs = Mathf.Abs(angle);

            if (abs <= 60)
                return Direction.Front;

            if (abs >= 120)
                return Direction.Back;

            return angle < 0 ? Direction.Left : Direction.Right;
        }

        public enum Direction
        {
            Front,
            Right,
            Back,
            Left,
        }
    }
}
