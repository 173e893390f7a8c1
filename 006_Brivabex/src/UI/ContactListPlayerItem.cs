/*
 * One row of the contact list. Initialize clones a player info widget under the child named "Item"
 * and configures it to show name and gender without level. It turns portrait clicks into this
 * row's OnClick event. IsFriend is stored both here and on the widget. ResetPlayer sets it from
 * the player, ResetPlayerFriendStatus sets it directly, and the list view reads it to filter rows
 * and pick action buttons. Select recolors the widget frame or reverts it.
 */
using System;
using Brivabex.Main;
using Brivabex.Protocol.DataAdapters;
using UnityEngine;

namespace Brivabex.UI
{
    internal class ContactListPlayerItem : CmBehaviour
    {
        [SerializeField]
        private TeamPlayerInfoWidget m_playerInfoWidgetPrefab;

        private TeamPlayerInfoWidget m_playerInfoWidget;

        [SerializeField]
        private Color m_playerNameColor = Color.white;
        [SerializeField]
        private Color m_selectedColor = Color.white;

        public event Action<ContactListPlayerItem> OnClick;

        public void Initialize(IPlayerDetail player)
        {
            // Rows are clones of a template row, so each clone is switched on here whatever the
            // template's active state.
            gameObject.SetActive(true);

            m_playerInfoWidget = Instantiate(m_playerInfoWidgetPrefab, transform.Find("Item"));
            m_playerInfoWidget.Initialize(player);
            m_playerInfoWidget.NameColor = m_playerNameColor;
            // The portrait must accept raycasts, because a portrait click is the only way this row
            // raises OnClick.
            m_playerInfoWidget.Portrait.raycastTarget = true;
            m_playerInfoWidget.GenderClickable = false;
            m_playerInfoWidget.WithLevel = false;
            m_playerInfoWidget.WithName = true;
            m_playerInfoWidget.WithGender = true;
            m_playerInfoWidget.OnClickPortrait += widget => { if (OnClick != null) OnClick(this); };

            ResetPlayer(player);
        }

        public void ResetPlayer(IPlayerDetail player)
        {
            m_playerInfoWidget.ResetPlayer(player);
            IsFriend = player.IsFriend();
            m_playerInfoWidget.IsFriend = IsFriend;
        }

        public void ResetPlayerFriendStatus(bool friend)
        {
            IsFriend = friend;
            m_playerInfoWidget.IsFriend = IsFriend;
        }

        public void Select(bool select)
        {
            // Select does nothing until Initialize has created the widget.
            if (m_playerInfoWidget == null)
                return;

            if (select)
            {
                m_playerInfoWidget.FrameColor = m_selectedColor;
            }
            else
            {
                m_playerInfoWidget.RevertFrameColor();
            }
        }

        public IPlayerDetail Player { get { return m_playerInfoWidget.Player; } }

        public bool IsFriend { get; private set; }
    }
}
