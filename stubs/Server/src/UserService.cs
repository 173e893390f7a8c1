// Plain stand-in for the game's lobby server, which is not rebuilt: routes each user request
// to the 005 UserEntity context that decides it, keeps the users in memory and answers with the
// ack or the numbered event the client's User.cs expects. It adds no game rules of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;
using Dvm;
using Event = Brivabex.Protocol.EventSourcing.Event;

namespace Brivabex.Server
{
    internal sealed partial class UserService
    {
        private const ulong FirstUserId = 10001;

        private readonly LobbyServer m_server;
        private readonly Dictionary<string, UserRecord> m_usersByCredentials = new Dictionary<string, UserRecord>();
        private readonly Dictionary<ulong, UserRecord> m_users = new Dictionary<ulong, UserRecord>();
        private readonly Dictionary<Type, Func<Session, UserRecord, Message, Message>> m_routes =
            new Dictionary<Type, Func<Session, UserRecord, Message, Message>>();
        private ulong m_nextUserId = FirstUserId;

        public UserService(LobbyServer server)
        {
            m_server = server;
            RegisterUserCommands();
            RegisterContacts();
            RegisterTeams();
            RegisterChat();
            RegisterLobbies();
            RegisterBattleRooms();
        }

        /// <summary>Answers a request of a connection; null leaves it unanswered.</summary>
        public Message Handle(Session session, Message request)
        {
            switch (request)
            {
                case LoginUser login:
                    return Login(session, login);
                case ReloginUser relogin:
                    return Relogin(session, relogin);
            }

            // Everything else needs a logged-in connection.
            if (session.User == null)
                return null;

            Func<Session, UserRecord, Message, Message> route;
            if (!m_routes.TryGetValue(request.GetType(), out route))
                return null;
            return route(session, session.User, request);
        }

        public void Stop()
        {
            m_matchTimer?.Dispose();
        }

        public void OnSessionClosed(Session session)
        {
            if (session.User != null && session.User.Session == session)
                session.User.Session = null;
        }

        public UserRecord FindUser(ulong userId)
        {
            UserRecord user;
            return m_users.TryGetValue(userId, out user) ? user : null;
        }

        /// <summary>A request decided by one user context: the event is numbered, applied and sent back.</summary>
        private void Command<TRequest>(Func<UserRecord, TRequest, Event> command) where TRequest : Message
        {
            m_routes[typeof(TRequest)] = (s, u, m) => u.Commit(command(u, (TRequest)m));
        }

        /// <summary>A request answered by an ack, or one that needs other entities first.</summary>
        private void Route<TRequest>(Func<Session, UserRecord, TRequest, Message> handler) where TRequest : Message
        {
            m_routes[typeof(TRequest)] = (s, u, m) => handler(s, u, (TRequest)m);
        }

        #region Login, relogin, session

        private LoginUserAck Login(Session session, LoginUser request)
        {
            var credentials = request.LoginCredentials;
            // No sign-in service stands behind this server, so any non-empty uid and token pass.
            if (credentials == null || string.IsNullOrEmpty(credentials.Uid) || string.IsNullOrEmpty(credentials.Token))
                return new LoginUserAck { R = LoginUserAck.Result.VerifyFailure };

            var key = credentials.InternalChannelUid;
            UserRecord user;
            if (!m_usersByCredentials.TryGetValue(key, out user))
            {
                user = new UserRecord(m_nextUserId++);
                m_users.Add(user.UserId, user);
                m_usersByCredentials.Add(key, user);
                LobbyServer.Log("{0} created for {1}", user, key);
            }

            var lastSessionToken = user.Entity.Channel.SessionToken;
            var sessionToken = Guid.NewGuid().ToString("N");
            var logined = user.Commit(user.Entity.Channel.ChannelLogin(new ChannelLogin
            {
                UserId = user.UserId,
                SessionToken = sessionToken,
                DeviceInfo = request.DeviceInfo,
                LoginCredentials = credentials,
                Gender = Gender.Unknown, // no sign-in service tells the player's gender
            }));
            if (logined.R != ChannelLoginedEvent.Result.Ok)
                return new LoginUserAck { R = LoginUserAck.Result.ChannelLoginFailure };

            // A device still logged in learns from its notifications that this login replaced it.
            if (lastSessionToken != null)
                user.Notify(new NotifyNewLogin { SessionToken = sessionToken, LastSessionToken = lastSessionToken });

            Attach(session, user, sessionToken);
            if (user.Entity.Chat.WorldChatRoom == null)
                JoinWorldChatRoom(user);
            LobbyServer.Log("{0} logged in on {1}", user, session);
            return new LoginUserAck
            {
                R = LoginUserAck.Result.Ok,
                SessionToken = sessionToken,
                UserSnapshot = user.Entity.CreateSnapshot(),
                ServerTimestamp = ServerTimeHelper.TimestampNow,
            };
        }

