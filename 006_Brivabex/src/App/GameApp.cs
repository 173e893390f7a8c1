/*
 * Runs the app as one persistent object. Awake registers the instance, sets up the SDK, input,
 * sleep and scene-load hooks, and finds the default camera and listener. If an entry director type
 * is set, Awake builds the director stack at once when its scene is already loaded, or loads that
 * scene first. Update ticks the stack each frame and quits when Tick returns false. Reset disposes
 * the stack, loads the entry scene, and from the sceneLoaded callback releases memory and builds a
 * new stack. Only one scene load may be pending at a time.
 */
using System;
using System.Collections;
using Brivabex.Bundles;
using Brivabex.Platforms;
using Dvm;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brivabex.App
{
    public class GameApp : CmBehaviour
    {
        internal class PersistentStatus
        {
            public TencentChannel.PersistentData TencentChannel;
            public string[] AbFilesToRemove;
        }

        public AppDirector m_appDirectorPrefab;

        [SerializeField]
        string m_entryDirectorType;

        DirectorStack m_directorStack;
        Action m_onLevelLoaded;
        AppDirector m_appDirector;
        AudioListener m_defaultListener;

        public Camera DefaultCamera { get; private set; }

        bool m_isExitingPlayMode;

        internal PersistentStatus PStatus { get; private set; }


        public static GameApp Instance { get; private set; }

        void Awake()
        {
            // Throws before Instance is overwritten, so the first GameApp stays registered.
            if (Instance)
                throw new InvalidOperationException("The GameApp object must be a singleton");

            Instance = this;
            this.Setup();

            this.DefaultCamera = this.transform.Find("DefaultCamera").GetComponent<Camera>();
            m_defaultListener = this.transform.Find("DefaultListener").GetComponent<AudioListener>();

            this.PStatus = new PersistentStatus();
            if (!string.IsNullOrEmpty(m_entryDirectorType))
            {
                try
                {
                    var defaultScene = GameDirector.GetDefaultScene(m_entryDirectorType);
                    var scene = SceneManager.GetSceneByName(defaultScene);
                    if (scene.IsValid())
                    {
                        // If the entry scene is already loaded, the stack is built at once;
                        // otherwise Reset loads the scene and builds the stack from the load
                        // callback.
                        if (scene.isLoaded)
                        {
                            this.CreateStack(m_entryDirectorType);
                        }
                        else
                        {
                            this.Reset(m_entryDirectorType);
                        }
                    }
                    else
                    {
                        this.LogWarning("The default scene '{0}' of the entry director '{1}' is invalid", defaultScene, m_entryDirectorType);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure here, such as an unknown or non-entry director type from
                    // GetDefaultScene, is only logged and leaves no stack, so Update does nothing.
                    this.LogException(ex);
                }
            }
        }

        void Setup()
        {
            Tp2Sdk.Tp2Ioctl("MTPDefenceLevel:M");
            Tp2Sdk.Tp2SdkInitEx(0, "YOUR_TP2_APP_KEY");

            Input.multiTouchEnabled = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            SceneManager.sceneLoaded += this.LevelWasLoaded;
            // Directors are created as children of this object, so they survive scene loads along
            // with it.
            DontDestroyOnLoad(this.gameObject);
        }

        void CreateStack(string entryDirectorType)
        {
            // The new AppDirector is cloned from the prefab under this object and given the entry
            // type before the stack is built around it.
            m_appDirector = GameDirector.CreateClone(m_appDirectorPrefab);
            m_appDirector.Initialize(entryDirectorType);
            m_directorStack = new DirectorStack(m_appDirector);
        }

        public void Reset()
        {
            if (string.IsNullOrEmpty(m_entryDirectorType))
                throw new InvalidOperationException("No default entry director set");
            this.Reset(m_entryDirectorType);
        }

        public void Reset(string entryDirectorType)
        {
            this.Log("Reset entry director to {0}", entryDirectorType);
            this.ReturnAudioListener();
            this.DefaultCameraColorClearEnabled = true;
            if (m_directorStack != null)
            {
                m_directorStack?.Dispose();
                m_directorStack = null;
            }
            // Because m_appDirector stays null until CreateStack, which runs after ReleaseMemory
            // in the load callback, the reset path skips UnloadDisposedBundlesInMainThread.
            m_appDirector = null;
            LoadScene(GameDirector.GetDefaultScene(entryDirectorType), () =>
            {
                ReleaseMemory();
                this.CreateStack(entryDirectorType);
            });
        }

        void Update()
        {
            // A missing stack yields null, not false, so the app quits only when a stack exists
            // and its Tick returns false.
            if (m_directorStack?.Tick() == false)
            {
                this.Log("Application ends because no more game director");
                Quit();
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Tp2Sdk.Tp2SetGamestatus(Tp2GameStatus.BACKEND);
            }
            else
            {
                Tp2Sdk.Tp2SetGamestatus(Tp2GameStatus.FRONTEND);
            }
        }

        public void Quit()
        {
            Application.Quit();
        }

        public void LoadScene(string name, Action onLoaded = null)
        {
            // A load is pending only while a callback is stored. Passing a null onLoaded leaves
            // nothing pending, so another load can start right away.
            if (m_onLevelLoaded != null)
                throw new InvalidOperationException("Loading levels at the same time is not allowed");

            m_onLevelLoaded = onLoaded;
            SceneManager.LoadScene(name);
        }
        void LevelWasLoaded(Scene sc, LoadSceneMode ls)
        {
            if (m_onLevelLoaded != null)
            {
                // The callback runs before the field is cleared, so calling LoadScene from inside
                // the callback throws.
                m_onLevelLoaded();
                m_onLevelLoaded = null;
            }
        }

        public void ReleaseMemory()
        {
            this.StartCoroutine(ReleaseMemoryCoroutine());
        }
        IEnumerator ReleaseMemoryCoroutine()
        {
            if(m_appDirector!=null)
                AppRuntime.AssetDepot.UnloadDisposedBundlesInMainThread();
            // Waits for Unity to finish unloading unused assets, then forces a garbage collection.
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        public void BorrowAudioListener(Transform host)
        {
            var tr = m_defaultListener.transform;
            // Throws if the listener is already lent. Lending it to this object's own transform
            // leaves it in place.
            if (tr.parent != this.transform)
                throw new InvalidOperationException("Can't borrow audio listener which is being borrowed");
            if (tr.parent != host)
            {
                tr.SetParent(host);
                tr.localPosition = Vector3.zero;
            }
        }

        public void ReturnAudioListener()
        {
            var tr = m_defaultListener.transform;
            // Does nothing when the listener is already back under this object.
            if (tr.parent != this.transform)
            {
                tr.SetParent(this.transform);
                tr.localPosition = Vector3.zero;
            }
        }

        internal DirectorStack DirectorStack => m_directorStack;
        internal AppDirector AppDirector => m_appDirector;

        public bool DefaultCameraColorClearEnabled
        {
            set
            {
                if (value)
                {
                    // Solid colour clears the whole frame; the Depth branch clears only depth and
                    // keeps the previous colour.
                    this.DefaultCamera.clearFlags = CameraClearFlags.SolidColor;
                }
                else
                {
                    this.DefaultCamera.clearFlags = CameraClearFlags.Depth;
                }
            }
        }
    }
}
