// Plain stand-in for the Unity engine API, written from the client's calls.
// RectTransform: anchors, pivot, size and anchored position, with the rectangle and the local
// position worked out from the parent's rectangle as the engine's layout rules say.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_anchoredPosition;

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 anchoredPosition { get => m_anchoredPosition; set => m_anchoredPosition = value; }

        public Vector2 offsetMax
        {
            get => m_anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot);
            set
            {
                var d = value - offsetMax;
                m_sizeDelta += d;
                m_anchoredPosition += Vector2.Scale(d, m_pivot);
            }
        }

        Rect ParentRect => m_parent is RectTransform p ? p.rect : Rect.zero;

        /// <summary>The rectangle in this transform's own space (its pivot at the origin).</summary>
        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                var size = Vector2.Scale(pr.size, m_anchorMax - m_anchorMin) + m_sizeDelta;
                return new Rect(-Vector2.Scale(m_pivot, size), size);
            }
        }

        Vector2 AnchorReference()
        {
            var pr = ParentRect;
            var aMin = pr.min + Vector2.Scale(pr.size, m_anchorMin);
            var aMax = pr.min + Vector2.Scale(pr.size, m_anchorMax);
            return aMin + Vector2.Scale(aMax - aMin, m_pivot);
        }

        internal override Vector3 GetLocalPosition()
        {
            var p = AnchorReference() + m_anchoredPosition;
            return new Vector3(p.x, p.y, m_localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_anchoredPosition = new Vector2(value.x, value.y) - AnchorReference();
            m_localPosition.z = value.z;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool fromEnd = edge == Edge.Top || edge == Edge.Right;
            float anchor = fromEnd ? 1f : 0f;
            var aMin = m_anchorMin; aMin[axis] = anchor; m_anchorMin = aMin;
            var aMax = m_anchorMax; aMax[axis] = anchor; m_anchorMax = aMax;
            var sd = m_sizeDelta; sd[axis] = size; m_sizeDelta = sd;
            var ap = m_anchoredPosition;
            ap[axis] = fromEnd ? -inset - size * (1f - m_pivot[axis]) : inset + size * m_pivot[axis];
            m_anchoredPosition = ap;
        }

        internal override void TakePlaceOf(Transform old)
        {
            base.TakePlaceOf(old);
            m_anchoredPosition = new Vector2(old.m_localPosition.x, old.m_localPosition.y) - AnchorReference();
        }

        internal override void CopyPlacement(Transform source)
        {
            base.CopyPlacement(source);
            if (source is RectTransform r)
            {
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_pivot = r.m_pivot;
                m_sizeDelta = r.m_sizeDelta;
                m_anchoredPosition = r.m_anchoredPosition;
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>Screen/local conversions: with no camera (an overlay canvas) screen pixels are world units, otherwise the camera maps them.</summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// This always returns true. With a camera, it takes the screen point at depth 0. Unity
        /// instead casts a ray to the rectangle's plane and returns false when that ray misses the
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
