using System.Linq;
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
        /// on; the player takes a character, uses an item from a supply chest and the skill through
        /// the HUD and plays to the results; back in the team room, a second queue in the same
        /// session loads and plays its battle.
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

            var hud = Enter(user);

            // The match: the cat opens a supply chest (at its spot it waits for the next one when the
            // mouse has taken it) and uses the item it gives, then its skill; only then it catches
            // the mouse, until the match ends; then the results show.
            var process = user.Scene.GameManager.ProcessController;
            var item = false;
            var skill = false;
            var itemPressed = false;
            var skillPressed = false;
            Brivabex.Physics.Vector2D? chest = null;
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                var me = user.LocalCharacter;
                // What the presses did, as the server's frames tell: the hand is empty, the skill cools down.
                item |= itemPressed && !me.ItemPicker.IsHoldingItem;
                skill |= skillPressed && me.CharacterSkill.IsCoolingDown;
                if (process.IsGameStarted && me.ItemPicker.IsHoldingItem && me.ItemPicker.CanUseItem())
                {
                    itemPressed = true;
                    Press(hud, "Item");
                }
                else if (process.IsGameStarted && item && !skill && me.CharacterSkill.CanUseSkill())
                {
                    skillPressed = true;
                    Press(hud, "Skill");
                }
                chest = user.Scene.Treasures.FirstOrDefault()?.Transform.Position ?? chest;
                if (item && skill)
                    ChaseMouse(user);
                else if (chest != null)
                    ChaseMouse(user, chest);
                return process.IsGameOver || !Pause();
            }, 60000), "game over");
            Assert.True(item && skill, $"item used {item}, skill used {skill}");
            var results = TapToResults(6000);

            // Back in the team room, a second queue in the same session loads and plays its battle.
            ConfirmResults(results);
            room = WaitFor<BaseTeamRoomWindow>(3000);
            Assert.True(PlayerLoop.RunUntil(() => user == null || !Pause(), 3000), "first battle gone");
            Assert.True(PlayerLoop.RunUntil(() => room.transform.Find("StartButton").gameObject.activeInHierarchy || !Pause(), 3000));
            Click(room.transform.Find("StartButton"));
            var second = WaitFor<BattleUser>(3000);
            WaitFor<Brivabex.UI.LoadingWindow>(3000);
            Assert.True(PlayerLoop.RunUntil(() => second.IsLoginOk && second.Scene != null || !Pause(), 3000), "second battle");
            Click(WaitFor<CharacterSelectionWindow>(1200).transform.Find("PlayerList/Start"));
            Assert.True(PlayerLoop.RunUntil(() => second.LocalCharacter != null || !Pause(), 600), "second character chosen");
            Assert.True(PlayerLoop.RunUntil(() => second.Scene.GameManager.ProcessController.IsGameStarted || !Pause(), 3000), "second battle started");
        }

        /// <summary>
        /// Job 4, 3v3: a level-3 player opens the 3v3 team room and queues; bots fill the other
        /// slots, selection lists both teams, and after the versus intro a side scores in the match;
        /// the results show both teams' rows and Confirm returns to the team room.
        /// </summary>
        [Fact]
        public void Sym3v3TeamRoomBattleAndResults()
        {
            Click(Sym3v3Room("Sym3v3").transform.Find("StartButton"));
            var user = WaitFor<BattleUser>(3000);
            var lists = WaitFor<CharacterSelectionWindow>(1200).transform.Find("PlayerList/Sym3v3");
            Assert.Equal((3, 3), (lists.Find("Left").childCount, lists.Find("Right").childCount));
            Enter(user);
            var teams = user.Scene.GameManager;
            Assert.True(PlayerLoop.RunUntil(() => teams.ProcessController.IsGameOver || !Pause(), 60000), "game over");
            Assert.True(teams.TeamRed.Score + teams.TeamBlue.Score > 0);
            var results = TapToResults(6000);
            Assert.Equal(6, results.transform.Find("PlayerList/Players/Viewport/Content").Cast<Transform>().Count(row => row.gameObject.activeSelf));
            ConfirmResults(results);
            Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is TeamRoomDirector || !Pause(), 3000), "team room");
        }

        /// <summary>
        /// Job 4, a team of two: a second player joins the 3v3 team by its code, as QrCodeParseDirector
        /// does; the leader's room shows both in their slots, and Start queues them into one battle.
        /// Job 7: the leader sends a quick message through the HUD, which shows it; one more at once
        /// is held back by the cool-down.
        /// </summary>
        [Fact]
        public void Sym3v3TeamOfTwoStartsAndChats()
        {
            var room = Sym3v3Room("Leader");
            var mate = SecondPlayer("mate");
            var join = new JoinLobbyTeam { InvitationType = TeamInvitationType.LobbyTeam, LobbyTeamUid = AppRuntime.User.Entity.Battle.CurrentLobbyTeam.LobbyTeamUid };
            Send(() => mate.ChangePlayerName(new ChangePlayerName { NewName = "Mate" }), () => mate.IncreaseResources(null, null, 300), () => mate.ResetBattleTutorialProgress(true, true, true), () => mate.JoinLobbyTeam(join));
            var slots = room.transform.Find("Team1/Items").GetComponentsInChildren<TeamRoomPlayerItem>();
            Assert.True(PlayerLoop.RunUntil(() => slots.Count(s => s.Player != null) == 2 || !Pause(), 3000), "both in their slots");
            Click(room.transform.Find("StartButton"));
            var user = WaitFor<BattleUser>(3000);
            Assert.True(PlayerLoop.RunUntil(() => user.IsLoginOk || !Pause(), 3000), "battle login");
            Assert.Contains(user.SceneSettings.Players, p => p.UserId == mate.Entity.UserId && !p.IsAI);

            var hud = Enter(user);
            Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager.ProcessController.IsGameStarted || !Pause(), 3000), "game started");
            // A press on the HUD's quick-message button opens its menu; a message clicked twice at
            // once, before the player has heard of the first one's cool-down, shows once.
            var send = hud.FastMessageSendWidget.transform;
            Click(send);
            Assert.True(send.Find("FastMessages").gameObject.activeSelf, "quick messages");
            var message = send.Find("FastMessages/Groups").GetComponentsInChildren<UnityEngine.UI.Button>().First();
            EventSystem.Click(message.gameObject);
            EventSystem.Click(message.gameObject);
            var content = hud.FastMessageViewWidget.transform.Find("Viewport/Content");
            Assert.True(PlayerLoop.RunUntil(() => content.Find("FirstMessage").gameObject.activeSelf || !Pause(), 600), "the message on the HUD");
            Assert.False(content.Find("SecondMessage").gameObject.activeSelf, "cool-down");
        }

        /// <summary>
        /// Job 4, the ladder: a solo player opens the room's role picker (Character), picks Cat, which
        /// closes it, and queues; the battle gives him a cat.
        /// </summary>
        [Fact]
        public void LadderRoomQueuesAsTheRolePicked()
        {
            ClientHost.Start();
            PlayerLoop.RealTime = true;
            var main = ToMainWindow("Ladder");
            Send(() => AppRuntime.User.IncreaseResources(null, null, 100000), () => AppRuntime.User.ResetBattleTutorialProgress(true, true, true));
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_LadderTournament"));
            var room = WaitFor<LadderTournamentTeamRoomWindow>();
            var picker = room.transform.Find("CharacterSelection");
            Click(room.transform.Find("Character"));
            Assert.True(picker.gameObject.activeSelf, "role picker");
            Click(picker.Find("Cat"));
            Assert.False(picker.gameObject.activeSelf);
            Click(room.transform.Find("StartButton"));
            var user = WaitFor<BattleUser>(3000);
            Enter(user);
            Assert.NotNull(((CharacterComponent)user.LocalCharacter.Role).Cat);
        }

        /// <summary>A new level-3 player in the lobby opens Battle → 3v3 and leads its team room.</summary>
        static FreestyleTeamRoomWindow Sym3v3Room(string name)
        {
            ClientHost.Start();
            PlayerLoop.RealTime = true;
            var main = ToMainWindow(name);
            Send(() => AppRuntime.User.IncreaseResources(null, null, 300));
            Click(main.transform.Find("EntryBar/Battle"));
            Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
            Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Sym3v3"));
            return WaitFor<FreestyleTeamRoomWindow>();
        }

        /// <summary>
        /// The player takes the offered character; the versus intro's animation event, which the
        /// engine would fire, ends the selection stage and the match's HUD shows.
        /// </summary>
        internal static InBattleWindow Enter(BattleUser user)
        {
            Click(WaitFor<CharacterSelectionWindow>(1200).transform.Find("PlayerList/Start"));
            Assert.True(PlayerLoop.RunUntil(() => user.LocalCharacter != null || !Pause(), 600), "character chosen");
            var vs = WaitFor<VsShowAnimatorController>(600);
            vs.GetType().GetMethod("AnimationStartLoop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(vs, null);
            return WaitFor<InBattleWindow>(3000);
        }

        /// <summary>A tap on one of the HUD's press controls.</summary>
        static void Press(InBattleWindow hud, string control)
        {
            Click(hud.transform.Find("CustomLayout/" + control + "/Root"));
        }
    }
}
