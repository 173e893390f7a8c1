/*
 * Resolves asset paths to asset bundles and reference-counts the loaded bundles. The constructor
 * reads an asset map bundle and then a manifest bundle, keeps only bundles with no extension or
 * with the chosen variant, links each one to its direct dependencies and indexes every asset path
 * to its bundle. Sync and async loads raise the count of a bundle and, through Dependencies, of
 * everything it depends on; disposing the returned AssetRef or locker lowers the counts again, and
 * a bundle is unloaded when its count reaches zero. Unloads that happen off the constructing
 * thread are queued and done later by UnloadDisposedBundlesInMainThread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brivabex.Bundles
{
    // Facade allowing to abstract from AssetBundles.
    // Loads any assetBundle and exposes its assets.
    internal class AssetDepot : CmObject, IAssetDepot
    {
        /// <summary>
        /// Bundle files are looked up here first; m_directory2 is the fallback when the file is
        /// absent or fails to load.
        /// </summary>
        string m_directory1;
        string m_directory2;

        /// <summary>
        /// Bundles kept for the active variant, filled from the asset map in the constructor.
        /// </summary>
        Bundle[] m_bundles;
        /// <summary>
        /// Maps each asset path listed in the map to the bundle that holds it.
        /// </summary>
        Dictionary<string, Bundle> m_assets;
        
        /// <summary>
        /// Id of the thread that built the depot; InMainThread compares against it to decide
        /// whether an AssetBundle may be unloaded right away.
        /// </summary>
        int m_mainThreadId;
        object m_disposedBundlesLock;
        /// <summary>
        /// AssetBundles released from another thread, waiting for
        /// UnloadDisposedBundlesInMainThread; always touched under m_disposedBundlesLock.
        /// </summary>
        List<AssetBundle> m_disposedBundles;

        public AssetDepot(string bundlesDirectory1, string bundlesDirectory2, string singleManifestFile, string variant)
        {
            m_mainThreadId = Thread.CurrentThread.ManagedThreadId;
            m_disposedBundlesLock = new object();
            m_disposedBundles = new List<AssetBundle>();

            m_directory1 = bundlesDirectory1;
            m_directory2 = bundlesDirectory2;
            // The property keeps the bare variant for '*' substitution, while the local gets a
            // leading dot so it can be compared against file extensions.
            Variant = variant;

            if (!string.IsNullOrEmpty(variant))
            {
                variant = "." + variant;
            }

            // The map must be read first, since the manifest step below walks m_bundles. A bundle
            // is kept when Path.GetExtension gives nothing or the dotted variant: with variant
            // "hd", "ui" and "ui.hd" pass and "ui.sd" is dropped; with no variant, only
            // extension-less names pass.
            LoadBundleOnce("assetsmap", ab =>
            {
                var assetsMap = ab.LoadAsset<AssetsMap>("AssetsMap");
                m_bundles = assetsMap.Bundles
                    .Select(b => new { b, v = Path.GetExtension(b.Name) })
                    .Where(a => a.v == string.Empty || a.v == variant)
                    .Select(a => new Bundle(a.b.Name, a.b.Assets, this))
                    .ToArray();
            });

            LoadBundleOnce(singleManifestFile, ab =>
            {
                var mainManifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                foreach (var bundle in m_bundles)
                {
                    // Manifest dependency names may carry a variant, so the extension is stripped
                    // and matched against NameWithoutVariant of the kept bundles; First throws if
                    // a dependency has no kept counterpart.
                    bundle.Dependencies = mainManifest.GetDirectDependencies(bundle.Name)
                        .Select(d => new { d, dnv = Path.ChangeExtension(d, null) })
                        .Select(a => m_bundles.First(bb => bb.NameWithoutVariant == a.dnv))
                        .ToArray();
                }
            });

            // When two bundles list the same asset path, the later bundle in m_bundles wins.
            m_assets = new Dictionary<string, Bundle>();
            foreach (var bundle in m_bundles)
            {
                foreach (var asset in bundle.Assets)
                {
                    m_assets[asset] = bundle;
                }
            }
        }

        public string Variant { get; private set; }
        
        /// <summary>
        /// Each bundle unloads itself first, and the queue is drained afterwards so that bundles
        /// queued from other threads are released too.
        /// </summary>
        protected override void DisposeManaged()
        {
            foreach (var bundle in m_bundles)
            {
                bundle.Dispose();
            }
            
            UnloadDisposedBundlesInMainThread();

            base.DisposeManaged();
        }
        
        /// <summary>
        /// Keeps a bundle open only for the duration of use and unloads it with all its objects in
        /// the finally block, so the map and manifest bundles never stay resident, even if use
        /// throws.
        /// </summary>
        void LoadBundleOnce(string abFile, Action<AssetBundle> use)
        {
            var ab = LoadAssetBundle(abFile);
            try
            {
                use(ab);
            }
            finally
            {
                ab.Unload(true);
            }
        }

        /// <summary>
        /// The first directory is only tried when the file exists there; if that load returns null
        /// or the file is missing, the second directory is tried, and a failure there throws
        /// InvalidOperationException.
        /// </summary>
        AssetBundle LoadAssetBundle(string abFile)
        {
            AssetBundle ab = null;

            var path = Path.Combine(m_directory1, abFile);
            if (File.Exists(path))
            {
                ab = AssetBundle.LoadFromFile(path);
            }

            if (ab == null)
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(m_directory2, abFile));
                if (ab == null)
                {
                    throw new InvalidOperationException(string.Format("Can't load the asset bundle '{0}'", abFile));
                }
            }

            return ab;
        }

        /// <summary>
        /// Async twin of LoadAssetBundle that yields each request for the caller to wait on and
        /// read assetBundle from. After a successful first request the iterator ends, so the last
        /// request the caller saw holds the bundle; otherwise the second directory's request
        /// follows, and a null result there throws from the iterator into the caller's coroutine.
        /// </summary>
        IEnumerable<AssetBundleCreateRequest> LoadAssetBundleAsync(string abFile)
        {
            var path = Path.Combine(m_directory1, abFile);
            if (File.Exists(path))
            {
                var op = AssetBundle.LoadFromFileAsync(path);
                yield return op;
                if (op.assetBundle != null)
                {
                    yield break;
                }
            }
            
            var op2 = AssetBundle.LoadFromFileAsync(Path.Combine(m_directory2, abFile));
            yield return op2;
            if (op2.assetBundle == null)
            {
                throw new InvalidOperationException(string.Format("Can't load the asset bundle '{0}'", abFile));
            }
        }

        public AssetRef<T> Load<T>(string assetPath)
            where T : UnityEngine.Object
        {
            // assetPath comes back with '*' replaced by Variant, so the AssetRef and the unload
            // callback use the resolved path.
            var bundle = GetBundleByAssetPath(ref assetPath);
            // LoadAsset raises the bundle's counts; disposing the AssetRef runs UnloadAsset, which
            // lowers them again.
            return new AssetRef<T>(bundle.LoadAsset<T>(assetPath), assetPath, () => bundle.UnloadAsset(assetPath));
        }

        public IAssetLoading<T> LoadAsync<T>(string assetPath)
            where T : UnityEngine.Object
        {
            var bundle = GetBundleByAssetPath(ref assetPath);
            return bundle.LoadAssetAsync<T>(assetPath);
        }

        /// <summary>
        /// The locker loads the bundle and its dependencies now and releases them when disposed.
        /// </summary>
        public IDisposable LockBundle(string bundleName)
        {
            var bundle = GetBundle(bundleName);
            return new BundleLocker(bundle, true);
        }

        /// <summary>
        /// Nothing is loaded until the caller runs the returned Load coroutine; its BundleLocker is
        /// then the handle to dispose.
        /// </summary>
        public IBundleLoading LockBundleAsync(string bundleName)
        {
            var bundle = GetBundle(bundleName);
            return bundle.LoadAsync();
        }

        public IDisposable LockBundleByAssetPath(string assetPath)
        {
            var bundle = GetBundleByAssetPath(ref assetPath);
            return new BundleLocker(bundle, true);
        }

        public IBundleLoading LockBundleByAssetPathAsync(string assetPath)
        {
            var bundle = GetBundleByAssetPath(ref assetPath);
            return bundle.LoadAsync();
        }

        Bundle GetBundle(string bundleName)
        {
            // Matches full names including the variant extension: with Variant "hd", "ui.*"
            // becomes "ui.hd". No match throws FileNotFoundException.
            bundleName = FormatVariant(bundleName);
            var bundle = m_bundles.FirstOrDefault(b => b.Name == bundleName);
            if (bundle == null)
            {
                throw new FileNotFoundException(string.Format("The bundle name '{0}' is invalid", bundleName), bundleName);
            }
            return bundle;
        }

        Bundle GetBundleByAssetPath(ref string assetPath)
        {
            assetPath = FormatVariant(assetPath);

            Bundle bundle;
            if (!m_assets.TryGetValue(assetPath, out bundle))
            {
                throw new FileNotFoundException(string.Format("The asset '{0}' is not found", assetPath), assetPath);
            }
            return bundle;
        }

        /// <summary>
        /// Replaces every '*' with Variant; strings without '*' are returned unchanged.
        /// </summary>
        string FormatVariant(string s)
        {
            if (s.IndexOf('*') >= 0)
            {
                return s.Replace("*", Variant);
            }
            return s;
        }

		// Unity assetBundles have to be unloaded from the main thread
		// so we keep a list of die AssetBundles and unload them from the main thread.
		public void UnloadDisposedBundlesInMainThread()
		{
			// Run this from the main thread regularly so queued bundles are actually freed; the
			// lock keeps other threads from adding to the list while it is drained.
			lock (m_disposedBundlesLock)
			{
				if (m_disposedBundles.Count > 0)
				{
					foreach (var bundle in m_disposedBundles)
					{
						bundle.Unload (true);
					}
					m_disposedBundles.Clear ();
				}
			}
		}

		public string DebugDump()
        {
            // Lists each kept bundle as its name followed by LoadCount in parentheses, e.g. "ui.hd
            // (2), core (1)".
            return string.Join(", ", m_bundles.Select(b => string.Format("{0} ({1})", b.Name, b.LoadCount)).ToArray());
        }

        /// <summary>
        /// True only on the thread that constructed the depot.
        /// </summary>
        bool InMainThread { get { return Thread.CurrentThread.ManagedThreadId == m_mainThreadId; } }

        /// <summary>
        /// A reference-counted wrapper around one AssetBundle file. LoadCount counts Load calls not
        /// yet matched by Unload, and m_ab stays non-null while the file is open; it is dropped
        /// when the count returns to zero.
        /// </summary>
        class Bundle : CmObject
        {
            AssetDepot m_assetDepot;
            AssetBundle m_ab;

            public Bundle(string name, string[] assets, AssetDepot assetDepot)
            {
                Name = name;
                NameWithoutVariant = Path.ChangeExtension(name, null);
                // Copies the asset list, so later changes to the map's array don't reach this
                // bundle.
                Assets = assets.ToArray();
                m_assetDepot = assetDepot;
            }

            public string Name { get; private set; }
            public string NameWithoutVariant { get; private set; }
            public string[] Assets { get; private set; }
            /// <summary>
            /// Set by the depot's constructor from the manifest; Load and Unload walk it, so it
            /// must be set before either runs.
            /// </summary>
            public Bundle[] Dependencies { get; internal set; }
            public int LoadCount { get; private set; }
            
            protected override void DisposeManaged()
            {
                UnloadSelf();
                base.DisposeManaged();
            }

            public T LoadAsset<T>(string assetPath)
                where T : UnityEngine.Object
            {
                // An unknown path throws here, before any count is raised.
                CheckAssetPath(assetPath);
                Load();
                // Component types live on GameObjects in the bundle, so the GameObject is loaded
                // and the component is fetched from it.
                if (typeof(T).IsSubclassOf(typeof(UnityEngine.Component)))
                {
                    var go = LoadAssetHelper<GameObject>(assetPath);
                    return go.GetComponent<T>();
                }
                return LoadAssetHelper<T>(assetPath);
            }

            T LoadAssetHelper<T>(string assetPath)
                where T : UnityEngine.Object
            {
                // Paths in the map are relative to the project's Assets folder, so the prefix is
                // added back.
                var asset = m_ab.LoadAsset<T>("Assets/" + assetPath);
                if (asset == null)
                {
                    throw new FileNotFoundException(string.Format("The asset '{0}' is not loaded", assetPath));
                }
                return asset;
            }

            public IAssetLoading<T> LoadAssetAsync<T>(string assetPath)
                where T : UnityEngine.Object
            {
                CheckAssetPath(assetPath);
                // Only validates the path here; the bundles load when the returned object's Load
                // coroutine runs.
                return new AssetLoading<T>(this, assetPath);
            }

            /// <summary>
            /// Counterpart of LoadAsset: one call releases the counts taken by one load.
            /// </summary>
            public void UnloadAsset(string assetPath)
            {
                CheckAssetPath(assetPath);
                Unload();
            }

            void CheckAssetPath(string assetPath)
            {
                // Exact, case-sensitive match against the paths this bundle listed in the map.
                if (Array.IndexOf(Assets, assetPath) < 0)
                {
                    var msg = string.Format("The asset '{0}' is not in the asset bundle '{1}'", assetPath, Name);
                    throw new ArgumentException(msg, "assetPath");
                }
            }

            public void Load()
            {
                // Dependencies load first, depth first, so a bundle's file is opened only after
                // everything it needs. A dependency reached by two paths is counted once per path;
                // Unload walks the same graph, so the counts balance.
                foreach (var dependency in Dependencies)
                {
                    dependency.Load();
                }

                LoadCount += 1;
                if (m_ab == null)
                {
                    // Only the first Load of a cycle opens the file; later calls just raise the
                    // count.
                    m_ab = m_assetDepot.LoadAssetBundle(Name);
                }
            }

            public IBundleLoading LoadAsync()
            {
                return new BundleLoading(this);
            }
            
            public void Unload()
            {
                // An Unload without a matching Load throws InvalidOperationException.
                if (LoadCount <= 0)
                {
                    throw new InvalidOperationException(string.Format("The asset bundle '{0}' has no loadCount", Name));
                }

                LoadCount -= 1;
                if (LoadCount == 0)
                {
                    UnloadSelf();
                }

                // Dependencies are released after this bundle, the reverse of the order in Load.
                foreach (var dependency in Dependencies)
                {
                    dependency.Unload();
                }
            }

            void UnloadSelf()
            {
                if (m_ab != null)
                {
                    // Off the main thread the AssetBundle is handed to the depot's queue instead
                    // of being unloaded; either way m_ab is cleared, so the next Load opens the
                    // file again.
                    if (m_assetDepot.InMainThread)
                    {
                        m_ab.Unload(true);
                    }
                    else
                    {
                        lock (m_assetDepot.m_disposedBundlesLock)
                        {
                            m_assetDepot.m_disposedBundles.Add(m_ab);
                        }
                    }
                    m_ab = null;
                }
            }

            /// <summary>
            /// Post-order walk: every dependency comes before its dependent and the starting bundle
            /// is added last, which the loaders rely on when they take the final element. Example:
            /// A depends on B and C, and B on C, which gives [C, B, C, A]; the repeated C mirrors
            /// the counts that Load would add.
            /// </summary>
            static void CollectDependencies(Bundle bundle, List<Bundle> bundles)
            {
                foreach (var dependency in bundle.Dependencies)
                {
                    CollectDependencies(dependency, bundles);
                }

                bundles.Add(bundle);
            }
            
            /// <summary>
            /// Async counterpart of BundleLocker: Load runs as a coroutine, raising counts and
            /// opening files in dependency order, then exposes a locker that releases them.
            /// </summary>
            class BundleLoading : IBundleLoading
            {
                List<Bundle> m_bundles;
                BundleLocker m_locker;

                public BundleLoading(Bundle bundle)
                {
                    m_bundles = new List<Bundle>();
                    CollectDependencies(bundle, m_bundles);
                }

                public float Progress { get; private set; }

                public IEnumerator Load()
                {
                    // m_locker is only set at the end, so a second call after completion throws.
                    if (m_locker != null)
                    {
                        throw new InvalidOperationException("Load has been called");
                    }

                    // Each entry of the walk is an equal share of progress; with four entries,
                    // progress rises by 0.25 per bundle.
                    var progressDelta = 1f / m_bundles.Count;
                    foreach (var bundle in m_bundles)
                    {
                        // The count is raised before the async open, matching what the synchronous
                        // Load would do; a repeated entry finds m_ab already set and only adds to
                        // the count.
                        bundle.LoadCount += 1;
                        if (bundle.m_ab == null)
                        {
                            foreach (var load in bundle.m_assetDepot.LoadAssetBundleAsync(bundle.Name))
                            {
                                yield return load;
                                // Each request is assigned after it completes; when the first
                                // directory fails, the second request overwrites the null bundle.
                                bundle.m_ab = load.assetBundle;
                            }
                        }
                        Progress += progressDelta;
                    }
                    Progress = 1f;

                    var mainBundle = m_bundles[m_bundles.Count - 1];
                    // The counts are already raised, so the locker is created without loading;
                    // disposing it unloads the main bundle and, through Dependencies, every bundle
                    // counted here.
                    m_locker = new BundleLocker(mainBundle, false);
                }

                public IDisposable BundleLocker { get { return m_locker; } }
            }

            /// <summary>
            /// Async counterpart of Bundle.LoadAsset: it opens the dependency chain as
            /// BundleLoading does, then loads the asset from the last bundle and wraps it in an
            /// AssetRef.
            /// </summary>
            class AssetLoading<T> : IAssetLoading<T>
                where T : UnityEngine.Object
            {
                string m_assetPath;
                List<Bundle> m_bundles;
                AssetRef<T> m_ar;

                public AssetLoading(Bundle bundle, string assetPath)
                {
                    m_assetPath = assetPath;
                    m_bundles = new List<Bundle>();
                    CollectDependencies(bundle, m_bundles);
                }

                public float Progress { get; private set; }

                public IEnumerator Load()
                {
                    if (m_ar != null)
                    {
                        throw new InvalidOperationException("Load has been called");
                    }

                    // One extra progress share is kept for the asset itself: with three bundles
                    // each adds 0.25, leaving progress at 0.75 until the asset arrives.
                    var progressDelta = 1f / (m_bundles.Count + 1);
                    foreach (var bundle in m_bundles)
                    {
                        bundle.LoadCount += 1;
                        if (bundle.m_ab == null)
                        {
                            foreach (var load in bundle.m_assetDepot.LoadAssetBundleAsync(bundle.Name))
                            {
                                yield return load;
                                bundle.m_ab = load.assetBundle;
                            }
                        }
                        Progress += progressDelta;
                    }

                    var mainBundle = m_bundles[m_bundles.Count - 1];
                    T asset;
                    // As in LoadAsset, components are fetched from their GameObject.
                    if (typeof(T).IsSubclassOf(typeof(Component)))
                    {
                        var load = mainBundle.m_ab.LoadAssetAsync<GameObject>("Assets/" + m_assetPath);
                        yield return load;
                        if (load.asset == null)
                        {
                            throw new FileNotFoundException(string.Format("The asset '{0}' is not loaded", m_assetPath));
                        }
                        asset = ((GameObject)load.asset).GetComponent<T>();
                    }
                    else
                    {
                        var load = mainBundle.m_ab.LoadAssetAsync<T>("Assets/" + m_assetPath);
                        yield return load;
                        if (load.asset == null)
                        {
                            throw new FileNotFoundException(string.Format("The asset '{0}' is not loaded", m_assetPath));
                        }
                        asset = (T)load.asset;
                    }
                    Progress = 1f;

                    // Disposing the AssetRef releases the main bundle and its dependencies through
                    // UnloadAsset.
                    m_ar = new AssetRef<T>(asset, m_assetPath, () => mainBundle.UnloadAsset(m_assetPath));
                }

                /// <summary>
                /// Null until Load has finished.
                /// </summary>
                public AssetRef<T> AssetRef { get { return m_ar; } }
            }
        }

        /// <summary>
        /// Holds one count on a bundle and its dependencies for as long as it lives. With load true
        /// it takes the count itself; with false it adopts counts that a BundleLoading already
        /// raised.
        /// </summary>
        class BundleLocker : CmObject
        {
            Bundle m_bundle;

            public BundleLocker(Bundle bundle, bool load)
            {
                m_bundle = bundle;
                if (load)
                {
                    m_bundle.Load();
                }
            }

            protected override void DisposeUnmanaged()
            {
                // Releases exactly the counts taken in the constructor or by the adopted loading.
                m_bundle.Unload();
                base.DisposeUnmanaged();
            }
        }
    }
}
