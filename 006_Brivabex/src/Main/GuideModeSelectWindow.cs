/*
 * Presents a popup that lets the user pick one of up to three guide modes and reports the choice
 * through a callback. The static factory loads the prefab and calls Initialize before returning,
 * so the flags are stored before Start runs; Start reads the sibling-index flag. Each button
 * handler passes its mode to the callback and then disposes the window. The left and right
 * handlers also record which side was chosen, in a nullable flag that stays null until one of them
 * runs.
 */
using System;
using UnityEngine;
using Brivabex.Bundles;
using Brivabex.UI;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class GuideModeSelectWindow : PopupWindow
    {
        public enum GuideMode
        {
            CheeseCat,
            CheeseMouse,
            Sym3v3,
        }

        public static GuideModeSelectWindow CreateGuideModeSelectionWindow(Action<GuideMode> onSelect
            = null, bool show3v3 = false, bool withCloseButton = true, bool transparentView = false, bool adjustSiblingIndex = false)
        {
            var window = Window.Load<GuideModeSelectWindow>("Prefabs/UI/GuideModeSelectWindow.prefab");
            window.Initialize(onSelect, show3v3, withCloseButton, transparentView, adjustSiblingIndex);
            return window;
        }

        public GuideModeSelectWindow()
        {
        }

        void Initialize(Action<GuideMode> onSelect, bool show3v3, bool withCloseButton, bool transparentView, bool adjustSiblingIndex = false)
        {
            // The 3v3 child is only switched on here and never off, so the prefab decides whether
            // it is visible by default.
            if (show3v3) 
            {
                transform.Find ("3v3").gameObject.SetActive(true);
            }

            m_onClickButton = onSelect;
            WithCloseButton = withCloseButton;
            // A transparent view turns off background clicks; otherwise the base class's value is
            // left unchanged.
            if (transparentView)
            {
                BackgroundClickable = false;
            }
            m_adjustSiblingIndex = adjustSiblingIndex;
        }

        protected override void Start()
        {
            base.Start ();
            UnityEngine.Transform close_transform = transform.Find ("CloseButton");
            // The close button gets a LayoutElement that ignores layout, so a layout group on this
            // window does not move it.
            if (close_transform) 
            {
                LayoutElement layout = transform.Find ("CloseButton").gameObject.AddComponent<LayoutElement> ();
                layout.ignoreLayout = true;
            }


            // Moves the parent to the index just before the child named ScreenMask under
            // VisibleRoot. The loop does not stop at the first match, so with several such
            // children the last one wins. For example, a mask at index 3 puts the parent at index
            // 2.
            if (m_adjustSiblingIndex)
            {
                var visibleRootTransform = VisibleRoot;
                for (int i = 0; i < visibleRootTransform.childCount; ++i)
                {
                    if (visibleRootTransform.GetChild(i).name == "ScreenMask")
                    {
                        transform.parent.SetSiblingIndex(i - 1);
                    }
                }
            }
        }

        public void Event_OnClickLeftButon()
        {
            m_leftSelected = true;
            if (m_onClickButton != null)
            {
                m_onClickButton.Invoke(GuideMode.CheeseCat);
            }

            Dispose();
        }

        public void Event_OnClickRightButon()
        {
            m_leftSelected = false;
            if (m_onClickButton != null)
            {
                m_onClickButton.Invoke(GuideMode.CheeseMouse);
            }

            Dispose();
        }

        public void Event_OnClick3v3Buton()
        {
            m_onClickButton?.Invoke(GuideMode.Sym3v3);
            Dispose();
        }

        /// <summary>
        /// Stays null until the left or right button is clicked; the 3v3 button leaves it
        /// unchanged.
        /// </summary>
        public bool? LeftSelected
        {
            get { return m_leftSelected; }
        }

        private bool m_adjustSiblingIndex;
        private Action<GuideMode> m_onClickButton;
        private bool? m_leftSelected;
    }
}
