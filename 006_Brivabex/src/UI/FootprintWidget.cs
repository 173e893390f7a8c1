/*
 * Draws cat and mouse footprint trails that cross the widget from one edge to a different edge,
 * placing prints on alternating sides at fixed distances and fading each one out. Awake builds
 * m_maxLines lines, and Update moves every line each frame. A line that reaches its end hands its
 * slot index back, and after m_disappearDuration that slot is refilled with a new random line.
 * Faded prints are hidden and pooled, and the Footprint child is cloned only when the pool is
 * empty.
 */
using System.Collections.Generic;
using Brivabex.App;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    class FootprintWidget : CmBehaviour
    {
        [SerializeField]
        float m_offsetDistance = 50f;
        [SerializeField]
        float m_distanceInterval = 50f;
        [SerializeField]
        float m_moveSpeed = 50f;
        [SerializeField]
        float m_minSpeedRange = 0.5f;
        [SerializeField]
        float m_maxSpeedRange = 3f;
        [SerializeField]
        float m_colorOffset = 0.2f;
        [SerializeField]
        Sprite m_catFootprint;
        [SerializeField]
        Sprite m_mouseFootprint;
        [SerializeField]
        int m_maxLines = 5;
        [SerializeField]
        float m_disappearDuration = 3f;
        [SerializeField]
        float m_disappearAlpha;
        [SerializeField]
        float m_originalAlpha = 0.5f;

        /// <summary>
        /// Each line stores its own slot index, so a finished line's entry can be overwritten in
        /// place.
        /// </summary>
        List<FootprintLine> m_lines = new List<FootprintLine>();
        Queue<GameObject> m_footPrints = new Queue<GameObject>();

        /// <summary>
        /// Half the reference width and height; trail endpoints lie on edges at these distances
        /// from the widget's local origin.
        /// </summary>
        float m_widthRadius;
        float m_heightRadius;

        /// <summary>
        /// Passes the slot index to InitializeRandomFootprintLine through this field, so it must be
        /// set before each call.
        /// </summary>
        int m_index;
        Queue<int> m_pendingIndices = new Queue<int>();

        GameObject m_footprint;

        void Awake()
        {
            m_footprint = transform.Find("Footprint").gameObject;
            var v = UIRoot.GetInstance(true).ReferenceResolution;
            m_widthRadius = v.x / 2;
            m_heightRadius = v.y / 2;
            // The list grows from empty here, so each call appends and slot k gets index k.
            for (var k = 0; k < m_maxLines; ++k)
            {
                m_index = k;
                InitializeRandomFootprintLine();
            }
        }

        void Update()
        {
            // Finished lines only queue their index during this loop; the slot is replaced later
            // from Invoke, so the list isn't changed while it is being enumerated.
            foreach (var line in m_lines)
                line.Update();
        }

        void InitializeRandomFootprintLine()
        {
            var i = Random.Range(0, 4);
            var start = GetRandomPosition(i);
            // Adding 1 to 3 modulo 4 always picks a side other than the start, e.g. start 3 plus 2
            // gives side 1.
            var end = GetRandomPosition((i + Random.Range(1, 4)) % 4);
            // With the default fields the speed falls between 25 and 150 units per second.
            var speed = m_moveSpeed * Random.Range(m_minSpeedRange, m_maxSpeedRange);
            var isCat = Random.Range(0, 2) == 0;
            var co = Random.Range(-m_colorOffset, m_colorOffset);
            // Appends while Awake fills the list; once it holds m_maxLines entries, it overwrites
            // slot m_index instead.
            InitializeFootprintLine(start, end, speed, isCat, co, m_index, m_lines.Count < m_maxLines);
        }

        /// <summary>
        /// Sides 0 to 3 are the bottom, right, top and left edges, each with a random point along
        /// that edge.
        /// </summary>
        Vector2 GetRandomPosition(int side)
        {
            switch (side)
            {
                case 0: return new Vector2(Random.Range(-m_widthRadius, m_widthRadius), -m_heightRadius);
                case 1: return new Vector2(m_widthRadius, Random.Range(-m_heightRadius, m_heightRadius));
                case 2: return new Vector2(Random.Range(-m_widthRadius, m_widthRadius), m_heightRadius);
                case 3: return new Vector2(-m_widthRadius, Random.Range(-m_heightRadius, m_heightRadius));
                default: throw new System.ArgumentException("Unknown side index", "side");
            }
        }

        void InitializeFootprintLine(Vector2 start, Vector2 end, float speed, bool cat, float colorOffset, int index, bool add = true)
        {
            var line = new FootprintLine(this, start, end, speed, colorOffset, cat, index);
            line.ShowFootprints();
            if (add)
                m_lines.Add(line);
            else
                m_lines[index] = line;
        }

        /// <summary>
        /// Each finished slot is queued, so every delayed call rebuilds the slot that finished
        /// first among those still pending.
        /// </summary>
        void RemoveFootprintLine(int index)
        {
            m_pendingIndices.Enqueue(index);
            // Invoke finds the method by name, so renaming InitializePendingFootprintLine breaks
            // this call without a compile error.
            Invoke("InitializePendingFootprintLine", m_disappearDuration);
        }

        void InitializePendingFootprintLine()
        {
            m_index = m_pendingIndices.Dequeue();
            InitializeRandomFootprintLine();
        }

        GameObject GetFootprint()
        {
            // Null on an empty pool makes CreateFootprint clone the template instead.
            if (m_footPrints.Count > 0)
                return m_footPrints.Dequeue();
            return null;
        }

        void RemoveFootPrint(GameObject go)
        {
            go.SetActive(false);
            m_footPrints.Enqueue(go);
        }

        class FootprintLine
        {
            public FootprintLine(FootprintWidget widget, Vector2 startPosition, Vector2 endPosition, float moveSpeed, float colorOffset, bool isCat, int index)
            {
                m_widget = widget;
                m_isCat = isCat;
                m_moveSpeed = moveSpeed;
                m_colorOffset = colorOffset;
                m_index = index;
                m_startPosition = m_lastPosition = startPosition;
                m_maxDistance = (endPosition - startPosition).magnitude;
                m_direction = (endPosition - startPosition).normalized;

                // Crossing direction (x, y) with forward gives (y, -x), perpendicular to travel;
                // for direction (0, 1) it is (1, 0).
                m_offset = Vector3.Cross(m_direction, Vector3.forward);
            }

            public void Update()
            {
                if (!m_showFootprints)
                    return;

                // Checked before moving, so the last step may overshoot the end by one frame's
                // movement; clearing m_showFootprints reports the slot only once.
                if ((m_lastPosition - m_startPosition).magnitude >= m_maxDistance)
                {
                    m_showFootprints = false;
                    m_widget.RemoveFootprintLine(m_index);
                    return;
                }

                var o = m_direction * m_moveSpeed * Time.deltaTime;
                m_lastPosition += o;
                m_moveDistance += o.magnitude;
                // Distance accumulates across frames and the excess carries over, with at most one
                // print per frame; at speed 100 and deltaTime 0.02, 2 units per frame give a print
                // every 25 frames.
                if (m_moveDistance >= m_widget.m_distanceInterval)
                {
                    m_moveDistance -= m_widget.m_distanceInterval;
                    // Turns the sprite's up axis toward the direction of travel.
                    CreateFootprint(Quaternion.FromToRotation(Vector2.up, o.normalized));
                }
            }

            public void ShowFootprints()
            {
                m_showFootprints = true;
            }

            void CreateFootprint(Quaternion rotation)
            {
                // m_isLeft starts false, so with m_offset (1, 0) and distance 50 the first print
                // sits at x - 50 from the path and the next at x + 50.
                var position = m_lastPosition + m_offset * m_widget.m_offsetDistance * (m_isLeft ? 1 : -1);
                m_isLeft = !m_isLeft;
                var footprint = m_widget.GetFootprint();
                if (!footprint)
                    footprint = Instantiate(m_widget.m_footprint, m_widget.transform, false);
                footprint.SetActive(true);
                footprint.transform.localPosition = position;
                footprint.transform.localRotation = rotation;
                var image = footprint.GetComponent<Image>();
                image.sprite = m_isCat ? m_widget.m_catFootprint : m_widget.m_mouseFootprint;
                var color = m_isCat ? AppRuntime.ClientConfig.DefaultCatUIColor : AppRuntime.ClientConfig.DefaultMouseUIColor;
                // Each RGB channel is shifted by the line's offset and clamped, so 0.9 + 0.2 gives
                // 1; alpha starts at m_originalAlpha.
                var offsetColor = new Color(Mathf.Clamp01(color.r + m_colorOffset), Mathf.Clamp01(color.g + m_colorOffset), Mathf.Clamp01(color.b + m_colorOffset), m_widget.m_originalAlpha);
                image.color = offsetColor;
                var tweener = DOTween.ToAlpha(() => image.color, x => image.color = x, m_widget.m_disappearAlpha, m_widget.m_disappearDuration);
                tweener.OnComplete(() =>
                {
                    // Unity's destroyed-object check skips pooling if the widget is gone when the
                    // fade ends.
                    if (m_widget)
                        m_widget.RemoveFootPrint(footprint);
                });
            }

            FootprintWidget m_widget;

            Vector2 m_startPosition;
            Vector2 m_lastPosition;
            Vector2 m_direction;
            Vector2 m_offset;
            float m_moveDistance;
            float m_maxDistance;
            float m_moveSpeed;
            float m_colorOffset;
            bool m_showFootprints;
            bool m_isCat;
            bool m_isLeft;
            int m_index;
        }
    }
}
