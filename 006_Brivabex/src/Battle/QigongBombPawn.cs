/*
 * Plays a hit effect at the bomb's position when its protocol item reports a hit, then returns the
 * bomb's own object to the pool. The hit effect prefab is also listed through
 * ScenePawn.IPreloadEffects, so the scene can prepare it ahead of time.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class QigongBombPawn : ItemSceneElementPawn, ScenePawn.IPreloadEffects
    {
        [SerializeField] private AutoDestroyEffect m_hitEffect;

        private Protocol.Battle.QigongBomb m_qigongBomb;

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_qigongBomb = ((Protocol.Battle.Item) Entity).QigongBomb;
            m_qigongBomb.OnHit += OnHit;
        }

        protected override void OnRelease()
        {
            m_qigongBomb.OnHit -= OnHit;
            base.OnRelease();
        }

        private void OnHit(Protocol.Battle.QigongBomb sender, Protocol.Battle.Character target)
        {
            // The effect is parented to the scene pawn rather than to the bomb, so releasing the
            // bomb on the next line leaves the effect in place.
            CreateEffectPawn(m_hitEffect.gameObject, transform.position, Quaternion.identity, ScenePawn.transform);
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }

        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get { yield return m_hitEffect.gameObject; }
        }
    }
}
