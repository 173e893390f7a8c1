/*
 * A player info widget that adds a friend tag and a frame whose colour can be overridden and later
 * restored. The original colour is captured in Initialize, so that call must come before any
 * colour setter or revert.
 */
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class TeamPlayerInfoWidget : PlayerInfoWidget
    {
        private Image m_frame;
        private Color m_frameOriginalColor;
        private GameObject m_firendTag;
        private bool m_frameColorChanged = false;

        public override void Initialize(IPlayerDetail player)
        {
            base.Initialize(player);
            m_firendTag = this.transform.Find("Friend").gameObject;
            m_frame = this.transform.Find("Frame").GetComponent<Image>();
            m_frameOriginalColor = m_frame.color;
            m_frameColorChanged = false;
        }

        public void RevertFrameColor()
        {
            // The setter marks the colour as changed, so the flag is cleared only after it runs.
            FrameColor = m_frameOriginalColor;
            m_frameColorChanged = false;
        }

        public Color FrameColor
        {
            set
            {
                m_frame.color = value;
                m_frameColorChanged = true;
            }
        }

        public bool IsFriend
        {
            set
            {
                m_firendTag.SetActive(value);
            }
        }

        /// <summary>
        /// True after any FrameColor assignment, until RevertFrameColor or Initialize runs.
        /// </summary>
        public bool FrameColorChanged
        {
            get
            {
                return m_frameColorChanged;
            }
        }

    }
}
