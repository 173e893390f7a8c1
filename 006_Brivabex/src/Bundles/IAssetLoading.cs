/*
 * Async loading contracts: each exposes Progress and a Load enumerator. Bundle loadings also yield
 * a lock disposable, and asset loadings yield an AssetRef.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Brivabex.Bundles
{
    interface IAsyncLoading
    {
        float Progress
        {
            get;
        }

        IEnumerator Load();
    }

    interface IBundleLoading : IAsyncLoading
    {
        IDisposable BundleLocker
        {
            get;
        }
    }

    interface IAssetLoading<T> : IAsyncLoading
        where T : UnityEngine.Object
    {
        AssetRef<T> AssetRef
        {
            get;
        }
    }
}
