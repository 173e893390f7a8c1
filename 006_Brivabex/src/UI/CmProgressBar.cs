/*
 * Progress bar that sets a child bar's width from a minimum width plus a share of the remaining
 * width.
 */
namespace Brivabex.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    internal class CmProgressBar : CmBehaviour
    {
        [SerializeField]
        private float m_minWidth;
        [SerializeField]
        [Range(0, 1)]
        private float m_progress;
        [SerializeField]
        private RectTransform m_bar;

        private float m_actualWidth;

        private void Awake()
        {
            UpdateBar(true);
        }

        public float Progress
        {
            get { return m_progress; }
            set
            {
                // Clamps to 0–1 and skips the update if the value is unchanged.
                var actualValue = Mathf.Clamp01(value);
                if (m_progress == actualValue)
                {
                    return;
                }

                m_progress = actualValue;
                UpdateBar();
            }
        }

        private void UpdateBar(bool calculateActualWidth = false)
        {
            if (calculateActualWidth)
            {
                // 计算absolute进度条的实际长度。由于宽度可变，所以每次只能计算一次
                m_actualWidth = GetComponent<RectTransform>().sizeDelta.x - m_minWidth;
            }
            // With this width at 300 and m_minWidth at 20, m_actualWidth is 280, so progress 0.5
            // gives 20 + 140 = 160.
            UIHelpers.SetWidth(m_bar, m_minWidth + m_actualWidth * m_progress);
        }
    }
}
