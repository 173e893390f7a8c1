/*
 * Popup that blocks the UI while something is pending and shows an indicator only after a delay.
 * Create loads the prefab and starts the delay at once. CreateCoroutine keeps a window alive until
 * a condition holds and then disposes it. BeginIndicator and EndIndicator restart or cancel the
 * pending invoke that reveals the indicator.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Brivabex.UI
{
    internal class WaitingWindow : PopupWindow
    {
        [SerializeField]
        private GameObject m_indicator;

        public static WaitingWindow Create(float delayIndicatorTime)
        {
            var window = Load<WaitingWindow>("Prefabs/UI/WaitingWindow.prefab");
            window.BeginIndicator(delayIndicatorTime);
            return window;
        }

        public static IEnumerator CreateCoroutine(float delayIndicatorTime, Func<bool> endEvaluator)
        {
            // The using block disposes the window once the loop ends. The do-while yields at least
            // one frame before endEvaluator is checked for the first time.
            using (WaitingWindow window = Create(delayIndicatorTime))
            {
                do
                {
                    yield return null;
                } while (!endEvaluator());
            }
        }

        protected override void Start()
        {
            // With nothing else under the visible root the background is fully transparent;
            // otherwise the dimmed one is used.
            BackgroundType = VisibleRoot.childCount == 0 ? BackgroundType.FullTransparent : BackgroundType.Transparent;
            base.Start();
        }

        public void BeginIndicator(float delayIndicatorTime)
        {
            // A pending reveal is cancelled, so calling this again restarts the delay instead of
            // leaving two reveals scheduled.
            if (IsInvoking("ShowIndicator"))
            {
                CancelInvoke("ShowIndicator");
            }

            // A zero or negative delay shows the indicator immediately.
            if (delayIndicatorTime > 0.0f)
            {
                Invoke("ShowIndicator", delayIndicatorTime);
            }
            else
            {
                ShowIndicator();
            }
        }


        public void EndIndicator()
        {
            // Cancelling first stops a scheduled reveal from showing the indicator after it has
            // been hidden.
            if (IsInvoking("ShowIndicator"))
            {
                CancelInvoke("ShowIndicator");
            }
            HideIndicator();
        }

        private void ShowIndicator()
        {
            m_indicator.SetActive(true);
        }

        private void HideIndicator()
        {
            m_indicator.gameObject.SetActive(false);
        }
    }
}
