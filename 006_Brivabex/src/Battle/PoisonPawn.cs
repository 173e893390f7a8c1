/*
 * Shows a smoke particle effect that follows the poison's owner until the poison is about to
 * expire or the owner's item is thrown. Initialize resolves the poison, its owner, the owner's
 * CharacterPawn and its ThrowItem skill. It then spawns the smoke from the pool at the follow
 * point and turns following on. LateUpdate moves and rotates the smoke each frame and checks
 * whether to stop it. OnRelease unsubscribes and returns the smoke to the pool.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class PoisonPawn : ItemSceneElementPawn
    {
        [SerializeField] private EffectPawn m_smokePrefb;

        [SerializeField] private string m_followSkeletonNode;

        private Protocol.Battle.Poison m_poison;
        private Protocol.Battle.Character m_character;
        private CharacterPawn m_characterPawn;
        private ThrowItem m_skill;
        private ParticleSystem m_smoke;
        private bool m_follow;

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_poison = ((Protocol.Battle.Item) Entity).Poison;
            m_character = m_poison.OwnerCharacter;
            m_characterPawn = m_character.Context as CharacterPawn;
            // The cast requires the owner's skill to be a ThrowItem; any other skill type throws
            // InvalidCastException.
            m_skill = (ThrowItem) m_character.CharacterSkill;
            m_skill.OnItemThrown += OnItemThrown;
            m_smoke = CreateEffectPawn(m_smokePrefb.gameObject, GetFollowPosition(), Quaternion.identity, ScenePawn.transform).GetComponent<ParticleSystem>();
            m_follow = true;
        }

        protected override void OnRelease()
        {
            m_skill.OnItemThrown -= OnItemThrown;
            ScenePawn.GameObjectPool.ReleaseInstance(m_smoke.gameObject);
            base.OnRelease();
        }

        private void OnItemThrown(ThrowItem sender, Protocol.Battle.Item item)
        {
            // The handler is removed here on the first throw; removing it again in OnRelease does
            // nothing, because removing an absent delegate has no effect.
            m_skill.OnItemThrown -= OnItemThrown;
            StopSmoke();
        }

        private void LateUpdate()
        {
            if (m_follow)
            {
                m_smoke.transform.position = GetFollowPosition();
                // The smoke turns by the character's negated rotation angle around Vector3.back.
                m_smoke.transform.rotation = Quaternion.AngleAxis(-m_character.Transform.RotationAngle, Vector3.back);
                StopSmoke();
            }
        }

        private void StopSmoke()
        {
            // RemainingTime is compared with the particle duration times 1000, which puts both in
            // the same units. For example, a 2 s duration and a RemainingTime of 1500 give 1500 -
            // 2000 <= 0, so emission stops. Setting m_follow to false also stops repositioning;
            // while the system is not playing, following continues.
            if (m_poison.RemainingTime - m_smoke.main.duration * 1000f <= 0f && m_smoke.isPlaying)
            {
                m_smoke.Stop();
                m_follow = false;
            }
        }

        private Vector3 GetFollowPosition()
        {
            // The pawn is re-resolved when it was destroyed, is inactive, or is now bound to a
            // different character. When no pawn is found, the raw character position is used.
            if (!m_characterPawn || !m_characterPawn.gameObject.activeInHierarchy || m_characterPawn.Character != m_character)
            {
                m_characterPawn = m_character.Context as CharacterPawn;
            }
            if (m_characterPawn)
            {
                return m_characterPawn.AvatarPawn.GetSkeletonTransform(m_followSkeletonNode).position;
            }
            return m_character.Transform.Position.AsUnity();
        }
    }
}
