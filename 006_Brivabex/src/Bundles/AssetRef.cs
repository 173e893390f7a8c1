/*
 * Pairs a loaded asset with its resolved path and a release callback; disposing runs the callback,
 * which in AssetDepot lowers the owning bundle's load counts.
 */
using System;
using UnityEngine;

namespace Brivabex.Bundles
{
    internal class AssetRef<T> : CmObject
        where T : UnityEngine.Object
    {
        Action m_unload;

        internal AssetRef(T asset, string assetPath, Action unload)
        {
            // A release callback is required because disposal invokes it.
            if (unload == null)
            {
                throw new ArgumentNullException("unload");
            }

            Asset = asset;
            AssetPath = assetPath;
            m_unload = unload;
        }

        public T Asset {get; private set;}
        public string AssetPath {get; private set;}

        protected override void DisposeUnmanaged()
        {
            m_unload();
            // Dropped after use so this reference no longer holds the closure over the bundle.
            m_unload = null;
            base.DisposeUnmanaged();
        }
    }
}
