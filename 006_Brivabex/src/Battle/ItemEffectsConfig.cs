/*
 * Asset of per-item presentation data looked up by item id: treasure sprites, plus an animation
 * name and character effect for each of the release, special and hit stages.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    [CreateAssetMenu()]
    public class ItemEffectsConfig : ScriptableObject
    {
        public ItemEffectConfig[] Items;

        public ItemEffectConfig GetItemConfig(string id)
        {
            // Linear scan: the first entry whose Id matches wins, and null means no match.
            foreach (var item in Items)
            {
                if (item.Id == id)
                    return item;
            }
            return null;
        }

        #region Editor Only

        [ExecuteInEditMode]
        private void OnValidate()
        {
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    // Only each entry's HitEffect is validated here; ReleaseEffect and
                    // SpecialEffect are not.
                    item.HitEffect.Validate();
                }
            }
        }

        #endregion
    }

    [Serializable]
    public class ItemEffectConfig
    {
        public string Id;

        [Space]
        [Header("Treasure")]
        [SerializeField]
        public Sprite ItemSprite;
        public Sprite TreasureOpenedSprite;

        [Space]
        [Header("Release")]
        public string ReleaseAnimation;
        public CharacterEffectConfig ReleaseEffect;

        [Space]
        [Header("Special")]
        public string SpecialAnimation;
        public CharacterEffectConfig SpecialEffect;

        [Space]
        [Header("Hit")]
        public string HitAnimation;
        public CharacterEffectConfig HitEffect;
    }
}
