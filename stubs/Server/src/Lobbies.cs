// Plain stand-in for the game's lobby server, which is not rebuilt: the battle queue. A team's
// application goes into a 005 LobbyEntity (one per lobby type, held in memory), whose
// MatchMaker is stepped on a timer; each match becomes a battle room (BattleRooms.cs), and the
// members follow the application through their notification queues.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brivabex.Protocol;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed class Lobby : LobbyEntity.IContext
    {
        public Lobby(LobbyType type)
        {
            Snapshot = new LobbySnapshot { EntityId = EntityIdHelper.CreateLobbyEntityId(type, 1) };
            Entity = new LobbyEntity(Snapshot, this);
        }

        public LobbySnapshot Snapshot { get; }

        public LobbyEntity Entity { get; }

        public TEvent Commit<TEvent>(TEvent e) where TEvent : Brivabex.Protocol.EventSourcing.Event
        {
            return EventStore.Commit(Entity, Snapshot, e);
        }

        void LobbyEntity.IContext.LogError(string msg, params object[] args)
        {
            LobbyServer.Log("Lobby error: " + msg, args);
        }
    }

    internal sealed partial class UserService
    {
        private readonly Dictionary<LobbyType, Lobby> m_lobbies = new Dictionary<LobbyType, Lobby>();
        private Timer m_matchTimer;

        private Lobby GetLobby(LobbyType type)
        {
            Lobby lobby;
            if (!m_lobbies.TryGetValue(type, out lobby))
                m_lobbies.Add(type, lobby = new Lobby(type));
            return lobby;
        }

        private void RegisterLobbies()
        {
            Route<ApplyTeamBattle>((s, u, r) =>
            {
                var e = u.Entity.Battle.ApplyTeamBattle(r);
                var team = CurrentTeam(u);
                if (e.R != TeamBattleAppliedEvent.Result.Ok || team == null)
                    return u.Commit(e);

                // Every member must be free to play; each one's own BattleContext says so.
                var users = team.Entity.CreateApplicationMembers(r.BattleCharacterPref);
                TeamApplicationCreatedEvent.Result? failure = null;
                foreach (var user in users)
                {
                    var member = FindUser(user.UserId);
                    var status = member?.Entity.Battle.ValidateBattleStatus(new ValidateBattleStatus
                    {
                        LobbyTeamUid = team.Uid,
                        UserId = user.UserId,
                        BattleTeamPref = user.BattleTeamPref,
                        BattleCharacterPref = user.BattleCharacterPref,
                    });
                    if (status == null || status.R != ValidateBattleStatusAck.Result.Ok)
                    {
                        failure = status == null ? TeamApplicationCreatedEvent.Result.ValidateTeamMemberFailure
                            : status.R == ValidateBattleStatusAck.Result.BattleNotComplete ? TeamApplicationCreatedEvent.Result.TeamMemberBattleNotComplete
                            : status.R == ValidateBattleStatusAck.Result.TutorialNotComplete ? TeamApplicationCreatedEvent.Result.TeamMemberTutorialNotComplete
                            : TeamApplicationCreatedEvent.Result.ValidateTeamMemberFailure;
                        break;
                    }
                    user.Stats = status.Stats;
                }

                var request = new CreateTeamApplication { BattleCharacterPref = r.BattleCharacterPref };
                TeamApplicationCreatedEvent applied;
                if (failure != null)
                {
                    applied = team.Commit(team.Entity.CreateTeamApplication(request, failure));
                }
                else
                {
                    var lobby = GetLobby(team.Uid.Type);
                    var created = lobby.Commit(lobby.Entity.CreateLobbyApplication(new CreateLobbyApplication { UserId = u.UserId, Users = users }));
                    applied = team.Commit(team.Entity.CreateTeamApplication(request,
                        created.R.AsEnum(TeamApplicationCreatedEvent.Result.CreateLobbyApplicationFailure), created.LobbyUid, created.ApplicationId));
                }

                e = u.Commit(u.Entity.Battle.ApplyTeamBattle(r, applied));
                if (e.R == TeamBattleAppliedEvent.Result.Ok)
                    NotifyApplication(users.Select(m => m.UserId), u.UserId, new NotifyLobbyApplicationStatusChange
                    {
                        R = NotifyLobbyApplicationStatusChange.Result.ApplicationCreated,
                        LobbyUid = e.LobbyUid,
                        ApplicationId = e.ApplicationId.Value,
                    });
                return e;
            });

            Route<AbortLobbyBattle>((s, u, r) =>
            {
                var e = u.Entity.Battle.AbortLobbyBattle(r);
                var battle = u.Entity.Battle.CurrentBattle;
                if (e.R != LobbyBattleAbortedEvent.Result.Ok || battle == null)
                    return u.Commit(e);

                var lobby = GetLobby(battle.LobbyUid.LobbyType);
                var application = lobby.Entity.FindApplication(battle.ApplicationId);
                var removed = lobby.Commit(lobby.Entity.RemoveLobbyApplication(new RemoveLobbyApplication { ApplicationId = battle.ApplicationId }));
                e = u.Commit(u.Entity.Battle.AbortLobbyBattle(r, removed));
                if (e.R == LobbyBattleAbortedEvent.Result.Ok && application != null)
                    NotifyApplication(application.Users.Select(m => m.UserId), u.UserId, new NotifyLobbyApplicationStatusChange
                    {
                        R = NotifyLobbyApplicationStatusChange.Result.ApplicationRemoved,
                        LobbyUid = battle.LobbyUid,
                        ApplicationId = battle.ApplicationId,
                    });
                return e;
            });

            // Decided by the user's state alone; until a battle room starts they answer that it has not.
            Command<StartLobbyBattle>((u, r) => u.Entity.Battle.StartLobbyBattle(r));

            var interval = TimeSpan.FromSeconds(Math.Max(1, DataConfig.User.Lobby.CreateMatchIntervalSeconds));
            m_matchTimer = new Timer(_ => { lock (m_server.Sync) StepMatchMakers(); }, null, interval, interval);
        }

        /// <summary>
        /// One match-making step per lobby: each match becomes a started battle room. The members
        /// of waiting applications hear how many cats and mice are still missing.
        /// </summary>
        private void StepMatchMakers()
        {
            foreach (var lobby in m_lobbies.Values)
            {
                foreach (var match in lobby.Entity.MatchMaker.CreateMatches().ToList())
                    CreateBattleRoom(lobby, match);
                foreach (var pending in lobby.Entity.MatchMaker.FetchNotifyApplications().ToList())
                {
                    var application = lobby.Entity.FindApplication(pending.Id);
                    if (application == null)
                        continue;
                    NotifyApplication(application.Users.Select(m => m.UserId), 0, new NotifyLobbyApplicationStatusChange
                    {
                        R = NotifyLobbyApplicationStatusChange.Result.ApplicationCreated,
                        LobbyUid = lobby.Entity.LobbyUid,
                        ApplicationId = application.Id,
                        CatLackCount = pending.EstimatedCatLackCount,
                        MouseLackCount = pending.EstimatedMouseLackCount,
                    });
                }
            }
        }

        private void NotifyApplication(IEnumerable<ulong> userIds, ulong actorId, NotifyLobbyApplicationStatusChange notify)
        {
            foreach (var userId in userIds)
            {
                if (userId != actorId)
                    FindUser(userId)?.Notify(notify);
            }
        }
    }
}
