/*
 * Keeps one battle room's state as an event-sourced entity over a BattleRoomSnapshot.
 * CreateBattleRoom, StartBattleRoom, CompleteBattleRoom and AddBattleRoomLikePlayer inspect the
 * snapshot and return a new event, setting a failure result when the room's status rules reject
 * the command; they do not assign snapshot fields themselves. The snapshot changes only when an
 * event goes through OnApplyEvent, which moves Status from Initial to Created, Started and
 * Completed and records likes. Completion and likes aimed at humans also attach ranking score
 * updates to their events, and the query methods only read the snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Event = Brivabex.Protocol.EventSourcing.Event;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.BattleRooms {
    public sealed class BattleRoomEntity : Entity<BattleRoomSnapshot> {
        public BattleRoomEntity(BattleRoomSnapshot snapshot) : base(snapshot) { }

        public LobbyUid LobbyUid => Snapshot.LobbyUid;

        public ulong BattleRoomId => Snapshot.BattleRoomId;

        public ulong ChatRoomId => Snapshot.ChatRoomId;

        public string LoginToken => Snapshot.LoginToken;

        public BattleRoomSnapshot.RoomStatus Status => Snapshot.Status;

        public BattleSceneSettings SceneSettings => Snapshot.SceneSettings;

        public string ServerAddress => Snapshot.ServerAddress;

        public ushort ServerPort => Snapshot.ServerPort.Value;

        public IEnumerable<BattleRoomSnapshot.HumanPlayer> HumanPlayers => Snapshot.HumanPlayers;

        public IEnumerable<BattleRoomSnapshot.AIPlayer> AIPlayers => Snapshot.AIPlayers;

        /// <summary>
        /// Builds the creation event from the request plus a freshly generated GUID login token.
        /// The token is produced on every call, even when the room already exists. Any status past
        /// Initial marks the event AlreadyCreated, which OnBattleRoomCreatedEvent then ignores.
        /// </summary>
        public BattleRoomCreatedEvent CreateBattleRoom(CreateBattleRoom req) {
            var e = CreateEvent<BattleRoomCreatedEvent>();
            e.LobbyUid = req.LobbyUid;
            e.HumanPlayers = req.HumanPlayers;
            e.AIPlayers = req.AIPlayers;
            e.SceneSettings = req.SceneSettings;
            e.BattleRoomId = req.BattleRoomId;
            e.ChatRoomId = req.ChatRoomId;
            e.LoginToken = System.Guid.NewGuid().ToString();
            if (Snapshot.Status != BattleRoomSnapshot.RoomStatus.Initial) e.R = BattleRoomCreatedEvent.Result.AlreadyCreated;
            return e;
        }

        /// <summary>
        /// Reports NotCreated while the room is still Initial and AlreadyStarted for any status
        /// other than Created, so only a Created room can move to Started when the event is
        /// applied.
        /// </summary>
        public BattleRoomStartedEvent StartBattleRoom(string address, ushort port) {
            var e = CreateEvent<BattleRoomStartedEvent>();
            e.ServerAddress = address;
            e.ServerPort = port;
            if (Snapshot.Status == BattleRoomSnapshot.RoomStatus.Initial) e.R = BattleRoomStartedEvent.Result.NotCreated;
            else if (Snapshot.Status != BattleRoomSnapshot.RoomStatus.Created) e.R = BattleRoomStartedEvent.Result.AlreadyStarted;
            return e;
        }

        public BattleRoomCompletedEvent CompleteBattleRoom(GameResult result) {
            var e = CreateEvent<BattleRoomCompletedEvent>();
            // NotCreated is set first; the later AlreadyCompleted check excludes Initial, so it
            // never overwrites this result.
            if (Snapshot.Status == BattleRoomSnapshot.RoomStatus.Initial) e.R = BattleRoomCompletedEvent.Result.NotCreated;
            e.BattleRoomId = Snapshot.BattleRoomId;
            e.SceneSettings = Snapshot.SceneSettings;
            e.GameResult = result;
            // Any status other than Initial or Started yields AlreadyCompleted.
            if (Snapshot.Status != BattleRoomSnapshot.RoomStatus.Initial && Snapshot.Status != BattleRoomSnapshot.RoomStatus.Started) e.R = BattleRoomCompletedEvent.Result.AlreadyCompleted;
            // Scores are attached only when the game reached a Complete finish; a null GameResult
            // skips this through the null-conditional.
            if (e.GameResult?.CompletionType == GameCompletionType.Complete) AddRankingScores(e);
            return e;
        }

        /// <summary>
        /// Looks up the ranking active at the event's UTC timestamp and, if one exists, gives
        /// WinScore to each human player on the first team marked Win. Example: A (human) and B
        /// (AI) on the winning team and C on the losing team produce one UpdateWorldScore, for A.
        /// With no winning team the list is not created.
        /// </summary>
        private void AddRankingScores(BattleRoomCompletedEvent e) {
            var worldUid = DataConfig.User.Rankings.BestPlayerRankings.GetRankingsUid(e.Timestamp.ToUtcTime(), true);
            if (worldUid == null) return;

            var winnerTeam = e.GameResult.Teams.FirstOrDefault(t => t.Result == GameResultType.Win);
            if (winnerTeam != null) {
                e.UpdateWorldScores = new List<UpdateWorldScore>();
                e.UpdateWorldScores.AddRange(from p in e.GameResult.Players
                                             where p.TeamId == winnerTeam.TeamId && !p.IsAI
                                             select new UpdateWorldScore() {
                                                 UserId = p.UserId,
                                                 WorldScores = new List<WorldScore>() {
                                                     new WorldScore() {
                                                         RankingUid = worldUid,
                                                         Score = (int)DataConfig.User.Rankings.BestPlayerRankings.WinScore,
                                                     }
                                                 }
                                             });
            }
        }

        /// <summary>
        /// Checks a like in this order: room Completed, both users among the scene's players, and
        /// the sender has not yet liked anyone in this room. Each failure returns early with its
        /// own result.
        /// </summary>
        public BattleRoomPlayerLikeAddedEvent AddBattleRoomLikePlayer(AddBattleRoomLikePlayer req) {
            var e = CreateEvent<BattleRoomPlayerLikeAddedEvent>();
            if (Snapshot.Status != BattleRoomSnapshot.RoomStatus.Completed) {
                e.R = BattleRoomPlayerLikeAddedEvent.Result.BattleNotComplete;
                return e;
            }

            var fromPlayer = Snapshot.SceneSettings.Players.FirstOrDefault(p => p.UserId == req.FromUserId);
            var toPlayer = Snapshot.SceneSettings.Players.FirstOrDefault(p => p.UserId == req.ToUserId);
            if (fromPlayer == null || toPlayer == null) {
                e.R = BattleRoomPlayerLikeAddedEvent.Result.PlayerNotFind;
                return e;
            }

            // The check keys on FromUserId alone, so each sender gets one like per room whatever
            // the target; a null list means no likes yet.
            var alreadyLiked = Snapshot.PlayerLikes?.Any(p => p.FromUserId == req.FromUserId) ?? false;
            if (alreadyLiked) {
                e.R = BattleRoomPlayerLikeAddedEvent.Result.AleadyLiked;
                return e;
            }

            e.R = BattleRoomPlayerLikeAddedEvent.Result.Ok;

            e.PlayerLike = new BattleRoomSnapshot.PlayerLike() {
                FromUserId = req.FromUserId,
                ToUserId = req.ToUserId,
                IsAI = toPlayer.IsAI
            };

            // Only likes aimed at a human player earn ranking points.
            if (!e.PlayerLike.IsAI) AddRankingScores(e);

            return e;
        }

        /// <summary>
        /// Gives the liked user LikedScore in the ranking active at the event's time; without an
        /// active ranking, UpdateWorldScore stays unset.
        /// </summary>
        private static void AddRankingScores(BattleRoomPlayerLikeAddedEvent e) {
            var worldUid = DataConfig.User.Rankings.BestPlayerRankings.GetRankingsUid(e.Timestamp.ToUtcTime(), true);
            if (worldUid != null) {
                e.UpdateWorldScore = new UpdateWorldScore() {
                    UserId = e.PlayerLike.ToUserId,
                    WorldScores = new List<WorldScore>() {
                        new WorldScore() {
                            RankingUid = worldUid,
                            Score = (int)DataConfig.User.Rankings.BestPlayerRankings.LikedScore,
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Routes each applied event to its handler, and event types not listed are ignored. Every
        /// handler returns without touching the snapshot when the event's result is not Ok, so
        /// rejected commands leave the state unchanged.
        /// </summary>
        protected override void OnApplyEvent(Event @event) {
            switch (@event) {
                case BattleRoomCreatedEvent e1: OnBattleRoomCreatedEvent(e1); break;
                case BattleRoomStartedEvent e2: OnBattleRoomStartedEvent(e2); break;
                case BattleRoomCompletedEvent e3: OnBattleRoomCompletedEvent(e3); break;
                case BattleRoomPlayerLikeAddedEvent e4: OnBattleLikePlayerAddEvent(e4); break;
            }
        }

        private void OnBattleRoomCreatedEvent(BattleRoomCreatedEvent e) {
            if (e.R != BattleRoomCreatedEvent.Result.Ok) return;

            Snapshot.LobbyUid = e.LobbyUid;
            Snapshot.HumanPlayers = e.HumanPlayers;
            Snapshot.AIPlayers = e.AIPlayers;
            Snapshot.SceneSettings = e.SceneSettings;
            Snapshot.BattleRoomId = e.BattleRoomId.Value;
            Snapshot.ChatRoomId = e.ChatRoomId.Value;
            Snapshot.LoginToken = e.LoginToken;
            Snapshot.CreateTime = e.Timestamp;
            Snapshot.Status = BattleRoomSnapshot.RoomStatus.Created;
        }

        private void OnBattleRoomStartedEvent(BattleRoomStartedEvent e) {
            if (e.R != BattleRoomStartedEvent.Result.Ok) return;

            Snapshot.ServerAddress = e.ServerAddress;
            Snapshot.ServerPort = e.ServerPort;
            Snapshot.StartTime = e.Timestamp;
            Snapshot.Status = BattleRoomSnapshot.RoomStatus.Started;
        }

        private void OnBattleRoomCompletedEvent(BattleRoomCompletedEvent e) {
            if (e.R != BattleRoomCompletedEvent.Result.Ok) return;

            Snapshot.BattleResult = e.GameResult;
            Snapshot.CompleteTime = e.Timestamp;
            Snapshot.Status = BattleRoomSnapshot.RoomStatus.Completed;
        }

        private void OnBattleLikePlayerAddEvent(BattleRoomPlayerLikeAddedEvent e) {
            if (e.R != BattleRoomPlayerLikeAddedEvent.Result.Ok) return;

            // The like list is created on the first accepted like, which is why the readers below
            // treat null as no likes.
            if (Snapshot.PlayerLikes == null) {
                Snapshot.PlayerLikes = new List<BattleRoomSnapshot.PlayerLike>();
            }
            Snapshot.PlayerLikes.Add(e.PlayerLike);
        }

        /// <summary>
        /// For a room still Initial the reply carries only the lobby, room id and status with
        /// BattleRoomNotExist; otherwise it adds connection details, the battle result and like
        /// totals.
        /// </summary>
        public QueryBattleRoomStatusAck QueryBattleRoomStatus(QueryBattleRoomStatus request) {
            var result = new QueryBattleRoomStatusAck() {
                LobbyUid = Snapshot.LobbyUid,
                BattleRoomId = Snapshot.BattleRoomId,
                BattleRoomStatus = Snapshot.Status
            };

            if (Snapshot.Status == BattleRoomSnapshot.RoomStatus.Initial) {
                result.R = QueryBattleRoomStatusAck.Result.BattleRoomNotExist;
                return result;
            }

            result.ChatRoomId = Snapshot.ChatRoomId;
            result.SceneName = Snapshot.SceneSettings.SceneName;
            result.LoginToken = Snapshot.LoginToken;
            result.ServerAddress = Snapshot.ServerAddress;
            result.ServerPort = Snapshot.ServerPort;
            result.BattleResult = Snapshot.BattleResult;
            if (Snapshot.PlayerLikes != null) {
                // Counts likes per recipient: likes from A to C, B to C and D to E give C with 2
                // and E with 1.
                result.PlayerLikes = (from p in Snapshot.PlayerLikes
                                      group p by p.ToUserId
                                      into g 
                                      select new QueryBattleRoomStatusAck.PlayerLike() { UserId = g.Key, LikeCount = (uint)g.Count() }).ToArray();
            }
            return result;
        }

        /// <summary>
        /// Counts the likes received by userId, returning 0 when no likes have been recorded.
        /// </summary>
        public uint GetLikePlayerCount(ulong userId) => (uint)(Snapshot.PlayerLikes?.Count(p => p.ToUserId == userId) ?? 0);
    }
}
