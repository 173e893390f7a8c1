/*
 * Boots the app: a coroutine-driven director builds the asset depot and loads configuration,
 * strings, platform, local manifest and audio behind a splash window. Meanwhile a background
 * thread initializes protocol serializers and deserializes data config from bytes that the main
 * thread reads out of the "dataconfig" bundle. The two sides meet through a LoadingThreadControl:
 * the worker blocks on its event until the bytes are filled, and the coroutine later polls until
 * the worker ends. After loading, CoMain spawns the entry game director prefab, and the director
 * then owns these services, serves sprite atlas requests, tracks the current user and acts on the
 * update task.
 */
using Brivabex.Bundles;
using Brivabex.Localization;
using Brivabex.Platforms;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Users;
using Brivabex.Audio;
using Brivabex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.U2D;

namespace Brivabex.App
{
    public class AppDirector : CoroutineDirector
    {
        /// <summary>
        /// Shared between the loading coroutine on the main thread and the worker thread. The main
        /// thread fills DataConfigBytes and only then signals, and the worker reads the dictionary
        /// only after WaitForDataConfigBytes returns, so the two never touch it at the same time.
        /// </summary>
        class LoadingThreadControl
        {
            ManualResetEvent m_filled = new ManualResetEvent(false);
            Dictionary<string, byte[]> m_filesBytes = new Dictionary<string, byte[]>();

            /// <summary>
            /// Set by the worker when its loading fails; the main thread reads it only after the
            /// thread has stopped running.
            /// </summary>
            public Exception Exception { get; set; }

            public void SetDataConfigBytesFilled()
            {
                this.m_filled.Set();
            }

            public void WaitForDataConfigBytes()
            {
                this.m_filled.WaitOne();
            }

            public Dictionary<string, byte[]> DataConfigBytes { get { return this.m_filesBytes; } }
        }

        /// <summary>
        /// Must be set before CoLoading reaches the update query step; when false, no update task
        /// is queried and WaitForVersionUpdate returns at once.
        /// </summary>
        public bool UpdateVersion = false;

        string m_entryDirectorType;

        IAssetDepot m_assetDepot;

        Preferences m_preferences = new Preferences();

        StringTable m_stringTable;

        ClientConfig m_clientConfig;

        IPlatform m_platform;

        Manifest m_localManifest;

        AudioControl m_audioControl;

        MusicPlayer m_musicPlayer;

        IDisposable m_mainAbLocker;

        /// <summary>
        /// Atlases loaded through OnRequestSpriteAtlas, kept for the director's lifetime and
        /// disposed in OnDispose.
        /// </summary>
        List<AssetRef<SpriteAtlas>> m_spriteAtlasRefs = new List<AssetRef<SpriteAtlas>>();

        /// <summary>
        /// Filled by AddPreloadedAtlas and matched by the atlas asset name in the lookups below.
        /// </summary>
        List<AssetRef<SpriteAtlas>> m_preloadedAtlases = new List<AssetRef<SpriteAtlas>>();

        /// <summary>
        /// Atlas requests that arrive before the asset depot exists, keyed by tag. Only the first
        /// callback for each tag is kept, and CoLoading replays and clears them once the depot is
        /// built.
        /// </summary>
        Dictionary<string, Action<SpriteAtlas>> m_spriteAtlasRequests = new Dictionary<string, Action<SpriteAtlas>>();

        User m_user;

        /// <summary>
        /// Written by the update query callback; WaitForVersionUpdate polls it until it is
        /// non-null.
        /// </summary>
        VersionDirector.UpdateTask m_updateTask;

        bool m_guestLoginEnabled;

        public AppDirector()
        {
        }

        /// <summary>
        /// Hooks atlas requests before any loading starts, so requests made while the depot is
        /// still missing are queued rather than lost. Then starts CoMain as the main coroutine.
        /// </summary>
        public void Initialize(string entryDirectorType)
        {
            this.m_entryDirectorType = entryDirectorType;

            SpriteAtlasManager.atlasRequested += OnRequestSpriteAtlas;

            this.CreateMainCoroutine(this.CoMain());
        }

