/*
 * Points an effect along its movement each frame. It rotates its authored facing,
 * m_originalDirection, onto the displacement since the previous frame, or onto the reverse
 * displacement when m_forward is false. When the position has not changed, the last rotation is
 * kept.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    class AutoRotateEffect : EffectPawn
    {
        private enum EffectRotation
        {
            Right,
            Left,
            Up,
            Down
        }

        [SerializeField]
        private EffectRotation m_originalRotation;

        [SerializeField]
        private bool m_forward = true;

        private Vector3 m_originalDirection;
        /// <summary>
        /// Null until the first Update after spawning or release, so that frame records a position
        /// without rotating.
        /// </summary>
        private Vector3? m_position;

        protected override void Awake()
        {
            base.Awake();
            switch (m_originalRotation)
            {
                case EffectRotation.Right:
                    m_originalDirection = Vector3.right;
                    break;
                case EffectRotation.Left:
                    m_originalDirection = Vector3.left;
                    break;
                case EffectRotation.Up:
                    m_originalDirection = Vector3.up;
                    break;
                case EffectRotation.Down:
                    m_originalDirection = Vector3.down;
                    break;
            }
        }

        private void Update()
        {
            if (m_position != null)
            {
                if (transform.position != m_position.Value)
                {
                    transform.rotation = Quaternion.FromToRotation(m_originalDirection, m_forward ? transform.position - m_position.Value : m_position.Value - transform.position);
                }
            }

            m_position = transform.position;
        }

        protected override void OnRelease()
        {
            // Clearing the stored position keeps a reused instance from aiming along the jump
            // between its old and new spot.
            m_position = null;
            base.OnRelease();
        }
    }
}