        private ReloginUserAck Relogin(Session session, ReloginUser request)
        {
            var user = FindUser(request.UserId);
            if (user == null)
                return new ReloginUserAck { R = ReloginUserAck.Result.InvalidUserId };
            if (request.SessionToken == null || request.SessionToken != user.Entity.Channel.SessionToken)
                return new ReloginUserAck { R = ReloginUserAck.Result.InvalidSessionToken };

            // The events the client missed must all still be in the entity's recent-event queue.
            var missed = user.Entity.EventQueue.Where(e => e.Sequence > request.EntitySequence).ToList();
            if (request.EntitySequence < user.Snapshot.Sequence &&
                (missed.Count == 0 || missed[0].Sequence != request.EntitySequence + 1))
                return new ReloginUserAck { R = ReloginUserAck.Result.InvalidEntitySequence };

            var logined = user.Commit(user.Entity.Channel.ChannelLogin(new ChannelLogin
            {
                UserId = user.UserId,
                SessionToken = request.SessionToken,
                IsRelogin = true,
            }));
            missed.Add(logined);

            Attach(session, user, request.SessionToken);
            LobbyServer.Log("{0} logged in again on {1}", user, session);
            return new ReloginUserAck
            {
                R = ReloginUserAck.Result.Ok,
                UserId = user.UserId,
                SessionToken = request.SessionToken,
                MissedEvents = missed.Select(e => e.BasicMessage).ToArray(),
                ServerTimestamp = ServerTimeHelper.TimestampNow,
            };
        }

        private static void Attach(Session session, UserRecord user, string sessionToken)
        {
            session.User = user;
            session.SessionToken = sessionToken;
            user.Session = session;
        }

        #endregion

        #region Requests decided by one user context

