/*
 * Asset of buff presentation entries (icon, animation name, character effect) looked up by id,
 * with each entry's effect validated when the asset is loaded or edited in the Inspector.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    [CreateAssetMenu()]
    public class BuffEffectsConfig : ScriptableObject
    {
        public BuffEffectConfig[] Buffs;

        public BuffEffectConfig GetBuffConfig(string buffId)
        {
            // Linear scan: the first entry whose Id matches wins, and null means no match.
            foreach (var buff in Buffs)
            {
                if (buff.Id == buffId)
                    return buff;
            }
            return null;
        }

        #region Editor Only

        [ExecuteInEditMode]
        private void OnValidate()
        {
            if (Buffs != null)
            {
                foreach (var buff in Buffs)
                {
                    buff.Effect.Validate();
                }
            }
        }

        #endregion
    }

    [Serializable]
    public class BuffEffectConfig
    {
        public string Id;
        public Sprite Icon;
        public string Animation;
        public CharacterEffectConfig Effect;
    }
}
