// Plain stand-in for the Unity engine API, written from the client's calls.
// Scenes are not written as files: the host registers each scene by name with a builder callback
// (SceneManager.RegisterScene) that creates its objects. LoadScene and LoadSceneAsync take effect
// at the start of the next frame: the objects of the loaded scenes (but not those kept by
// DontDestroyOnLoad) are destroyed, the builder runs with Awake/OnEnable held back until it
// returns, and then sceneLoaded is raised. Objects made before any load belong to a first scene
// named "Untitled".
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
    }

    internal sealed class SceneData
    {
        static int s_nextHandle;

        public readonly string Name;
        public readonly int Handle = ++s_nextHandle;
        public readonly List<GameObject> Roots = new List<GameObject>();
        public bool IsLoaded;

        public SceneData(string name) { Name = name; }
    }

    public struct Scene
    {
        readonly SceneData m_data;

        internal Scene(SceneData data) { m_data = data; }

        public bool isLoaded => m_data != null && m_data.IsLoaded;

        public bool IsValid() => m_data != null;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();
        static SceneData s_active;
        static SceneData s_dontDestroyOnLoad;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: registers the builder that creates the objects of a scene.</summary>
        public static void RegisterScene(string sceneName, Action build) => s_builders[sceneName] = build;

        public static void LoadScene(string sceneName) => Queue(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Queue(sceneName, op);
            return op;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in s_loaded)
            {
                if (s.Name == name) return new Scene(s);
            }
            return default(Scene);
        }

        static void Queue(string sceneName, AsyncOperation op)
        {
            if (!s_builders.ContainsKey(sceneName ?? string.Empty))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered (SceneManager.RegisterScene).");
                op?.Complete();
                return;
            }
            s_pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
        }

        /// <summary>Runs the loads queued before this frame (called by PlayerLoop at the start of a frame).</summary>
        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                var next = s_pending[0];
                var op = next.Value;
                s_pending.RemoveAt(0);
                Load(next.Key);
                op?.Complete();
            }
        }

        static void Load(string sceneName)
        {
            foreach (var old in s_loaded.ToArray())
            {
                foreach (var root in old.Roots.ToArray())
                {
                    if (!root.m_destroyed) root.DestroyNow();
                }
                old.IsLoaded = false;
            }
            s_loaded.Clear();

            var scene = new SceneData(sceneName);
            s_loaded.Add(scene);
            s_active = scene;
            using (PlayerLoop.DeferAwake())
            {
                try { s_builders[sceneName](); }
                catch (Exception e) { PlayerLoop.Report(e); }
            }
            scene.IsLoaded = true;

            var handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(new Scene(scene), LoadSceneMode.Single); }
                catch (Exception e) { PlayerLoop.Report(e); }
            }
        }

        static SceneData Active
        {
            get
            {
                if (s_active == null)
                {
                    s_active = new SceneData("Untitled") { IsLoaded = true };
                    s_loaded.Add(s_active);
                }
                return s_active;
            }
        }

        internal static void AddRoot(GameObject go, SceneData scene = null)
        {
            if (go.IsAsset) return;
            scene = scene ?? Active;
            go.m_scene = scene;
            if (!scene.Roots.Contains(go)) scene.Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.m_scene?.Roots.Remove(go);
            go.m_scene = null;
        }

        internal static int RootIndex(GameObject go) => go.m_scene != null ? go.m_scene.Roots.IndexOf(go) : 0;

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.IsAsset) return;
            if (s_dontDestroyOnLoad == null) s_dontDestroyOnLoad = new SceneData("DontDestroyOnLoad") { IsLoaded = true };
            RemoveRoot(root);
            AddRoot(root, s_dontDestroyOnLoad);
        }

        internal static void ResetScenes()
        {
            s_pending.Clear();
            s_loaded.Clear();
            s_active = null;
            s_dontDestroyOnLoad = null;
        }
    }
}