        private void RegisterUserCommands()
        {
            // The client sends the heartbeat without its token; the connection knows it.
            Route<ValidateSessionToken>((s, u, r) => u.Commit(u.Entity.Channel.ValidateSessionToken(
                new ValidateSessionToken { SessionToken = r.SessionToken ?? s.SessionToken })));

            // Notifications: the client polls the queue's sequence, then fetches what is new.
            Route<QueryNotificationSequence>((s, u, r) => u.Notifications.QueryNotificationSequence(r));
            Route<FetchNotifications>((s, u, r) =>
            {
                var ack = u.Notifications.QueryNotifications(new QueryNotifications { StartNotificationSequence = r.StartNotificationSequence });
                return u.Commit(u.Entity.Notifications.FetchNotifications(ack));
            });

            var player = (Func<UserRecord, Brivabex.Protocol.Users.PlayerContext>)(u => u.Entity.Player);
            Command<ChangePlayerName>((u, r) => player(u).ChangePlayerName(r));
            Command<ChangeUserIcon>((u, r) => player(u).ChangeUserIcon(r));
            Command<ChangeSignature>((u, r) => player(u).ChangeSignature(r));
            Command<ChangeGender>((u, r) => player(u).ChangeGender(r));
            Command<ChangeLocation>((u, r) => player(u).ChangeLocation(r));
            Command<ChangeSystemIconId>((u, r) => player(u).ChangeSystemIconId(r));
            Command<SignIn>((u, r) => player(u).SignIn(r));
            Command<SetSignInDay>((u, r) => player(u).SetSignInDay(r));
            Command<IncreaseResources>((u, r) => player(u).IncreaseResources(r));

            Command<UpdateDefaultCharacter>((u, r) => u.Entity.Characters.UpdateDefaultCharacter(r));
            Command<BuyCharacter>((u, r) => u.Entity.Characters.BuyCharacter(r));
            Command<UnlockAllCharacters>((u, r) => u.Entity.Characters.UnlockAllCharacters(r));
            Command<SaveCharacterSkin>((u, r) => u.Entity.Characters.SaveCharacterSkin(r));
            Command<BuyCharacterSkin>((u, r) => u.Entity.Characters.BuyCharacterSkin(r));

            Command<ResetBattleTutorialProgress>((u, r) => u.Entity.Battle.ResetBattleTutorialProgress(r));
            Command<SaveBattleTutorialProgress>((u, r) => u.Entity.Battle.SaveBattleTutorialProgress(r));
            Command<SaveBattleLayout>((u, r) => u.Entity.Battle.SaveBattleLayout(r));
            Command<ChangeInBattleView>((u, r) => u.Entity.Battle.ChangeInBattleView(r));
            Command<CompleteNewbieBattle>((u, r) => u.Entity.Battle.CompleteNewbieBattle(r));
            Command<SetLadderTier>((u, r) => u.Entity.LadderTournament.SetLadderTier(r));

            // The server side of missions and chests draws the random parts (isClient: false).
            Command<ResetEveryDayMission>((u, r) => u.Entity.Missions.ResetEveryDayMission(r, false));
            Command<RefreshEveryDayMission>((u, r) => u.Entity.Missions.RefreshEveryDayMission(r, false));
            Command<AcquireEveryDayMissionReward>((u, r) => u.Entity.Missions.AcquireEveryDayMissionReward(r, false));
            Command<DevResetEveryDayMission>((u, r) => u.Entity.Missions.DevResetEveryDayMission(r));
            Command<SetEveryDayMission>((u, r) => u.Entity.Missions.SetEveryDayMission(r));
            Command<StartOpenTreasure>((u, r) => u.Entity.Package.StartOpenTreasure(r));
            Command<CompleteOpenTreasure>((u, r) => u.Entity.Package.CompleteOpenTreasure(r, true, false));
            Command<IncreaseDevItems>((u, r) => u.Entity.Package.IncreaseDevItems(r));

            Command<BuyRunePage>((u, r) => u.Entity.Rune.BuyRunePage(r));
            Command<UnlockRune>((u, r) => u.Entity.Rune.UnlockRune(r));
            Command<UpgradeRune>((u, r) => u.Entity.Rune.UpgradeRune(r));
            Command<UpdateRunePage>((u, r) => u.Entity.Rune.UpdateRunePage(r));
            Command<UpdateDefaultRunePageIndex>((u, r) => u.Entity.Rune.UpdateDefaultRunePageIndex(r));
            Command<DevUnlockAllRunes>((u, r) => u.Entity.Rune.DevUnlockAllRunes(r));

            // Rankings: 005 checks the count; the lists are ranked here, best first, from what the
            // users' entities and battle rooms hold (see RankingScore). Lists whose score is held
            // nowhere here stay empty: PaperPlayerScore and TodayMvp (no player's battle scores are
            // kept), Popularity by day or week (the rooms keep who liked whom, not when), and the
            // lists the client does not ask for (LadderCups, ChampionCount, BestPlayer).
            Route<QueryTopWorldRankings>((s, u, r) =>
            {
                var ack = u.Entity.Battle.QueryTopWorldRankings(r);
                var ranked = ack.R != QueryTopWorldRankingsAck.Result.Ok ? new List<(UserRecord User, uint Score)>() : m_users.Values
                    .Select(user => (User: user, Score: RankingScore(user, r)))
                    .Where(x => x.Score != null).Select(x => (x.User, Score: x.Score.Value))
                    .OrderByDescending(x => x.Score).ThenBy(x => x.User.UserId).ToList();
                var uid = new RankingsUid { TemplateId = r.Type.ToString() };
                ack.PlayerRankings = ranked.Take((int)r.TopCount).Select((x, i) => new PlayerRanking
                {
                    RankingsUid = uid,
                    UserId = x.User.UserId,
                    Score = x.Score,
                    Ranking = (uint)i + 1,
                    IsFinalVersion = false,
                }).ToList();
                var self = ranked.FindIndex(x => x.User == u);
                ack.SelfRanking = (uint)(self + 1);
                ack.SelfScore = self >= 0 ? ranked[self].Score : 0;
                ack.WorldRankingTime = ack.WorldRankingTime ?? ServerTimeHelper.TimestampNow;
                return ack;
            });

            // The announcement is the operator's file; no feedback desk stands behind this server.
            Route<QueryAnnouncement>((s, u, r) =>
            {
                var text = System.IO.File.Exists(m_server.AnnouncementFile) ? System.IO.File.ReadAllText(m_server.AnnouncementFile).Trim() : "";
                return new QueryAnnouncementAck { R = QueryAnnouncementAck.Result.Ok, Announcement = text.Length > 0 ? text : null };
            });
            Route<CreateUserFeedback>((s, u, r) => new CreateUserFeedbackAck { R = CreateUserFeedbackAck.Result.Ok });
            Route<AddStepLogs>((s, u, r) => new AddStepLogsAck { R = AddStepLogsAck.Result.Ok });
        }

        /// <summary>
        /// A user's score on a ranking list, null when the user is not on it: on Tier, the current
        /// ladder season's tier and cups as its total cups (which the client turns back into the
        /// tier and its cups), for users who have a season; on Popularity (Total), the likes given to
        /// them in battle rooms (LikedCount).
        /// </summary>
        private uint? RankingScore(UserRecord user, QueryTopWorldRankings request)
        {
            switch (request.Type)
            {
                case WorldRankingType.Tier:
                    return user.Entity.LadderTournament.CurrentSeason?.TotalCups;
                case WorldRankingType.Popularity when request.Time == WorldRankingTime.Total:
                    var likes = LikedCount(user);
                    return likes > 0 ? likes : (uint?)null;
                default:
                    return null;
            }
        }

        #endregion
    }
}
