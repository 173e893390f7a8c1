/*
 * A potion effect that jumps to a cheese lamp's potion point while growing and then shrinking to
 * nothing. It returns itself to the pool when the jump ends, and spawns the lamp's accept effect
 * partway through.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    class EnergyPotionTweenPawn : EffectPawn,ScenePawn.IPreloadEffects
    {
        [SerializeField]
        private float m_height = 2.5f;
        [SerializeField]
        private float m_duration = 1.5f;
        [SerializeField]
        private float m_biggerDuration = 0.8f;
        [SerializeField]
        private float m_biggerScale = 2f;
        [SerializeField]
        private float m_acceptSpawnTime = 1.2f;
        [SerializeField]
        AutoDestroyEffect m_acceptEffect;

        private NewCheeseLampPawn m_cheeseLampPawn;
  
        public void Initialize(ScenePawn scenePawn,EnergyPotionPicker sender,CheeseLamp cheeseLamp)
        {
            base.Initialize(scenePawn);
            // cheeseLamp.Context must be a NewCheeseLampPawn, or the cast throws.
            m_cheeseLampPawn = (NewCheeseLampPawn)cheeseLamp.Context;
            var seq = transform.DOJump(m_cheeseLampPawn.PotionTweenPosition.position, m_height, 1, m_duration);
            var biggerSeq = DOTween.Sequence();
            // With the defaults, the scale grows to 2 over 0.8 s and then shrinks to zero over the
            // remaining 0.7 s. It therefore reaches zero exactly when the 1.5 s jump lands, and
            // the joined sequence's completion releases the object.
            biggerSeq.Join(transform.DOScale(m_biggerScale, m_biggerDuration)).Append(transform.DOScale(Vector3.zero, m_duration - m_biggerDuration));

            seq.Join(biggerSeq).OnComplete(() => { ScenePawn.GameObjectPool.ReleaseInstance(gameObject); });
            // CreateEffect runs by name after m_acceptSpawnTime (1.2 s by default). OnRelease
            // cancels it so it cannot fire after m_cheeseLampPawn is cleared.
            Invoke("CreateEffect", m_acceptSpawnTime);
        }

        protected override void OnRelease()
        {
            CancelInvoke("CreateEffect");
            m_cheeseLampPawn = null;
            base.OnRelease();
        }

        private void CreateEffect()
        {
            CreateEffectPawn(m_acceptEffect.gameObject, m_cheeseLampPawn.AcceptEffectPosition.position, Quaternion.identity, ScenePawn.transform);
        }

        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_acceptEffect.gameObject;
            }
        }
    }
}
