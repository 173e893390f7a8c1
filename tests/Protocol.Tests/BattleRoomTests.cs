/*
 * Walks a battle room through its Created, Started and Completed states. Each command method
 * returns an event whose R result is checked before ApplyEvent is called. Only applying the event
 * changes the room's Status.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.BattleRooms;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class BattleRoomTests
    {
        [Fact]
        public void RoomIsCreatedStartedAndCompleted()
        {
            // Loads the shared test configuration before any entity is built, as every Protocol
            // test here does.
            TestConfig.EnsureLoaded();
            var room = new BattleRoomEntity(new BattleRoomSnapshot());

            var created = room.CreateBattleRoom(new CreateBattleRoom
            {
                LobbyUid = new LobbyUid(LobbyType.FreestyleMatch_Cheese, 1),
                HumanPlayers = new[] { new BattleRoomSnapshot.HumanPlayer { UserId = 5, BattleTeamPref = BattleTeamId.Cat } },
                BattleRoomId = 11,
                ChatRoomId = 12,
            });
            Assert.Equal(BattleRoomCreatedEvent.Result.Ok, created.R);
            room.ApplyEvent(created);
            Assert.Equal(BattleRoomSnapshot.RoomStatus.Created, room.Status);

            // Completing a room that has not started returns AlreadyCompleted; that event is not
            // applied, so the status stays Created.
            Assert.Equal(BattleRoomCompletedEvent.Result.AlreadyCompleted, room.CompleteBattleRoom(new GameResult()).R);

            // Starting is valid only after the Created event has been applied.
            var started = room.StartBattleRoom("127.0.0.1", 9000);
            Assert.Equal(BattleRoomStartedEvent.Result.Ok, started.R);
            room.ApplyEvent(started);
            Assert.Equal(BattleRoomSnapshot.RoomStatus.Started, room.Status);

            var result = new GameResult
            {
                CompletionType = GameCompletionType.Complete,
                Teams = new[] { new GameResult.Team { TeamId = BattleTeamId.Cat, Result = GameResultType.Win } },
                Players = new GameResult.Player[0],
            };
            // The result names the Cat team as winner and carries an empty player array rather
            // than null.
            var completed = room.CompleteBattleRoom(result);
            Assert.Equal(BattleRoomCompletedEvent.Result.Ok, completed.R);
            room.ApplyEvent(completed);
            Assert.Equal(BattleRoomSnapshot.RoomStatus.Completed, room.Status);
        }
    }
}
