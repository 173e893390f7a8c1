/*
 * Page behaviour that shows up to three "today MVP" player portraits. Awake caches the three slot
 * components and takes the first slot's starting sprite as the default portrait. Later calls fill
 * the slots by index, refresh a single shown player, or check whether a user is shown, and pane
 * clicks are forwarded to OnClickPane subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class BattlePage : CmBehaviour
    {
        public event Action<GameObject> OnClickPane;

        Sprite m_defaultPortrait;
        List<PlayerPortraitWithName> m_players = new List<PlayerPortraitWithName>();

        void Awake()
        {
            var container = transform.Find("Pane_TodayMvp");
            m_players.Add(container.Find("First").GetComponent<PlayerPortraitWithName>());
            m_players.Add(container.Find("Second").GetComponent<PlayerPortraitWithName>());
            m_players.Add(container.Find("Third").GetComponent<PlayerPortraitWithName>());
            m_defaultPortrait = container.Find("First/Portrait/Image").GetComponent<Image>().sprite;
        }

        /// <summary>
        /// Slots are filled by array index. Null entries, and slots past the end of a shorter
        /// array, get the default portrait and a null name. Players beyond the third are ignored,
        /// and a null array throws.
        /// </summary>
        public void ResetTodayMvps(IPlayerDetail[] players)
        {
            for (var index = 0; index < m_players.Count; index++)
            {
                if (index < players.Length && players[index] != null)
                {
                    m_players[index].ResetPlayer(players[index]);
                }
                else
                {
                    m_players[index].Portrait.sprite = m_defaultPortrait;
                    m_players[index].Name = null;
                }
            }
        }

        public void ResetTodayMvp(IPlayerDetail player)
        {
            // Throws if the player is not already shown.
            var target = m_players.First(i => i.Player != null && i.Player.UserId == player.UserId);
            target.ResetPlayer(player);
        }

        /// <summary>
        /// Checks only the players currently in the three slots, matched by user id.
        /// </summary>
        public bool IsMvp(ulong userId)
        {
            return m_players.Any(p=>p.Player != null && p.Player.UserId == userId);
        }

        public void Event_OnClickPane(GameObject pane)
        {
            if (OnClickPane != null)
            {
                OnClickPane(pane);
            }
        }

    }
}
