using System;
using System.Linq;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Main;
using Brivabex.Protocol.Battle;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Client.Tests.ClientHost;
using Transform = UnityEngine.Transform;

namespace Client.Tests
{
    [Collection("Client")]
    public class OfflineMatchTests
    {
        /// <summary>
        /// Jobs 5 and 7: a newbie's solo start in the cheese team room goes to the predefined offline
        /// match against bots (LocalGameplayDirector: the simulated queue, then a local battle on
        /// the standalone simulator); the player picks a character in the selection window, plays
        /// with the HUD's stick and skill button until the match ends, and the results (sent to the
        /// lobby as a newbie battle) lead back to the lobby.
        /// </summary>
        [Fact]
        public void OfflineMatchAgainstBotsFromTheTeamRoom()
        {
            ClientHost.Start();
            var realTime = PlayerLoop.RealTime;
            try
            {
                var main = ToMainWindow("Offline");
                var results0 = AppRuntime.User.Entity.FreestyleMatch.LobbyGameResults.Count();
                AppRuntime.ClientConfig.EnablePredefinedBattle = true;
                Click(main.transform.Find("EntryBar/Battle"));
                Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
                Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Cheese"));
                var room = WaitFor<BaseTeamRoomWindow>();
                // The room shows its one member, the player, once the team's status has come in.
                Assert.True(PlayerLoop.RunUntil(() => room.transform.Find("Players/Player0").gameObject.activeSelf || !Pause(), 3000));
                PlayerLoop.Run(3);
                PlayerLoop.RealTime = false;
                Click(room.transform.Find("StartButton"));
                WaitFor<BattleQueueWindow>();
                var user = WaitFor<BattleUser>(3000);
                Assert.Equal(BattleMode.LocalNetwork, user.Mode);
                Assert.True(PlayerLoop.RunUntil(() => user.Simulator != null, 600), "simulator");
                Assert.IsType<StandaloneSimulator>(user.Simulator);

                // Character selection: every available character listed; the last one picked, then Start.
                var selection = WaitFor<CharacterSelectionWindow>(1200);
                var characters = selection.transform.Find("CharacterList/Characters/Viewport/Content");
                Assert.Equal(user.LocalPlayer.AvailableCharacters.Count(), characters.childCount - 1);
                Click(characters.GetChild(characters.childCount - 1).Find("CharacterSelectionWidget(Clone)/Portrait/Image"));
                var chosen = selection.LastSelectedCharacterWidget.CharacterId;
                Click(selection.transform.Find("PlayerList/Start"));
                Assert.True(PlayerLoop.RunUntil(() => user.LocalCharacter != null, 300), "character spawned");
                Assert.Equal(chosen, user.LocalCharacter.Template.Id);

                // The versus intro: its animation's events, which the engine would fire, end it.
                var vs = WaitFor<VsShowAnimatorController>(600);
                Invoke(vs, "AnimationStartLoop");
                // The selection stage ends once the match goes on past the choosing of characters.
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<CharacterSelectionDirector>() == null, 3000), "selection ended");

                // The HUD: once the match runs, the stick walks the character and the skill button uses its skill.
                var hud = WaitFor<InBattleWindow>(600);
                var process = user.Scene.GameManager.ProcessController;
                Assert.True(PlayerLoop.RunUntil(() => process.IsGameStarted, 1200), "game started");
                var character = user.LocalCharacter;
                var stick = hud.transform.Find("CustomLayout/Joystick/Root/VirtualJoyStick").gameObject;
                var start = character.Transform.Position;
                EventSystem.PointerDown(stick, new Vector2(0, 0));
                EventSystem.Drag(stick, new Vector2(0, 0), new Vector2(300, 0));
                PlayerLoop.Run(15);
                EventSystem.PointerUp(stick);
                Assert.True(character.Transform.Position.X - start.X > 1f, "moved " + (character.Transform.Position.X - start.X));
                var skill = hud.transform.Find("CustomLayout/Skill/Root").gameObject;
                Assert.True(character.CharacterSkill.CanUseSkill());
                EventSystem.PointerDown(skill, new Vector2(0, 0));
                PlayerLoop.Run(2);
                EventSystem.PointerUp(skill);
                PlayerLoop.Run(2);
                Assert.True(character.CharacterSkill.IsBeingUsed);

                // The timer counts down to the end of the match.
                var timer = hud.transform.Find("GameStatusHolder/GameStatusWidget/Bg/TimeAndSpacingLine/Time").GetComponent<UnityEngine.UI.Text>();
                var shown = timer.text;
                PlayerLoop.Run(60);
                Assert.NotEqual(shown, timer.text);
                Assert.True(PlayerLoop.RunUntil(() => process.IsGameOver, 20000), "game over");

                // The newbie battle's result goes to the lobby server, which answers on the wall clock.
                var results = TapToResults(3000);
                // One row per player, the result sent to the lobby, and the confirm button back to the lobby.
                Assert.Equal(user.Scene.Players.Count, results.transform.Find("PlayerList/Players/Viewport/Content").Cast<Transform>().Count(t => t.gameObject.activeSelf));
                Assert.Equal(results0 + 1, AppRuntime.User.Entity.FreestyleMatch.LobbyGameResults.Count());
                ConfirmResults(results);
                WaitFor<MainWindow>(600);
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
                AppRuntime.ClientConfig.EnablePredefinedBattle = false;
            }
        }
    }
}
