/*
 * Team room window for ladder tournaments, with a fixed set of player slots under Players and a
 * character picker. Initialize looks up the team template for the lobby. InitializeItems wires one
 * slot per child transform, and UpdatePlayers fills the slots by position order on each member
 * update. Clicks on empty slots, kick buttons and character toggles are passed on through events
 * the window does not declare itself. Dragging is always reported as off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.DataAdapters;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class LadderTournamentTeamRoomWindow : BaseTeamRoomWindow
    {
        public override void Initialize(LobbyTemplate template, bool isLeader)
        {
            base.Initialize(template, isLeader);
            m_teamTemplate = User.Lobby.LobbyTeams.FindElement(template.Id);
            m_currentCharacter = transform.Find("Character").gameObject;
            m_characterSelectionRoot = transform.Find("CharacterSelection").gameObject;
        }

        public override void InitializeItems()
        {
            IsInitialized = true;
            // Slots are numbered in child order from 0. UpdatePlayers indexes the same list,
            // matching slot i to the member whose position order is i.
            uint index = 0;

            foreach (Transform itemTransform in transform.Find("Players"))
            {
                var data = new TeamRoomDirector.MemberSlotData(BattleTeamPref.None, BattleCharacterPref.None, index++);
                var item = itemTransform.GetComponent<TeamRoomPlayerItem>();
                item.gameObject.SetActive(true);
                // Every slot starts with no player; UpdatePlayers fills them later.
                item.Initialize(null, null, data, false);
                item.OnClickAdd += OnClickItem;
                item.OnClickKick += playerItem =>
                {
                    if (OnClickKickPlayer != null)
                    {
                        OnClickKickPlayer(playerItem.Player);
                    }
                };
                m_teamItems.Add(item);
            }
        }

        public override void UpdatePlayers(List<TeamRoomDirector.MemberData> members)
        {
            // The character widget shows only while the team has free seats, and hiding it also
            // closes the picker. For example, with a maximum of 3 members it shows when 2 are
            // present and hides when 3 are present.
            ShowCharacter = (members.Count < m_teamTemplate.MaxMemberCount);
            // Loops over the template's capacity and indexes the slot list directly, so Players
            // needs at least MaxMemberCount children. Members whose position order is at or beyond
            // the capacity are not shown.
            for (var i = 0; i < m_teamTemplate.MaxMemberCount; ++i)
            {
                var player = members.Find(m => m.Slot.PositionOrder == i);
                if (player != null)
                {
                    // Kicking is offered only when this user is the leader and the member in the
                    // slot is not the leader.
                    m_teamItems[i].ResetPlayer(player.Player, IsLeader && !player.IsLeader, player.IsInvited);
                }
                else
                {
                    m_teamItems[i].ResetNonPlayer(IsLeader);
                }
            }
        }

        /// <summary>
        /// Only slots showing the plus sign react. The clicked slot is remembered even when no
        /// event fires, and the invite event fires only when that slot has no player.
        /// </summary>
        void OnClickItem(TeamRoomPlayerItem item)
        {
            if (item.ShowPlus)
            {
                m_currentSelectItem = item;
                if (m_currentSelectItem.Player == null && OnClickInvitePlayer != null)
                {
                    OnClickInvitePlayer(item);
                }
            }
        }

        /// <summary>
        /// Any toggle change closes the picker. Only a toggle turning on reports a change, and it
        /// passes the toggle's object name as the character.
        /// </summary>
        public void Event_OnToggleValueChanged(Toggle toggle)
        {
            m_characterSelectionRoot.SetActive(false);
            if (toggle.isOn && OnCharacterChange != null)
            {
                OnCharacterChange(toggle.name);
            }
        }

        public void Event_OnClickOpenCharacterSelection()
        {
            m_characterSelectionRoot.SetActive(true);
        }

        public void Event_OnClickCloseCharacterSelection()
        {
            m_characterSelectionRoot.SetActive(false);

        }

        public override bool IsDragging
        {
            get { return false; }
        }

        private bool ShowCharacter
        {
            set
            {
                m_currentCharacter.SetActive(value);
                if (!value) m_characterSelectionRoot.SetActive(false);

            }
        }

        private LobbyTeamTemplate m_teamTemplate;
        private GameObject m_currentCharacter;
        private GameObject m_characterSelectionRoot;
        private List<TeamRoomPlayerItem> m_teamItems = new List<TeamRoomPlayerItem>();
        private TeamRoomPlayerItem m_currentSelectItem;
    }
}
