// Plain stand-in for the game's lobby server, which is not rebuilt: lobby teams held in memory
// as 005 LobbyTeamEntity objects. Each team request is checked by the user's BattleContext,
// carried out by the team entity, and answered with the user's event; the other members learn
// of the change through their notification queues.
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed class LobbyTeam
    {
        public LobbyTeam(LobbyTeamSnapshot snapshot, ChatRoom chatRoom)
        {
            Snapshot = snapshot;
            Entity = new LobbyTeamEntity(snapshot);
            ChatRoom = chatRoom;
        }

        public LobbyTeamSnapshot Snapshot { get; }

        public LobbyTeamEntity Entity { get; }

        public ChatRoom ChatRoom { get; }

        public LobbyTeamUid Uid => Entity.LobbyTeamUid;

        public TEvent Commit<TEvent>(TEvent e) where TEvent : Brivabex.Protocol.EventSourcing.Event
        {
            return EventStore.Commit(Entity, Snapshot, e);
        }
    }

    internal sealed partial class UserService
    {
        private readonly Dictionary<LobbyTeamUid, LobbyTeam> m_teams = new Dictionary<LobbyTeamUid, LobbyTeam>();
        private ulong m_nextTeamId = 1;

        private LobbyTeam CurrentTeam(UserRecord user)
        {
            var current = user.Entity.Battle.CurrentLobbyTeam;
            return current == null ? null : FindTeam(current.LobbyTeamUid);
        }

        private LobbyTeam FindTeam(LobbyTeamUid uid)
        {
            LobbyTeam team;
            return uid != null && m_teams.TryGetValue(uid, out team) ? team : null;
        }

        private void RegisterTeams()
        {
            Route<LaunchLobbyTeam>((s, u, r) =>
            {
                var e = u.Entity.Battle.LaunchLobbyTeam(r);
                if (e.R != LobbyTeamLaunchedEvent.Result.Ok)
                    return u.Commit(e);

                var teamId = m_nextTeamId++;
                var room = m_chatRooms.FindOrCreate(ChatRoomUid.CreateLobbyTeam(new LobbyTeamUid(r.LobbyTeamType, teamId)));
                room.AddUser(u.UserId);
                var team = new LobbyTeam(new LobbyTeamSnapshot { EntityId = EntityIdHelper.CreateLobbyTeamEntityId(r.LobbyTeamType, teamId) }, room);
                var created = team.Commit(team.Entity.CreateLobbyTeam(new CreateLobbyTeam
                {
                    LobbyTeamType = r.LobbyTeamType,
                    LobbyTeamId = teamId,
                    LeaderUserId = u.UserId,
                    BattleTeamPref = r.BattleTeamPref,
                    BattleCharacterPref = r.BattleCharacterPref,
                    ChatRoomId = room.Id,
                }));
                if (created.R == LobbyTeamCreatedEvent.Result.Ok)
                    m_teams.Add(team.Uid, team);
                return u.Commit(u.Entity.Battle.LaunchLobbyTeam(r, created));
            });

            Route<UpdateLobbyTeamStatus>((s, u, r) =>
            {
                var e = u.Entity.Battle.UpdateLobbyTeamStatus(r);
                if (e.R != LobbyTeamStatusUpdatedEvent.Result.Ok)
                    return u.Commit(e);
                var uid = u.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid;
                var team = FindTeam(uid);
                var status = team != null
                    ? team.Entity.QueryLobbyTeamStatus(new QueryLobbyTeamStatus { LobbyTeamUid = uid })
                    : new QueryLobbyTeamStatusAck { LobbyTeamUid = uid, TeamStatus = LobbyTeamSnapshot.TeamStatus.Removed, TeamSlots = new LobbyTeamSnapshot.TeamSlot[0] };
                return u.Commit(u.Entity.Battle.UpdateLobbyTeamStatus(r, status));
            });

            Route<DismissLobbyTeam>((s, u, r) =>
            {
                var e = u.Entity.Battle.DismissLobbyTeam(r);
                var team = CurrentTeam(u);
                if (e.R != LobbyTeamDismissedEvent.Result.Ok || team == null)
                    return u.Commit(e);
                var removed = team.Commit(team.Entity.RemoveLobbyTeam(new RemoveLobbyTeam()));
                e = u.Commit(u.Entity.Battle.DismissLobbyTeam(r, removed));
                if (removed.R == LobbyTeamRemovedEvent.Result.Ok)
                {
                    m_teams.Remove(team.Uid);
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.TeamNotExist);
                }
                return e;
            });

            Route<LeaveLobbyTeam>((s, u, r) =>
            {
                var e = u.Entity.Battle.LeaveLobbyTeam(r);
                var team = CurrentTeam(u);
                if (e.R != LobbyTeamLeftEvent.Result.Ok || team == null)
                    return u.Commit(e);
                var removed = team.Commit(team.Entity.RemoveLobbyTeamMember(new RemoveLobbyTeamMember { MemberUserId = u.UserId }));
                e = u.Commit(u.Entity.Battle.LeaveLobbyTeam(r, removed));
                if (e.R == LobbyTeamLeftEvent.Result.Ok)
                {
                    team.ChatRoom.Commit(team.ChatRoom.Entity.RemoveChatRoomUser(new RemoveChatRoomUser { UserId = u.UserId }));
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.Ok);
                }
                return e;
            });

            Route<KickLobbyTeamMember>((s, u, r) =>
            {
                var e = u.Entity.Battle.KickLobbyTeamMember(r);
                var team = CurrentTeam(u);
                if (e.R != LobbyTeamMemberKickedEvent.Result.Ok || team == null)
                    return u.Commit(e);
                var removed = team.Commit(team.Entity.RemoveLobbyTeamMember(new RemoveLobbyTeamMember { MemberUserId = r.UserId }));
                e = u.Commit(u.Entity.Battle.KickLobbyTeamMember(r, removed));
                if (e.R == LobbyTeamMemberKickedEvent.Result.Ok)
                {
                    team.ChatRoom.Commit(team.ChatRoom.Entity.RemoveChatRoomUser(new RemoveChatRoomUser { UserId = r.UserId }));
                    FindUser(r.UserId)?.Notify(new NotifyLobbyTeamStatusChange { R = NotifyLobbyTeamStatusChange.Result.TeamMemberNotExist, LobbyTeamUid = team.Uid });
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.Ok);
                }
                return e;
            });

            Route<ExchangeLobbyTeamMemberPrefs>((s, u, r) =>
            {
                var e = u.Entity.Battle.ExchangeLobbyTeamMemberPrefs(r);
                var team = CurrentTeam(u);
                if (e.R != LobbyTeamMemberPrefsExchangedEvent.Result.Ok || team == null)
                    return u.Commit(e);
                var changed = team.Commit(team.Entity.ChangeLobbyTeamMemberPrefs(new ChangeLobbyTeamMemberPrefs { Members = r.Members }));
                e = u.Commit(u.Entity.Battle.ExchangeLobbyTeamMemberPrefs(r, changed));
                if (e.R == LobbyTeamMemberPrefsExchangedEvent.Result.Ok)
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.Ok);
                return e;
            });

            Route<InviteLobbyTeamMember>((s, u, r) =>
            {
                var e = u.Entity.Battle.InviteLobbyTeamMember(r);
                var team = CurrentTeam(u);
                var invitee = FindUser(r.UserId);
                if (e.R != LobbyTeamMemberInvitedEvent.Result.Ok || team == null || invitee == null)
                    return u.Commit(e);
                var added = team.Commit(team.Entity.AddLobbyUserInvitation(new AddLobbyUserInvitation
                {
                    MemberUserId = r.UserId,
                    BattleTeamPref = r.BattleTeamPref,
                    BattleCharacterPref = r.BattleCharacterPref,
                    PositionOrder = r.PositionOrder,
                }));
                e = u.Commit(u.Entity.Battle.InviteLobbyTeamMember(r, added));
                if (e.R == LobbyTeamMemberInvitedEvent.Result.Ok)
                {
                    // The invitation travels as a chat message in the two users' contact room;
                    // its sequence is the one the answer (JoinLobbyTeam) names.
                    PostChatMessage(m_chatRooms.FindOrCreate(ChatRoomUid.CreateContact(u.UserId, r.UserId)), ChatSender.CreateUser(u.UserId), new ChatContent
                    {
                        Type = ChatContentType.TeamInvitation,
                        LobbyTeamUid = team.Uid,
                        TeamLeaderUserId = u.UserId,
                        InvitationType = TeamInvitationType.User,
                        BattleTeamPref = r.BattleTeamPref,
                        BattleCharacterPref = r.BattleCharacterPref,
                    });
                    // The leader too: its event leaves its own team as it was, so its room shows
                    // the invited slot from the status it then asks for.
                    NotifyTeam(team, 0, NotifyLobbyTeamStatusChange.Result.Ok);
                }
                return e;
            });

            Route<WithdrawUserInvitation>((s, u, r) =>
            {
                var e = u.Entity.Battle.WithdrawUserInvitation(r);
                var team = CurrentTeam(u);
                if (e.R != UserInvitationWithdrewEvent.Result.Ok || team == null)
                    return u.Commit(e);
                var removed = team.Commit(team.Entity.RemoveLobbyUserInvitation(new RemoveLobbyUserInvitation { MemberUserId = r.UserId }));
                e = u.Commit(u.Entity.Battle.WithdrawUserInvitation(r, removed));
                if (e.R == UserInvitationWithdrewEvent.Result.Ok)
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.Ok);
                return e;
            });

            Route<SendWorldInvitation>((s, u, r) =>
            {
                var e = u.Entity.Battle.SendWorldInvitation(r);
                var team = CurrentTeam(u);
                var worldRoom = m_chatRooms.Find(u.Entity.Chat.WorldChatRoom?.Id ?? 0);
                if (e.R != WorldInvitationSentEvent.Result.Ok || team == null || worldRoom == null)
                    return u.Commit(e);
                var added = team.Commit(team.Entity.AddLobbyWorldInvitation(new AddLobbyWorldInvitation { WorldChatRoomId = worldRoom.Id }));
                e = u.Commit(u.Entity.Battle.SendWorldInvitation(r, added));
                if (e.R == WorldInvitationSentEvent.Result.Ok)
                    PostChatMessage(worldRoom, ChatSender.CreateUser(u.UserId), new ChatContent
                    {
                        Type = ChatContentType.TeamInvitation,
                        LobbyTeamUid = team.Uid,
                        TeamLeaderUserId = u.UserId,
                        InvitationType = TeamInvitationType.World,
                    });
                return e;
            });

            Route<JoinLobbyTeam>((s, u, r) =>
            {
                var e = u.Entity.Battle.JoinLobbyTeam(r);
                if (e.R != LobbyTeamJoinedEvent.Result.Ok)
                    return u.Commit(e);
                var team = FindTeam(r.LobbyTeamUid);
                if (r.InvitationType == TeamInvitationType.User)
                {
                    var accepted = team == null
                        ? new LobbyUserInvitationAcceptedEvent { R = LobbyUserInvitationAcceptedEvent.Result.TeamRemoved }
                        : r.AcceptInvitation
                            ? team.Commit(team.Entity.AcceptLobbyUserInvitation(new AcceptLobbyUserInvitation { MemberUserId = u.UserId, InvitationSequence = r.InvitationSequence }))
                            : null;
                    var rejected = team == null || r.AcceptInvitation
                        ? null
                        : team.Commit(team.Entity.RemoveLobbyUserInvitation(new RemoveLobbyUserInvitation { MemberUserId = u.UserId, InvitationSequence = r.InvitationSequence }));
                    if (team == null && !r.AcceptInvitation)
                        rejected = new LobbyUserInvitationRemovedEvent { R = LobbyUserInvitationRemovedEvent.Result.UserInvitationNotExist };
                    e = u.Commit(u.Entity.Battle.JoinLobbyTeam(r, accepted, rejected));
                }
                else
                {
                    var accepted = team == null
                        ? new LobbyWorldInvitationAcceptedEvent { R = LobbyWorldInvitationAcceptedEvent.Result.TeamRemoved }
                        : team.Commit(team.Entity.AcceptLobbyWorldInvitation(new AcceptLobbyWorldInvitation
                        {
                            MemberUserId = u.UserId,
                            InvitationType = r.InvitationType,
                            InvitationSequence = r.InvitationSequence,
                        }));
                    e = u.Commit(u.Entity.Battle.JoinLobbyTeam(r, accepted));
                }

                if (e.R == LobbyTeamJoinedEvent.Result.Ok && team != null)
                {
                    if (r.AcceptInvitation)
                        team.ChatRoom.AddUser(u.UserId);
                    NotifyTeam(team, u.UserId, NotifyLobbyTeamStatusChange.Result.Ok);
                }
                return e;
            });
        }

        /// <summary>Tells every member but the one who acted that the team changed.</summary>
        private void NotifyTeam(LobbyTeam team, ulong actorId, NotifyLobbyTeamStatusChange.Result result)
        {
            foreach (var slot in team.Snapshot.Slots.ToArray())
            {
                if (slot.UserId == 0 || slot.UserId == actorId || slot.Status != LobbyTeamSnapshot.TeamSlotStatus.Member)
                    continue;
                FindUser(slot.UserId)?.Notify(new NotifyLobbyTeamStatusChange { R = result, LobbyTeamUid = team.Uid });
            }
        }

        /// <summary>A message the server posts in a room on a user's behalf (a team invitation) or the system's (a new follower, a like).</summary>
        private void PostChatMessage(ChatRoom room, ChatSender sender, ChatContent content)
        {
            var created = room.Commit(room.Entity.CreateChatMessage(new CreateChatMessage { Sender = sender, Content = content }));
            if (created.R == ChatMessageCreatedEvent.Result.Ok)
                NotifyChatMessage(room, created.Message);
        }
    }
}
