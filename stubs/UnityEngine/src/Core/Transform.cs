// Plain stand-in for the Unity engine API, written from the client's calls.
// Transform: parent/children, sibling order, find by path, and local/world position, rotation
// and scale computed for real (world scale is approximated by the product of the local scales).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of transforms, each holding its local position, rotation and scale, and derives
    /// world values by walking up through the parents. Reparenting also moves the game object into
    /// or out of the scene's root list and updates the player loop. Callers outside this assembly
    /// get only the public members.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        // ---------------------------------------------------------------- local and world values

        internal virtual Vector3 GetLocalPosition() => m_localPosition;
        internal virtual void SetLocalPosition(Vector3 value) => m_localPosition = value;

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set => SetLocalPosition(value);
        }

        public Quaternion localRotation
        {
            get => m_localRotation;
            set => m_localRotation = value;
        }

        public Vector3 localScale
        {
            get => m_localScale;
            set => m_localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_localRotation.eulerAngles;
            set => m_localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Unity makes lossyScale, root, TransformPoint and InverseTransformPoint public, but here
        /// they are internal, so callers outside this assembly can't reach them.
        /// </summary>
        internal Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        // ---------------------------------------------------------------- hierarchy

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }

        internal Transform root
        {
            get
            {
                var t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent) return;
            for (var p = parent; p != null; p = p.m_parent)
            {
                if (p == this) throw new InvalidOperationException("A transform can't be parented to itself or its children.");
            }
            Vector3 worldPos = default, worldScale = default;
            Quaternion worldRot = default;
            if (worldPositionStays)
            {
                worldPos = position;
                worldRot = rotation;
                worldScale = lossyScale;
            }

            var go = m_gameObject;
            var oldRoot = root.m_gameObject;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else SceneManager.RemoveRoot(go);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
            else SceneManager.AddRoot(go, oldRoot.m_scene);

            if (worldPositionStays)
            {
                rotation = worldRot;
                var ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
                m_localScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
                position = worldPos;
            }
            PlayerLoop.UpdateMembership(go);
            PlayerLoop.SyncHierarchy(go);
        }

        internal void DetachFromParent()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
        }

        public int GetSiblingIndex() => m_parent != null ? m_parent.m_children.IndexOf(this) : SceneManager.RootIndex(m_gameObject);

        public void SetSiblingIndex(int index)
        {
            // In this stub a transform with no parent keeps its place, whereas Unity also reorders
            // root objects within their scene.
            if (m_parent == null) return;
            var list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Finds a child by name, or a descendant by a path such as "Panel/Button/Label".</summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException(nameof(n));
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_children)
                {
                    if (!c.m_destroyed && c.m_gameObject.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        /// <summary>Moves this transform's place in the hierarchy onto a new Transform (used when a RectTransform replaces it).</summary>
        internal virtual void TakePlaceOf(Transform old)
        {
            m_gameObject = old.m_gameObject;
            m_parent = old.m_parent;
            m_localPosition = old.m_localPosition;
            m_localRotation = old.m_localRotation;
            m_localScale = old.m_localScale;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            foreach (var c in old.m_children)
            {
                c.m_parent = this;
                m_children.Add(c);
            }
            old.m_children.Clear();
            old.m_destroyed = true;
        }

        /// <summary>Copies the local placement of another transform (used when cloning).</summary>
        internal virtual void CopyPlacement(Transform source)
        {
            m_localPosition = source.m_localPosition;
            m_localRotation = source.m_localRotation;
            m_localScale = source.m_localScale;
        }
    }
}