        /// <summary>
        /// Tears down in a set order: the repeating unload is cancelled, the user and platform are
        /// released, atlas refs and the UI root are disposed, then the main bundle lock, and the
        /// asset depot goes last so it outlives everything loaded through it.
        /// </summary>
        protected override void OnDispose()
        {
            CancelInvoke("UnloadDisposedBundles");

            Dvm.DisposableObject.SafeDispose(ref this.m_user);
            Dvm.DisposableObject.SafeDispose(ref this.m_platform);

            SpriteAtlasManager.atlasRequested -= OnRequestSpriteAtlas;

            foreach (var ar in this.m_spriteAtlasRefs)
                ar.Dispose();

            var uiRoot = UIRoot.GetInstance(false);
            if (uiRoot)
                uiRoot.Dispose();

            Dvm.DisposableObject.SafeDispose(ref this.m_mainAbLocker);

            Dvm.DisposableObject.SafeDispose(ref this.m_assetDepot);

            base.OnDispose();
        }

        /// <summary>
        /// Runs loading to completion, then loads the entry director prefab from the name given to
        /// Initialize. For example, "Lobby" gives "Prefabs/Directors/Lobby.prefab". It waits on the
        /// clone, and the prefab reference is released once the clone finishes.
        /// </summary>
        IEnumerator CoMain()
        {
            VersionDirector.OnStartup();

            yield return this.CreateCoroutine(this.CoLoading());

            var assetPath = string.Format("Prefabs/Directors/{0}.prefab", this.m_entryDirectorType);
            using (var ar = AppRuntime.AssetDepot.Load<GameDirector>(assetPath))
            {
                yield return GameDirector.CreateClone<GameDirector>(ar.Asset);
            }
        }

