/*
 * Drives a lobby entity through its command-then-apply pattern. Each CreateLobbyApplication call
 * returns an event, and state changes only once ApplyEvent applies it. The match maker then pairs
 * the queued applications, and the match event it leads to is applied the same way. The test fills
 * exactly one room of the lobby's first gameplay, so exactly one match must come out.
 */
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// Discards all messages, because the lobby only needs a context to log into.
        /// </summary>
        private sealed class Context : LobbyEntity.IContext
        {
            public void LogError(string msg, params object[] args) { }
        }

        [Fact]
        public void CreateMatchesPairsSingleApplicationsIntoOneMatch()
        {
            TestConfig.EnsureLoaded();
            var lobby = new LobbyEntity(new LobbySnapshot { EntityId = EntityIdHelper.CreateLobbyEntityId(LobbyType.FreestyleMatch_Cheese, 1) }, new Context());
            var gameplay = lobby.Template.Gameplays[0];
            var room = DataConfig.Battle.FindGameplay(gameplay.BattleGameplay).FindRoom(gameplay.BattleRoomSize);

            ulong userId = 100;
            for (var i = 0; i < room.TotalCatCount + room.TotalMouseCount; i++)
            {
                // The first TotalCatCount applicants ask for the cat side and the rest for the
                // mouse side. With two cats and three mice, for example, indexes 0 and 1 are cats
                // and 2 to 4 are mice.
                var isCat = i < room.TotalCatCount;
                var user = new LobbySnapshot.User
                {
                    UserId = ++userId,
                    BattleTeamPref = isCat ? BattleTeamPref.Cat : BattleTeamPref.Mouse,
                    BattleCharacterPref = isCat ? BattleCharacterPref.Cat : BattleCharacterPref.Mouse,
                    Stats = new LobbySnapshot.MatchStats { PlayerLevel = 1, Entries = new LobbySnapshot.MatchStatsEntry[0] },
                };
                var created = lobby.CreateLobbyApplication(new CreateLobbyApplication { UserId = userId, Users = new[] { user } });
                lobby.ApplyEvent(created);
            }
            Assert.Equal((int)(room.TotalCatCount + room.TotalMouseCount), lobby.ApplicationCount);

            var match = Assert.Single(lobby.MatchMaker.CreateMatches());
            var e = lobby.CreateLobbyMatch(match);
            lobby.ApplyEvent(e);

            Assert.Equal(room.TotalCatCount + room.TotalMouseCount, (uint)e.HumanPlayers.Length);
            // userId starts at 100 and is pre-incremented, so the applicants get ids 101 upward.
            // Sorting removes whatever order the match maker chose.
            Assert.Equal(e.HumanPlayers.Select(p => p.UserId).OrderBy(u => u), Enumerable.Range(101, e.HumanPlayers.Length).Select(u => (ulong)u));
            Assert.Equal(1, lobby.MatchCount);
        }
    }
}
