/*
 * Lays out the player slots of a two-team freestyle room and turns drag and click input into
 * invite, kick and exchange requests. Initialize picks the two team ids from the lobby's first
 * gameplay and must run before InitializeItems, which clones one item per cat slot and mouse slot
 * into each team's layout. UpdatePlayers then maps member data onto those items by team and
 * position order, and CheckSecondTeam handles the collapsible second team of Sym3v3. A drag
 * highlights one drop target, and releasing it raises OnExchangePlayer with the dragged item and
 * that target.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using static Brivabex.Protocol.Battle.GameplayTemplate;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;
using HorizontalLayoutGroup = UnityEngine.UI.HorizontalLayoutGroup;

namespace Brivabex.Main
{
    internal class FreestyleTeamRoomWindow : BaseTeamRoomWindow
    {
        /// <summary>
        /// Items per team id, in position order; only the two ids chosen in Initialize are keys.
        /// </summary>
        private readonly Dictionary<BattleTeamId, List<TeamRoomPlayerItem>> m_teamItems =
            new Dictionary<BattleTeamId, List<TeamRoomPlayerItem>>();

        private Room m_roomTemplate;
        private HorizontalLayoutGroup m_team1Layout;
        private HorizontalLayoutGroup m_team2Layout;
        private TeamRoomPlayerItem m_currentSelectItem;
        /// <summary>
        /// Backing field for ExchangeableItem; change it through the property so the drop hint
        /// follows it.
        /// </summary>
        private TeamRoomPlayerItem m_exchangeableItem;
        private GameObject m_secondTeamButton;
        private GameObject m_secondTeamRoot;
        private BattleTeamId m_team1Id;
        private BattleTeamId m_team2Id;
        private Coroutine m_tipsCoroutine;
        /// <summary>
        /// Lets CheckSecondTeam run its one-time setup on the first UpdatePlayers call only.
        /// </summary>
        private bool m_firstUpdateTeam = true;
        
        [SerializeField]
        private float m_tipsDuration = 3f;

        private bool m_isSym3v3;

        public override void Initialize(LobbyTemplate lobby, bool isLeader)
        {
            base.Initialize(lobby, isLeader);

            // Only the first gameplay entry of the lobby decides the room layout.
            var gameplay = lobby.Gameplays[0].BattleGameplay;
            var roomSize = lobby.Gameplays[0].BattleRoomSize;
            m_roomTemplate = DataConfig.Battle.FindGameplay(gameplay).FindRoom(roomSize);

            m_team1Layout = transform.Find("Team1/Items").GetComponent<HorizontalLayoutGroup>();
            m_team2Layout = transform.Find("Team2/Items").GetComponent<HorizontalLayoutGroup>();

            // 1v1v1v1 shows red and green; Sym3v3 shows red and blue plus the second-team toggle;
            // any other gameplay throws.
            if (gameplay == BattleGameplay.Battle1V1V1V1)
            {
                m_team1Id = BattleTeamId.Red;
                m_team2Id = BattleTeamId.Green;
            }
            else if (gameplay == BattleGameplay.Sym3v3)
            {
                m_team1Id = BattleTeamId.Red;
                m_team2Id = BattleTeamId.Blue;

                m_isSym3v3 = true;

                // These two objects are looked up only for Sym3v3, and CheckSecondTeam touches
                // them only when m_isSym3v3 is set.
                m_secondTeamRoot = transform.Find("Team2").gameObject;
                m_secondTeamButton = transform.Find("OpenSecondTeam").gameObject;
                // Only the leader gets the close button on the second team.
                transform.Find("Team2/Bg/Close").gameObject.SetActive(IsLeader);
                
            }
            else
            {
                throw new System.ArgumentException(gameplay.ToString());
            }
        }

        public override void InitializeItems()
        {
            IsInitialized = true;

            var itemPrefab = transform.Find("PlayerItem").GetComponent<TeamRoomPlayerItem>();

            var team1 = m_roomTemplate.FindTeam(m_team1Id);
            InitializeItems(itemPrefab, m_team1Id, team1.CatCount, team1.MouseCount);

            var team2 = m_roomTemplate.FindTeam(m_team2Id);
            InitializeItems(itemPrefab, m_team2Id, team2.CatCount, team2.MouseCount);

            // Recomputes the horizontal layout input now that the items are children of the
            // layouts.
            m_team1Layout.CalculateLayoutInputHorizontal();
            m_team2Layout.CalculateLayoutInputHorizontal();
        }

        private void InitializeItems(TeamRoomPlayerItem itemPrefab, BattleTeamId teamId, uint catCount, uint mouseCount)
        {
            var teamItems = new List<TeamRoomPlayerItem>();
            // Positions below catCount are cat slots and the rest are mouse slots: with 1 cat and
            // 2 mice, position 0 is Cat and positions 1 and 2 are Mouse.
            for (uint i = 0; i < catCount + mouseCount; i++)
            {
                var isTeam1 = teamId == m_team1Id;
                var startPoint = isTeam1 ? m_team1Layout : m_team2Layout;
                var item = Instantiate(itemPrefab, startPoint.transform);
                item.gameObject.SetActive(true);
                // Each item is named after its layout plus its position, so the layout found at
                // "Team1/Items" yields "Items0", "Items1" and so on.
                item.name = startPoint.name + i;

                var slotData = new TeamRoomDirector.MemberSlotData(teamId.AsTeamPref(),
                    i < catCount ? BattleCharacterPref.Cat : BattleCharacterPref.Mouse, i);
                var playerItem = item.GetComponent<TeamRoomPlayerItem>();
                playerItem.Initialize(null, startPoint, slotData, IsLeader);
                playerItem.OnClickAdd += OnClickItem;
                // Kick requests are forwarded with the item's current player.
                playerItem.OnClickKick += kickedItem => OnClickKickPlayer?.Invoke(kickedItem.Player);
                playerItem.OnDragging += OnDragging;
                playerItem.OnDragComplete += OnDragComplete;

                teamItems.Add(playerItem);
            }

            m_teamItems[teamId] = teamItems;
        }

        public override void UpdatePlayers(List<TeamRoomDirector.MemberData> members)
        {
            // Walks every team of the room template; each of their ids needs items created in
            // InitializeItems, or FindItem's dictionary lookup throws.
            foreach (var team in m_roomTemplate.Teams)
            {
                UpdateItems(team.Id, members);
            }

            CheckSecondTeam();
        }

        private void UpdateItems(BattleTeamId teamId, List<TeamRoomDirector.MemberData> members)
        {
            var team = m_roomTemplate.FindTeam(teamId);
            // For empty slots this flag is passed as showPlus. Only the first empty cat slot and
            // the first empty mouse slot show the add button, and only to the leader. With 1 cat
            // and 3 mice and a player only at position 1, positions 0 and 2 show a plus and
            // position 3 does not.
            var showKickButton = true;
            for (uint i = 0; i < team.CatCount + team.MouseCount; i++)
            {
                // Re-arms the flag where the mouse section starts.
                if (i == team.CatCount)
                    showKickButton = true;
                
                var member = members.Find(m => m.Slot.TeamPref == teamId.AsTeamPref() && m.Slot.PositionOrder == i);

                if (member != null)
                {
                    // Kick is offered only when the viewer leads and the member is not the leader;
                    // invited members show the waiting tip.
                    UpdatePlayerItem(teamId, member.Slot.PositionOrder, member.Player, IsLeader && !member.IsLeader,
                        member.IsInvited);
                }
                else
                {
                    UpdateNonPlayerItem(teamId, i, IsLeader && showKickButton);
                    showKickButton = false;
                }
            }
        }

        private void UpdatePlayerItem(BattleTeamId teamId, uint index, IPlayerDetail player, bool showKickButton,
            bool showWaitingTips)
        {
            var item = FindItem(teamId, i => i.Slot.PositionOrder == index);
            item.ResetPlayer(player, showKickButton, showWaitingTips);
        }

        private void UpdateNonPlayerItem(BattleTeamId teamId, uint index, bool showPlus)
        {
            var item = FindItem(teamId, i => i.Slot.PositionOrder == index);
            item.ResetNonPlayer(showPlus);
        }

        private void CheckSecondTeam()
        {
            // One-time setup: start the leader tip and, for Sym3v3, show the open-second-team
            // button only to a leader whose second team is empty.
            if (m_firstUpdateTeam)
            {
                m_firstUpdateTeam = false;
                // A non-null m_tipsCoroutine keeps a second tip from starting while one is still
                // running.
                if (IsLeader && ShowTips && m_tipsCoroutine == null)
                {
                    m_tipsCoroutine = StartCoroutine(ShowLeaderTips());
                }
                if(m_isSym3v3)
                    m_secondTeamButton.SetActive(IsLeader && !SecondTeamNotEmpty);
            }

            if (m_isSym3v3)
            {
                // Non-leaders see the second team exactly when it has players. For the leader it
                // is forced open once it fills; otherwise it stays as the leader set it with the
                // open and close buttons.
                if (!IsLeader)
                    m_secondTeamRoot.SetActive(SecondTeamNotEmpty);
                else if (SecondTeamNotEmpty)
                {
                    m_secondTeamRoot.SetActive(true);
                    m_secondTeamButton.SetActive(false);
                }
            }
        }

        private IEnumerator ShowLeaderTips()
        {
            // Yields one frame before reading item positions.
            yield return null;
            // The viewer's own item is searched for in team 1 first, then in team 2.
            var selfItem = m_teamItems[m_team1Id].FirstOrDefault(i => i.Player != null && i.Player.IsSelf());
            if (!selfItem)
            {
                selfItem = m_teamItems[m_team2Id].FirstOrDefault(i => i.Player != null && i.Player.IsSelf());
            }

            var tips = transform.Find("LeaderTips");
            tips.position = selfItem.transform.position;
            tips.gameObject.SetActive(true);
            // The tip hides itself after m_tipsDuration seconds, unless a drag stops it first.
            yield return new WaitForSeconds(m_tipsDuration);
            tips.gameObject.SetActive(false);
            m_tipsCoroutine = null;
        }

        private void OnClickItem(TeamRoomPlayerItem item)
        {
            // Only slots showing the add button react, and an empty one raises
            // OnClickInvitePlayer.
            if (!item.ShowPlus)
                return;
            m_currentSelectItem = item;

            if (m_currentSelectItem.Player == null)
            {
                OnClickInvitePlayer?.Invoke(item);
            }
        }

        private void OnDragging(TeamRoomPlayerItem item)
        {
            // Any drag cancels the leader tip at once.
            if (m_tipsCoroutine != null)
            {
                StopCoroutine(m_tipsCoroutine);
                transform.Find("LeaderTips").gameObject.SetActive(false);
                m_tipsCoroutine = null;
            }
            
            // True when the dragged item is in team 1, in which case team 2 is searched first.
            var otherTeam = item.Slot.TeamPref == m_team1Id.AsTeamPref();

            // The first droppable slot in the other team that holds a player or shows a plus wins.
            // Failing that, the first such slot in the same team with the opposite character
            // preference is taken.
            ExchangeableItem = FindItem(otherTeam ? m_team2Id : m_team1Id,
                i => i.IsDroppable && (i.Player != null || i.ShowPlus));

            if (!ExchangeableItem)
            {
                ExchangeableItem = FindItem(item.Slot.TeamPref.AsTeamId(),
                    i => i.IsDroppable && i.Slot.CharacterPref != item.Slot.CharacterPref &&
                         (i.Player != null || i.ShowPlus));
            }
        }

        private void OnDragComplete(TeamRoomPlayerItem item)
        {
            // The exchange is raised only when a target was highlighted; setting the target to
            // null removes its hint.
            if (ExchangeableItem != null)
            {
                OnExchangePlayer?.Invoke(item, ExchangeableItem);
                ExchangeableItem = null;
            }
        }


        public void Event_OnClickOpenSecondTeam()
        {
            m_secondTeamButton.SetActive(false);
            m_secondTeamRoot.SetActive(true);
        }

        public void Event_OnClickCloseSecondTeam()
        {
            // A second team that has players cannot be collapsed.
            if (SecondTeamNotEmpty)
            {
                TipsBox.Show(AppRuntime.StringTable["TeamRoomWindow.CantCloseSecondTeam"]);
            }
            else
            {
                m_secondTeamButton.SetActive(true);
                m_secondTeamRoot.SetActive(false);
            }
        }

        private TeamRoomPlayerItem FindItem(BattleTeamId teamId, System.Predicate<TeamRoomPlayerItem> predicate)
        {
            var teamItems = m_teamItems[teamId];
            return teamItems.Find(predicate);
        }

        private TeamRoomPlayerItem ExchangeableItem
        {
            get => m_exchangeableItem;
            set
            {
                // Moves the drop hint: the old target's hint is switched off before the new one's
                // is switched on, and setting the same item again does nothing.
                if (m_exchangeableItem != value)
                {
                    if (m_exchangeableItem != null)
                        m_exchangeableItem.ShowCanDropHint(false);
                    if (value != null)
                        value.ShowCanDropHint(true);

                    m_exchangeableItem = value;
                }
            }
        }

        /// <summary>
        /// True while any item in either team is being dragged.
        /// </summary>
        public override bool IsDragging => m_teamItems.SelectMany(i => i.Value).Any(x => x.IsDragging);

        /// <summary>
        /// Team 2 counts as non-empty when any of its items holds a player; in 1v1v1v1 this is the
        /// green team.
        /// </summary>
        private bool SecondTeamNotEmpty => m_teamItems[m_team2Id].Any(i => i.Player != null);
    }
}
