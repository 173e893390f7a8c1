/*
 * Shows one player's portrait in a match record row. It is configured once by Initialize with a
 * character sprite, a side color, an optional rank badge and a self marker. A click raises OnClick
 * with the player's id, except for AI players.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal class PlayerRecordPortraitWidget : CmBehaviour
    {
        #region Public Events

        public event Action<ulong> OnClick;

        #endregion Public Events

        #region Public Methods

        public void Initialize(
            Sprite characterSprite,
            ulong playerId,
            bool onLeft,
            bool isAI,
            Sprite rankSprite = null,
            bool isSelf = false)
        {
            var portrait = transform.Find("Portrait/Image").GetComponent<Image>();
            portrait.sprite = characterSprite;
            m_playerId = playerId;
            m_isAI = isAI;

            // Left widgets are moved to the front as they are created, so left players end up in
            // reverse creation order: A then B shows as B, A. Right players keep their order.
            if (onLeft)
            {
                transform.SetAsFirstSibling();
                transform.Find("Portrait/Bg").GetComponent<Image>().color = m_leftPortraitBgColor;
            }
            else
            {
                transform.SetAsLastSibling();
                transform.Find("Portrait/Bg").GetComponent<Image>().color = m_rightPortraitBgColor;
            }

            // Initialize only turns the rank badge and the self marker on and never hides them, so
            // each widget is set up once.
            if (rankSprite != null)
            {
                var rank = transform.Find("Rank").GetComponent<Image>();
                rank.sprite = rankSprite;
                rank.gameObject.SetActive(true);
            }

            if (isSelf)
            {
                transform.Find("IsSelf").gameObject.SetActive(true);
            }
        }

        public void Event_OnClick()
        {
            // AI players have no profile to open, so their clicks are ignored.
            if (!m_isAI && OnClick != null)
            {
                OnClick(m_playerId);
            }
        }

        #endregion Public Methods

        #region Private Fields

        [SerializeField]
        private Color m_leftPortraitBgColor = Color.black;

        [SerializeField]
        private Color m_rightPortraitBgColor = Color.black;

        private ulong m_playerId;

        private bool m_isAI;

        #endregion Private Fields
    }
} // namespace Cm.UI
