// Plain stand-in for the Unity engine API, written from the client's calls.
// Component and Behaviour: parts attached to a GameObject; Behaviour adds the enabled switch.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject?.m_transform;

        public override string name
        {
            get => m_gameObject != null ? m_gameObject.name : base.name;
            set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get => m_gameObject.tag;
            set => m_gameObject.tag = value;
        }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            // Unity refuses to destroy a Transform and logs an error; this stub instead destroys
            // the whole GameObject the Transform belongs to.
            if (this is Transform)
            {
                // A Transform goes only with its GameObject.
                m_gameObject.DestroyNow();
                return;
            }
            PlayerLoop.SendDestroyMessages(this);
            MarkDestroyedInternal();
            m_gameObject?.m_components.Remove(this);
        }

        internal virtual void MarkDestroyedInternal()
        {
            m_destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject != null) PlayerLoop.SyncBehaviour(mb);
            }
        }

        public bool isActiveAndEnabled => m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
