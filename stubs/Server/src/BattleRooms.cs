// Plain stand-in for the game's lobby server, which is not rebuilt: battle rooms held in memory
// as 005 BattleRoomEntity objects. Each match a lobby's match maker makes becomes a room whose
// scene settings are put together from the players' own contexts; the room is started on this
// machine's battle server stand-in, and its members hear of it through their notification
// queues. The rules (who may start or complete a battle, its rewards, who may like whom) stay 005's.
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.BattleRooms;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed class BattleRoom
    {
        public BattleRoom(ulong battleRoomId)
        {
            Snapshot = new BattleRoomSnapshot { EntityId = EntityIdHelper.CreateBattleRoomEntityId(battleRoomId) };
            Entity = new BattleRoomEntity(Snapshot);
        }

        public BattleRoomSnapshot Snapshot { get; }

        public BattleRoomEntity Entity { get; }

        public TEvent Commit<TEvent>(TEvent e) where TEvent : Brivabex.Protocol.EventSourcing.Event
        {
            return EventStore.Commit(Entity, Snapshot, e);
        }
    }

    internal sealed partial class UserService
    {
        /// <summary>AI players get user ids far above the ones handed to users here.</summary>
        private const ulong FirstAIUserId = 1UL << 40;

        private readonly Dictionary<ulong, BattleRoom> m_battleRooms = new Dictionary<ulong, BattleRoom>();
        private ulong m_nextBattleRoomId = 1;
        private ulong m_nextAIUserId = FirstAIUserId;
        private readonly System.Random m_random = new System.Random();

        private void RegisterBattleRooms()
        {
            // The user's BattleContext decides from the room's status, as the room reports it.
            Command<CompleteLobbyBattle>((u, r) =>
            {
                var roomId = u.Entity.Battle.CurrentBattle?.BattleRoomId;
                BattleRoom room;
                var status = roomId != null && m_battleRooms.TryGetValue(roomId.Value, out room)
                    ? room.Entity.QueryBattleRoomStatus(new QueryBattleRoomStatus { BattleRoomId = roomId.Value })
                    : new QueryBattleRoomStatusAck { R = QueryBattleRoomStatusAck.Result.BattleRoomNotExist };
                return u.Entity.Battle.CompleteLobbyBattle(status);
            });

            // A like after the user's last battle is added to its room, which keeps the likes
            // (see LikedCount); the room's members online hear of it (their results update the
            // liked row, the liked player asks again for its view).
            Route<LikeBattlePlayer>((s, u, r) =>
            {
                var e = u.Entity.Battle.LikeBattlePlayer(r);
                if (e.R != BattlePlayerLikedEvent.Result.Ok)
                    return u.Commit(e);
                var room = m_battleRooms[u.Entity.Battle.LastCompleteBattle.BattleRoomId.Value];
                var added = room.Commit(room.Entity.AddBattleRoomLikePlayer(new AddBattleRoomLikePlayer { FromUserId = u.UserId, ToUserId = r.UserId }));
                e = u.Commit(u.Entity.Battle.LikeBattlePlayer(r, added));
                if (e.R == BattlePlayerLikedEvent.Result.Ok)
                {
                    var likes = room.Entity.GetLikePlayerCount(r.UserId);
                    foreach (var member in room.Entity.HumanPlayers)
                    {
                        var user = FindUser(member.UserId);
                        if (user?.Session != null)
                            user.Notify(new NotifyPlayerLikeUpdate { UserId = r.UserId, LikeCount = likes });
                    }
                    PostSystemMessage(r.UserId, ChatContent.CreateLikePlayer(u.UserId));
                }
                return e;
            });
        }

        /// <summary>The likes a user has been given in the battle rooms held here.</summary>
        private uint LikedCount(UserRecord user)
        {
            return (uint)m_battleRooms.Values.Sum(room => room.Entity.GetLikePlayerCount(user.UserId));
        }

        /// <summary>
        /// Turns one match into a battle room started on the battle server. When the room cannot
        /// be made, the lobby puts the match's applications back in the queue.
        /// </summary>
        private void CreateBattleRoom(Lobby lobby, IMatch match)
        {
            var matched = lobby.Commit(lobby.Entity.CreateLobbyMatch(match));
            if (matched.R != LobbyMatchCreatedEvent.Result.Ok)
                return;

            var roomId = m_nextBattleRoomId++;
            var settings = CreateSceneSettings(lobby.Entity.Template, matched);
            CreateBattleRoom request = null;
            BattleRoomCreatedEvent created = null;
            BattleRoom room = null;
            if (settings != null)
            {
                var chatRoom = m_chatRooms.FindOrCreate(ChatRoomUid.CreateBattle(roomId));
                foreach (var player in matched.HumanPlayers)
                    chatRoom.AddUser(player.UserId);
                request = new CreateBattleRoom
                {
                    LobbyUid = lobby.Entity.LobbyUid,
                    HumanPlayers = matched.HumanPlayers,
                    AIPlayers = matched.AIPlayers,
                    SceneSettings = settings,
                    BattleRoomId = roomId,
                    ChatRoomId = chatRoom.Id,
                };
                room = new BattleRoom(roomId);
                created = room.Commit(room.Entity.CreateBattleRoom(request));
            }

            var completed = lobby.Commit(lobby.Entity.CompleteLobbyMatch(matched.MatchId, request,
                created?.R == BattleRoomCreatedEvent.Result.Ok ? created : null));
            if (completed.R != LobbyMatchCompletedEvent.Result.Ok)
                return;

            m_battleRooms.Add(roomId, room);
            var battles = m_server.Battles;
            room.Commit(room.Entity.StartBattleRoom(BattleServer.Address, (ushort)battles.Port));
            battles.StartBattle(roomId, room.Entity.LoginToken, room.Entity.SceneSettings);
            LobbyServer.Log("Battle room #{0} started for {1} on {2}:{3}", roomId,
                string.Join(", ", matched.HumanPlayers.Select(p => "User#" + p.UserId)), BattleServer.Address, battles.Port);

            foreach (var player in matched.HumanPlayers)
            {
                var user = FindUser(player.UserId);
                user?.Notify(new NotifyLobbyApplicationStatusChange
                {
                    R = NotifyLobbyApplicationStatusChange.Result.BattleRoomStarted,
                    LobbyUid = lobby.Entity.LobbyUid,
                    ApplicationId = player.ApplicationId,
                    BattleRoomId = roomId,
                });
                user?.Notify(new NotifyBattleRoomStatusChange
                {
                    R = NotifyBattleRoomStatusChange.Result.Ok,
                    LobbyUid = lobby.Entity.LobbyUid,
                    ApplicationId = player.ApplicationId,
                    BattleRoomId = roomId,
                    ChatRoomId = room.Entity.ChatRoomId,
                    LoginToken = room.Entity.LoginToken,
                    SceneName = settings.SceneName,
                    ServerAddress = room.Entity.ServerAddress,
                    ServerPort = room.Entity.ServerPort,
                });
            }
        }

        /// <summary>
        /// The scene of a match: each human as their own BattleContext describes them, each AI
        /// as the lobby's AI selector picks it for the win rate the match maker gave; null when a
        /// human is not known here.
        /// </summary>
        private BattleSceneSettings CreateSceneSettings(LobbyTemplate template, LobbyMatchCreatedEvent match)
        {
            var players = new List<PlayerSettings>();
            foreach (var human in match.HumanPlayers)
            {
                var user = FindUser(human.UserId);
                if (user == null)
                    return null;
                players.Add(user.Entity.Battle.CreatePlayerSettings(human.BattleTeamPref, human.BattleCharacterPref));
            }

            var level = players.Min(p => p.Level);
            foreach (var ai in match.AIPlayers ?? new BattleRoomSnapshot.AIPlayer[0])
            {
                var isCat = ai.BattleCharacterPref == Brivabex.Protocol.Characters.CharacterRole.Cat;
                for (var i = 0; i < ai.Count; i++)
                    players.Add(PlayerSettings.CreateWithAllCharacters(ai.BattleTeamPref, m_nextAIUserId++,
                        DataConfig.RandomAINames.GetRandomName(m_random), level, isCat, true,
                        template.AISelector.Select(isCat, ai.WinRate), m_random));
            }

            return new BattleSceneSettings
            {
                BattleEntry = template.BattleEntry,
                BattleGameplay = match.BattleGameplay.Value,
                BattleRoomSize = match.BattleRoomSize.Value,
                BattleFlags = match.BattleFlags.Value,
                SceneName = match.Scene,
                Players = players.ToArray(),
                EnableCharacterAI = true,
            };
        }

        /// <summary>Called by the battle server when a room's game is over.</summary>
        internal void CompleteBattleRoom(ulong battleRoomId, GameResult result)
        {
            BattleRoom room;
            if (!m_battleRooms.TryGetValue(battleRoomId, out room))
                return;
            var completed = room.Commit(room.Entity.CompleteBattleRoom(result));
            LobbyServer.Log("Battle room #{0} completed: {1}", battleRoomId, completed.R);
        }
    }
}
