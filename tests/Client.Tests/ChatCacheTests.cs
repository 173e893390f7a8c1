/*
 * Checks the chat cache against a store on disk. The persistent data path is moved to a fresh
 * temporary folder, a User gets its Db and entity as after login, and two rooms with their
 * messages are written through ChatRoomTable. ChatMessageTable then reads the messages back per
 * room, and a second ChatRoomTable, initialized from the same store, must find the contact room's
 * stored marks.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Brivabex.Protocol;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Users;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class ChatCacheTests
    {
        [Fact]
        public void StoresAndReadsBackMessagesOfTwoRooms()
        {
            var persistent = Application.persistentDataPath;
            // A new GUID-named folder for each run keeps an earlier run's store from being read;
            // the finally puts the old path back.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "brivabex-chat-cache-" + System.Guid.NewGuid().ToString("N"));
            var data = Path.Combine(System.AppContext.BaseDirectory, "data");
            // DataConfig is set up only once per process, from the data folder beside the test
            // binaries.
            if (!DataConfig.IsInitialized)
                DataConfig.Initialize(new DataConfigXmlLoader(data), new KeywordsTxtLoader(data));
            var go = new GameObject("User");
            try
            {
                // The user as the login leaves it: its store and its entity (user id 7).
                var db = go.AddComponent<Db>();
                var user = go.AddComponent<User>();
                SetField(user, "m_db", db);
                SetField(user, "m_entity", new UserEntity(new UserSnapshot { UserId = 7 }, user));

                var rooms = new ChatRoomTable(user);
                Run(rooms.Initialize());
                var world = rooms.FindOrCreate(1, ChatRoomUid.CreateWorld(1));
                var contact = rooms.FindOrCreate(2, ChatRoomUid.CreateContact(7, 8));
                // The contact room's last argument, 3, comes back below as its UnreadMessageSeq,
                // while its single message of sequence 1 comes back as FetchedMessageSeq.
                rooms.CreateMessages(world, new[] { Text(1, "hello"), Text(2, "world") }, 2);
                rooms.CreateMessages(contact, new[] { Text(1, "hi") }, 3);

                var messages = new ChatMessageTable(user);
                var worldMessages = messages.Find(world.Id, 10);
                var contactMessages = messages.Find(contact.Id, 10);
                // Find first hands back objects that are still waiting; frames run until both are
                // done, with 10 as the limit.
                Assert.True(PlayerLoop.RunUntil(() => !worldMessages.keepWaiting && !contactMessages.keepWaiting, 10));
                Assert.Equal(new[] { "hello", "world" }, worldMessages.Value.Select(m => m.Content.Text));
                Assert.Equal(new[] { "hi" }, contactMessages.Value.Select(m => m.Content.Text));

                // The rooms' marks are read back from the store too.
                var reloaded = new ChatRoomTable(user);
                Run(reloaded.Initialize());
                var room = reloaded.Find(ChatRoomUid.CreateContact(7, 8));
                Assert.Equal((1ul, 3ul, "hi"), (room.FetchedMessageSeq, room.UnreadMessageSeq, room.LastMessageText));
                Assert.True(room.HasUnfetchedMessages);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Application.persistentDataPath = persistent;
            }
        }

        static ChatMessage Text(ulong sequence, string text) => new ChatMessage
        {
            Sequence = sequence,
            Sender = new ChatSender { Type = ChatSenderType.User, UserId = 8 },
            Content = ChatContent.CreateText(text),
            Timestamp = 1000 + (long)sequence,
        };

        /// <summary>
        /// Steps the coroutine to its end at once; each yielded value must be a
        /// CustomYieldInstruction that is already done, since nothing here waits for one.
        /// </summary>
        static void Run(IEnumerator coroutine)
        {
            while (coroutine.MoveNext())
                Assert.False(((CustomYieldInstruction)coroutine.Current).keepWaiting);
        }

        /// <summary>
        /// Fills a private instance field by name; for a misspelt name, GetField returns null and
        /// the call throws a NullReferenceException.
        /// </summary>
        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
