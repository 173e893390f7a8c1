using UnityEngine;

namespace Brivabex.Localization
{
    // This class describes the format of string files to load for a language.
    [CreateAssetMenu]
    public class StringTableDef : ScriptableObject
    {
        // The text assets to load
        public TextAsset[] StringFiles { get { return m_stringFiles; } }
        /// <summary>
        /// Files are listed in the order they are loaded.
        /// </summary>
        [SerializeField]
        private TextAsset[] m_stringFiles;        
    }
}
