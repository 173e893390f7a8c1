/*
 * Renders one member slot of a team room, coloured by the team config whose Id matches the slot's
 * TeamPref. An occupied slot shows a player portrait with a trimmed name, a kick button and
 * waiting tips; an empty slot shows a plus button. Initialize must run first, because it builds
 * the info widget and caches the child objects that every other member uses. Clicks and drags
 * become events. During a drag the portrait widget is moved out of its holder and follows the
 * pointer, and on release it returns after OnDragComplete fires. Drop targets learn of hovering
 * through IsDroppable.
 */
using System;
using System.Linq;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Lobbies;
using Brivabex.Utils;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class TeamRoomPlayerItem : CmBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        TeamPlayerInfoWidget m_playerInfoWidgetPrefab;
        /// <summary>
        /// Initialize looks up the entry with First on BattleTeamPref, so each team a slot can
        /// belong to needs an entry, or Initialize throws InvalidOperationException.
        /// </summary>
        [SerializeField]
        TeamConfig[] m_teamConfigs;
        [Serializable]
        class TeamConfig
        {
            public BattleTeamPref Id;
            public Color BgColor = Color.white;
            public Color FrameColor = Color.white;
            public Sprite PlusSprite;
        }

        /// <summary>
        /// ShowCanDropHint(true) applies this scale, and ShowCanDropHint(false) restores
        /// Vector3.one.
        /// </summary>
        [SerializeField]
        Vector3 m_canDropScale = Vector3.zero;
        /// <summary>
        /// TrimString applies this limit every time the widget's name is set, both in Initialize
        /// and on each reset.
        /// </summary>
        [SerializeField]
        int m_maxNameLength = 5;

        TeamConfig m_teamConfig;
        TeamPlayerInfoWidget m_playerInfoWidget;
        HorizontalLayoutGroup m_layout;
        RectTransform m_playerInfoHolder;
        RectTransform m_playerTransform;
        Image m_plusButton;
        GameObject m_waitingTips;
        GameObject m_kickButton;
        Vector2 m_screenSize;
        float m_scaleFactor;

        /// <summary>
        /// The m_show* flags keep the requested visibility. IsDragging can then hide the kick
        /// button and waiting tips during a drag and put back the last requested state afterwards.
        /// </summary>
        bool m_isDraggable;
        bool m_isDragging;
        bool m_showKickButton;
        bool m_showWaitingTips;

        public event Action<TeamRoomPlayerItem> OnClickAdd;
        public event Action<TeamRoomPlayerItem> OnClickKick;
        public event Action<TeamRoomPlayerItem> OnDragging;
        public event Action<TeamRoomPlayerItem> OnDragComplete;

        public IPlayerDetail Player
        {
            get { return m_playerInfoWidget.Player; }
        }

        public TeamRoomDirector.MemberSlotData Slot { get; private set; }

        public bool IsDragging
        {
            get { return m_isDragging; }
            set
            {
                // Acts only on a real change. Entering a drag hides both overlays, and leaving it
                // restores whatever ShowWaitingTips and ShowKickButton last asked for.
                if (m_isDragging != value)
                {
                    m_isDragging = value;
                    m_waitingTips.SetActive(m_isDragging ? false : m_showWaitingTips);
                    m_kickButton.SetActive(m_isDragging ? false : m_showKickButton);
                }
            }
        }

        public bool IsDroppable { get; private set; }

        bool ShowWaitingTips
        {
            set
            {
                m_showWaitingTips = value;
                // Dims an occupied portrait to half alpha while waiting. An empty slot, or one
                // that is not waiting, keeps full alpha.
                m_playerInfoWidget.Portrait.SetAlpha((Player != null && value) ? 0.5f : 1);
                if (!IsDragging)
                {
                    m_waitingTips.SetActive(value);
                }
            }
        }

        bool ShowKickButton
        {
            set
            {
                m_showKickButton = value;
                if (!IsDragging)
                {
                    m_kickButton.SetActive(m_showKickButton);
                }
            }
        }

        public bool ShowPlus
        {
            get { return m_plusButton.gameObject.activeSelf; }
            set { m_plusButton.gameObject.SetActive(value); }
        }

        public void Initialize(IPlayerDetail player, HorizontalLayoutGroup layout, TeamRoomDirector.MemberSlotData slot, bool isDraggable)
        {
            m_layout = layout;
            Slot = slot;
            m_isDraggable = isDraggable;
            // The reference resolution and scale factor are cached for OnDrag's conversion from
            // pointer position to anchored position.
            m_screenSize = UI.UIRoot.GetInstance(true).ReferenceResolution;
            m_scaleFactor = UI.UIRoot.GetInstance(true).ScaleFactor;

            m_playerInfoHolder = transform.Find("PlayerInfoHolder").GetComponent<RectTransform>();
            m_playerInfoWidget = Instantiate(m_playerInfoWidgetPrefab, m_playerInfoHolder);
            m_playerInfoWidget.Initialize(player);
            m_playerInfoWidget.Name = m_playerInfoWidget.Name.TrimString(m_maxNameLength);
            m_playerInfoWidget.Portrait.raycastTarget = false;
            m_playerInfoWidget.GenderClickable = false;
            m_playerInfoWidget.WithLevel = false;
            m_playerInfoWidget.WithName = true;

            m_playerTransform = m_playerInfoWidget.GetComponent<RectTransform>();
            // Centres the widget in its holder; OnEndDrag restores this same position.
            m_playerTransform.anchoredPosition = Vector2.zero;

            m_teamConfig = m_teamConfigs.First(c => c.Id == slot.TeamPref);
            GetComponent<Image>().color = m_teamConfig.BgColor;
            transform.Find("Frame").GetComponent<Image>().color = m_teamConfig.FrameColor;

            m_plusButton = transform.Find("PlusButton").GetComponent<Image>();
            m_plusButton.sprite = m_teamConfig.PlusSprite;

            m_waitingTips = transform.Find("WaitingTips").gameObject;
            // Moved to last sibling so the waiting tips draw above the portrait.
            m_waitingTips.transform.SetAsLastSibling();

            m_kickButton = transform.Find("KickButton").gameObject;
            // Starts as an empty slot with no plus, kick button or tips; callers switch it with
            // ResetNonPlayer or ResetPlayer.
            ResetItem(null, false, false, false);
        }

        public void ResetNonPlayer(bool showPlus)
        {
            ResetItem(null, false, false, showPlus);
        }

        public void ResetPlayer(IPlayerDetail player, bool showKickButton, bool showWaitingTips)
        {
            ResetItem(player, showKickButton, showWaitingTips, false);
        }

        void ResetItem(IPlayerDetail player, bool showKickButton, bool showWaitingTips, bool showPlus)
        {
            // The player is reset before the Show* setters run, because ShowWaitingTips reads
            // Player to choose the portrait alpha.
            m_playerInfoWidget.ResetPlayer(player);
            m_playerInfoWidget.Name = m_playerInfoWidget.Name.TrimString(m_maxNameLength);
            m_playerInfoWidget.FrameColor = m_teamConfig.FrameColor;

            ShowKickButton = showKickButton;
            ShowWaitingTips = showWaitingTips;
            ShowPlus = showPlus;
        }

        public void ShowCanDropHint(bool can)
        {
            transform.localScale = can ? m_canDropScale : Vector3.one;
        }

        public void Event_OnClickKick()
        {
            if (OnClickKick != null)
            {
                OnClickKick(this);
            }
        }

        /// <summary>
        /// Any click raises OnClickAdd, whether or not the slot holds a player.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClickAdd != null)
            {
                OnClickAdd(this);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drags are ignored on non-draggable slots and on empty slots. The same guard in
            // OnDrag keeps it consistent, and OnEndDrag finishes any drag that began here.
            if (!m_isDraggable || m_playerInfoWidget.Player == null)
                return;
            IsDragging = true;
            m_playerInfoWidget.RevertFrameColor();
            // Reparents the portrait to the transform two levels above the layout, so it leaves
            // this slot and can move over other slots.
            m_playerTransform.SetParent(m_layout.transform.parent.parent);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_isDraggable || m_playerInfoWidget.Player == null)
                return;
            // Dividing by the scale factor gives reference-resolution units, and subtracting half
            // the screen puts the origin at the centre. For example, with a 1920x1080 reference
            // and scale factor 2, a pointer at (1920,1080) gives (960,540) minus (960,540), which
            // is (0,0).
            m_playerTransform.anchoredPosition = eventData.position / m_scaleFactor - m_screenSize * 0.5f;

            if (OnDragging != null)
            {
                OnDragging(this);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Checks m_isDragging instead of the begin guard, so a drag that began here always
            // finishes, even if the player changed meanwhile.
            if (!m_isDragging)
                return;
            IsDragging = false;
            m_playerInfoWidget.FrameColor = m_teamConfig.FrameColor;

            // OnDragComplete fires before the widget returns to its holder, so listeners still see
            // the dropped position. It is skipped if the slot has no player by then.
            if (OnDragComplete != null && m_playerInfoWidget.Player != null)
            {
                OnDragComplete(this);
            }

            m_playerTransform.SetParent(m_playerInfoHolder);
            m_playerTransform.anchoredPosition = Vector2.zero;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The slot is marked droppable only when the pointer carries a drag object, while exit
            // always clears the mark.
            if (eventData.pointerDrag != null)
            {
                IsDroppable = true;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            IsDroppable = false;
        }
    }
}
