using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class ChatTests
    {
        [Fact]
        public void BattleRoomAcceptsAMemberMessageAndRefusesAStranger()
        {
            TestConfig.EnsureLoaded();
            var room = new ChatRoomEntity(new ChatRoomSnapshot { EntityId = EntityIdHelper.CreateChatRoomEntityId(ChatRoomType.Battle, 7) });
            var added = room.AddChatRoomUser(new AddChatRoomUser { UserId = 42 });
            Assert.Equal(ChatRoomUserAddedEvent.Result.Ok, added.R);
            room.ApplyEvent(added);

            var content = new ChatContent { Type = ChatContentType.Text, Text = "hello" };
            var created = room.CreateChatMessage(new CreateChatMessage { Sender = ChatSender.CreateUser(42), Content = content });
            Assert.Equal(ChatMessageCreatedEvent.Result.Ok, created.R);
            room.ApplyEvent(created);
            Assert.Equal(1, room.MessageCount);

            var refused = room.CreateChatMessage(new CreateChatMessage { Sender = ChatSender.CreateUser(99), Content = content });
            Assert.Equal(ChatMessageCreatedEvent.Result.InvalidSender, refused.R);
        }

        [Fact]
        public void ForbiddenKeywordsMaskAListedWord()
        {
            TestConfig.EnsureLoaded();

            Assert.True(DataConfig.ForbiddenKeywords.Match("you cheat"));
            Assert.Equal("you *****!", DataConfig.ForbiddenKeywords.Replace("you cheat!", '*'));
            Assert.False(DataConfig.ForbiddenKeywords.Match("hello"));
        }
    }
}
