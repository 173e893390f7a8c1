/*
 * Serialized list of bundle names, each with the asset paths it holds, stored as an asset that
 * AssetDepot reads to build its bundle and asset lookups.
 */
using System;
using UnityEngine;

namespace Brivabex.Bundles
{
    public class AssetsMap : ScriptableObject
    {
        [SerializeField]
        Bundle[] m_bundles;

        public Bundle[] Bundles { get { return m_bundles; } }
       
        [Serializable]
        public class Bundle
        {
            [SerializeField]
            string m_name;
            [SerializeField]
            string[] m_assets;

            public string Name { get { return m_name; } }
            public string[] Assets { get { return m_assets; } }
        }
    }
}
