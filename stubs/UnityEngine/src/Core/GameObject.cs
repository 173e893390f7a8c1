// Plain stand-in for the Unity engine API, written from the client's calls.
// GameObject: a node of the object hierarchy that holds its components (the Transform first).
// Objects made with `new GameObject(...)` join the active scene; prefab assets (loaded by
// AssetBundle/Resources, or made by the host with EngineAssets.CreatePrefab) belong to no scene,
// are never active in the hierarchy and so never get Awake/Update: only their clones do.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;          // set on the root of a prefab asset
        internal SceneData m_scene;       // set on scene roots
        internal bool m_inSceneList;      // listed by PlayerLoop as a live scene object
        string m_tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            m_isAsset = asAsset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asAsset)
            {
                SceneManager.AddRoot(this);
                PlayerLoop.RegisterGameObject(this);
            }
        }

        public Transform transform => m_transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (var t = m_transform; t != null; t = t.m_parent)
                {
                    var go = t.m_gameObject;
                    if (!go.m_activeSelf) return false;
                    if (t.m_parent == null && go.m_isAsset) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Any int is accepted here, where Unity's setter rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Internal here, and any string is stored, with null turning into "Untagged"; Unity's
        /// GameObject.tag is public and throws on a tag that is not defined in the project.
        /// </summary>
        internal string tag
        {
            get => m_tag;
            set => m_tag = value ?? "Untagged";
        }

        internal bool IsAsset => transform.root.gameObject.m_isAsset;

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            PlayerLoop.SyncHierarchy(this);
        }

        // ---------------------------------------------------------------- components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (m_destroyed) throw new InvalidOperationException("The GameObject has been destroyed.");
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException($"Can't add component '{type}' to {name}.");

            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) return EnsureRectTransform();
                return m_transform;
            }

            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type)) EnsureRectTransform();

            // No DisallowMultipleComponent check is made before the instance is created, so a
            // second such component is added where Unity refuses it.
            var component = (Component)Activator.CreateInstance(type, true);
            AttachComponent(component);
            PlayerLoop.SyncHierarchy(this);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        /// <summary>Swaps the plain Transform for a RectTransform holding the same place in the hierarchy.</summary>
        internal RectTransform EnsureRectTransform()
        {
            if (m_transform is RectTransform rt) return rt;
            rt = new RectTransform();
            rt.TakePlaceOf(m_transform);
            m_components[0] = rt;
            m_transform = rt;
            return rt;
        }

        internal Component GetComponent(Type type)
        {
            if (m_destroyed) return null;
            foreach (var c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            CollectComponents(list);
            return list.ToArray();
        }

        internal void CollectComponents<T>(List<T> list)
        {
            if (m_destroyed) return;
            foreach (var c in m_components)
            {
                if (!c.m_destroyed && c is T t) list.Add(t);
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            if (m_destroyed || (!includeInactive && !activeInHierarchy)) return default(T);
            var found = GetComponent(typeof(T));
            if (found != null) return (T)(object)found;
            foreach (var child in m_transform.m_children)
            {
                var r = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (m_destroyed || (!includeInactive && !activeInHierarchy)) return;
            CollectComponents(list);
            foreach (var child in m_transform.m_children) child.m_gameObject.CollectInChildren(list, includeInactive);
        }

        // ---------------------------------------------------------------- find

        /// <summary>Finds an active scene object by name, or by path ("Root/Child") when the name holds a '/'.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                var rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in PlayerLoop.SceneObjects())
                {
                    if (go.transform.m_parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    var t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in PlayerLoop.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        // ---------------------------------------------------------------- destruction

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            // Messages first (OnDisable, then OnDestroy), while the whole hierarchy still stands.
            PlayerLoop.SendDestroyMessages(this);
            MarkDestroyed();
            m_transform.DetachFromParent();
            SceneManager.RemoveRoot(this);
        }

        void MarkDestroyed()
        {
            foreach (var child in m_transform.m_children.ToArray()) child.m_gameObject.MarkDestroyed();
            foreach (var c in m_components) c.MarkDestroyedInternal();
            m_destroyed = true;
            PlayerLoop.UnregisterGameObject(this);
        }
    }
}
