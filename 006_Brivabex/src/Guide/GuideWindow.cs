using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using BattleTransform = Brivabex.Protocol.Battle.Transform;

namespace Brivabex.Guide
{
    /// <summary>
    /// The overlay of a tutorial battle: help pages, text boxes, hints over UI elements, a bubble
    /// and a highlight that follow a battle object, and the path toward a destination. Pausing
    /// stops game time until the player does what the hint asks.
    /// </summary>
    internal class GuideWindow : Window
    {
        [SerializeField] GuidePageWindow m_page;
        [SerializeField] RectTransform m_textBox;
        [SerializeField] Text m_text;
        [SerializeField] RectTransform m_tipsBox;
        [SerializeField] Text m_tipsText;
        [SerializeField] RectTransform m_highlight;
        [SerializeField] RectTransform m_clickHint;
        [SerializeField] RectTransform m_sliderHint;
        [SerializeField] Button m_fullScreenButton;
        [SerializeField] Transform m_bubble;
        [SerializeField] Text m_bubbleText;
        [SerializeField] Transform m_transformHighlight;
        [SerializeField] NavPath m_navPath;

        BattleTransform m_bubbleTarget;
        Vector2 m_bubbleOffset;
        BattleTransform m_highlightTarget;
        Vector2 m_highlightOffset;
        BattleTransform m_navFrom;
        BattleTransform m_navTo;

        Action m_onClickFullScreen;
        Action m_onSlide;
        string m_pressButton;
        Action m_onPress;

        protected override void Start()
        {
            base.Start();
            if (m_fullScreenButton)
            {
                m_fullScreenButton.onClick.AddListener(OnClickFullScreen);
                m_fullScreenButton.gameObject.SetActive(false);
            }
        }

        protected override void OnDispose()
        {
            PauseGame(false);
            base.OnDispose();
        }

        void LateUpdate()
        {
            if (m_bubbleTarget != null)
            {
                m_bubble.position = (Vector3)(m_bubbleTarget.Position.AsUnity() + m_bubbleOffset);
            }
            if (m_highlightTarget != null)
            {
                m_transformHighlight.position = (Vector3)(m_highlightTarget.Position.AsUnity() + m_highlightOffset);
            }
            if (m_onSlide != null &&
                (CrossPlatformInputManager.GetAxis("Horizontal") != 0 || CrossPlatformInputManager.GetAxis("Vertical") != 0))
            {
                var onSlide = m_onSlide;
                m_onSlide = null;
                onSlide();
            }
            if (m_onPress != null && CrossPlatformInputManager.ButtonExists(m_pressButton) && CrossPlatformInputManager.GetButtonDown(m_pressButton))
            {
                var onPress = m_onPress;
                m_onPress = null;
                onPress();
            }
            if (m_navFrom != null)
            {
                m_navPath.UpdateStartPosition(m_navFrom.Position.AsUnity(), m_navFrom.Scene.Template);
                m_navPath.UpdateEndPosition(m_navTo.Position.AsUnity(), m_navTo.Scene.Template);
            }
        }

        /// <summary>
        /// Shows or hides a UI element by its path under the UI root.
        /// </summary>
        public void ShowUI(string path, bool show)
        {
            var target = FindUI(path, -1);
            if (target)
            {
                target.gameObject.SetActive(show);
            }
        }

        public void ShowPage(string pageName, string text)
        {
            m_page.ShowPage(pageName, text);
        }

        public void ClosePage()
        {
            m_page.ClosePage();
        }

        public bool IsShowingPage { get { return m_page.IsShowingPage; } }

        public void ShowUIHighlight(string uiPath, int uiSiblingIndex, Vector2 offset, bool useFrameSize, Vector2 frameSize, Vector2 frameOffset)
        {
            var target = FindUI(uiPath, uiSiblingIndex);
            if (!target)
            {
                return;
            }
            m_highlight.gameObject.SetActive(true);
            m_highlight.position = target.position + (Vector3)offset;
            // The frame takes the element's size unless one is given.
            var targetRect = target as RectTransform;
            if (useFrameSize)
            {
                m_highlight.sizeDelta = frameSize;
                m_highlight.position += (Vector3)frameOffset;
            }
            else if (targetRect)
            {
                m_highlight.sizeDelta = targetRect.rect.size;
            }
        }

        public void CloseUIHighlight()
        {
            m_highlight.gameObject.SetActive(false);
        }

        public void ShowClickHint(string uiPath, int uiSiblingIndex, Vector2 offset)
        {
            ShowHint(m_clickHint, uiPath, uiSiblingIndex, offset);
        }

        public void CloseClickHint()
        {
            m_clickHint.gameObject.SetActive(false);
        }

        public void ShowSliderHint(string uiPath, int uiSiblingIndex, Vector2 offset)
        {
            ShowHint(m_sliderHint, uiPath, uiSiblingIndex, offset);
        }

        public void CloseSliderHint()
        {
            m_sliderHint.gameObject.SetActive(false);
            m_onSlide = null;
        }

        /// <summary>
        /// Stops or restarts game time; the tutorial battle runs on it.
        /// </summary>
        public void PauseGame(bool pause)
        {
            Time.timeScale = pause ? 0 : 1;
        }

        /// <summary>
        /// The callback runs once, when the player next moves the joystick.
        /// </summary>
        public void SetSliderEvent(Action onSlide)
        {
            m_onSlide = onSlide;
        }