        /// <summary>
        /// Order matters here. The worker starts first so that serializer setup overlaps depot
        /// creation. The depot must exist before queued atlas requests are replayed and data config
        /// is read.
        /// </summary>
        IEnumerator CoLoading()
        {
            using (new ProfileScope("CoLoading Total"))
            {
                LoadingThreadControl threadControl;
                Thread loadingThread;
                using (new ProfileScope("Create loading thread"))
                {
                    threadControl = new LoadingThreadControl();
                    loadingThread = new Thread(LoadingThread);
                    // The control object is passed as the thread parameter; inside, the thread
                    // blocks until SetDataConfigBytesFilled below.
                    loadingThread.Start(threadControl);
                }

                using (new ProfileScope("Asset depot"))
                {
                    string pdataDirectory, streamingDirectory;
                    GetBundlesDirectories(out pdataDirectory, out streamingDirectory);
                    this.m_assetDepot = new AssetDepot(pdataDirectory, streamingDirectory, "ab", "chs");
                }

                using (new ProfileScope("Sprite atlas requests"))
                {
                    // Replays requests that OnRequestSpriteAtlas queued while the depot was null;
                    // now that the depot is set, each call loads its atlas and invokes its
                    // callback.
                    if (this.m_spriteAtlasRequests.Count > 0)
                    {
                        foreach (var item in this.m_spriteAtlasRequests)
                            this.OnRequestSpriteAtlas(item.Key, item.Value);

                        this.m_spriteAtlasRequests.Clear();
                    }
                }

                using (new ProfileScope("Data config"))
                {
                    // The dataconfig bundle stays locked only while its files are copied into
                    // memory; the worker deserializes the copied bytes, not the assets.
                    using (this.m_assetDepot.LockBundle("dataconfig"))
                    {
                        // DataConfig
                        foreach (var file in DataConfig.GetFiles(true, true))
                        {
                            var path = string.Format("DataConfig/Data/{0}.proto.bytes", file);
                            using (var ar = this.m_assetDepot.Load<TextAsset>(path))
                                threadControl.DataConfigBytes.Add(file, ar.Asset.bytes);
                        }

                        // Signals the worker. This must run after every file is added, since the
                        // worker reads the dictionary as soon as it wakes.
                        threadControl.SetDataConfigBytesFilled();
                    }
                }

                // Splash screen
                {
                    SplashWindow splashWindow;
                    using (new ProfileScope("Splash screen"))
                    {
                        // Nine matches the number of AdvanceProgress calls below: string table,
                        // main lock, client config, platform, manifest, update query, audio,
                        // loading thread and channel. Keep the two in step when adding or removing
                        // a step.
                        splashWindow = SplashWindow.Create(9);
                        yield return null;
                    }
                    try
                    {
                        using (new ProfileScope("String table"))
                        {
                            using (var ar = this.m_assetDepot.Load<TextAsset>("Localization/*/StringTable.bytes"))
                                this.m_stringTable = new StringTable(ar.Asset.bytes);
                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Lock main"))
                        {
                            // Held in m_mainAbLocker until OnDispose, so the main bundle stays
                            // locked for the director's lifetime.
                            this.m_mainAbLocker = this.m_assetDepot.LockBundle("main");
                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Client config"))
                        {
                            // ClientConfig
                            using (var ar = this.m_assetDepot.Load<ClientConfig>("DataConfig/ClientConfig.asset"))
                            {
                                this.m_clientConfig = ar.Asset;
                                // Fills the cat and mouse color strings before the next yield, so
                                // no other coroutine sees the config with those strings unset.
                                this.m_clientConfig.Initialize();
                            }
                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Platform"))
                        {
                            this.m_platform = this.CreatePlatform();
                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Load local manifest"))
                        {
                            // Check for updates
                            yield return this.StartCoroutine(this.LoadLocalManifest());
                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Query update task"))
                        {
                            if (this.UpdateVersion)
                            {
                                // Started as its own coroutine and not awaited, so loading goes on
                                // while the query runs. The callback stores the task and the guest
                                // login flag for WaitForVersionUpdate and GuestLoginEnabled to
                                // read later.
                                var coroutine = VersionDirector.QueryUpdateTask(
                                    this.m_clientConfig.UpdateUrl,
                                    Application.version,
                                    this.m_platform.Channel.Id,
                                    this.m_clientConfig.DefaultAppSourceUrl,
                                    this.m_localManifest,
                                    (updateTask, appleReview) => {
                                        this.m_updateTask = updateTask;
                                        this.m_guestLoginEnabled = appleReview;
                                    });
                                CreateCoroutine(coroutine);
                            }

                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Audio"))
                        {
                            this.m_audioControl = new AudioControl();

                            // Create Music
                            var ar = this.m_assetDepot.Load<MusicPlayer>("Prefabs/Audio/Music.prefab");
                            this.m_musicPlayer = Instantiate<MusicPlayer>(ar.Asset);

                            this.m_musicPlayer.Initialize(this.transform, ar);

                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Wait for the loading thread"))
                        {
                            // Polls once per frame instead of joining, so the main thread keeps
                            // running the splash while the worker finishes.
                            while (loadingThread.IsAlive)
                                yield return null;

                            // A worker failure is shown to the user as "TypeName: message" inside
                            // the localized text, and loading then continues.
                            if (threadControl.Exception != null)
                            {
                                var exception = string.Format("{0}: {1}", threadControl.Exception.GetType().Name, threadControl.Exception.Message);
                                var message = string.Format(this.m_stringTable["AppDirector.LoadingException"], exception);
                                yield return MessageBox.Show(message, PopupBox.Button.Ok);
                            }

                            yield return splashWindow.AdvanceProgress();
                        }

                        using (new ProfileScope("Wait for the channel initialization"))
                        {
                            // Same per-frame polling, this time for the channel built by
                            // CreatePlatform.
                            while (!this.m_platform.Channel.InitializationCompleted)
                                yield return null;

                            yield return splashWindow.AdvanceProgress();
                        }

                        splashWindow.CheckProgress();
                    }
                    finally
                    {
                        // Runs both on normal completion and when a loading step throws, so the
                        // splash is always disposed.
                        splashWindow.Dispose();
                    }
                }
            }

            // Starts only after loading has finished. It fires first after 10 seconds, then every
            // 10 seconds, until OnDispose cancels it.
            this.InvokeRepeating("UnloadDisposedBundles", 10.0f, 10.0f);
        }

        /// <summary>
        /// Returns the "ab" folders under persistent data and streaming assets; only the persistent
        /// one is created when missing.
        /// </summary>
        public static void GetBundlesDirectories(out string pdataDirectory, out string streamingDirectory)
        {
            pdataDirectory = Path.Combine(Application.persistentDataPath, "ab");

            if (!Directory.Exists(pdataDirectory))
                Directory.CreateDirectory(pdataDirectory);

            streamingDirectory = Path.Combine(Application.streamingAssetsPath, "ab");
        }

        /// <summary>
        /// Initializes protocol serializers if that has not been done yet, then blocks for the data
        /// config bytes and feeds the same dictionary to both loaders for DataConfig.Initialize.
        /// Any exception is logged and stored on the control, so the thread always ends and the
        /// coroutine's IsAlive poll finishes.
        /// </summary>
        void LoadingThread(object p)
        {
            var threadControl = (LoadingThreadControl)p;
            try
            {
                using (new ProfileScope("[LoadingThread] Total"))
                {
                    // ProtoSharp
                    using (new ProfileScope("[LoadingThread] ProtoSharp messages"))
                    {
                        if (!ProtocolMessages.Initialized)
                            ProtocolMessages.InitializeSerializers();
                    }

                    using (new ProfileScope("[LoadingThread] Deserialize data config"))
                    {
                        // DataConfig
                        threadControl.WaitForDataConfigBytes();

                        var dataConfigLoader = new DataConfigAssetBundleLoader(threadControl.DataConfigBytes);
                        var keywordsLoader = new KeywordsAssetBundleLoader(threadControl.DataConfigBytes);
                        DataConfig.Initialize(dataConfigLoader, keywordsLoader, true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex);
                threadControl.Exception = ex;
            }
        }

        /// <summary>
        /// Wraps a channel with the current platform helper; the resulting platform is disposed in
        /// OnDispose.
        /// </summary>
        IPlatform CreatePlatform()
        {
            IChannel channel = null;
            channel = new TencentChannel();

            return new DefaultPlatform(PlatformHelper.Current, channel);
        }

        /// <summary>
        /// Prefers Manifest.json from the persistent folder and falls back to the streaming folder,
        /// marking the manifest Embedded only in the fallback case. When neither is found, or both
        /// are empty, m_localManifest becomes null and LocalManifestVersion reports 0.
        /// </summary>
        IEnumerator LoadLocalManifest()
        {
            string pdataPath, streamingPath;
            GetBundlesDirectories(out pdataPath, out streamingPath);

            string json = null;
            var embedded = false;

            {
                var path = Path.Combine(pdataPath, "Manifest.json");
                if (File.Exists(path))
                    json = File.ReadAllText(path);

                if (String.IsNullOrEmpty(json))
                {
                    path = Path.Combine(streamingPath, "Manifest.json");
                    // The streaming path can be a URL rather than a file path, which File cannot
                    // read, so in that case it is fetched with UnityWebRequest.
                    if (path.Contains("://"))
                    {
                        using (var www = UnityWebRequest.Get(path))
                        {
                            yield return www.SendWebRequest();

                            json = www.downloadHandler.text;
                            embedded = true;
                        }
                    }
                    else if (File.Exists(path))
                    {
                        json = File.ReadAllText(path);
                        embedded = true;
                    }
                }
            }

            if (String.IsNullOrEmpty(json))
            {
                this.m_localManifest = null;
                yield break;
            }

            var manifest = Manifest.Load(json);
            manifest.Embedded = embedded;
            this.m_localManifest = manifest;
        }

        void UnloadDisposedBundles()
        {
            this.m_assetDepot.UnloadDisposedBundlesInMainThread();
        }

        /// <summary>
        /// Returns at once when updates are off; otherwise waits for the query result. Latest
        /// returns without a restart. UpdateApp and UpdateAb both show a notice, UpdateAb also runs
        /// a VersionDirector with the task, and both then reset the app. Unknown types throw.
        /// </summary>
        internal IEnumerator WaitForVersionUpdate()
        {
            if (!this.UpdateVersion)
                yield break;

            // Wait for update task...
            while (this.m_updateTask == null)
                yield return null;

            switch (this.m_updateTask.Type)
            {
                case VersionDirector.UpdateTask.UpdateType.Latest:
                    yield break;

                case VersionDirector.UpdateTask.UpdateType.UpdateApp:
                    yield return MessageBox.Show(AppRuntime.StringTable["VersionHint.UpdateApp"], PopupBox.Button.Ok);
                    break;

                case VersionDirector.UpdateTask.UpdateType.UpdateAb:
                    yield return MessageBox.Show(AppRuntime.StringTable["VersionHint.UpdateAb"], PopupBox.Button.Ok);

                    var versionDirector = GameDirector.Create<VersionDirector>();
                    versionDirector.Initialize(this.m_updateTask);
                    yield return versionDirector;
                    break;

                default:
                    throw new InvalidOperationException("Unexpected version status");
            }

            // The restart needs to pause until the next yield
            GameApp.Instance.Reset();
            yield return null;
        }

        /// <summary>
        /// Requests that arrive before the depot exists are queued. After that, an atlas is matched
        /// by the file name of the refs already loaded, so "SpriteAtlases/Icons.spriteatlas"
        /// matches tag "Icons". It is loaded only once and then cached, and the callback, when
        /// given, receives the asset.
        /// </summary>
        internal void OnRequestSpriteAtlas(string tag, Action<SpriteAtlas> action)
        {
            if (this.m_assetDepot == null)
            {
                // The asset depot is not ready, we can't load the atlas now.
                if (!this.m_spriteAtlasRequests.ContainsKey(tag))
                    this.m_spriteAtlasRequests.Add(tag, action);
                return;
            }

            var ar = this.m_spriteAtlasRefs.FirstOrDefault(sar => Path.GetFileNameWithoutExtension(sar.AssetPath) == tag);
            if (ar == null)
            {
                ar = this.m_assetDepot.Load<SpriteAtlas>(string.Format("SpriteAtlases/{0}.spriteatlas", tag));
                this.m_spriteAtlasRefs.Add(ar);
            }

            if (action != null)
                action.Invoke(ar.Asset);
        }

        internal void AddPreloadedAtlas(AssetRef<SpriteAtlas> assetRef)
        {
            this.m_preloadedAtlases.Add(assetRef);
        }

        /// <summary>
        /// Removes and disposes only the first atlas whose asset name matches; an unknown name does
        /// nothing.
        /// </summary>
        internal void RemovePreloadedAtlas(string atlas)
        {
            var ar = this.m_preloadedAtlases.FirstOrDefault(assetRef => assetRef.Asset.name == atlas);
            if (ar != null)
            {
                this.m_preloadedAtlases.Remove(ar);
                ar.Dispose();
            }
        }

        internal bool ContainsPreloadedAtlas(string atlas)
        {
            return this.m_preloadedAtlases.Any(assetRef => assetRef.Asset.name == atlas);
        }

        #region Properties

        internal Preferences Preferences { get { return this.m_preferences; } }

        internal IAssetDepot AssetDepot { get { return this.m_assetDepot; } }

        internal StringTable StringTable { get { return this.m_stringTable; } }

        internal ClientConfig ClientConfig { get { return this.m_clientConfig; } }

        internal IPlatform Platform { get { return this.m_platform; } }

        /// <summary>
        /// Only one user can be held at a time. Assigning null disposes the current user, and
        /// assigning a new user while one is held throws, so callers must clear it first.
        /// </summary>
        internal User User
        {
            get { return this.m_user; }

            set
            {
                if (value == null)
                {
                    Dvm.DisposableObject.SafeDispose(ref this.m_user);
                    return;
                }

                if (this.m_user != null)
                    throw new InvalidOperationException("Can't set user unless you release it explicitly");

                this.m_user = value;
            }
        }

        internal string VersionText
        {
            get
            {
                return string.Format(this.m_stringTable["VersionHint.Text"], Application.version, LocalManifestVersion); // version = AB_version
            }
        }

        internal uint LocalManifestVersion { get { return this.m_localManifest != null ? this.m_localManifest.Version : 0; } }

        internal AudioControl AudioControl { get { return this.m_audioControl; } }

        internal MusicPlayer MusicPlayer { get { return this.m_musicPlayer; } }

        internal bool GuestLoginEnabled { get { return this.m_guestLoginEnabled; } }

        #endregion
    }
}
