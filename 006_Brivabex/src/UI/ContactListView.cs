/*
 * Builds the scrolling list of contact rows and a floating panel of action buttons for the chosen
 * row. Initialize must run first, because it finds every part of the layout by child path.
 * ResetPlayers rebuilds all rows, while AddPlayer, RemovePlayer and ResetPlayerFriendStatus change
 * one row at a time. A row click highlights the row and stores CurrentSelectedPlayer. It then
 * either shows action buttons chosen by the view type or raises OnClickPlayer. The panel's buttons
 * raise events carrying that stored player, and a mouse press anywhere else hides the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Main;
using Brivabex.Protocol.DataAdapters;
using Dvm;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal class ContactListView : CmBehaviour
    {
        /// <summary>
        /// ShowExtraButtons looks up each value's name as a child under "Buttons".
        /// Event_OnClickExtraButton maps indices 0 to 3 in this same order.
        /// </summary>
        private enum ExtraButtonType
        {
            SendMessage,
            View,
            Follow,
            Unfollow,
        }

        private ScrollRect m_scrollRect;
        private Transform m_content;
        private ContactListPlayerItem m_playerItemPrefab;
        private ContactListPlayerItem m_lastSelectItem;
        private GameObject m_extraButtonsMask;
        private GameObject m_addButton;

        private List<ContactListPlayerItem> m_playerItems = new List<ContactListPlayerItem>();

        private RectTransform m_extraButtonsPanel;
        private Transform m_extraButtonsRoot;
        [SerializeField]
        private GameObject[] m_extraButtons;
        /// <summary>
        /// Reused for each click: it is cleared and refilled before being passed to
        /// ShowExtraButtons.
        /// </summary>
        private Queue<ExtraButtonType> m_buttons = new Queue<ExtraButtonType>();
        private ContactListViewType m_viewType;

        /// <summary>
        /// When true, rows whose player is not a friend are deactivated rather than removed.
        /// </summary>
        private bool m_onlyShowFirend = false;

        public event Action<IPlayerDetail> OnClickPlayer;
        public event Action<IPlayerDetail> OnClickSendMessage;
        public event Action<ulong> OnClickView;
        public event Action<IPlayerDetail> OnClickFollow;
        public event Action<IPlayerDetail> OnClickUnfollow;
        public event Action OnClickAdd;

        public void Initialize(bool withOnlyFirendToggle = true)
        {
            m_scrollRect = transform.Find("ScrollView").GetComponent<ScrollRect>();
            m_content = m_scrollRect.transform.Find("Viewport/Content");
            m_playerItemPrefab = m_content.Find("PlayerItem").GetComponent<ContactListPlayerItem>();
            m_addButton = m_content.Find("AddButton").gameObject;
            m_extraButtonsPanel = transform.Find("ExtraButtons").GetComponent<RectTransform>();
            m_extraButtonsRoot = m_extraButtonsPanel.Find("Buttons");
            // Only the toggle's visibility is set here. Its value reaches the view through
            // Event_OnToggleShowFriends.
            transform.Find("OnlyFriendToggle").gameObject.SetActive(withOnlyFirendToggle);
            m_extraButtonsMask = transform.Find("ExtraButtonsMask").gameObject;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var current = EventSystem.current.currentSelectedGameObject;
                // If no object is selected, or the selected one is not an action button, the panel
                // and its mask are hidden.
                if (current == null || !m_extraButtons.Contains(current))
                {
                    ResetExtraButtonsPanel(transform, Vector2.zero, false);
                    m_extraButtonsMask.SetActive(false);
                }
            }
        }

        public IPlayerDetail CurrentSelectedPlayer { get; private set; }

        public void ResetPlayers(IEnumerable<IPlayerDetail> players, ContactListViewType type)
        {
            // The type is stored because OnClickPlayerItem uses it to choose the action buttons.
            m_viewType = type;
            // The add button is always hidden here, and callers that want it call
            // ShowAddButton(true) afterwards.
            ShowAddButton(false);

            foreach (var item in m_playerItems)
            {
                item.Dispose();
            }

            m_playerItems.Clear();

            // A null sequence simply leaves the list empty.
            if (players != null)
            {
                foreach (var player in players)
                {
                    var item = Instantiate(m_playerItemPrefab, m_content);
                    item.Initialize(player);
                    item.OnClick += OnClickPlayerItem;
                    m_playerItems.Add(item);
                }
            }

            // Unity treats a normalized position of 0 as the bottom of the scroll range.
            m_scrollRect.verticalNormalizedPosition = 0f;
        }

        public void AddPlayer(IPlayerDetail player)
        {
            var item = Instantiate(m_playerItemPrefab, m_content);
            item.Initialize(player);
            item.OnClick += OnClickPlayerItem;
            m_playerItems.Add(item);

            // A new row is hidden right away if the only-friends filter is on and its player is
            // not a friend.
            item.gameObject.SetActive(!m_onlyShowFirend || item.IsFriend);
        }

        public void RemovePlayer(ulong userId)
        {
            var item = m_playerItems.FirstOrDefault(x => x.Player.UserId == userId);

            // FirstOrDefault gives null when no row has that id, in which case nothing happens.
            if (item)
            {
                // The highlight is cleared before the row is removed and disposed.
                ResetSelectEffect(item, false);

                m_playerItems.Remove(item);
                DisposableObject.SafeDispose(ref item);
            }
        }

        public void ResetPlayerFriendStatus(ulong userId, bool friend)
        {
            var item = m_playerItems.FirstOrDefault(x => x.Player.UserId == userId);

            if (item)
            {
                item.ResetPlayerFriendStatus(friend);
                // The filter is re-applied, so a row that just lost friend status disappears while
                // only friends are shown.
                item.gameObject.SetActive(!m_onlyShowFirend || friend);
            }
        }

        public void SelectPlayer(IPlayerDetail player)
        {
            if (player == null) 
                return;
            
            // The match is by reference, so the same IPlayerDetail instance must be passed. First
            // throws InvalidOperationException if no row holds it.
            OnClickPlayerItem(m_playerItems.First(p => p.Player == player));
        }

        public void ShowAddButton(bool show)
        {
            m_addButton.SetActive(show);
        }

        private void OnClickPlayerItem(ContactListPlayerItem item)
        {
            // The highlight is applied before the scroll adjustment, whose predicate checks
            // FrameColorChanged on the row widgets.
            ResetSelectEffect(item, true);

            CurrentSelectedPlayer = item.Player;

            // 调整显示
            UIHelpers.EnsureScrollViewPosition(m_scrollRect.transform, 0f, widget =>
            {
                return widget.GetComponentInChildren<TeamPlayerInfoWidget>() &&
                       widget.GetComponentInChildren<TeamPlayerInfoWidget>().FrameColorChanged;
            });

            switch (m_viewType)
            {
                case ContactListViewType.Following:
                    m_buttons.Clear();
                    // In Following mode, a friend gets SendMessage, View and Unfollow, while a
                    // non-friend gets only View and Unfollow.
                    if (item.IsFriend)
                    {
                        m_buttons.Enqueue(ExtraButtonType.SendMessage);
                    }
                    m_buttons.Enqueue(ExtraButtonType.View);
                    m_buttons.Enqueue(ExtraButtonType.Unfollow);
                    ShowExtraButtons(item.GetComponent<RectTransform>(), m_buttons);
                    break;
                case ContactListViewType.Followed:
                    m_buttons.Clear();
                    // In Followed mode, SendMessage and View always show, followed by Unfollow for
                    // a friend or Follow otherwise.
                    m_buttons.Enqueue(ExtraButtonType.SendMessage);
                    m_buttons.Enqueue(ExtraButtonType.View);
                    m_buttons.Enqueue(item.IsFriend ? ExtraButtonType.Unfollow : ExtraButtonType.Follow);
                    ShowExtraButtons(item.GetComponent<RectTransform>(), m_buttons);
                    break;
                case ContactListViewType.WithoutExtraButton:
                case ContactListViewType.FollowedWithoutExtraButton:
                    if (OnClickPlayer != null)
                    {
                        OnClickPlayer(item.Player);
                    }
                    break;
                default:
                    // Any view type not listed above throws.
                    throw new ArgumentException();
            }
        }

        private void ShowExtraButtons(RectTransform contactItem, IEnumerable<ExtraButtonType> buttons)
        {
            m_extraButtonsMask.SetActive(true);
            // The offset is computed in the viewport's space. For a row at y -150 and 100 high,
            // with content scrolled to y 200, the panel lands at y -150 - (50 - 30) + 200 = 30.
            ResetExtraButtonsPanel(m_content.parent,
                contactItem.anchoredPosition + new Vector2(0, -(contactItem.sizeDelta.y/2f - 30f) + m_content.GetComponent<RectTransform>().anchoredPosition.y), true);

            // Every button is hidden first, so only the types passed in end up visible.
            foreach (Transform child in m_extraButtonsRoot)
            {
                child.gameObject.SetActive(false);
            }

            foreach (var buttonType in buttons)
            {
                // Each enum name must match a child of "Buttons", or Find returns null and the
                // call throws.
                m_extraButtonsRoot.Find(buttonType.ToString()).gameObject.SetActive(true);
            }
        }

        private void ResetSelectEffect(ContactListPlayerItem item, bool active)
        {
            // Only one row is highlighted at a time. The previous one is reverted before the new
            // state is applied.
            if (m_lastSelectItem != null)
            {
                m_lastSelectItem.Select(false);
            }

            item.Select(active);
            // The item becomes the last selected one even when active is false.
            m_lastSelectItem = item;
        }

        private void ResetExtraButtonsPanel(Transform parent, Vector2 offset, bool active)
        {
            // The panel is placed in the given parent's coordinates, then moved back under this
            // view. SetParent keeps world position by default, so it stays where it was placed on
            // screen.
            m_extraButtonsPanel.SetParent(parent);
            m_extraButtonsPanel.anchoredPosition = offset;
            m_extraButtonsPanel.gameObject.SetActive(active);
            m_extraButtonsPanel.SetParent(transform);
        }

        public void Event_OnClickAddButton()
        {
            if (OnClickAdd != null)
                OnClickAdd();
        }

        public void Event_OnToggleShowFriends(Toggle toggle)
        {
            // The panel is closed before rows are shown or hidden. The mask is left as it is.
            ResetExtraButtonsPanel(transform, Vector2.zero, false);

            m_onlyShowFirend = toggle.isOn;

            foreach (var item in m_playerItems)
            {
                // With the toggle off, every row shows. With it on, only rows whose IsFriend is
                // true show.
                item.gameObject.SetActive(!m_onlyShowFirend || item.IsFriend);
            }
        }

        public void Event_OnClickExtraButton(int button)
        {
            // Both the panel and all its buttons are hidden before the event is raised.
            ResetExtraButtonsPanel(transform, Vector2.zero, false);

            foreach (Transform child in m_extraButtonsRoot)
            {
                child.gameObject.SetActive(false);
            }

            switch (button)
            {
                // Index 0 is SendMessage, 1 is View, 2 is Follow and 3 is Unfollow. Each raises
                // its event with the player stored by the last row click.
                case 0:
                    if (OnClickSendMessage != null)
                    {
                        OnClickSendMessage(CurrentSelectedPlayer);
                    }
                    break;
                case 1:
                    if (OnClickView != null)
                    {
                        OnClickView(CurrentSelectedPlayer.UserId);
                    }
                    break;
                case 2:
                    if (OnClickFollow != null)
                    {
                        OnClickFollow(CurrentSelectedPlayer);
                    }
                    break;
                case 3:
                    if (OnClickUnfollow != null)
                    {
                        OnClickUnfollow(CurrentSelectedPlayer);
                    }
                    break;
                default:
                    // Any index outside 0 to 3 throws.
                    throw new ArgumentOutOfRangeException("ExtraButtonType", button.ToString());
            }
        }
    }
}
