// Plain stand-in for the Unity engine API, written from the client's calls.
// Object: identity, name, the "destroyed object equals null" rule, Instantiate (a deep clone of a
// GameObject hierarchy, see ObjectCloner), Destroy (at the end of the frame) and DestroyImmediate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextInstanceId;

        readonly int m_instanceId = System.Threading.Interlocked.Increment(ref s_nextInstanceId);
        string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name
        {
            get => m_name;
            set => m_name = value ?? string.Empty;
        }

        public int GetInstanceID() => m_instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_destroyed;
        }

        public override int GetHashCode() => m_instanceId;

        public override string ToString() => m_destroyed ? "null" : $"{name} ({GetType().FullName})";

        // ---------------------------------------------------------------- Instantiate

        public static T Instantiate<T>(T original) where T : Object => (T)ObjectCloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)ObjectCloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)ObjectCloner.Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)ObjectCloner.Clone(original, parent, position, rotation);

        // ---------------------------------------------------------------- Destroy

        /// <summary>Destroys the object at the end of the current frame (or of the next frame the loop runs).</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                var c = go.GetComponent(typeof(T)) as T;
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>Tears the object down now; GameObject and Component override it.</summary>
        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        internal bool IsDestroyed => m_destroyed;
    }
}
