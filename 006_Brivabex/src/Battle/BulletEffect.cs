/*
 * Moves a projectile toward either a character or a fixed point at constant speed, turning it to
 * face its heading. On arrival it spawns a hit effect and plays the hurt animation on a character
 * target that has a pawn. It then returns itself to the pool. The hit effect prefab is exposed to
 * the scene pawn through IPreloadEffects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class BulletEffect : EffectPawn, ScenePawn.IPreloadEffects
    {
        [SerializeField]
        private float m_flySpeed = 5.0f;

        [SerializeField]
        private AutoDestroyEffect m_hitEffect = null;

        private Character m_target;

        private Vector2? m_targetPosition;

        public void Initialize(ScenePawn scenePawn, Character target, Vector2? targetPosition)
        {
            // Update reads m_targetPosition.Value when there is no target character, so at least
            // one of the two is required.
            if (target == null && ! targetPosition.HasValue)
            {
                throw new System.ArgumentException("target and targetPosition cannot both be null");
            }

            Initialize(scenePawn);

            m_target = target;
            m_targetPosition = targetPosition;
        }

        protected override void OnRelease()
        {
            m_target = null;
            // Clearing both fields lets a pooled instance be initialized with a new target.
            m_targetPosition = null;

            base.OnRelease();
        }

        private void Update()
        {
            // A character target takes priority over the position. If that character has no pawn,
            // its entity transform position is used instead.
            CharacterPawn cp = m_target != null ? m_target.Context as CharacterPawn : null;

            Vector2 target;
            if (m_target != null)
            {
                if (cp)
                    target = cp.AvatarPawn.HitTransform.position;
                else
                    target = m_target.Transform.GetPawnPosition();
            }
            else
            {
                target = m_targetPosition.Value;
            }
            
            Vector2 direction = target - (Vector2)transform.position;
            // The rotation maps Vector3.left onto the direction of travel, so the sprite's left
            // side leads.
            transform.rotation = Quaternion.FromToRotation(Vector3.left, direction);

            // MoveTowards never overshoots. At speed 5 with a 0.02 s frame, it steps 0.1 units, or
            // lands exactly on a closer target.
            Vector2 next = Vector2.MoveTowards(transform.position, target, m_flySpeed * Time.deltaTime);
            SetPosition(next, 0);

            // The final MoveTowards step lands on the target, so this small threshold marks
            // arrival.
            if (Vector2.Distance(next, target) <= 0.01f)
            {
                CreateEffectPawn(m_hitEffect.gameObject, transform.position, Quaternion.identity, ScenePawn.transform);

                if (cp)
                    cp.GetComponent<CharacterAnimationPawn>().PlayAnimation("Hurt");

                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }

        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_hitEffect.gameObject;
            }
        }
    }
}
