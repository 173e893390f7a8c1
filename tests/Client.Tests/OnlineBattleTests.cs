using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Main;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Transform = UnityEngine.Transform;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Client.Tests.ClientHost;

namespace Client.Tests
{
    [Collection("Client")]
    public class OnlineBattleTests
    {
        /// <summary>
        /// Job 4: from the lobby the player opens a cheese team room, queues, is matched with an AI
        /// and enters the online battle on the battle server, whose sync frames reach the
        /// ClientSimulator; after a dropped connection the client logs in again and the frames go
        /// on; the player takes a character and the match's HUD shows.
        /// </summary>
        [Fact]
        public void TeamRoomQueueOnlineBattleAndRelogin()
        {
            ClientHost.Start();
            // The servers run on the wall clock, so frames keep to it too.
            PlayerLoop.RealTime = true;

            // A new player names himself and signs in for the day: the lobby.
            var nameBox = WaitFor<Brivabex.UI.InputBox>();
            nameBox.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Online";
            Click(nameBox.transform.Find("ButtonGroup1/Button0"));
            Click(WaitFor<SignInWindow>().transform.Find("SignInButton"));
            Click(WaitFor<RewardsWindow>().transform.Find("ConfirmButton"));
            var main = WaitFor<MainWindow>();
            CloseAnnouncement();

            // The battle page's cheese pane: the mode picker, then the team room with the player as leader.
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
            Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Cheese"));
            var room = WaitFor<BaseTeamRoomWindow>();
            Assert.NotNull(AppRuntime.User.Entity.Battle.CurrentLobbyTeam);

            // Start: the queue, then the match (the room's other side is an AI) and the battle.
            Click(room.transform.Find("StartButton"));
            WaitFor<BattleQueueWindow>();
            var user = WaitFor<BattleUser>(3000);
            Assert.True(PlayerLoop.RunUntil(() => user.IsLoginOk, 3000), "battle login");
            // The server's sync frames reach the client's simulator.
            Assert.True(PlayerLoop.RunUntil(() => user.Simulator is ClientSimulator sim && sim.MaxProcessedSyncFrameTime > 0, 3000), "sync frames");
            var simulator = (ClientSimulator)user.Simulator;

            // The connection drops: the battle directors log in again and the frames go on from
            // where the client left off.
            user.NetStream.Dispose();
            Assert.True(PlayerLoop.RunUntil(() => user.NetStream == null, 100), "drop seen");
            Assert.True(PlayerLoop.RunUntil(() => user.ReloginAck != null && user.NetStream != null, 3000), "relogin");
            Assert.Equal(ReloginBattleUserAck.Result.Ok, user.ReloginAck.R);
            var resumed = simulator.MaxProcessedSyncFrameTime;
            Assert.True(PlayerLoop.RunUntil(() => simulator.MaxProcessedSyncFrameTime > resumed, 3000), "frames after relogin");

            // The player takes the offered character; the versus intro's animation event, which
            // the engine would fire, ends the selection stage.
            Click(WaitFor<CharacterSelectionWindow>(1200).transform.Find("PlayerList/Start"));
            Assert.True(PlayerLoop.RunUntil(() => user.LocalCharacter != null, 600), "character chosen");
            var vs = WaitFor<VsShowAnimatorController>(600);
            vs.GetType().GetMethod("AnimationStartLoop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(vs, null);
            WaitFor<InBattleWindow>(3000);
        }
    }
}
