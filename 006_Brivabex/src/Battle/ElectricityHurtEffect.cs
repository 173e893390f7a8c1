/*
 * An effect that scales its Body child relative to the scale captured in Awake, tilts itself by a
 * random z angle and can fire the body animator's "Cat" trigger.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    class ElectricityHurtEffect : EffectPawn
    {
        [SerializeField]
        private float m_minRandomRotation = -20;
        [SerializeField]
        private float m_maxRandomRotation = 20;

        private Transform m_body;
        private Animator m_animator;

        private Vector2 m_originalScale;

        protected override void Awake()
        {
            base.Awake();

            m_body = transform.Find("Body");
            m_animator = m_body.GetComponent<Animator>();
            m_originalScale = m_body.localScale;
        }

        public void Initialize(float size, bool cat)
        {
            // Multiplying the stored original keeps repeated calls from compounding: an original
            // of 1 with size 1.5 gives 1.5 every time.
            m_body.localScale = m_originalScale * size;
            // Random.Range with the defaults gives a z tilt between -20 and 20 degrees.
            transform.rotation = Quaternion.Euler(0, 0, Random.Range(m_minRandomRotation, m_maxRandomRotation));

            if (cat)
            {
                m_animator.SetTrigger("Cat");
            }
        }
    }
}
