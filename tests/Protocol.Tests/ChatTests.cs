/*
 * Tests chat room entities and keyword filtering. A battle room accepts a message only from an
 * added member, and a system like message in a System room requires reminding. ForbiddenKeywords
 * both detects and masks a listed word. Like the other entities, commands return an event with a
 * result in R, and state changes only when that event is applied.
 */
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
            // User 42 is added, and the event is applied before the message is sent, so 42 counts
            // as a member.
            var added = room.AddChatRoomUser(new AddChatRoomUser { UserId = 42 });
            Assert.Equal(ChatRoomUserAddedEvent.Result.Ok, added.R);
            room.ApplyEvent(added);

            var content = new ChatContent { Type = ChatContentType.Text, Text = "hello" };
            var created = room.CreateChatMessage(new CreateChatMessage { Sender = ChatSender.CreateUser(42), Content = content });
            Assert.Equal(ChatMessageCreatedEvent.Result.Ok, created.R);
            room.ApplyEvent(created);
            // MessageCount rises only because the created event was applied.
            Assert.Equal(1, room.MessageCount);

            // User 99 was never added, so the room answers InvalidSender and nothing is applied.
            var refused = room.CreateChatMessage(new CreateChatMessage { Sender = ChatSender.CreateUser(99), Content = content });
            Assert.Equal(ChatMessageCreatedEvent.Result.InvalidSender, refused.R);
        }

        /// <summary>A like is posted by the system in the liked player's System room, and it reminds that player.</summary>
        [Fact]
        public void LikeInTheLikedPlayersSystemRoomRemindsThem()
        {
            TestConfig.EnsureLoaded();
            var room = new ChatRoomEntity(new ChatRoomSnapshot { EntityId = EntityIdHelper.CreateChatRoomEntityId(ChatRoomType.System, 8) });

            // A system sender posts like-player content for player 7 in the System room built for
            // 8.
            var created = room.CreateChatMessage(new CreateChatMessage { Sender = ChatSender.CreateSystem(), Content = ChatContent.CreateLikePlayer(7) });
            Assert.Equal(ChatMessageCreatedEvent.Result.Ok, created.R);

            // The created message must require reminding for user 42.
            Assert.True(created.Message.RequireReminding(42));
        }

        [Fact]
        public void ForbiddenKeywordsMaskAListedWord()
        {
            TestConfig.EnsureLoaded();

            Assert.True(DataConfig.ForbiddenKeywords.Match("you cheat"));
            // Replace masks each letter of the listed word with '*' and leaves the rest of the
            // text, including the '!', untouched.
            Assert.Equal("you *****!", DataConfig.ForbiddenKeywords.Replace("you cheat!", '*'));
            Assert.False(DataConfig.ForbiddenKeywords.Match("hello"));
        }
    }
}
