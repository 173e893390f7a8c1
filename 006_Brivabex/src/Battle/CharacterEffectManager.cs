/*
 * Spawns, tracks and removes pooled effect objects for one character. CreateEffect can shake the
 * camera and play a sound for the local character. If the config has a prefab, it then spawns it
 * at a skeleton node plus a scaled offset, parents it under the model's "Model/Effects" node or
 * under the scene, and records it with an id. Each LateUpdate drops records whose instance is gone
 * or inactive. It makes the rest follow the node position, the avatar's facing and the character's
 * visibility, as their config asks. DestroyEffect removes records by id, by default only looping
 * ones, releasing instances to the pool at once or after a delay.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    class CharacterEffectManager : EntityPawn
    {
        /// <summary>
        /// 角色特效
        /// </summary>
        class Effect
        {
            public readonly CharacterEffectConfig   Config;
            public readonly Transform               Parent;
            public readonly GameObject              Instance;
            public readonly string                  Id;
            /// <summary>
            /// The visibility last applied to the instance. It starts true and is compared with the
            /// character pawn's visibility each LateUpdate, so SetVisibility runs only on a change.
            /// </summary>
            public bool                             Visibility;

            public Effect(CharacterEffectConfig config, Transform parent, GameObject instance, string id)
            {
                Config     = config;
                Instance   = instance;
                Parent     = parent;
                Id         = id;
                Visibility = true;
            }

            /// <summary>
            /// Unity's bool conversion makes a destroyed Instance false, so destroyed and
            /// deactivated instances both count as inactive.
            /// </summary>
            public bool IsActive => Instance && Instance.activeInHierarchy;
        }

        Transform                   m_root;
        Character                   m_character;
        CharacterPawn               m_characterPawn;
        AvatarPawn                  m_avatarPawn;
        /// <summary>
        /// One record per created effect; several records may share an id.
        /// </summary>
        List<Effect>                m_effects = new List<Effect>();

        public override void Initialize(ScenePawn scenePawn, Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            m_character   = (Character)entity;
            m_characterPawn = (CharacterPawn)m_character.Context;
            m_avatarPawn    = m_characterPawn.AvatarPawn;
        }

        protected override void OnRelease()
        {
            foreach (var effect in m_effects)
            {
                if (effect.IsActive)
                {
                    // Only active effects that follow the skeleton or model, or that loop, are
                    // returned to the pool here. Other instances are left where they are.
                    if (effect.Config.FollowSkeleton || effect.Config.FollowModel || effect.Config.Loop)
                    {
                        ScenePawn.GameObjectPool.ReleaseInstance(effect.Instance);
                    }
                }
            }
            m_effects.Clear();

            base.OnRelease();
        }

        void LateUpdate()
        {
            // UpdateEffect both updates an effect and serves as the removal predicate: it returns
            // true for inactive effects so they drop out of the list.
            m_effects.RemoveAll(UpdateEffect);
        }

        bool UpdateEffect(Effect effect)
        {
            if (!effect.IsActive)
            {
                return true;
            }

            if (effect.Config.FollowSkeleton)
            {
                // z is kept from the instance, so only x and y track the skeleton node.
                var parentPosition = new Vector3(effect.Parent.position.x, effect.Parent.position.y, effect.Instance.transform.position.z);

                effect.Instance.transform.position = GetEffectPositionWithOffest(parentPosition, effect.Config.Offset);
            }

            if (effect.Config.FollowRotation)
            {
                var localScale     = effect.Instance.transform.localScale;
                // Mirrors the effect when the avatar is flipped. Avatar scale x of -2 with effect
                // scale x of 1.5 gives -1.5; a positive avatar scale gives +1.5.
                localScale.x       = Mathf.Sign(m_characterPawn.AvatarRoot.localScale.x) * Mathf.Abs(localScale.x);
                effect.Instance.transform.localScale = localScale;
            }

            // 显示状态
            if (effect.Visibility != m_characterPawn.Visibility)
            {
                // Only attached effects are shown or hidden with the character. For other effects
                // the stored Visibility is never updated, so the comparison above stays unequal
                // without any effect.
                if (effect.Config.FollowModel || effect.Config.FollowSkeleton)
                {
                    effect.Instance.SetVisibility(m_characterPawn.Visibility);
                    effect.Visibility = m_characterPawn.Visibility;
                }
            }

            return false;
        }

        public GameObject CreateEffect(CharacterEffectConfig config, string id, Quaternion rotation)
        {
            // Camera Shake
            if (config.ShakeDuration > 0 && m_character.IsLocalCharacter)
            {
                // The shake and the sound happen even when the config has no prefab.
                ScenePawn.CameraPawn.Shake(config.ShakeDuration, config.ShakeXStrength, config.ShakeYStrength);
            }

            // SFX
            if (m_character.IsLocalCharacter && !string.IsNullOrEmpty(config.AudioClipGroup) && !string.IsNullOrEmpty(config.AudioClipName))
            {
                ScenePawn.SfxPlayer.Play(config.AudioClipGroup, config.AudioClipName);
            }

            // no effect
            if (config.Prefab == null)
            {
                // With no prefab, only the shake and sound take place. Null is returned and
                // nothing is recorded.
                return null;
            }

            // The node is looked up even for scene-parented effects and stored as the record's
            // Parent, which UpdateEffect reads for skeleton following.
            var nodeTransform  = m_avatarPawn.GetSkeletonTransform(config.SkeletonNodeName);
            GameObject effect;

            // Skeleton-following and model-following effects are parented under Root. Every other
            // effect goes under the scene transform and stays where it spawned.
            if (config.FollowSkeleton)
            {
                effect             = CreateEffectPawn(config.Prefab, GetEffectPositionWithOffest(nodeTransform.position, config.Offset), rotation, Root);
            }
            else if (config.FollowModel)
            {
                effect             = CreateEffectPawn(config.Prefab, GetEffectPositionWithOffest(nodeTransform.position, config.Offset), rotation, Root);
            }
            else
            {
                effect             = CreateEffectPawn(config.Prefab, GetEffectPositionWithOffest(nodeTransform.position, config.Offset), rotation, ScenePawn.transform);
            }
            // For example, prefab "Spark" with id "42" gives the name "Spark-42".
            effect.name        = string.Format("{0}-{1}", config.Prefab.name, id);

            m_effects.Add(new Effect(config, nodeTransform, effect, id));

            return effect;
        }

        public GameObject CreateEffect(CharacterEffectConfig effect, string id)
        {
            return CreateEffect(effect, id, Quaternion.identity);
        }

        /// <summary>
        /// 查找特效
        /// </summary>
        public GameObject FindEffect(string id, bool onlyLoopEffect = true)
        {
            // With onlyLoopEffect true (the default), non-looping effects with the id are ignored.
            // Returns null when nothing matches.
            return m_effects.Find(e => (e.Id == id) && (!onlyLoopEffect || e.Config.Loop))?.Instance;
        }

        public void DestroyEffect(string name, bool onlyLoopEffect = true)
        {
            DestroyEffect(name, onlyLoopEffect, e => ScenePawn.GameObjectPool.ReleaseInstance(e.Instance));
        }

        public void DestroyEffect(string name, float delay, bool onlyLoopEffect = true)
        {
            // Records are removed from the list at once; the instance itself is released after the
            // delay.
            DestroyEffect(name, onlyLoopEffect, e => StartCoroutine(DelayReleaseInstance(ScenePawn, e, delay)));
        }

        static IEnumerator DelayReleaseInstance(ScenePawn scenePawn, Effect effect, float delay)
        {
            yield return new WaitForSeconds(delay);
            // Release is skipped if the instance became inactive during the wait.
            if (effect.IsActive)
            {
                scenePawn.GameObjectPool.ReleaseInstance(effect.Instance);
            }
        }

        Vector3 GetEffectPositionWithOffest(Vector3 position, Vector2 offset)
        {
            // The offset is scaled by the avatar root's scale, so a flipped avatar mirrors it.
            // Position x 10, offset x 0.5 and scale x -1 give 9.5.
            return new Vector3(position.x + offset.x * m_characterPawn.AvatarRoot.localScale.x,
                               position.y + offset.y * m_characterPawn.AvatarRoot.localScale.y, position.z);
        }

        void DestroyEffect(string id, bool onlyLoopEffect, System.Action<Effect> onDestroy)
        {
            m_effects.RemoveAll(e =>
            {
                if (e.Id == id)
                {
                    // Every matching record is removed and passed to onDestroy, not just the first
                    // one.
                    if (!onlyLoopEffect || e.Config.Loop)
                    {
                        onDestroy?.Invoke(e);
                        return true;
                    }
                }
                return false;
            });
        }

        Transform Root
        {
            get
            {
                // Uses Unity's null check. The lookup is cached once it succeeds and is retried
                // while the node is not found.
                if (!m_root)
                {
                    m_root = transform.Find("Model/Effects");
                }
                return m_root;
            }
        }
    }  // CharacterEffectManager
}  // Brivabex.Battle
