/*
 * Exercises a user entity through its command methods. Each returns an event with a result code,
 * which ApplyEvent then applies, refusals included. Every test starts from a freshly initialized
 * user with entity id 1234 and the shipped config tables. The tests cover renaming, newbie battle
 * setup, ladder results, notification fetches that give a battle its room, and starting with no
 * battle.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Notification;
using Brivabex.Protocol.Users;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class UserTests
    {
        private sealed class Context : UserEntity.IContext
        {
            /// <summary>
            /// Keeps the formatted error messages so a test can inspect what the entity logged.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public void LogDebug(string msg, params object[] args) { }
            public void LogError(string msg, params object[] args) { Errors.Add(string.Format(msg, args)); }
        }

        private static UserEntity CreateInitializedUser()
        {
            TestConfig.EnsureLoaded();
            var user = new UserEntity(new UserSnapshot { EntityId = EntityIdHelper.CreateUserEntityId(1234) }, new Context());
            var initialized = user.InitializeUser();
            // Initialization must succeed before its event is applied, because every test below
            // assumes an initialized player.
            Assert.Equal(UserInitializedEvent.Result.Ok, initialized.R);
            user.ApplyEvent(initialized);
            return user;
        }

        [Fact]
        public void ChangePlayerNameRenamesThePlayer()
        {
            var user = CreateInitializedUser();

            var e = user.Player.ChangePlayerName(new ChangePlayerName { NewName = "Alice" });
            Assert.Equal(PlayerNameChangedEvent.Result.Ok, e.R);
            user.ApplyEvent(e);

            Assert.Equal("Alice", user.Player.DisplayName);
        }

        [Fact]
        public void ChangePlayerNameRefusesAForbiddenWordAndKeepsTheName()
        {
            var user = CreateInitializedUser();
            var before = user.Player.InternalDisplayName;

            var e = user.Player.ChangePlayerName(new ChangePlayerName { NewName = "cheat" });
            Assert.Equal(PlayerNameChangedEvent.Result.ForbiddenKeywords, e.R);
            // The refused event is still applied, and the name must stay the one read before the
            // request.
            user.ApplyEvent(e);

            Assert.Equal(before, user.Player.InternalDisplayName);
        }

        /// <summary>A new player's training as the cat: the newbie battle fills the Cheese room's other slots with AI mice, each on its own entry of the shipped battle's Mice.</summary>
        [Fact]
        public void NewbieBattleForACatFillsTheRoomWithAIMice()
        {
            var settings = CreateInitializedUser().Battle.CreateNewbieSceneSettings(true);

            // Only AI players on the mouse team are counted, so the user's own cat slot does not
            // enter the total.
            Assert.Equal(DataConfig.Battle.FindGameplay(BattleGameplay.Cheese).FindRoom(BattleRoomSize.Small).TotalMouseCount, (uint)System.Linq.Enumerable.Count(settings.Players, p => p.IsAI && p.TeamId == BattleTeamId.Mouse));
        }

        /// <summary>A new player's first ladder win: the season's tier and cups, which the post-battle TierWindow shows, are the first listed tier's.</summary>
        [Fact]
        public void FirstLadderWinReachesTheFirstTier()
        {
            var user = CreateInitializedUser();
            // Puts a started ladder-tournament battle in room 1 on the user's snapshot, so that
            // CompleteLobbyBattle has a battle to close.
            user.CreateSnapshot().Battle.CurrentBattle = new BattleSnapshot.Battle { LobbyUid = new LobbyUid(LobbyType.LadderTournament, 1), Status = BattleSnapshot.BattleStatus.Started, BattleRoomId = 1 };
            // The cat team wins and the user plays on it as Cat1 in a completed game.
            var result = new GameResult { CompletionType = GameCompletionType.Complete, Teams = new[] { new GameResult.Team { TeamId = BattleTeamId.Cat, Result = GameResultType.Win } }, Players = new[] { new GameResult.Player { UserId = user.UserId, TeamId = BattleTeamId.Cat, CharacterTemplateId = "Cat1" } } };
            user.ApplyEvent(user.Battle.CompleteLobbyBattle(new QueryBattleRoomStatusAck { BattleRoomStatus = BattleRoomSnapshot.RoomStatus.Completed, BattleResult = result }));

            var season = user.LadderTournament.CurrentSeason;
            // After this single win the season must stand at Bronze1 with 30 cups.
            Assert.Equal((LadderTier.Bronze1, 30u), (season.Tier, season.TierCups));
        }

        /// <summary>A team member's one fetch holds the team's application created, its battle room started and the room's status: after the fetches that follow, as the client's, the battle has its room and address.</summary>
        [Fact]
        public void MemberFetchOfTheApplicationAndItsStartedRoomGivesTheBattleItsRoom()
        {
            var user = CreateInitializedUser();
            var queue = new NotificationQueueEntity(new NotificationQueueSnapshot());
            var lobbyUid = new LobbyUid(LobbyType.LadderTournament, 1);
            // The three notifications are queued in order: the application is created, then its
            // room 3 starts, then the room's login token and server address arrive.
            foreach (var notify in new Dvm.Message[] {
                new NotifyLobbyApplicationStatusChange { R = NotifyLobbyApplicationStatusChange.Result.ApplicationCreated, LobbyUid = lobbyUid, ApplicationId = 7 },
                new NotifyLobbyApplicationStatusChange { R = NotifyLobbyApplicationStatusChange.Result.BattleRoomStarted, LobbyUid = lobbyUid, ApplicationId = 7, BattleRoomId = 3 },
                new NotifyBattleRoomStatusChange { LobbyUid = lobbyUid, ApplicationId = 7, BattleRoomId = 3, LoginToken = "t", SceneName = "s", ServerAddress = "127.0.0.1", ServerPort = 9101 } })
                queue.ApplyEvent(queue.EnqueueNotification(new EnqueueNotification(notify)));

            // Each pass fetches from the user's highest seen sequence and applies the result. It
            // repeats until the user has caught up with the queue's latest sequence.
            while (queue.QueryNotificationSequence(new QueryNotificationSequence()).NotificationSequence > user.Notifications.MaxNotificationSequence)
                user.ApplyEvent(user.Notifications.FetchNotifications(queue.QueryNotifications(new QueryNotifications { StartNotificationSequence = user.Notifications.MaxNotificationSequence })));

            var battle = user.Battle.CurrentBattle;
            // Room id, address and port are compared as one tuple, so a failure shows all three
            // values at once.
            Assert.Equal(((ulong?)3, "127.0.0.1", (ushort?)9101), (battle.BattleRoomId, battle.ServerAddress, battle.ServerPort));
        }

        /// <summary>A start asked for with no battle is refused, and the refusal applies, leaving the user with no battle.</summary>
        [Fact]
        public void StartWithNoBattleIsRefusedAndApplied()
        {
            var user = CreateInitializedUser();

            // An empty StartLobbyBattle on a user with no current battle is answered with
            // BattleNotExist.
            var e = user.Battle.StartLobbyBattle(new StartLobbyBattle());
            Assert.Equal(LobbyBattleStartedEvent.Result.BattleNotExist, e.R);
            user.ApplyEvent(e);

            Assert.Null(user.Battle.CurrentBattle);
        }
    }
}