        /// <summary>
        /// The callback runs once, on the next click of the element's button, or on the next press
        /// of a press control (the virtual button of a ButtonHandler, such as Run and Skill).
        /// </summary>
        public void SetClickTargetEvent(string uiPath, Action onClick)
        {
            var target = FindUI(uiPath, -1);
            var button = target ? target.GetComponent<Button>() : null;
            if (!button)
            {
                var handler = target ? target.GetComponent<ButtonHandler>() : null;
                if (handler)
                {
                    m_pressButton = handler.Name;
                    m_onPress = onClick;
                }
                return;
            }
            UnityEngine.Events.UnityAction listener = null;
            listener = () =>
            {
                button.onClick.RemoveListener(listener);
                onClick();
            };
            button.onClick.AddListener(listener);
        }

        /// <summary>
        /// A press target is an element that acts on release, like a button; the callback runs once
        /// on its next click.
        /// </summary>
        public void SetPressTargetEvent(string uiPath, Action onPress)
        {
            SetClickTargetEvent(uiPath, onPress);
        }

        /// <summary>
        /// The text box is anchored to the screen and sized to the given width; the tips box is a
        /// second box that can stay up alongside it.
        /// </summary>
        public void ShowTextBox(string text, UIAnchor anchor, Vector2 offset, float width, bool fullScreenClick, bool tips)
        {
            var box = tips ? m_tipsBox : m_textBox;
            var label = tips ? m_tipsText : m_text;
            var pivot = GetAnchor(anchor);
            box.anchorMin = box.anchorMax = box.pivot = pivot;
            box.anchoredPosition = offset;
            box.sizeDelta = new Vector2(width, box.sizeDelta.y);
            label.text = text;
            box.gameObject.SetActive(true);
            if (m_fullScreenButton)
            {
                m_fullScreenButton.gameObject.SetActive(fullScreenClick);
            }
        }

        public void CloseTextBox(bool tips)
        {
            (tips ? m_tipsBox : m_textBox).gameObject.SetActive(false);
        }

        /// <summary>
        /// The callback runs once, on the next tap of the screen; the tap also closes the text box.
        /// </summary>
        public void SetClickFullScreenEvent(Action onClick)
        {
            m_onClickFullScreen = onClick;
        }

        void OnClickFullScreen()
        {
            m_fullScreenButton.gameObject.SetActive(false);
            CloseTextBox(false);
            var onClick = m_onClickFullScreen;
            m_onClickFullScreen = null;
            if (onClick != null)
            {
                onClick();
            }
        }

        public void ShowBubbleBox(BattleTransform target, Vector2 offset, string text)
        {
            m_bubbleTarget = target;
            m_bubbleOffset = offset;
            m_bubbleText.text = text;
            m_bubble.gameObject.SetActive(true);
        }

        /// <summary>
        /// The flag is true when the battle ends; the bubble closes either way.
        /// </summary>
        public void CloseBubbleBox(bool gameOver)
        {
            m_bubbleTarget = null;
            m_bubble.gameObject.SetActive(false);
        }

        public void ShowTransformHighlight(BattleTransform target, Vector2D offset, Vector2D size)
        {
            m_highlightTarget = target;
            m_highlightOffset = offset.AsUnity();
            m_transformHighlight.localScale = new Vector3(size.X, size.Y, 1);
            m_transformHighlight.gameObject.SetActive(true);
        }

        public void HideTransformHighlight()
        {
            m_highlightTarget = null;
            m_transformHighlight.gameObject.SetActive(false);
        }

        public void ShowNavPath(BattleTransform from, BattleTransform to)
        {
            m_navFrom = from;
            m_navTo = to;
            m_navPath.gameObject.SetActive(true);
            m_navPath.Refresh(from.Position.AsUnity(), to.Position.AsUnity(), from.Scene);
        }

        public void HideNavPath()
        {
            m_navFrom = null;
            m_navTo = null;
            m_navPath.gameObject.SetActive(false);
        }

        void ShowHint(RectTransform hint, string uiPath, int uiSiblingIndex, Vector2 offset)
        {
            var target = FindUI(uiPath, uiSiblingIndex);
            if (!target)
            {
                return;
            }
            hint.position = target.position + (Vector3)offset;
            hint.gameObject.SetActive(true);
        }

        /// <summary>
        /// A sibling index of 0 or more picks that child of the element at path.
        /// </summary>
        static Transform FindUI(string path, int siblingIndex)
        {
            var target = UIRoot.GetInstance().transform.Find(path);
            if (target && siblingIndex >= 0 && siblingIndex < target.childCount)
            {
                target = target.GetChild(siblingIndex);
            }
            if (!target)
            {
                Debug.LogWarningFormat("Guide UI '{0}' not found", path);
            }
            return target;
        }

        static Vector2 GetAnchor(UIAnchor anchor)
        {
            switch (anchor)
            {
                case UIAnchor.Top: return new Vector2(0.5f, 1);
                case UIAnchor.Bottom: return new Vector2(0.5f, 0);
                case UIAnchor.Left: return new Vector2(0, 0.5f);
                case UIAnchor.Right: return new Vector2(1, 0.5f);
                case UIAnchor.TopLeft: return new Vector2(0, 1);
                case UIAnchor.TopRight: return new Vector2(1, 1);
                case UIAnchor.BottomLeft: return new Vector2(0, 0);
                case UIAnchor.BottomRight: return new Vector2(1, 0);
                default: return new Vector2(0.5f, 0.5f);
            }
        }
    }
}
