/*
 * Fills the home page's player panel from a player detail and forwards button clicks to listeners
 * through events. Awake caches the name, count texts and tier widget by child path, so
 * ResetPlayerInfo depends on Awake having run first. The player info widget is created from a
 * serialized prefab on the first ResetPlayerInfo call and reused on later calls. Each click
 * handler raises its event only when it has subscribers; with none, the click does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Protocol.DataAdapters;
using static Brivabex.Protocol.DataConfig;
using Brivabex.UI;

namespace Brivabex.Main
{
    class HomePage : CmBehaviour
    {
        public event Action<GameObject> OnClickPane;
        public event Action OnClickFollowing;
        public event Action OnClickFollower;

        void Awake()
        {
            m_name = transform.Find("Pane_PlayerInfo/NameText").GetComponent<Text>();
            m_attention = transform.Find("Pane_PlayerInfo/Following/Number").GetComponent<Text>();
            m_fans = transform.Find("Pane_PlayerInfo/Follower/Number").GetComponent<Text>();
            m_likes = transform.Find("Pane_PlayerInfo/Like/Number").GetComponent<Text>();
            m_tierWidget = transform.Find("Pane_PlayerInfo/Tier").GetComponent<TierWidget>();
        }

        public void ResetPlayerInfo(IPlayerDetail player)
        {
            // True only on the first call, when no widget exists yet; later calls reset the
            // existing widget instead of creating another.
            var oldPlayer = (m_playerInfoWidget == null);
            if (oldPlayer)
            {
                m_playerInfoWidget = Instantiate(m_playerInfoWidgetPrefab, transform.Find("Pane_PlayerInfo/PlaceHolder"));
                m_playerInfoWidget.Initialize(player);

            }
            else
            {
                m_playerInfoWidget.ResetPlayer(player);

            }

            // The portrait, gender and level settings are applied once, right after the widget is
            // created, and are not repeated on later calls.
            if (oldPlayer)
            {
                m_playerInfoWidget.Portrait.raycastTarget = false;
                m_playerInfoWidget.GenderClickable = false;
                m_playerInfoWidget.WithLevel = true;
            }

            // The counts are shown as plain integers with no grouping or abbreviation.
            m_name.text = player.DisplayName;
            m_attention.text = player.FollowingCount.ToString();
            m_fans.text = player.FollowerCount.ToString();
            m_likes.text = player.LikedCount.ToString();
            m_tierWidget.Reset(player.LadderTier, player.LadderTierCups);
        }

        public void Event_OnClickPane(GameObject pane)
        {
            if (OnClickPane != null)
            {
                OnClickPane(pane);
            }
        }

        public void Event_OnClickFollowing()
        {
            if (OnClickFollowing != null)
            {
                OnClickFollowing();
            }
        }

        public void Event_OnClickFollower()
        {
            if (OnClickFollower != null)
            {
                OnClickFollower();
            }
        }

        /// <summary>
        /// Reflects only this object's own active flag, not whether its parents are active.
        /// </summary>
        public bool Active
        {
            get { return gameObject.activeSelf; }
        }

        [SerializeField]
        PlayerInfoWidget m_playerInfoWidgetPrefab;
        PlayerInfoWidget m_playerInfoWidget;
        TierWidget m_tierWidget;
        Text m_name;
        Text m_attention;
        Text m_fans;
        Text m_likes;
    }
}
