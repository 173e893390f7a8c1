// Plain stand-in for the Unity engine API: what Instantiate does.
// A GameObject (or the GameObject of a component) is cloned with its whole subtree: each object
// with its active state, tag, layer and placement, each component with its enabled state and its
// serialized fields (see SerializedFields). References to objects inside the cloned subtree point
// at their clones; other references (prefabs, assets, scene objects) are kept. Awake/OnEnable of
// the clone run once it is complete and placed. Other objects (ScriptableObject and the like) are
// copied field by field.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            return Clone(original, parent, go =>
            {
                // The clone holds the original's local placement. Without a parent, or when the world
                // placement is to stay, it takes the original's world position and rotation instead.
                var source = SourceOf(original).transform;
                if (parent != null) go.transform.SetParent(parent, false);
                if (parent == null || worldPositionStays)
                {
                    go.transform.position = source.position;
                    go.transform.rotation = source.rotation;
                }
            });
        }

        static GameObject SourceOf(Object original) => original as GameObject ?? ((Component)original).gameObject;

        public static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            return Clone(original, parent, go =>
            {
                if (parent != null) go.transform.SetParent(parent, false);
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
        }

        static Object Clone(Object original, Transform parent, Action<GameObject> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject clone;
            using (PlayerLoop.DeferAwake())
            {
                var pairs = new List<KeyValuePair<Component, Component>>();
                clone = CloneObject(sourceGo, null, map, pairs);
                clone.name = sourceGo.name + "(Clone)";
                foreach (var pair in pairs) SerializedFields.Copy(pair.Key, pair.Value, map);
                place(clone);
                PlayerLoop.SyncHierarchy(clone);
            }
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            if (source.m_transform is RectTransform) go.EnsureRectTransform();
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.CopyPlacement(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;

            foreach (var c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in source.m_transform.m_children)
            {
                if (!child.m_destroyed) CloneObject(child.m_gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            SerializedFields.Copy(original, copy, new Dictionary<Object, Object> { { original, copy } });
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
