/*
 * A pooled particle trail for the broom that is detached without being cut off: it moves under the
 * scene and is returned to the pool after a delay.
 */
namespace Brivabex.Battle
{
    using Brivabex.Protocol.Battle;
    using UnityEngine;

    /// <summary>
    /// 飞天扫帚特效
    /// </summary>
    internal class VehicleTrailPawn : EffectPawn
    {
        private ParticleSystem m_trail;

        protected override void Awake()
        {
            m_trail = GetComponent<ParticleSystem>();
        }

        public void Initialize(ScenePawn scenePawn, VehicleDriver driver)
        {
            Initialize(scenePawn);

            if (!m_trail)
            {
                m_trail = GetComponent<ParticleSystem>();
            }
        }

        public void Detach()
        {
            // Reparenting keeps the particles alive when the vehicle goes away; the pool gets the
            // object back after as many seconds as the particle system's current playback time.
            m_trail.transform.parent = ScenePawn.transform;
            Invoke("DelayRelease", m_trail.time);
        }

        private void DelayRelease()
        {
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }
    }
}
