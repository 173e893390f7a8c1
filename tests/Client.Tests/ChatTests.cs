using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Brivabex.App;
using Brivabex.Chat;
using Brivabex.Login;
using Brivabex.Main;
using Brivabex.Protocol.Chat;
using Brivabex.Users;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class ChatTests
    {
        /// <summary>The entry of the test's stack: logs in to the test's server (unless the port is 0), then runs the given steps.</summary>
        internal class HostDirector : CoroutineDirector
        {
            public int Port;
            public Func<IEnumerator> Steps;

            void Start() => CreateMainCoroutine(CoMain());

            IEnumerator CoMain()
            {
                if (Port != 0)
                {
                    yield return CreateCoroutine(LoginDirector.LoginServer("127.0.0.1:" + Port, "chat-" + Guid.NewGuid().ToString("N"), "token"));
                    yield return CreateCoroutine(AppRuntime.User.ChatRooms.Initialize());
                }
                yield return CreateCoroutine(Steps());
                while (true)
                    yield return null;
            }

            /// <summary>
            /// Stands in the place of the entry director (on the loaded AppDirector, with those
            /// above it ended).
            /// </summary>
            public static HostDirector Run(int port, Func<IEnumerator> steps)
            {
                // The app's loading ends when AppDirector pushes the entry director.
                Assert.True(Wait(() => GameApp.Instance.DirectorStack != null && !(GameApp.Instance.DirectorStack.Top is AppDirector)));
                var directors = (System.Collections.Generic.List<GameDirector>)typeof(DirectorStack)
                    .GetField("m_directors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameApp.Instance.DirectorStack);
                directors.RemoveRange(1, directors.Count - 1);
                foreach (var other in GameApp.Instance.GetComponentsInChildren<GameDirector>(true).Where(d => !(d is AppDirector)))
                    UnityEngine.Object.DestroyImmediate(other.gameObject);
                AppRuntime.User = null;
                var director = new GameObject("HostDirector").AddComponent<HostDirector>();
                director.transform.SetParent(GameApp.Instance.transform, false);
                director.Port = port;
                director.Steps = steps;
                directors.Add(director);
                return director;
            }
        }

        [Fact]
        public void TeamRoomJoinsItsVoiceRoomAndAMessageSentInItsChatComesBackIntoTheRoomAndTheCache()
        {
            ClientHost.Start();
            var joined = new System.Collections.Generic.List<string>();
            gcloud_voice.IGCloudVoice.JoinRoomCompleteHandler onJoined = (code, name, member) => joined.Add(name);
            gcloud_voice.GCloudVoice.GetEngine().OnJoinRoomComplete += onJoined;
            // The lobby enters a new team's room this way (MainDirector.CreateLobbyTeam).
            HostDirector.Run(ClientHost.Server.Port, () => LaunchTeam());
            try
            {
                BaseTeamRoomWindow room = null;
                Assert.True(Wait(() => (room = UnityEngine.Object.FindObjectOfType<BaseTeamRoomWindow>()) != null
                    && GameApp.Instance.DirectorStack.Top is TeamRoomDirector && !AppRuntime.User.Requesting));
                var teamChat = ChatRoomUid.CreateLobbyTeam(AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid);
                Assert.Equal(new[] { teamChat.ToString() }, joined);

                EventSystem.Click(room.ChatButton.gameObject);
                ChatWindow window = null;
                Assert.True(Wait(() => (window = UnityEngine.Object.FindObjectOfType<ChatWindow>()) != null
                    && window.Rooms.GetComponentsInChildren<ChatRoomWidget>().Any(w => w.IsSelected && w.name == teamChat.ToString())));
                var input = window.transform.Find("Root/Messages/InputBox/InputField").GetComponent<InputField>();
                input.text = "hello team";
                EventSystem.Click(window.transform.Find("Root/Messages/InputBox/ButtonSend").gameObject);

                var content = window.transform.Find("Root/Messages/ScrollView/Viewport/Content");
                Assert.True(Wait(() => content.GetComponentsInChildren<ChatMessageItem>().Any()));
                Assert.Equal("hello team", content.GetComponentInChildren<ChatMessageItem>().transform.Find("Message/Bg/Text").GetComponent<Text>().text);
                Assert.True(string.IsNullOrEmpty(input.text));

                // The room's marks and the message are in the local cache.
                var cache = AppRuntime.User.ChatRooms.Find(teamChat);
                Assert.Equal((1ul, 1ul, "hello team"), (cache.FetchedMessageSeq, cache.ReadMessageSeq, cache.LastMessageText));
                var cached = AppRuntime.User.ChatMessages.Find(cache.Id, 10);
                Assert.True(PlayerLoop.RunUntil(() => !cached.keepWaiting, 10));
                Assert.Equal(new[] { "hello team" }, cached.Value.Select(m => m.Content.Text));
            }
            finally
            {
                gcloud_voice.GCloudVoice.GetEngine().OnJoinRoomComplete -= onJoined;
            }
        }

        [Fact]
        public void AnInvitationAgreedToInTheChatOpensTheTeamRoomWithBothMembers()
        {
            ClientHost.Start();
            var leader = ClientHost.SecondUser("leader-" + Guid.NewGuid().ToString("N"), out var login);
            HostDirector.Run(ClientHost.Server.Port, () => InviteAndOpenChat(leader, login, false));
            // The invitation comes in the two players' contact room, which the list shows beside the world's.
            Agree(Invitation(() => ChatRoomUid.CreateContact(leader.Entity.UserId, AppRuntime.User.Entity.UserId).ToString()), leader);
        }

        /// <summary>An 'Invite all' came in while the chat was closed: the chat shows it in the world room.</summary>
        [Fact]
        public void AnInviteAllThatCameWhileTheChatWasClosedIsAgreedToInTheWorldRoom()
        {
            ClientHost.Start();
            var leader = ClientHost.SecondUser("leader-" + Guid.NewGuid().ToString("N"), out var login);
            HostDirector.Run(ClientHost.Server.Port, () => InviteAndOpenChat(leader, login, true));
            Agree(Invitation(() => AppRuntime.User.ChatRooms.ChatRooms.Single(r => r.Uid.Type == ChatRoomType.World).Uid.ToString()), leader);
        }

        /// <summary>Opens the chat room of that name once the chat lists it, and finds its message with buttons.</summary>
        static ChatMessageItem Invitation(Func<string> name)
        {
            ChatWindow window = null;
            ChatRoomWidget room = null;
            Assert.True(Wait(() => (window = UnityEngine.Object.FindObjectOfType<ChatWindow>()) != null
                && (room = window.Rooms.GetComponentsInChildren<ChatRoomWidget>().FirstOrDefault(w => w.name == name())) != null && !AppRuntime.User.Requesting));
            EventSystem.Click(room.gameObject);
            ChatMessageItem invitation = null;
            Assert.True(Wait(() => (invitation = window.GetComponentsInChildren<ChatMessageItem>()
                .FirstOrDefault(item => item.Data.Room.Widget == room && item.transform.Find("Message/Bg/Buttons").gameObject.activeSelf)) != null));
            return invitation;
        }

        /// <summary>Agree, the first of the invitation's buttons, opens the team room with both members.</summary>
        static void Agree(ChatMessageItem invitation, Brivabex.Users.User leader)
        {
            EventSystem.Click(invitation.transform.Find("Message/Bg/Buttons/0").gameObject);
            var both = new[] { leader.Entity.UserId, AppRuntime.User.Entity.UserId }.OrderBy(id => id);
            BaseTeamRoomWindow room = null;
            Assert.True(Wait(() => GameApp.Instance.DirectorStack.Top is TeamRoomDirector && (room = UnityEngine.Object.FindObjectOfType<BaseTeamRoomWindow>()) != null
                && both.SequenceEqual(room.GetComponentsInChildren<TeamRoomPlayerItem>().Where(item => item.Player != null).Select(item => item.Player.UserId).OrderBy(id => id))));
            Assert.Equal(leader.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid, AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid);
        }

        /// <summary>A leader, the second player, launches a cheese team as the lobby does and invites the client's player into the slot the team room names (None/None/1), or all (the world room); once it has come, the player opens the chat as the lobby's chat button does.</summary>
        static IEnumerator InviteAndOpenChat(Brivabex.Users.User leader, Brivabex.Users.IRequest login, bool all)
        {
            yield return login;
            yield return leader.ChangePlayerName(new Brivabex.Protocol.Messages.ChangePlayerName { NewName = "Leader" });
            yield return leader.LaunchLobbyTeam(new Brivabex.Protocol.Messages.LaunchLobbyTeam
            {
                LobbyTeamType = Brivabex.Protocol.Lobbies.LobbyType.FreestyleMatch_Cheese,
                BattleTeamPref = Brivabex.Protocol.Lobbies.BattleTeamPref.ProtossGroup,
                BattleCharacterPref = Brivabex.Protocol.Lobbies.BattleCharacterPref.ProtossGroupChaos,
            });
            yield return all ? leader.SendWorldInvitation() : leader.InviteLobbyTeamMember(AppRuntime.User.Entity.UserId, Brivabex.Protocol.Lobbies.BattleTeamPref.None,
                Brivabex.Protocol.Lobbies.BattleCharacterPref.None, 1);
            yield return new WaitUntil(() => AppRuntime.User.ChatRooms.ChatRooms.Any(r => r.HasUnfetchedMessages));
            yield return ChatProxyDirector.Create(null, null);
        }

        static IEnumerator LaunchTeam()
        {
            var launch = new Brivabex.Protocol.Messages.LaunchLobbyTeam
            {
                LobbyTeamType = Brivabex.Protocol.Lobbies.LobbyType.CheeseNormal,
                BattleTeamPref = Brivabex.Protocol.Lobbies.BattleTeamPref.ProtossGroup,
                BattleCharacterPref = Brivabex.Protocol.Lobbies.BattleCharacterPref.ProtossGroupChaos,
            };
            yield return AppRuntime.User.LaunchLobbyTeam(launch);
            yield return TeamRoomProxyDirector.Create(true);
        }

        /// <summary>Runs frames until the condition holds, for at most 20 seconds (the server answers in real time).</summary>
        internal static bool Wait(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 20 || PlayerLoop.QuitRequested)
                    return false;
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

    }
}
