/*
 * Keeps a lobby's queued applications and created matches as an event-sourced entity. Command
 * methods build events from the current state without changing it, and OnApplyEvent later changes
 * state from those events. Each queued application sits in a dictionary, is mirrored into the
 * match maker and is counted into two StatCounter histograms of player level and ladder cups.
 * AddApplication and RemoveApplication are the only paths that change that dictionary, which keeps
 * the three in step. The constructor rebuilds everything from a snapshot, and CreateSnapshot
 * writes the dictionaries back into it. New ids are taken as the snapshot maximum plus one when a
 * command runs, but the maximum only advances when the created event is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Lobbies
{
    public sealed class LobbyEntity : Entity<LobbySnapshot>
    {
        /// <summary>
        /// Host-supplied sink for errors logged while applying events whose application or match
        /// cannot be found; replay carries on instead of throwing.
        /// </summary>
        public interface IContext
        {
            void LogError(string msg, params object[] args);
        }

        /// <summary>
        /// Order matters here: LobbyUid must exist before the template lookup reads its LobbyType,
        /// and the match maker needs the template. Restoring applications goes through
        /// AddApplication, which feeds the match maker and the counters, so CreateMatchMaker must
        /// run before the loops.
        /// </summary>
        public LobbyEntity(LobbySnapshot snapshot, IContext context) : base(snapshot)
        {
            // A null LobbyUid marks a fresh snapshot, so the uid is parsed from the entity id.
            if (snapshot.LobbyUid == null)
                OnInitialization();
            m_template = DataConfig.User.Lobby.Lobbies.FindElement(this.LobbyUid.LobbyType);
            m_context = context;
            m_matchMaker = CreateMatchMaker();
            if (Snapshot.Applications != null)
            {
                foreach (var app in Snapshot.Applications)
                    AddApplication(app);
            }
            if (Snapshot.Matches != null)
            {
                foreach (var match in Snapshot.Matches)
                    AddMatch(match);
            }
        }

        /// <summary>
        /// Both supported entries build the same MatchMaker type and differ only in the config
        /// section passed. Any other BattleEntry throws; these are the same two entries that
        /// LobbyTemplate's Validate accepts.
        /// </summary>
        IMatchMaker CreateMatchMaker()
        {
            switch (m_template.BattleEntry)
            {
                case Battle.BattleEntry.FreestyleMatch:
                    return new MatchMaker(m_template, DataConfig.User.Lobby.FreestyleMatchMaker);
                case Battle.BattleEntry.LadderTournament:
                    return new MatchMaker(m_template, DataConfig.User.Lobby.LadderMatchMaker);
                default:
                    throw new NotSupportedException(m_template.BattleEntry.ToString());
            }
        }

        void OnInitialization()
        {
            Snapshot.LobbyUid = EntityIdHelper.ParseLobbyEntityId(Snapshot.EntityId);
        }

        /// <summary>
        /// Live state is held in the dictionaries, so Snapshot.Applications and Snapshot.Matches
        /// are only brought up to date here.
        /// </summary>
        public override LobbySnapshot CreateSnapshot()
        {
            Snapshot.Applications = m_applications.Values.ToArray();
            Snapshot.Matches = m_matches.Values.ToArray();
            return base.CreateSnapshot();
        }

        // Command handler

        // 玩家报名加入
        public LobbyApplicationCreatedEvent CreateLobbyApplication(
            CreateLobbyApplication req)
        {
            var @event = CreateEvent<LobbyApplicationCreatedEvent>();
            @event.UserId = req.UserId;
            @event.Users = req.Users;
            @event.LobbyUid = Snapshot.LobbyUid;
            // MaxApplicationId only moves when the created event is applied. Each created event
            // must therefore be applied before the next is built, or both get the same id.
            @event.ApplicationId = Snapshot.MaxApplicationId + 1;
            return @event;
        }

        // 玩家取消报名
        public LobbyApplicationRemovedEvent RemoveLobbyApplication(
            RemoveLobbyApplication req)
        {
            var @event = CreateEvent<LobbyApplicationRemovedEvent>();
            @event.ApplicationId = req.ApplicationId;
            // An unknown id sets ApplicationNotExist, and OnLobbyApplicationRemovedEvent ignores
            // any event whose result is not Ok.
            var application = FindApplication(@event.ApplicationId);
            if (application == null)
            {
                @event.R = LobbyApplicationRemovedEvent.Result.ApplicationNotExist;
                return @event;
            }
            return @event;
        }

        // 玩家过期
        public LobbyApplicationsExpiredEvent ExpireLobbyApplications()
        {
            var @event = CreateEvent<LobbyApplicationsExpiredEvent>();
            foreach (var application in m_applications.Values)
            {
                if (application.IsExpired)
                    @event.Applications.Add(application.Id);
            }
            // Returns null rather than an empty event when nothing has expired, so callers must
            // handle null.
            return @event.Applications.Count > 0 ? @event : null;
        }

        // 创建局
        public LobbyMatchCreatedEvent CreateLobbyMatch(IMatch match)
        {
            var @event = CreateEvent<LobbyMatchCreatedEvent>();
            // One application can bring several human players, so its id is deduplicated. For
            // example, players from applications 4, 4 and 7 give Applications [4, 7].
            @event.Applications = match.HumanPlayers.Select(p => p.ApplicationId).Distinct().ToArray();
            @event.HumanPlayers = match.HumanPlayers.ToArray();
            // AIPlayers may be null and is then passed through as null.
            @event.AIPlayers = match.AIPlayers?.ToArray();
            // Follows the same rule as application ids: MaxMatchId advances only when this event
            // is applied.
            @event.MatchId = Snapshot.MaxMatchId + 1;
            @event.BattleGameplay = match.BattleGameplay;
            @event.BattleRoomSize = match.BattleRoomSize;
            @event.BattleFlags = match.BattleFlags;
            @event.Scene = match.Scene;
            return @event;
        }

        // 开始战斗
        public LobbyMatchCompletedEvent CompleteLobbyMatch(
            ulong matchId, CreateBattleRoom req, BattleRoomCreatedEvent res)
        {
            // Checks run in order: missing match, then a battle room already recorded, then failed
            // room creation. The first one that hits sets the result. A null res gives a null
            // BattleRoomId and so CreateBattleRoomFailure.
            var @event = CreateEvent<LobbyMatchCompletedEvent>();
            @event.MatchId = matchId;
            @event.BattleRoomId = res?.BattleRoomId;

            var match = FindMatch(@event.MatchId);
            // A match with no Applications array is treated as missing.
            if (match == null || match.Applications == null)
            {
                @event.R = LobbyMatchCompletedEvent.Result.MatchNotExist;
                return @event;
            }
            if (match.BattleRoomId != null)
            {
                @event.R = LobbyMatchCompletedEvent.Result.AlreadyCompleted;
                return @event;
            }
            if (@event.BattleRoomId == null)
            {
                @event.R = LobbyMatchCompletedEvent.Result.CreateBattleRoomFailure;
                return @event;
            }
            return @event;
        }

        // 比赛过期
        public LobbyMatchesExpiredEvent ExpireLobbyMatches()
        {
            var @event = CreateEvent<LobbyMatchesExpiredEvent>();
            foreach (var match in m_matches.Values)
            {
                if (match.IsExpired)
                    @event.Matches.Add(match.Id);
            }
            return @event.Matches.Count > 0 ? @event : null;
        }

        // Event handler
        protected override void OnApplyEvent(Event @event)
        {
            // Event types not listed fall through and leave state unchanged.
            switch (@event)
            {
                case LobbyApplicationCreatedEvent created:
                    OnLobbyApplicationCreatedEvent(created);
                    break;
                case LobbyApplicationRemovedEvent removed:
                    OnLobbyApplicationRemovedEvent(removed);
                    break;
                case LobbyApplicationsExpiredEvent applicationsExpired:
                    OnLobbyApplicationsExpiredEvent(applicationsExpired);
                    break;
                case LobbyMatchCreatedEvent matchCreated:
                    OnLobbyMatchCreatedEvent(matchCreated);
                    break;
                case LobbyMatchCompletedEvent matchCompleted:
                    OnLobbyMatchCompletedEvent(matchCompleted);
                    break;
                case LobbyMatchesExpiredEvent matchesExpired:
                    OnLobbyMatchesExpiredEvent(matchesExpired);
                    break;
            }
        }

        void OnLobbyApplicationCreatedEvent(LobbyApplicationCreatedEvent e)
        {
            if (e.R != LobbyApplicationCreatedEvent.Result.Ok)
                return;
            // Stores the event's id rather than a running maximum, so it relies on ids being
            // applied in increasing order.
            Snapshot.MaxApplicationId = e.ApplicationId;
            // CreateTime and RenewalTime both start at the event timestamp. RenewalTime is reset
            // later if a failed match returns the application to the queue.
            var app = new LobbySnapshot.Application()
            {
                Id = e.ApplicationId,
                UserId = e.UserId,
                Users = e.Users,
                CreateTime = e.Timestamp,
                RenewalTime = e.Timestamp
            };
            AddApplication(app);
        }

        void OnLobbyApplicationRemovedEvent(LobbyApplicationRemovedEvent e)
        {
            if (e.R != LobbyApplicationRemovedEvent.Result.Ok)
                return;
            // A missing application is logged, not thrown, so replaying the log can continue.
            var application = FindApplication(e.ApplicationId);
            if (application != null)
                RemoveApplication(application);
            else
                m_context.LogError("#{0} OnLobbyApplicationRemovedEvent: Application not found {1}", e.Sequence, e.ApplicationId);
        }

        void OnLobbyApplicationsExpiredEvent(LobbyApplicationsExpiredEvent e)
        {
            if (e.R != LobbyApplicationsExpiredEvent.Result.Ok)
                return;
            foreach (var id in e.Applications)
            {
                var application = FindApplication(id);
                if (application != null)
                    RemoveApplication(application);
                else
                    m_context.LogError("#{0} OnLobbyApplicationsExpiredEvent: Application not found: {1}", e.Sequence, id);
            }
        }

        void OnLobbyMatchCreatedEvent(LobbyMatchCreatedEvent e)
        {
            if (e.R != LobbyMatchCreatedEvent.Result.Ok)
                return;
            // MaxMatchId advances even when no application is found and no match is added.
            Snapshot.MaxMatchId = e.MatchId;
            var applications = new List<LobbySnapshot.Application>();
            foreach (var id in e.Applications)
            {
                var application = FindApplication(id);
                if (application != null)
                {
                    // Moving the application out of the queue also takes it out of the match maker
                    // and the counters, so queue statistics cover only unmatched applications.
                    RemoveApplication(application);
                    applications.Add(application);
                }
                else
                    m_context.LogError("#{0} OnLobbyMatchCreatedEvent. Application not found: {1}",
                        e.Sequence, id);
            }
            if (applications.Count > 0)
            {
                var match = new LobbySnapshot.Match()
                {
                    Id = e.MatchId,
                    Applications = applications.ToArray(),
                    CreateTime = e.Timestamp
                };
                AddMatch(match);
            }
            else
            {
                m_context.LogError("#{0} OnLobbyMatchCreatedEvent. No application found",
                    e.Sequence);
            }
        }

        /// <summary>
        /// On Ok the battle room id is recorded on the match. On CreateBattleRoomFailure the
        /// match's applications go back into the queue and the match is dropped. Any other result
        /// changes nothing.
        /// </summary>
        void OnLobbyMatchCompletedEvent(LobbyMatchCompletedEvent e)
        {
            if (e.R == LobbyMatchCompletedEvent.Result.Ok)
            {
                var match = FindMatch(e.MatchId);
                if (match != null)
                {
                    match.BattleRoomId = e.BattleRoomId;
                }
                else
                    m_context.LogError("#{0} OnLobbyMatchCompletedEvent. Match not found: {1}, {2}",
                        e.Sequence, e.MatchId, e.BattleRoomId);
            }
            else if (e.R == LobbyMatchCompletedEvent.Result.CreateBattleRoomFailure)
            {
                var match = FindMatch(e.MatchId);
                if (match != null)
                {
                    foreach (var application in match.Applications)
                    {
                        // RenewalTime is refreshed to the failure timestamp before the application
                        // is re-added through AddApplication.
                        application.RenewalTime = e.Timestamp;
                        AddApplication(application);
                    }
                    RemoveMatch(match);
                }
                else
                    m_context.LogError("#{0} OnLobbyMatchCompletedEvent. Match not found: {1}",
                        e.Sequence, e.MatchId);
            }
        }

        void OnLobbyMatchesExpiredEvent(LobbyMatchesExpiredEvent e)
        {
            if (e.R != LobbyMatchesExpiredEvent.Result.Ok)
                return;
            foreach (var id in e.Matches)
            {
                var match = FindMatch(id);
                if (match != null)
                    RemoveMatch(match);
                else
                    m_context.LogError("#{0} OnLobbyMatchesExpiredEvent. Match not found: {1}",
                        e.Sequence, id);
            }
        }

        /// <summary>
        /// The averages and spreads cover every user in every queued application, weighted per user
        /// rather than per application.
        /// </summary>
        public QueryLobbyStatusAck QueryLobbyStatus()
        {
            var ack = new QueryLobbyStatusAck()
            {
                R = QueryLobbyStatusAck.Result.Ok,
                AveragePlayerLevel = m_playerLevels.Average,
                AverageLadderCups = m_ladderCups.Average,
                MaxPlayerLevelDifference = m_playerLevels.MinMaxDiff,
                MaxLadderCupsDifference = m_ladderCups.MinMaxDiff,
                ApplicationCount = (uint)m_applications.Count
            };
            return ack;
        }

        public QueryLobbyApplicationStatusAck QueryLobbyApplicationStatus(
            QueryLobbyApplicationStatus request)
        {
            var ack = new QueryLobbyApplicationStatusAck()
            {
                UserId = request.UserId
            };
            // Linear scan that compares only the application's UserId, not the members listed in
            // Users.
            var application = m_applications.Values.FirstOrDefault(a => a.UserId == request.UserId);
            if (application != null)
                ack.R = QueryLobbyApplicationStatusAck.Result.Ok;
            else
                ack.R = QueryLobbyApplicationStatusAck.Result.ApplicationNotExist;
            return ack;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate Id, but only after the match maker and the counters
        /// have already been updated.
        /// </summary>
        void AddApplication(LobbySnapshot.Application application)
        {
            m_matchMaker.AddApplication(application);
            foreach (var user in application.Users)
            {
                m_playerLevels.Increase(user.Stats.PlayerLevel);
                m_ladderCups.Increase(user.Stats.LadderCups);
            }
            m_applications.Add(application.Id, application);
        }

        /// <summary>
        /// Mirrors AddApplication step for step, so the counters return to their earlier values.
        /// </summary>
        void RemoveApplication(LobbySnapshot.Application application)
        {
            m_matchMaker.RemoveApplication(application);
            foreach (var user in application.Users)
            {
                m_playerLevels.Decrease(user.Stats.PlayerLevel);
                m_ladderCups.Decrease(user.Stats.LadderCups);
            }
            this.m_applications.Remove(application.Id);
        }

        /// <summary>
        /// Returns null when the id is absent.
        /// </summary>
        public LobbySnapshot.Application FindApplication(ulong applicationId)
        {
            LobbySnapshot.Application application;
            m_applications.TryGetValue(applicationId, out application);
            return application;
        }

        void AddMatch(LobbySnapshot.Match match)
        {
            this.m_matches.Add(match.Id, match);
        }

        void RemoveMatch(LobbySnapshot.Match match)
        {
            this.m_matches.Remove(match.Id);
        }

        /// <summary>
        /// Returns null when the id is absent.
        /// </summary>
        public LobbySnapshot.Match FindMatch(ulong matchId)
        {
            LobbySnapshot.Match match;
            this.m_matches.TryGetValue(matchId, out match);
            return match;
        }

        /// <summary>
        /// Histogram from a stat value to the number of users who currently have it.
        /// </summary>
        class StatCounter
        {
            public void Increase(uint key)
            {
                uint count;
                if (!m_counters.TryGetValue(key, out count))
                    count = 0;
                m_counters[key] = count + 1;
            }

            /// <summary>
            /// Does nothing on an unknown key or a zero count, so counts never go below zero. Keys
            /// whose count reaches zero stay in the dictionary.
            /// </summary>
            public void Decrease(uint key)
            {
                uint count;
                if (m_counters.TryGetValue(key, out count))
                {
                    if (count != 0)
                        m_counters[key] = count - 1;
                }
            }

            /// <summary>
            /// Count-weighted mean: for example {10:2, 20:1} gives (20 + 20) / 3 ≈ 13.33. Returns 0
            /// when empty or when every count is zero.
            /// </summary>
            public float Average
            {
                get
                {
                    if (m_counters.Count == 0)
                        return 0;
                    var sum = 0f;
                    var count = 0f;
                    foreach (var kv in m_counters)
                    {
                        sum += kv.Key * kv.Value;
                        count += kv.Value;
                    }
                    return count > 0 ? sum / count : 0;
                }
            }

            /// <summary>
            /// Spread between the lowest and highest values still in use, skipping zero counts. For
            /// example {5:0, 10:1, 30:2} gives 30 − 10 = 20. Returns 0 when nothing is counted.
            /// </summary>
            public float MinMaxDiff
            {
                get
                {
                    if (m_counters.Count == 0)
                        return 0;
                    var min = float.MaxValue;
                    var max = float.MinValue;
                    var count = 0;
                    foreach (var kv in m_counters)
                    {
                        if (kv.Value == 0)
                            continue;
                        min = Math.Min(kv.Key, min);
                        max = Math.Max(kv.Key, max);
                        ++count;
                    }
                    return count > 0 ? max - min : 0;
                }
            }

            Dictionary<uint, uint> m_counters = new Dictionary<uint, uint>();
        }

        public LobbyTemplate Template { get { return m_template; } }
        public IMatchMaker MatchMaker { get { return m_matchMaker; } }
        public LobbyUid LobbyUid { get { return Snapshot.LobbyUid; } }

        public int ApplicationCount { get { return m_applications.Count; } }
        public int MatchCount { get { return m_matches.Count; } }

        Random m_random = new Random();
        LobbyTemplate m_template;
        IContext m_context;
        IMatchMaker m_matchMaker;
        /// <summary>
        /// Queued applications keyed by application id; an application is here while it is not part
        /// of a match.
        /// </summary>
        Dictionary<ulong, LobbySnapshot.Application> m_applications = new Dictionary<ulong, LobbySnapshot.Application>();
        /// <summary>
        /// Created matches keyed by match id, each holding the applications taken from the queue.
        /// </summary>
        Dictionary<ulong, LobbySnapshot.Match> m_matches = new Dictionary<ulong, LobbySnapshot.Match>();
        StatCounter m_playerLevels = new StatCounter();
        StatCounter m_ladderCups = new StatCounter();
    }
}
