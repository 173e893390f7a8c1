/*
 * Plays a short effect when a treasure box opens. Initialize schedules CreateIcon after
 * m_iconSpawnDelay, and CreateIcon spawns a TreasureTweenEffect carrying the item only when the
 * picker is the local character, then returns this effect to the pool.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;
using System.Collections.Generic;

namespace Brivabex.Battle
{
    /// <summary>
    /// 道具宝箱开启效果
    /// </summary>
    internal class TreasureEffect : AutoDestroyEffect, ScenePawn.IPreloadEffects
    {
        [SerializeField]
        private GameObject m_treasureTweenEffect;

        private PickableItem m_item;

        [SerializeField]
        private float m_iconSpawnDelay = 0.3f;

        public void Initialize(ScenePawn scenePawn, PickableItem item)
        {
            base.Initialize(scenePawn);

            m_item = item;

            // Invoke calls the method by name, so renaming CreateIcon silently stops both the icon
            // and the release.
            Invoke("CreateIcon", m_iconSpawnDelay);
        }

        protected override void OnRelease()
        {
            m_item = null;

            base.OnRelease();
        }

        private void CreateIcon()
        {
            if(m_item.Picker.Character.IsLocalCharacter)
            {
                GameObject instance = ScenePawn.GameObjectPool.CreateInstance(
                    m_treasureTweenEffect,
                    transform.position,
                    transform.rotation,
                    ScenePawn.transform);

                var csEffect = instance.GetComponent<TreasureTweenEffect>();
                csEffect.Initialize(ScenePawn, m_item);
            }
            
            // The effect is released whether or not an icon was spawned.
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }

        /// <summary>
        /// Reports the tween effect prefab through ScenePawn.IPreloadEffects.
        /// </summary>
        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_treasureTweenEffect;
            }
        }
    }
}
