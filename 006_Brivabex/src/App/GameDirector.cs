/*
 * Base for directors, the units the director stack ticks. Static helpers load a director prefab by
 * type name from Prefabs/Directors through the asset depot and instantiate it under the GameApp
 * object, or build a bare one with AddComponent. A director may own a window created from its
 * prefab in Awake and disposed with it; WindowScope sets the Window for the lifetime of a scope.
 * Pop raises OnPop, then disposes. GetDefaultScene finds a subclass by its simple name through
 * reflection and reads its entry attribute.
 */
using System;
using System.Linq;
using Brivabex.Bundles;
using Brivabex.Users;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivabex.App
{
    public abstract class GameDirector : CmBehaviour
    {
        public event Action<GameDirector> OnPop;

        [SerializeField]
        UI.Window m_windowPrefab;

        public static GameDirector LoadPrefab<T>() where T : GameDirector
        {
            return LoadPrefab(typeof(T).Name);
        }
        public static GameDirector LoadPrefab(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentNullException("typeName");
            var path = string.Format("Prefabs/Directors/{0}.prefab", typeName);
            var bundle = AppRuntime.AssetDepot.Load<GameDirector>(path);
            // Only the loaded asset is returned; the depot's handle is not kept here.
            return bundle.Asset;
        }

        public static T Create<T>() where T : GameDirector
        {
            var prefab = LoadPrefab<T>();
            // Cast through object because CreateClone gives a GameDirector here; a prefab whose
            // component is not T throws InvalidCastException.
            return (T)(object)CreateClone(prefab);
        }
        public static GameDirector Create(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentNullException("typeName");

            var prefab = LoadPrefab(typeName);
            return CreateClone(prefab);
        }

        public static T CreateClone<T>(T prefab) where T : GameDirector
        {
            if (prefab == null)
                throw new ArgumentNullException("prefab");

            // Parenting under GameApp keeps the clone across scene loads; renaming drops Unity's
            // "(Clone)" suffix.
            var director = Object.Instantiate(prefab, GameApp.Instance.transform);
            director.name = prefab.name;
            return director;
        }

        public static T CreateDefault<T>() where T : GameDirector
        {
            var defaultObj = new GameObject(typeof(T).Name);
            defaultObj.transform.parent = GameApp.Instance.transform;
            return defaultObj.AddComponent<T>();
        }

        /// <summary>
        /// Sets the director's Window on creation and clears it only if the Window still holds this
        /// scope's window. A later scope's window is therefore never cleared by an earlier scope,
        /// and the window set before the scope is not restored.
        /// </summary>
        class ScopedWindow : IDisposable
        {
            GameDirector m_director;
            UI.Window m_window;
            public ScopedWindow(GameDirector director, UI.Window window)
            {
                m_director = director;
                m_window = window;
                m_director.Window = window;
            }
            ~ScopedWindow()
            {
                this.DisposeHelper();
            }
            public void Dispose()
            {
                this.DisposeHelper();
                GC.SuppressFinalize(this);
            }

            void DisposeHelper()
            {
                if (m_director != null)
                {
                    if (m_director.Window == m_window)
                    {
                        m_director.Window = null;
                    }
                    m_director = null;
                }
            }
        }

        public UI.Window Window { get; private set; }

        /// <summary>
        /// The two directors here return null from Tick once they are done.
        /// </summary>
        public abstract GameDirector Tick();

        protected IDisposable WindowScope(UI.Window window)
        {
            return new ScopedWindow(this, window);
        }

        protected virtual void Awake()
        {
            if (m_windowPrefab)
            {
                this.Window = Instantiate(m_windowPrefab);
                this.Window.name = m_windowPrefab.name;
            }
        }

        protected override void OnDispose()
        {
            // Disposes whatever Window holds at that moment, which may be a window set by
            // WindowScope rather than the one made in Awake.
            if(this.Window)
                this.Window.Dispose();

            base.OnDispose();
        }

        public void Pop()
        {
            if (this.OnPop != null)
            {
                // Handlers run before disposal, so they still see a live director.
                this.OnPop(this);
            }

            this.Dispose();
        }

        public static string GetDefaultScene(string directorType)
        {
            Type baseType = typeof(GameDirector);
            // Searches all types in GameDirector's assembly by simple name only, taking the first
            // match found.
            var directorClass = baseType.Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(baseType) && t.Name == directorType);
            if (directorClass is null)
            {
                throw new ArgumentException(String.Format("Invalid director type '{0}'", directorType), "directorType");
            }
            var attributes = directorClass.GetCustomAttributes(typeof(EntryDirectorAttribute), false);
            if (attributes.Length == 0)
            {
                throw new InvalidOperationException(String.Format("{0} is not an entry director", directorClass.Name));
            }
            return ((EntryDirectorAttribute)attributes[0]).DefaultScene;
        }
    }
}
