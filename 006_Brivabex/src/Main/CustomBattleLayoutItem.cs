/*
 * A draggable, resizable button in the layout editor. Pressing it captures the pointer and raises
 * OnSelect so the window can highlight it. Dragging with that same pointer moves it, converting
 * screen pixels into canvas units, and stops it from going above a separator.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Brivabex.UI;

namespace Brivabex.Main
{
    public class CustomBattleLayoutItem : CmBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public event Action<CustomBattleLayoutItem> OnSelect;

        [SerializeField]
        private RectTransform m_topSeparator;

        private RectTransform m_rt;
        private GameObject m_highlight;
        /// <summary>
        /// Id of the pointer that grabbed this item, or null when no pointer is holding it. Only
        /// that pointer's drag events move the item.
        /// </summary>
        private int? m_pointerId;
        private float m_canvasScale;
 
        private void Awake()
        {
            m_rt = GetComponent<RectTransform>();
            m_highlight = transform.Find("Highlight").gameObject;
            // Screen positions are divided by this scale factor in OnDrag to turn pixels into
            // canvas units.
            m_canvasScale = UIRoot.GetInstance().GetComponent<Canvas>().scaleFactor;
        }

        public void OnPointerDown(PointerEventData data)
        {
            // A second finger touching the item while it is already held is ignored, so the first
            // pointer keeps control.
            if (m_pointerId != null)
            {
                return;
            }
            m_pointerId = data.pointerId;
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }

        public void OnPointerUp(PointerEventData data)
        {
            // Any release clears the capture, so the next press can grab the item again.
            m_pointerId = null;
        }

        public void OnDrag(PointerEventData data)
        {
            if (data.pointerId != m_pointerId)
            {
                return;
            }

            // For example, with a scale factor of 2, a touch at pixel (400, 300) places the item
            // at anchored position (200, 150).
            m_rt.anchoredPosition = data.position / m_canvasScale;
            // The comparison uses world positions, so the clamp holds whatever the item's
            // anchoring is. Only the vertical axis is limited.
            if (m_rt.position.y > m_topSeparator.position.y)
            {
                var pos = m_rt.position;
                pos.y = m_topSeparator.position.y;
                m_rt.position = pos;
            }
        }
    
        public bool Highlight
        {
            set
            {
                m_highlight.SetActive(value);
            }
        }

        /// <summary>
        /// Items are kept square. The getter reads the width only, and the setter writes the same
        /// value to both axes.
        /// </summary>
        public float Size
        {
            get
            {
                return m_rt.sizeDelta.x;
            }
            set
            {
                m_rt.sizeDelta = new Vector2(value, value);
            }
        }

        public Vector2 Position
        {
            get
            {
                return m_rt.anchoredPosition;
            }
            set
            {
                m_rt.anchoredPosition = value;
            }
        }
    }
}
