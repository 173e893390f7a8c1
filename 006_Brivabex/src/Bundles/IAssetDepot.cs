/*
 * Declares typed asset loading by path, either synchronous or asynchronous, and bundle locks
 * returned as IDisposable or as async loadings. It also declares a main-thread unload step and a
 * debug dump.
 */
using System;

namespace Brivabex.Bundles
{
    interface IAssetDepot : IDisposable
    {
        AssetRef<T> Load<T>(string assetPath) where T : UnityEngine.Object;

        IAssetLoading<T> LoadAsync<T>(string assetPath) where T : UnityEngine.Object;

        IDisposable LockBundle(string bundleName);

        IBundleLoading LockBundleAsync(string bundleName);

        IDisposable LockBundleByAssetPath(string assetPath);

        IBundleLoading LockBundleByAssetPathAsync(string assetPath);

        void UnloadDisposedBundlesInMainThread();

        string DebugDump();
    }
}
