/*
 * Runs the team-room screen: it mirrors the server's lobby team into local TeamData and
 * MemberData, shows it in a BaseTeamRoomWindow, and turns window clicks into request coroutines
 * for invite, kick, dismiss, leave, world invite and start match. Server notifications only set
 * flags. Tick then turns those flags into at most one blocking coroutine at a time, tracked in
 * m_coroutine, which refreshes member statuses, sends layout changes made by the leader, or starts
 * the match for members. Layout edits change slots locally and mark members dirty. The dirty slots
 * go to the server after a drag has been idle for m_dragEndDelayDuration seconds. Voice chat is
 * set up with the director, torn down before a network battle and set up again after it.
 */
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Battle;
using Brivabex.Bundles;
using Brivabex.Chat;
using Brivabex.Guide;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using Brivabex.Users;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brivabex.Main
{
    /// <summary>
    /// 组队房director
    /// </summary>
    class TeamRoomDirector : CoroutineDirector, ChatDirector.IHost
    {
        /// <summary>
        /// Local copy of one lobby team. The configs, team id, chat room id and leader id are fixed
        /// at construction, and only Members changes, through Update and UpdateLayout.
        /// </summary>
        public class TeamData
        {
            public readonly LobbyTemplate LobbyConfig;
            public readonly LobbyTeamTemplate TeamConfig;
            public readonly LobbyTeamUid LobbyTeamUid;
            public readonly ChatRoomUid ChatRoomUid;
            public readonly ulong LeaderUserId;
            /// <summary>
            /// Holds one entry per user id in the latest snapshot, including members who are only
            /// invited.
            /// </summary>
            public readonly List<MemberData> Members = new List<MemberData>();

            /// <summary>
            /// Update(team, true) takes every slot position from the snapshot and fills Members, so
            /// the layout is computed before any subscriber is attached.
            /// </summary>
            public TeamData(BattleSnapshot.LobbyTeam team, LobbyTemplate lobbyConfig, LobbyTeamTemplate teamConfig)
            {
                LobbyConfig = lobbyConfig;
                TeamConfig = teamConfig;
                LobbyTeamUid = team.LobbyTeamUid;
                LeaderUserId = team.LeaderUserId;
                ChatRoomUid = team.ChatRoomUid;
                Update(team, true);
            }

            /// <summary>
            /// Raised after every Update and UpdateLayout call, whether or not anything changed.
            /// The director subscribes here to redraw the window.
            /// </summary>
            public event Action OnUpdate;

            /// <summary>
            /// Merges a server snapshot into Members. Removed users are dropped, known users are
            /// refreshed and new users are added. When updatePosition is false, known members keep
            /// their local slots, which lets the leader's unsent layout edits survive a refresh.
            /// </summary>
            public void Update(BattleSnapshot.LobbyTeam team, bool updatePosition)
            {
                var dirty = false;

                // Drops any member whose user id the snapshot no longer contains, so members who
                // left or were kicked disappear here.
                if (Members.RemoveAll(m => team.FindMember(m.UserId) == null) > 0)
                {
                    dirty = true;
                }

                if (team.Members != null)
                {
                    foreach (var member in team.Members)
                    {
                        var member_ = Members.Find(m1 => m1.UserId == member.UserId);
                        if (member_ != null)
                        {
                            member_.Update(member, updatePosition);
                            // Taking positions from the server always forces a relayout, even if
                            // no slot value changed.
                            dirty |= updatePosition;
                        }
                        else
                        {
                            // Clears the UserViewQuery entry for a newly seen user before the
                            // member is added. The new member has a null Player, which
                            // UpdateWindow later fills by querying.
                            AppRuntime.User.UserViewQuery.Clear(member.UserId);
                            Members.Add(new MemberData(this, member));
                            dirty = true;
                        }
                    }
                }

                // Relayout runs only after a removal, an addition or a position update from the
                // server.
                if (dirty)
                {
                    CalculateLayout(true);
                }

                // Fires even when nothing changed, so every Update also redraws the window.
                if (OnUpdate != null)
                {
                    OnUpdate();
                }
            }

            /// <summary>
            /// Called after local slot changes such as a drag exchange. It renumbers positions and
            /// redraws without reading any snapshot.
            /// </summary>
            public void UpdateLayout()
            {
                CalculateLayout(true);

                if (OnUpdate != null)
                {
                    OnUpdate();
                }
            }

            /// <summary>
            /// Renumbers PositionOrder within each TeamPref and CharacterPref group as consecutive
            /// values in the current order, so gaps and duplicates left by swaps are closed.
            /// Members whose slot actually changes become dirty.
            /// </summary>
            private void CalculateLayout(bool updatePosition)
            {
                // The ordering by TeamPref, CharacterPref and then PositionOrder keeps each
                // member's relative place when the numbers are rewritten. The group key carries
                // TeamPref and CharacterPref, which are read back through members.Key.
                var grouped = from m
                              in Members
                              orderby m.Slot.TeamPref, m.Slot.CharacterPref, m.Slot.PositionOrder
                              group m by new ss<BattleTeamPref, BattleCharacterPref>(m.Slot.TeamPref, m.Slot.CharacterPref) into g
                              select g;

                foreach (var members in grouped)
                {
                    var index = (uint)0;
                    // Freestyle numbering starts after the Role0Character slots of the same team.
                    // For example, if that pref has MaxCount 1, two Freestyle members get
                    // positions 1 and 2. If no such pref exists, they start at 0.
                    if (members.Key.CharacterPref == BattleCharacterPref.Freestyle)
                    {
                        var pref = TeamConfig.MemberPrefs.FirstOrDefault(m => m.Team == members.Key.TeamPref && m.Character == BattleCharacterPref.Role0Character);
                        if (pref != null)
                        {
                            index += pref.MaxCount;
                        }
                    }

                    foreach (var member in members)
                    {
                        // UpdatePosition marks the member dirty only when the computed index
                        // differs from its current slot.
                        member.UpdatePosition(member.Slot.TeamPref, member.Slot.CharacterPref, index++);
                    }
                }
            }

            public MemberData FindMember(ulong userId)
            {
                return Members.Find(m => m.UserId == userId);
            }

            /// <summary>
            /// Checks are made in priority order, and the first match wins. A full team with no
            /// pending invites reports the max-member status for ladder and freestyle lobbies, even
            /// for the leader. Any other viewer who is not the leader gets NotLeader.
            /// </summary>
            public TeamStatus Status
            {
                get
                {
                    // The count includes invited members. The max-member statuses apply only when
                    // nobody is still invited; otherwise the checks fall through to the later
                    // ones.
                    if ((uint)Members.Count >= TeamConfig.MaxMemberCount)
                    {
                        if (!Members.Any(m => m.IsInvited))
                        {
                            if (LobbyConfig.BattleEntry == BattleEntry.LadderTournament)
                            {
                                return TeamStatus.LadderTournamentMaxMember;
                            }

                            if (LobbyConfig.BattleEntry == BattleEntry.FreestyleMatch)
                            {
                                return TeamStatus.FreestyleMaxMember;
                            }
                        }
                    }

                    // The leader id is the one stored at construction, compared with the local
                    // user.
                    if (LeaderUserId != AppRuntime.User.Entity.UserId)
                    {
                        return TeamStatus.NotLeader;
                    }

                    // Compares every member's TeamPref with the first member's. For a ladder
                    // tournament, any mix of teams is rejected.
                    if (Members.Any(m => m.Slot.TeamPref != Members[0].Slot.TeamPref))
                    {
                        if (LobbyConfig.BattleEntry == BattleEntry.LadderTournament)
                        {
                            return TeamStatus.DifferentTeam;
                        }

                        if (LobbyConfig.BattleEntry == BattleEntry.FreestyleMatch)
                        {
                            // For freestyle, a mixed team is allowed only when the member count
                            // equals the total player count of the room from the lobby's first
                            // gameplay. For example, a room of 4 with 3 mixed members gives
                            // DifferentTeam.
                            var gameplay = LobbyConfig.Gameplays[0];
                            var battleGameplay = DataConfig.Battle.FindGameplay(gameplay.BattleGameplay);
                            var room = battleGameplay.FindRoom(gameplay.BattleRoomSize);
                            if (Members.Count != room.TotalPlayerCount)
                            {
                                return TeamStatus.DifferentTeam;
                            }
                        }
                    }

                    // Reached only by the leader with a valid team layout. Pending invitations
                    // hold the start until they are answered.
                    if (Members.Any(m => m.IsInvited))
                    {
                        return TeamStatus.WaitForMember;
                    }

                    return TeamStatus.CanStart;
                }
            }

            /// <summary>
            /// True when any member has a local slot change that the server has not accepted yet.
            /// </summary>
            public bool IsDirty
            {
                get
                {
                    return Members.Any(m => m.IsDirty);
                }
                // Any assignment clears the flag on every member. Callers assign after the server
                // has answered a position change.
                set
                {
                    foreach (var member in Members)
                    {
                        member.IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Possible states of the team
        /// </summary>
        public enum TeamStatus
        {
            CanStart,
            DifferentTeam,
            WaitForMember,
            NotLeader,
            LadderTournamentMaxMember,
            FreestyleMaxMember
        }

        /// <summary>
        /// Mutable slot (team pref, character pref, order), shared by reference through
        /// MemberData.Slot and changed in place by UpdatePosition.
        /// </summary>
        public class MemberSlotData
        {
            public BattleTeamPref TeamPref;
            public BattleCharacterPref CharacterPref;
            public uint PositionOrder;

            public MemberSlotData(BattleTeamPref teamPref, BattleCharacterPref characterPref, uint positionOrder)
            {
                TeamPref = teamPref;
                CharacterPref = characterPref;
                PositionOrder = positionOrder;
            }
        }

        /// <summary>
        /// One member of the local TeamData, either joined or invited. It keeps the slot, status
        /// flags and loaded player details.
        /// </summary>
        public class MemberData
        {
            public readonly TeamData Team;
            public readonly ulong UserId;
            /// <summary>
            /// Set once from the leader id stored when the team was created.
            /// </summary>
            public readonly bool IsLeader;
            public MemberSlotData Slot;
            public bool IsJoined;
            public bool IsInvited;
            public bool IsLeft;
            /// <summary>
            /// Set by UpdatePosition when the slot changes and cleared through TeamData.IsDirty.
            /// ChangeTeamMemberPositions sends only members with this flag set.
            /// </summary>
            public bool IsDirty;
            /// <summary>
            /// Null until CoUpdateWindow fills it from UserViewQuery. While it is null,
            /// IsTutorialCompleted reports false.
            /// </summary>
            public IPlayerDetail Player;

            /// <summary>
            /// The Slot is built from the same values Update then applies, so a new member does not
            /// start dirty.
            /// </summary>
            public MemberData(TeamData team, LobbyTeamSnapshot.TeamSlot member)
            {
                Team = team;
                UserId = member.UserId;
                IsLeader = member.UserId == team.LeaderUserId;
                Slot = new MemberSlotData(member.BattleTeamPref, member.BattleCharacterPref, member.PositionOrder);
                Update(member, true);
            }

            /// <summary>
            /// Statuses other than Joined and Invited leave both flags false.
            /// </summary>
            public void Update(LobbyTeamSnapshot.TeamSlot member, bool updatePosition)
            {
                if (updatePosition)
                {
                    UpdatePosition(member.BattleTeamPref, member.BattleCharacterPref, member.PositionOrder);
                }

                IsJoined = member.Status == LobbyTeamSnapshot.TeamSlotStatus.Joined;
                IsInvited = member.Status == LobbyTeamSnapshot.TeamSlotStatus.Invited;
                IsLeft = false;
            }

            /// <summary>
            /// Writing identical values is a no-op, which keeps a member clean when a relayout
            /// leaves it in place.
            /// </summary>
            public void UpdatePosition(BattleTeamPref teamPref, BattleCharacterPref characterPref, uint positionOrder)
            {
                if (Slot.TeamPref == teamPref && Slot.CharacterPref == characterPref && Slot.PositionOrder == positionOrder)
                {
                    return;
                }

                Slot.TeamPref = teamPref;
                Slot.CharacterPref = characterPref;
                Slot.PositionOrder = positionOrder;
                IsDirty = true;
            }

            /// <summary>
            /// Builds the wire form of this member's current slot for ExchangeLobbyTeamMemberPrefs.
            /// </summary>
            public ChangeLobbyTeamMemberPrefs.TeamSlot ToMessage()
            {
                var slot = new ChangeLobbyTeamMemberPrefs.TeamSlot();

                slot.BattleTeamPref = Slot.TeamPref;
                slot.BattleCharacterPref = Slot.CharacterPref;
                slot.PositionOrder = Slot.PositionOrder;
                slot.UserId = UserId;

                return slot;
            }

            /// <summary>
            /// 是否完成了该类型比赛的教程
            /// </summary>
            public bool IsTutorialCompleted
            {
                // Which tutorials are required depends on the team's lobby type. SpecialBattle
                // checks the Cheese tutorial for this member's character pref, TournamentFreestyle
                // checks Tournament, and TournamentRandomPair needs both.
                get
                {
                    if (Player == null)
                    {
                        return false;
                    }
                    else
                    {
                        switch (Team.LobbyTeamUid.Type)
                        {
                            case LobbyType.SpecialBattle:
                                return Player.TutorialProgress.IsCompleted(Slot.CharacterPref, BattleGameplay.Cheese);
                            case LobbyType.TournamentFreestyle:
                                return Player.TutorialProgress.IsCompleted(BattleGameplay.Tournament);
                            case LobbyType.TournamentRandomPair:
                                return Player.TutorialProgress.IsCompleted(BattleGameplay.Cheese) &&
                                       Player.TutorialProgress.IsCompleted(BattleGameplay.Tournament);
                            default:
                                // Lobby types other than the three above throw, as Create and
                                // Awake do.
                                throw new ArgumentOutOfRangeException(Team.LobbyTeamUid.Type.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number of seconds after the last drag frame before a delayed status refresh or a blocked
        /// position send may run.
        /// </summary>
        [SerializeField]
        float m_dragEndDelayDuration = 5.0f;

        LobbyTemplate m_lobbyConfig;
        LobbyTeamTemplate m_teamConfig;

        /// <summary>
        /// The director's Window cast to BaseTeamRoomWindow, assigned in Awake. ShowTips and every
        /// UI update go through it.
        /// </summary>
        BaseTeamRoomWindow m_window;
        /// <summary>
        /// Built from the team id the first time voice chat starts, then reused for later restarts.
        /// </summary>
        ChatRoomUid m_chatRoomUid;               

        GvoiceController m_gvoiceController;
        /// <summary>
        /// The one message box this director holds. It is disposed before a new one is shown and
        /// disposed again in OnDispose.
        /// </summary>
        MessageBox m_messageBox;

        /// <summary>
        /// Lobby team of local player
        /// </summary>
        TeamData m_team;

        /// <summary>
        /// 为true的时候检查是否有玩家离开,处理教程中有人离开,有人加入的情况
        /// </summary>
        bool m_teamStatusChanged;
        /// <summary>
        /// Set when a non-leader learns that the team's battle application changed. Tick then runs
        /// StartMatch, which clears the flag.
        /// </summary>
        bool m_battleStatusChanged;


        /// <summary>
        /// Coroutine currently running
        /// </summary>
        Coroutine m_coroutine;

        /// <summary>
        /// 等待更新队伍位置时,最多等待到这个时间点  防止连续出现network error和manual kicked
        /// </summary>
        float m_dragEndTime;

        /// <summary>
        /// 发送更新队伍位置的请求时阻塞更新队伍状态的请求  防止连续出现network error和manual kicked
        /// </summary>
        bool m_blockRequest;

        /// <summary>
        /// Last result carried by a NotifyLobbyTeamStatusChange for this team. Tick shows it to a
        /// non-leader once the team is gone.
        /// </summary>
        NotifyLobbyTeamStatusChange.Result m_teamResult;

        /// <summary>
        /// 当前选择的角色偏好 用于自由组队匹配
        /// </summary>
        Nullable<BattleCharacterPref> m_characterPref;

        /// <summary>
        /// create a TeamroomDirector instance
        /// </summary>
        public static TeamRoomDirector Create(bool showTips)
        {
            // Assumes the user currently has a lobby team; the prefab is chosen from its lobby
            // type.
            var snapshot = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;

            // The placeholder takes the enum name. For example, SpecialBattle loads
            // "Prefabs/Directors/CheeseTeamRoomDirector.prefab".
            string prefabName = "Prefabs/Directors/{0}TeamRoomDirector.prefab";

            switch (snapshot.LobbyTeamUid.Type)
            {
                case LobbyType.SpecialBattle:
                    prefabName = string.Format(prefabName, BattleGameplay.Cheese);
                    break;
                case LobbyType.TournamentFreestyle:
                    prefabName = string.Format(prefabName, BattleGameplay.Tournament);
                    break;
                case LobbyType.TournamentRandomPair:
                    // This case fills the name from a BattleEntry value, while the other two cases
                    // use BattleGameplay values.
                    prefabName = string.Format(prefabName, BattleEntry.LadderTournament);
                    break;
                default:
                    throw new ArgumentException(snapshot.LobbyTeamUid.Type.ToString());
            }


            var assetRef = AppRuntime.AssetDepot.Load<TeamRoomDirector>(prefabName);
            var director = GameDirector.CreateClone<TeamRoomDirector>(assetRef.Asset);
            // The ShowTips setter writes to m_window, which Awake assigns, so it can only be set
            // once the clone exists.
            director.ShowTips = showTips;
            // A freestyle tournament team starts with Cat as the chosen character pref. Other
            // types keep null until the window reports a change.
            if (snapshot.LobbyTeamUid.Type == LobbyType.TournamentFreestyle)
            {
                director.m_characterPref = BattleCharacterPref.Cat;
            }
            return director;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected override void Awake()
        {
            // Reads the current lobby team again; without one the director cannot be built, so it
            // throws.
            base.Awake();

            var team = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
            if (team == null)
            {
                throw new InvalidOperationException("Team not exist");
            }

            // Both configs are looked up by the team's lobby type and shared with TeamData and the
            // window.
            m_lobbyConfig = DataConfig.User.Lobby.Lobbies.FindElement(team.LobbyTeamUid.Type);
            m_teamConfig = DataConfig.User.Lobby.LobbyTeams.FindElement(team.LobbyTeamUid.Type);

            m_team = new TeamData(team, m_lobbyConfig, m_teamConfig);
            // Every team update now redraws the window through UpdateWindow.
            m_team.OnUpdate += () => UpdateWindow();

            m_window = (BaseTeamRoomWindow)Window;
            m_window.Initialize(m_lobbyConfig, IsTeamLeader);
            m_window.ResetInvitationSendTime(AppRuntime.User.Entity.Battle.LastWorldInvitationTime);
            m_window.OnDisposing += () => End();
            // These click handlers use plain CreateCoroutine, not the blocking form, so they can
            // run beside a coroutine started by Tick. Those that send requests wait on
            // AppRuntime.User.Requesting first.
            m_window.OnClickInvitePlayer += item => CreateCoroutine(InvitePlayer(item.Slot.TeamPref, item.Slot.CharacterPref, item.Slot.PositionOrder));
            m_window.OnClickKickPlayer += player => CreateCoroutine(KickPlayer(player));
            m_window.OnClickDismiss += () => CreateCoroutine(DismissTeam());
            m_window.OnClickLeave += () => CreateCoroutine(LeaveTeam());
            m_window.OnClickStart += () => CreateCoroutine(StartMatch());
            m_window.OnClickWolrdInvite += () => CreateCoroutine(WorldInvite());
            m_window.OnExchangePlayer += OnExchangePlayer;
            m_window.OnCharacterChange += this.OnCharacterChange;
            // Opens chat for the team's room by pushing a ChatProxyDirector. This director serves
            // as its host through ChatDirector.IHost.
            m_window.ChatButton.OnClick += () => PushDirector = ChatProxyDirector.Create(this, m_team.ChatRoomUid);

            // These subscriptions hold references to the window's chat button and are removed in
            // OnDispose.
            AppRuntime.User.ChatRooms.OnRedPointChange += m_window.ChatButton.ShowRedHint;
            AppRuntime.User.ChatRooms.OnNewMessageBubble += m_window.ChatButton.ShowNewMessage;
            m_window.ChatButton.ShowRedHint(AppRuntime.User.ChatRooms.HasUnremindChatMessges);

            // The first status refresh takes every position from the server and occupies the
            // single blocking slot.
            CreateBlockingCoroutine(CoInitialize());
            // From here on, team and application status notifications reach OnProcessNotification
            // until OnDispose unregisters it.
            AppRuntime.User.Entity.Notifications.RegisterProcessor(OnProcessNotification);

            this.InitializeGvoiceController();

            this.Log("Join {0}", team.LobbyTeamUid);
        }

        private void InitializeGvoiceController()
        {
            // Keeps the same room id across the restart that follows a network battle.
            if (m_chatRoomUid == null)
            {
                m_chatRoomUid = ChatRoomUid.CreateLobbyTeam(m_team.LobbyTeamUid);
            }

            // Adds a new GvoiceController component on each call. StartMatch calls
            // DisposeComponentOnly on the previous one before calling this again.
            m_gvoiceController = gameObject.AddComponent<GvoiceController>();
            m_gvoiceController.Initialize(m_chatRoomUid.ToString(), User.UserId);

            // StartMatch unsubscribes this handler before a battle, so the later call here leaves
            // a single subscription.
            m_window.OnClickGVoiceButton += OnClickGvoiceButton;
            m_window.RefreshGVoiceButtonStatus();
        }

        private void OnClickGvoiceButton(bool enable)
        {
            m_gvoiceController.Enabled = enable;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        IEnumerator CoInitialize()
        {
            // Forces positions from the server and sends the request as blocking.
            yield return CreateCoroutine(UpdateTeamMemberStatuses(true, true));
        }

        /// <summary>
        /// Clean up
        /// </summary>
        protected override void OnDispose()
        {
            // The user-side cleanup runs only when AppRuntime.User is available. It undoes the
            // registrations made in Awake and removes the team's chat room.
            if (AppRuntime.User)
            {
                AppRuntime.User.Entity.Notifications.UnregisterProcessor(OnProcessNotification);
                AppRuntime.User.ChatRooms.OnRedPointChange -= m_window.ChatButton.ShowRedHint;
                AppRuntime.User.ChatRooms.OnNewMessageBubble -= m_window.ChatButton.ShowNewMessage;

                AppRuntime.User.ChatRooms.Remove(m_team.ChatRoomUid);
            }

            // Disposes any message box that is still open, whether it showed an error or a leave
            // confirmation.
            Dvm.DisposableObject.SafeDispose(ref m_messageBox);

            base.OnDispose();
        }

        /// <summary>
        /// Update Status
        /// </summary>
        /// <returns>Transfer door</returns>
        public override GameDirector Tick()
        {
            // Team logic runs only while the base Tick keeps this director current (it returns
            // this).
            var transferDoor = base.Tick();
            if (transferDoor == this)
            {
                if (Team != null)
                {
                    // Each frame of dragging pushes the deadline forward. If the drag ends at t=12
                    // with the default 5 seconds, delayed work can run after t=17.
                    if (m_window.IsDragging)
                    {
                        m_dragEndTime = Time.time + m_dragEndDelayDuration;
                    }

                    //队员离开等状态改变后通知队长
                    if (m_teamStatusChanged && m_coroutine == null && m_dragEndTime < Time.time)
                    {
                        // A notification refresh waits for the drag deadline and for any running
                        // blocking coroutine.
                        this.CreateBlockingCoroutine(this.UpdateTeamMemberStatuses());
                    }

                    // 队长改变队伍位置通知服务器
                    if (IsTeamLeader && m_team.IsDirty && m_coroutine == null)
                    {
                        // A send that earlier got no response is retried only after the drag
                        // deadline. Normal sends go out as soon as nothing else is running.
                        if (!m_blockRequest || m_dragEndTime < Time.time)
                        {
                            // m_blockRequest is passed as the blocking flag, so a retry after a
                            // lost response is sent as a blocking request.
                            this.CreateBlockingCoroutine(this.ChangeTeamMemberPositions(m_blockRequest));
                        }
                    }

                    // 队员在队伍配置改变后自动进入战斗队列
                    if (!IsTeamLeader && m_battleStatusChanged && m_coroutine == null)
                    {
                        // Lets a member follow the leader into the queue. StartMatch skips
                        // straight to the battle check for non-leaders.
                        this.CreateBlockingCoroutine(this.StartMatch());
                    }

                    //长时间不请求服务器会自动连接超时 更新队伍状态会自动重连
                    if (AppRuntime.User.NetStream == null && m_coroutine == null)
                    {
                        // Sending a status request while the net stream is null reconnects; a
                        // blocking refresh is used for it.
                        this.CreateBlockingCoroutine(this.UpdateTeamMemberStatuses(blocking: true));
                    }
                }
                else if (m_coroutine == null)
                {
                    // Reached when the current lobby team is missing or belongs to another team. A
                    // non-leader whose last notification was not Ok sees that result's message and
                    // ends when it is closed.
                    if (!IsTeamLeader && m_teamResult != NotifyLobbyTeamStatusChange.Result.Ok)
                    {
                        // The string table key is built from the result name, following the same
                        // pattern used for every server result in this director.
                        var id = string.Format("NotifyLobbyTeamStatusChange.Result.{0}", m_teamResult);
                        this.CreateBlockingCoroutine(this.ShowErrorMessage(
                            AppRuntime.StringTable[id], i => { End(); }));
                    }
                    else
                    {
                        // Returning null instead of this director ends its turn once the team is
                        // gone and no message is pending.
                        return null;
                    }
                }
            }

            return transferDoor;
        }

        private bool OnProcessNotification(ulong sequence, Dvm.Message message)
        {
            // Returning true marks a notification as handled. Only status changes for this team's
            // id are taken, and each only sets flags for Tick.
            if (message is NotifyLobbyTeamStatusChange)
            {
                var notification = (NotifyLobbyTeamStatusChange)message;
                if (notification.LobbyTeamUid == m_team.LobbyTeamUid)
                {
                    m_teamResult = notification.R;
                    m_teamStatusChanged = true;
                    return true;
                }
            }
            else
            {
                // Application status changes matter only to non-leaders, because the leader starts
                // the queue itself.
                if (!IsTeamLeader && message is NotifyLobbyApplicationStatusChange)
                {
                    var notification = (NotifyLobbyApplicationStatusChange)message;
                    var battle = AppRuntime.User.Entity.Battle.CurrentBattle;
                    // The notification must match both the lobby id and the application id of the
                    // current battle.
                    if (battle != null && notification.LobbyUid == battle.LobbyUid && notification.ApplicationId == battle.ApplicationId)
                    {
                        m_battleStatusChanged = true;
                        return true;
                    }
                    else if (battle == null)
                    {
                        // With no current battle, the notification is consumed and any pending
                        // auto-start is cancelled.
                        m_battleStatusChanged = false;
                        return true;
                    }
                }
            }

            // Anything else is left to other processors.
            return false;
        }

        private void OnExchangePlayer(TeamRoomPlayerItem item1, TeamRoomPlayerItem item2)
        {
            // Dropping an empty slot onto an empty slot changes nothing.
            if (item1.Player == null && item2.Player == null)
            {
                return;
            }

            //将先选中player的slot信息赋值给后选中的 这里两个人一起计算是因为双方有可能是改变同一个slot
            var ex1 = ExchangeMemberPosition(item1, item2);
            // Each call moves one item's player into the other item's slot. Dragging a player onto
            // an empty slot moves only that player, while two players swap. Both calls run so that
            // neither result is skipped.
            var ex2 = ExchangeMemberPosition(item2, item1);
            // A relayout renumbers the groups and redraws. The members it marks dirty are sent to
            // the server later by Tick.
            if (ex1 || ex2)
            {
                // 自己的数据时改变一下记录的Dirty 然后把位置进行重新排序，然后进行“配置改变后通知服务器”
                m_team.UpdateLayout();
            }
        }

        private bool ExchangeMemberPosition(TeamRoomPlayerItem from, TeamRoomPlayerItem to)
        {
            if (from.Player != null)
            {
                // The player is looked up by user id. A player no longer in the team is ignored.
                var otherMember = m_team.FindMember(((IPlayer)from.Player).UserId);
                if (otherMember != null)
                {
                    // The slot values are read from the target item, which still holds its old
                    // slot.
                    otherMember.UpdatePosition(to.Slot.TeamPref, to.Slot.CharacterPref, to.Slot.PositionOrder);

                    return true;
                }
            }

            return false;
        }

        private void UpdateWindow()
        {
            // Members whose Player is still null need their details loaded before the window can
            // draw them.
            var missingUserIds = m_team.Members.Where(m => m.Player == null);
            if (missingUserIds.Any())
            {
                // The coroutine loads the missing details and then calls UpdateWindow again.
                CreateCoroutine(CoUpdateWindow());
            }
            else
            {
                // Only fully loaded members are drawn, and the status button reflects
                // TeamData.Status.
                m_window.UpdatePlayers(m_team.Members);
                m_window.ResetStatus(m_team.Status);
            }
        }

        private void OnCharacterChange(string value)
        {
            // The window passes the enum member name as a string. Parse throws if the string
            // matches no BattleCharacterPref.
            m_characterPref = (BattleCharacterPref)Enum.Parse(typeof(BattleCharacterPref), value);
        }
  
        IEnumerator CoUpdateWindow()
        {
            // The query is built lazily, so it is run again each time it is read, including after
            // Player values are assigned.
            var newMembers = from m in m_team.Members where m.Player == null select m;
            if (newMembers.Any())
            {
                // One UserViewQuery request covers all members without details, and the coroutine
                // waits for it to finish.
                var query = AppRuntime.User.UserViewQuery.Query(this, from m in newMembers select m.UserId);
                yield return query;

                foreach (var member in newMembers)
                {
                    // Fills each member from the query result by user id.
                    member.Player = query[member.UserId];
                }
            }

            // Window items are built once, on the first pass that has player data.
            if (!m_window.IsInitialized)
            {
                m_window.InitializeItems();
            }

            // Draws the members, or starts another load if any Player is still null.
            UpdateWindow();
        }

        /// <summary>
        /// Create a coroutine that does not allow other coroutines running simultaneously
        /// </summary>
        void CreateBlockingCoroutine(IEnumerator coroutine)
        {
            // Only one blocking coroutine may run. Tick checks m_coroutine before each start; a
            // second start throws.
            if (m_coroutine != null)
            {
                throw new InvalidOperationException("Already started a blocking coroutine");
            }

            // The wrapper, not the inner coroutine, is tracked, so that it can clear the slot when
            // it finishes.
            m_coroutine = CreateCoroutine(CoBlockingCoroutine(coroutine));
        }

        IEnumerator CoBlockingCoroutine(IEnumerator coroutine)
        {
            try
            {
                yield return CreateCoroutine(coroutine);
            }
            finally
            {
                // Clearing in finally frees the slot when the wrapper ends, so Tick can start the
                // next blocking task.
                m_coroutine = null;
            }
        }

        IEnumerator UpdateTeamMemberStatuses(bool forceUpdatePosition = false, bool blocking = false)
        {
            // The flag is cleared before the request, so a notification that arrives during the
            // request triggers another refresh.
            m_teamStatusChanged = false;

            // Sent first as non-blocking, unless blocking was asked for.
            var request = AppRuntime.User.UpdateLobbyTeamStatus(blocking);
            yield return request;

            // A non-blocking request with no response is retried as blocking, after any other
            // request in progress has finished.
            if (!blocking && request.ResponseMessage == null)
            {
                while (AppRuntime.User.Requesting)
                {
                    yield return null;
                }

                request = AppRuntime.User.UpdateLobbyTeamStatus(blocking: true);
                yield return request;
            }

            // The response is read only while the current lobby team is still this team.
            if (Team != null)
            {
                // Assumes a response is present here, which the blocking retry is relied on to
                // give.
                var response = (LobbyTeamStatusUpdatedEvent)request.ResponseMessage;

                if (response.R == LobbyTeamStatusUpdatedEvent.Result.Ok)
                {
                    switch (Team.Status)
                    {
                        case LobbyTeamSnapshot.TeamStatus.Exist:
                            // The leader keeps local positions unless forceUpdatePosition is set.
                            // Members always take the server's layout.
                            m_team.Update(Team, forceUpdatePosition || !IsTeamLeader);
                            break;
                        case LobbyTeamSnapshot.TeamStatus.NotExist:
                            {
                                // The team is gone on the server, so closing the message ends the
                                // director.
                                var id = "LobbyTeamStatusUpdatedEvent.Result.TeamNotExist";

                                yield return CreateCoroutine(ShowErrorMessage(AppRuntime.StringTable[id], i => { End(); }));
                                break;
                            }
                    }
                }
                else if (response.R == LobbyTeamStatusUpdatedEvent.Result.UserKicked)
                {
                    // A kick result only shows a message; Tick and the Team check deal with what
                    // follows.
                    var id = string.Format("LobbyTeamStatusUpdatedEvent.Result.{0}", response.R);

                    yield return CreateCoroutine(ShowErrorMessage(AppRuntime.StringTable[id]));
                }
                else
                {
                    // Any other failure ends the director when its message is closed.
                    var id = string.Format("LobbyTeamStatusUpdatedEvent.Result.{0}", response.R);

                    yield return CreateCoroutine(ShowErrorMessage(AppRuntime.StringTable[id], i => { End(); }));
                }
            }
        }

        IEnumerator ShowErrorMessage(string message, Action<int> OnClose = null)
        {
            // Replaces any open message box, so at most one is held in m_messageBox.
            Dvm.DisposableObject.SafeDispose(ref m_messageBox);
            m_messageBox = MessageBox.Show(message, PopupBox.Button.Ok, onClose: OnClose);
            yield return m_messageBox;
        }

        IEnumerator ChangeTeamMemberPositions(bool blocking = true)
        {
            // Returns at once when no member is dirty, which lets StartMatch and InvitePlayer call
            // it without checking first.
            if (!m_team.IsDirty)
            {
                yield break;
            }

            // Only members with unsent slot changes go into the request.
            var members = from m in m_team.Members where m.IsDirty select m.ToMessage();
            var request = AppRuntime.User.ExchangeLobbyTeamMemberPrefs(members, blocking);
            yield return request;

            var response = request.ResponseMessage as LobbyTeamMemberPrefsExchangedEvent;
            // With no response, the dirty flags stay set and m_blockRequest delays the next try
            // until the drag deadline passes.
            if (response == null)
            {
                m_blockRequest = true;
            }
            else
            {
                if (response.R == LobbyTeamMemberPrefsExchangedEvent.Result.Ok)
                {
                    // The server accepted the layout, so nothing is resent.
                    m_team.IsDirty = false;
                }
                else if (response.R == LobbyTeamMemberPrefsExchangedEvent.Result.UserKicked)
                {
                    TipsBox.Show(AppRuntime.StringTable["LobbyTeamMemberPrefsExchangedEvent.Result." + response.R.ToString()]);

                    // After a kick, all positions are reloaded from the server before the dirty
                    // flags are cleared.
                    yield return CreateCoroutine(UpdateTeamMemberStatuses(true));

                    m_team.IsDirty = false;
                }
                else
                {
                    // Other failures show the result and clear the flags. The local layout is not
                    // reverted and is not resent.
                    yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamMemberPrefsExchangedEvent.Result." + response.R.ToString()]);

                    m_team.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// 队长解散队伍
        /// </summary>
        IEnumerator DismissTeam()
        {
            // Confirmation is asked only when others are in the team. Option 0 (Ok) confirms.
            if (Team.Members.Length > 1)
            {
                var dismissConfirm = false;
                yield return MessageBox.ShowOkCancel(AppRuntime.StringTable["TeamRoomWindow.Dissmiss"],
                    index =>
                    {
                        dismissConfirm = index == 0;
                    });

                if (!dismissConfirm)
                {
                    yield break;
                }
            }

            var request = AppRuntime.User.DismissLobbyTeam();
            yield return request;

            // Assumes a response arrives. Ok ends the director, and anything else shows the
            // result.
            var response = (LobbyTeamDismissedEvent)request.ResponseMessage;
            if (response.R != LobbyTeamDismissedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamDismissedEvent.Result." + response.R.ToString()]);
            }
            else
            {
                // Only a successful dismissal closes the room.
                End();
            }
        }

        /// <summary>
        /// 队员离开队伍
        /// </summary>
        IEnumerator LeaveTeam()
        {
            var leaveConfirm = false;
            // Kept in m_messageBox so that a later error box or OnDispose can dispose of this
            // prompt.
            Dvm.DisposableObject.SafeDispose(ref m_messageBox);
            m_messageBox = MessageBox.ShowOkCancel(AppRuntime.StringTable["TeamRoomWindow.Leave"],
                index =>
                {
                    leaveConfirm = index == 0;
                });
            yield return m_messageBox;

            if (!leaveConfirm)
            {
                yield break;
            }

            // Waits for any request in progress so that the leave request is not sent alongside
            // it.
            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            var request = AppRuntime.User.LeaveLobbyTeam();
            yield return request;

            var response = (LobbyTeamLeftEvent)request.ResponseMessage;
            if (response.R != LobbyTeamLeftEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamLeftEvent.Result." + response.R.ToString()]);
            }
            else
            {
                // Only a successful leave closes the room.
                End();
            }
        }

        /// <summary>
        /// 开始匹配
        /// </summary>
        IEnumerator StartMatch()
        {
            // Cleared first, so a notification that arrives while this runs starts the flow again.
            m_battleStatusChanged = false;

            if (IsTeamLeader)
            {
                // The leader waits until no request is in progress and no drag is active, then
                // sends any dirty layout as blocking so the server holds the final positions.
                while (AppRuntime.User.Requesting || m_window.IsDragging)
                {
                    yield return null;
                }

                if (m_team.IsDirty)
                {
                    yield return CreateCoroutine(ChangeTeamMemberPositions(blocking: true));
                }

                // A solo leader may first be sent to a guide or a local newbie battle instead of
                // applying.
                if (m_team.Members.Count == 1)
                {
                    // isCat is true when the local member's CharacterPref is Role0Character.
                    var isCat = m_team.FindMember(this.User.UserId).Slot.CharacterPref == BattleCharacterPref.Role0Character;
                    var guideCatChapers = false;
                    if (this.IsGuideRequired(isCat, out guideCatChapers))
                    {
                        var msgId = guideCatChapers ? "GameplayDirector.ContinueCatGuide" : "GameplayDirector.ContinueMouseGuide";
                        yield return GuideRootDirector.CreateCheeseNormal(true, false, msgId);
                    }

                    // The guide check is repeated after the guide, and the start is dropped if it
                    // is still required.
                    if (this.IsGuideRequired(isCat, out guideCatChapers))
                    {
                        yield break;
                    }

                    // When a predefined local battle is available and queues Ok, no team
                    // application is sent. Otherwise the flow goes on to apply.
                    var localBattleIsCat = false;
                    if (this.IsLocalNetWork(isCat, out localBattleIsCat))
                    {
                        var localGameplayDirector = LocalGameplayDirector.Create(localBattleIsCat);
                        yield return localGameplayDirector;
                        // QueueOk ends the flow here. Any other outcome goes on to
                        // ApplyTeamBattle.
                        if (localGameplayDirector.QueueOk)
                        {
                            yield break;
                        }
                    }
                }
                else
                {
                    // Any member with details not yet loaded counts as incomplete and blocks the
                    // start; such a member is named by user id.
                    var member = m_team.Members.FirstOrDefault(m => !m.IsTutorialCompleted);
                    if (member != null)
                    {
                        var msg = string.Format(AppRuntime.StringTable["TeamRoomDirector.TeamMemberTutorialNotComplete"], member.Player != null ? member.Player.DisplayName : member.UserId.ToString());
                        yield return MessageBox.Show(msg);
                        yield break;
                    }
                }

                // m_characterPref may be null; it is set only for freestyle tournaments or through
                // the window.
                var request = AppRuntime.User.ApplyTeamBattle(m_characterPref);
                yield return request;

                var response = (TeamBattleAppliedEvent)request.ResponseMessage;
                // A failure result stops the flow only if no battle exists. If a battle already
                // exists, the flow goes on to the queue.
                if (response.R != TeamBattleAppliedEvent.Result.Ok && this.Battle == null)
                {
                    yield return MessageBox.Show(AppRuntime.StringTable["TeamBattleAppliedEvent.Result." + response.R.ToString()]);
                    yield break;
                }
            }

            // Members arrive here directly, and without a current battle there is nothing to queue
            // for.
            if (this.Battle == null)
            {
                yield break;
            }

            // Only the leader can abort the queue. The lack count is hidden for random-pair
            // tournaments.
            var queue = BattleQueueDirector.Create(isAbortable: IsTeamLeader, showLackCount: m_team.LobbyTeamUid.Type != LobbyType.TournamentRandomPair);
            yield return queue;

            if (queue.Result == BattleQueueDirector.QueueResult.Ok)
            {
                // A queue that ends Ok must leave a started battle; anything else throws.
                if (this.Battle == null || this.Battle.IsStarted == false)
                {
                    throw new InvalidOperationException("no battle");
                }
                // Voice for the team room stops during the network battle and is restarted with
                // the same room id when it returns.
                this.m_gvoiceController.DisposeComponentOnly();
                m_window.OnClickGVoiceButton -= OnClickGvoiceButton;

                yield return BattleRootDirector.CreateNetwork(string.Format("{0}:{1}", Battle.ServerAddress, Battle.ServerPort), AppRuntime.User.Entity.UserId, Battle.LoginToken, Battle.SceneName);
                InitializeGvoiceController();
            }
        }

        private bool IsGuideRequired(bool isCat, out bool guideCatChapters)
        {
            // Reads the local user's Cheese tutorial progress for each role.
            var guideCatProcess = !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Cat, BattleGameplay.Cheese);
            var guideMouseProcess = !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Mouse, BattleGameplay.Cheese);

            if (isCat)
            {
                guideCatChapters = guideCatProcess;
                return guideCatProcess;
            }

            guideCatChapters = !guideMouseProcess;
            return guideMouseProcess;
        }

        private bool IsLocalNetWork(bool isCat, out bool localBattleIsCat)
        {
            // Defaults to false, so every false return also reports a mouse battle.
            localBattleIsCat = false;

            // Both the client's predefined-battle switch and a FreestyleMatch lobby are required.
            // Then a newbie battle must be available for the role that matches isCat.
            if (AppRuntime.ClientConfig.EnablePredefinedBattle && m_lobbyConfig.BattleEntry == BattleEntry.FreestyleMatch)
            {
                if (AppRuntime.User.Entity.FreestyleMatch.CanStartNewbieBattle(CharacterRole.Cat) && isCat)
                {
                    localBattleIsCat = true;
                }
                else if (AppRuntime.User.Entity.FreestyleMatch.CanStartNewbieBattle(CharacterRole.Mouse) && !isCat)
                {
                    localBattleIsCat = false;
                }
                else
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 邀请玩家
        /// </summary>
        IEnumerator InvitePlayer(BattleTeamPref teamPref, BattleCharacterPref characterPref, uint index)
        {
            // A MaxMemberCount of 0 means no limit. Invited members count toward the maximum.
            if (m_teamConfig.MaxMemberCount != 0 && m_team.Members.Count >= m_teamConfig.MaxMemberCount)
            {
                TipsBox.Show(AppRuntime.StringTable["TeamRoomWindow.MaxTeamMember"]);
                yield break;
            }

            // The user picks whom to invite; a null pick cancels.
            var director = TeamMemberSelectionDirector.Create();
            yield return director;

            if (director.SelectedPlayer == null)
            {
                yield break;
            }

            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            // Pending layout changes are sent before the invite, so the server's slots match what
            // the leader sees.
            yield return CreateCoroutine(ChangeTeamMemberPositions());

            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            // The invite targets the clicked slot's team pref, character pref and order.
            var request = AppRuntime.User.InviteLobbyTeamMember(director.SelectedPlayer.UserId,
                teamPref, characterPref, index);
            yield return request;

            var response = (LobbyTeamMemberInvitedEvent)request.ResponseMessage;
            if (response.R != LobbyTeamMemberInvitedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable[
                    string.Format("LobbyTeamMemberInvitedEvent.Result.{0}", response.R)]);
            }
            else
            {
                // Refreshes members from the cached team snapshot. The leader keeps its local
                // positions.
                m_team.Update(Team, !IsTeamLeader);
            }
        }

        IEnumerator WorldInvite()
        {
            // Both Cheese tutorials must be complete; otherwise the guide runs and no invitation
            // is sent.
            if (!AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Cat, BattleGameplay.Cheese)
             || !AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Mouse, BattleGameplay.Cheese))
            {
                yield return GuideRootDirector.CreateCheeseNormal(true, false, "LobbyTeamLaunchedEvent.ContinueGuide.TeamInvite");
                yield break;
            }

            // Uses the same member limit as InvitePlayer, where 0 means no limit.
            if (m_teamConfig.MaxMemberCount != 0 && m_team.Members.Count >= m_teamConfig.MaxMemberCount)
            {
                TipsBox.Show(AppRuntime.StringTable["TeamRoomWindow.MaxTeamMember"]);
                yield break;
            }

            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            var request = AppRuntime.User.SendWorldInvitation();
            yield return request;

            var response = (WorldInvitationSentEvent)request.ResponseMessage;
            if (response.R != WorldInvitationSentEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable[
                    string.Format("WorldInvitationSentEvent.Result.{0}", response.R)]);
            }
            else
            {
                // Restarts the window's invitation timer from the new time the server stored.
                m_window.ResetInvitationSendTime(AppRuntime.User.Entity.Battle.LastWorldInvitationTime);
            }
        }

        /// <summary>
        /// 剔除玩家 如果在队伍里则剔除 反之 撤销邀请
        /// </summary>
        IEnumerator KickPlayer(IPlayer player)
        {
            // The display name fills the confirmation text, and option 0 confirms.
            var kickConfirm = false;
            yield return MessageBox.ShowOkCancel(string.Format(AppRuntime.StringTable["TeamRoomWindow.Kick"], player.DisplayName),
                index =>
                {
                    kickConfirm = index == 0;
                });

            if (!kickConfirm)
            {
                yield break;
            }

            while (AppRuntime.User.Requesting)
            {
                yield return null;
            }

            // The member is looked up again after waiting, since the team may have changed in the
            // meantime. A member who is already gone ends the flow quietly.
            var member = m_team.FindMember(player.UserId);
            if (member == null)
            {
                yield break;
            }

            // Joined members are kicked, while invited members have their invitation withdrawn
            // instead.
            if (member.IsJoined)
            {
                var request = AppRuntime.User.KickLobbyTeamMember(player.UserId);
                yield return request;

                var response = (LobbyTeamMemberKickedEvent)request.ResponseMessage;
                if (response.R != LobbyTeamMemberKickedEvent.Result.Ok)
                {
                    yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamMemberKickedEvent.Result." + response.R.ToString()]);
                    yield break;
                }
            }
            else
            {
                var request = AppRuntime.User.WithdrawUserInvitation(player.UserId);
                yield return request;

                var response = (UserInvitationWithdrewEvent)request.ResponseMessage;
                if (response.R != UserInvitationWithdrewEvent.Result.Ok)
                {
                    yield return MessageBox.Show(AppRuntime.StringTable["UserInvitationWithdrewEvent.Result." + response.R.ToString()]);
                    yield break;
                }
            }

            // Runs only after success. It refreshes members from the snapshot while the leader
            // keeps its local layout.
            m_team.Update(Team, !IsTeamLeader);
        }

        bool ChatDirector.IHost.End()
        {
            // Reports true when the user has no lobby team or a battle exists; both are cases
            // where the room is no longer waiting.
            return AppRuntime.User.Entity.Battle.CurrentLobbyTeam == null || AppRuntime.User.Entity.Battle.CurrentBattle != null;
        }

        UserEntity User
        {
            get { return AppRuntime.User.Entity; }
        }

        BattleSnapshot.LobbyTeam Team
        {
            get
            {
                var team = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
                // Returns the current lobby team only if it has this director's team id. A
                // different team or none gives null, which Tick and the request coroutines treat
                // as the team being gone.
                return team != null && team.LobbyTeamUid == m_team.LobbyTeamUid
                       ? team
                       : null;
            }
        }

        bool IsTeamLeader
        {
            // Compared with the leader id stored when TeamData was built.
            get { return m_team.LeaderUserId == User.UserId; }
        }

        bool ShowTips
        {
            // Write-only and passed straight to the window; Create uses it after cloning.
            set { m_window.ShowTips = value; }
        }

        BattleSnapshot.Battle Battle
        {
            get { return AppRuntime.User.Entity.Battle.CurrentBattle; }
        }
    }
}
