/*
 * Lets an animatable float drive a SpriteRenderer's integer sorting order. Each
 * AnimatableSpriteRenderer caches its renderer in Awake, registers with a lazily created manager
 * in Start and unregisters in OnDestroy. The manager's GameObject survives scene loads through
 * DontDestroyOnLoad. In LateUpdate the manager calls ApplySortingOrder on every registered
 * renderer, so values written during the frame are pushed once per frame. The last applied value
 * is remembered, so the renderer is written only when the float changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(SpriteRenderer))]
    [DisallowMultipleComponent]
    public class AnimatableSpriteRenderer : MonoBehaviour
    {
        /// <summary>
        /// Kept as a float so animation can drive it; it is truncated toward zero when applied, so
        /// 2.9 becomes order 2 and -1.5 becomes -1.
        /// </summary>
        public float m_sortingOrder;
        public void ApplySortingOrder()
        {
            if (m_lastSortingOrder != m_sortingOrder)
            {
                m_renderer.sortingOrder = (int)m_sortingOrder;
                m_lastSortingOrder = m_sortingOrder;
            }
        }

        private void Awake()
        {
            m_renderer = GetComponent<SpriteRenderer>();
            m_renderer.sortingOrder = (int)m_sortingOrder;
            m_lastSortingOrder = m_sortingOrder;
        }

        private void Start()
        {
            AnimatableSpriteRendererManager.GetInstance().RegisterRenderer(this);
        }

        private void OnDestroy()
        {
            AnimatableSpriteRendererManager.GetInstance().UnregisterRenderer(this);
        }

        SpriteRenderer m_renderer;
        float m_lastSortingOrder;
    }

    class AnimatableSpriteRendererManager : MonoBehaviour
    {
        public static AnimatableSpriteRendererManager GetInstance()
        {
            if (!s_instance)
            {
                var o = new GameObject("AnimatableSpriteRendererManager");
                s_instance = o.AddComponent<AnimatableSpriteRendererManager>();
                DontDestroyOnLoad(o);
            }

            return s_instance;
        }

        private void OnDestroy()
        {
            s_instance = null;
        }

        public void RegisterRenderer(AnimatableSpriteRenderer renderer)
        {
            // Keyed by instance ID; Dictionary.Add throws if the same component registers twice.
            m_renderers.Add(renderer.GetInstanceID(), renderer);
        }

        public void UnregisterRenderer(AnimatableSpriteRenderer renderer)
        {
            m_renderers.Remove(renderer.GetInstanceID());
        }

        private void LateUpdate()
        {
            foreach (var e in m_renderers)
            {
                e.Value.ApplySortingOrder();
            }
        }

        private static AnimatableSpriteRendererManager s_instance;
        Dictionary<int, AnimatableSpriteRenderer> m_renderers = new Dictionary<int, AnimatableSpriteRenderer>();
    }
}
