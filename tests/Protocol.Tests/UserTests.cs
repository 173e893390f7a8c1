using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class UserTests
    {
        private sealed class Context : UserEntity.IContext
        {
            public readonly List<string> Errors = new List<string>();
            public void LogDebug(string msg, params object[] args) { }
            public void LogError(string msg, params object[] args) { Errors.Add(string.Format(msg, args)); }
        }

        private static UserEntity CreateInitializedUser()
        {
            TestConfig.EnsureLoaded();
            var user = new UserEntity(new UserSnapshot { EntityId = EntityIdHelper.CreateUserEntityId(1234) }, new Context());
            var initialized = user.InitializeUser();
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
            user.ApplyEvent(e);

            Assert.Equal(before, user.Player.InternalDisplayName);
        }
    }
}
