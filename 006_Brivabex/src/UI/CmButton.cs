/*
 * Button that looks pushed in: when pressed, it shifts by its Shadow's offset and hides the
 * shadow, then restores both when released or disabled. It can also play a click or switch sound
 * before the normal click handling.
 */
namespace Brivabex.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using System;

    public class CmButton : Button
    {
        private enum ButtonSound
        {
            None,
            Click,
            Switch,
        }

        [SerializeField]
        private bool m_withShadow = true;
        [SerializeField]
        private ButtonSound m_clickSound = ButtonSound.Click;
        private Shadow m_shadow;
        private RectTransform m_rectTransform;
        private Vector2? m_normalPosition;

        protected override void Start()
        {
            base.Start();
            if (m_withShadow)
            {
                // Reuses an existing Shadow or adds one. Without m_withShadow no shadow is kept,
                // and state changes only do the base transition.
                m_shadow = GetComponent<Shadow>();
                if (!m_shadow)
                {
                    m_shadow = gameObject.AddComponent<Shadow>();
                }
                m_rectTransform = GetComponent<RectTransform>();
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            // This also covers transitions that arrive before Start has looked up the shadow.
            if (!m_shadow)
            {
                return;
            }

            switch (state)
            {
                case SelectionState.Normal:
                case SelectionState.Highlighted:
                    // This is null until the first press, so there is no position to restore
                    // before then.
                    if (m_normalPosition != null)
                    {
                        m_rectTransform.anchoredPosition = m_normalPosition.Value;
                    }
                    m_shadow.enabled = true;
                    break;
                case SelectionState.Disabled:
                    if (m_normalPosition != null)
                    {
                        m_rectTransform.anchoredPosition = m_normalPosition.Value;
                    }
                    m_shadow.enabled = false;
                    break;
                case SelectionState.Pressed:
                    // Saves the resting position, then moves onto the shadow; with an
                    // effectDistance of (2, -2), the button moves 2 right and 2 down.
                    m_normalPosition = m_rectTransform.anchoredPosition;
                    m_rectTransform.anchoredPosition += m_shadow.effectDistance;
                    m_shadow.enabled = false;
                    break;
                default:
                    // Any state not listed here throws.
                    throw new ArgumentException("Unknown state", "state");
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // The sound plays before base.OnPointerClick runs the click handlers; None plays
            // nothing.
            switch (m_clickSound)
            {
                case ButtonSound.Click:
                    UIRoot.GetInstance().PlaySfx_Click();
                    break;
                case ButtonSound.Switch:
                    UIRoot.GetInstance().PlaySfx_Switch();
                    break;
            }
            base.OnPointerClick(eventData);
        }
    }
}
