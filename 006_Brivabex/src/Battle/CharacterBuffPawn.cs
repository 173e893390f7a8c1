/*
 * Mirrors a character's buffs as visual effects, animations and sounds. Initialize subscribes to
 * the character's BuffManager add and remove events and also replays every slot that already holds
 * buffs, so buffs applied before this pawn existed still show. Effects are stored in the
 * character's CharacterEffectManager under the slot's BuffTemplateId: one is created when a slot
 * gets its first buff and destroyed when its last buff goes. The electricity stun template gets
 * extra handling: a pawn refresh, a configured hurt effect and, for the local character, a looping
 * sound. OnRelease unsubscribes from both events.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class CharacterBuffPawn : EntityPawn
    {
        Character                m_character;
        CharacterPawn            m_characterPawn;
        CharacterEffectManager   m_effectManager;
        CharacterAnimationPawn   m_characterAnimationPawn;

        /// <summary>
        /// Template id compared with BuffTemplateId to select the electricity-stun handling. It is
        /// serialized, so the value can be set per prefab.
        /// </summary>
        [SerializeField]
        private string m_electricityStunId = "ElectricityStun";

        public override void Initialize(ScenePawn scenePawn, Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            m_character                = (Character)entity;
            m_character.BuffManager.OnBuffAdded   += BuffManager_OnBuffAdded;
            m_character.BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;

            // The effect and animation components are looked up on the CharacterPawn's GameObject,
            // so both must be on it for AddBuff and the event handlers to work.
            m_characterPawn            = (CharacterPawn)m_character.Context;
            m_effectManager            = m_characterPawn.GetComponent<CharacterEffectManager>();
            m_characterAnimationPawn   = m_characterPawn.GetComponent<CharacterAnimationPawn>();

            // Check active buffs
            foreach (var buffSlot in m_character.BuffManager.BuffSlots)
            {
                // Only slots holding at least one buff get an effect, and slots without a config
                // are skipped, matching what the event handlers do.
                if (buffSlot.Buffs.Count > 0)
                {
                    BuffEffectConfig buffConfig = ScenePawn.GetBuffConfig(buffSlot.BuffTemplateId);
                    if (buffConfig != null)
                    {
                        AddBuff(buffSlot, buffConfig);
                    }
                }
            }
        }

        protected override void OnRelease()
        {
            m_character.BuffManager.OnBuffAdded   -= BuffManager_OnBuffAdded;
            m_character.BuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;

            base.OnRelease();
        }

        void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            BuffEffectConfig buffConfig = ScenePawn.GetBuffConfig(buffSlot.BuffTemplateId);

            if (buffConfig != null)
            {
                // A count of 1 means this is the first buff in the slot. Later stacks only replay
                // the animation, so the slot keeps one effect under its template id.
                if (buffSlot.Buffs.Count == 1)
                {
                    AddBuff(buffSlot, buffConfig);
                }
                m_characterAnimationPawn.PlayAnimation(buffConfig.Animation);
            }
        }

        void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Buff b)
        {
            // Teardown waits until the slot is empty, the counterpart of the count-of-1 check on
            // add.
            if (buffSlot.Buffs.Count == 0)
            {
                BuffEffectConfig buffConfig = ScenePawn.GetBuffConfig(buffSlot.BuffTemplateId);
                if (buffConfig != null)
                {
                    RemoveBuff(buffSlot, buffConfig);

                    // The animation is reset only if the buff's own animation is still playing, so
                    // an animation started since then is left alone.
                    if (!string.IsNullOrEmpty(buffConfig.Animation) && m_characterAnimationPawn.IsPlayingAnimation(buffConfig.Animation))
                    {
                        m_characterAnimationPawn.ResetAnimation();
                    }
                }
            }
        }

        void AddBuff(BuffSlot buffSlot, BuffEffectConfig config)
        {
            // For the stun buff the pawn is refreshed before its effect is created. RemoveBuff
            // refreshes it again after destroying the effect.
            if (buffSlot.BuffTemplateId == m_electricityStunId)
            {
                m_characterPawn.UpdatePawn();
            }

            GameObject effect = m_effectManager.CreateEffect(config.Effect, buffSlot.BuffTemplateId);

            // Electric stun special effect
            if (buffSlot.BuffTemplateId == m_electricityStunId)
            {
                // The hurt effect is given the avatar's body scale and whether the role has a Cat.
                // The stun config's prefab must carry an ElectricityHurtEffect component.
                effect.GetComponent<ElectricityHurtEffect>().Initialize(m_characterPawn.AvatarPawn.BodyScale, m_character.Role.Cat != null);

                if (m_character.IsLocalCharacter)
                {
                    // Loops on the "Motion" channel; RemoveBuff stops that channel for the local
                    // character.
                    ScenePawn.SfxPlayer.PlayLoop("Motion", "ElectricityHurt");
                }
            }
        }

        void RemoveBuff(BuffSlot buffSlot, BuffEffectConfig config)
        {
            // With no effect configured, nothing is destroyed, and the stun refresh and sound stop
            // are skipped as well.
            if (config.Effect != null)
            {
                m_effectManager.DestroyEffect(buffSlot.BuffTemplateId);

                if (buffSlot.BuffTemplateId == m_electricityStunId)
                {
                    m_characterPawn.UpdatePawn();

                    if (m_character.IsLocalCharacter)
                    {
                        ScenePawn.SfxPlayer.Stop("Motion");
                    }
                }
            }
        }
    }
}
