using System.Linq;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Guide;
using Brivabex.Main;
using Brivabex.UI;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Client.Tests.ClientHost;
using Transform = UnityEngine.Transform;

namespace Client.Tests
{
    [Collection("Client")]
    public class GuideTests
    {
        /// <summary>
        /// Job 6: a player whose cat chapters are not done picks them in the lobby's guide; the
        /// first chapter runs through GuideDirector, its hints (page, texts, joystick, buttons and
        /// press controls) advance as the player does what they ask, up to the catch that scores
        /// and on to the chapter's end, whose progress the server saves.
        /// </summary>
        [Fact]
        public void TutorialChapterAdvancesWithThePlayerThroughItsSteps()
        {
            ClientHost.Start();
            var realTime = PlayerLoop.RealTime;
            try
            {
                var main = ToMainWindow("Guide");
                // One request at a time: the lobby's own come first.
                Brivabex.Users.IRequest reset = null;
                Assert.True(PlayerLoop.RunUntil(() => TryRequest(() => reset = AppRuntime.User.ResetBattleTutorialProgress(false, null, null)) || !Pause(), 3000));
                reset.Send();
                Assert.True(PlayerLoop.RunUntil(() => reset.IsCompleted || !Pause(), 3000));
                Assert.Equal(0u, Progress.GetChapterId(CharacterRole.Cat, BattleGameplay.Cheese));

                Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is MainDirector || !Pause(), 3000));
                Click(main.transform.Find("Status/Guide"));
                Click(WaitFor<GuideModeSelectWindow>().transform.Find("Cat"));
                var guide = WaitFor<GuideDirector>(3000);
                PlayerLoop.RealTime = false;
                var window = WaitFor<GuideWindow>(3000);
                var user = WaitFor<BattleUser>(3000);
                Assert.True(PlayerLoop.RunUntil(() => user.Scene != null || !Pause(), 3000), "the chapter's battle did not start");
                Assert.Equal(BattleMode.Tutorial, user.Mode);
                Assert.Equal(1u, user.SceneSettings.TutorialChapterId);
                Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager?.TutorialController != null, 300));
                Assert.IsType<Cat1TutorialController>(user.Scene.GameManager.TutorialController);

                // The player does what each hint asks until the mouse is caught: taps through boxes,
                // pages and full-screen texts, moves the stick when it is pointed at, presses the
                // button the hint marks, and otherwise runs after the nearest mouse.
                var process = user.Scene.GameManager.ProcessController;
                var sawPage = false;
                var sawSlider = false;
                var texts = new System.Collections.Generic.List<string>();
                void Act()
                {
                    var box = Object.FindObjectOfType<Brivabex.UI.MessageBox>();
                    var tap = Object.FindObjectOfType<Brivabex.UI.TapToContinueWindow>();
                    var page = Object.FindObjectOfType<GuidePageWindow>();
                    if (box != null)
                        Click(box.transform.Find("ButtonGroup1/Button0"));
                    else if (tap != null)
                        ClickBackground(tap);
                    else if (window == null || process.IsGameOver)
                        return;
                    else if (page != null && page.gameObject.activeInHierarchy)
                    {
                        sawPage = true;
                        Click(page.transform.Find("Common/CloseButton"));
                    }
                    else if (window.transform.Find("FullScreenButton").gameObject.activeInHierarchy)
                    {
                        texts.Add(window.transform.Find("TextBox/Text").GetComponent<UnityEngine.UI.Text>().text);
                        Click(window.transform.Find("FullScreenButton"));
                    }
                    else if (window.transform.Find("SliderHint").gameObject.activeInHierarchy)
                    {
                        sawSlider = true;
                        Steer(user, new Vector2(1, 0));
                    }
                    else if (window.transform.Find("ClickHint").gameObject.activeInHierarchy)
                        Click(HintedButton(window.transform.Find("ClickHint")));
                    else
                        Steer(user, null);
                }
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    Assert.True(window != null, "the chapter's guide closed before its end");
                    Act();
                    return user.Scene.Players.First(p => !p.IsAI).ScoreManager.KillCount > 0 && texts.Count >= 3;
                }, 12000), $"the chapter did not reach its kill step ({process.RemainingTime} ms left, {user.Scene.GameManager.TeamCat.Score}:{user.Scene.GameManager.TeamMouse.Score}, kills {user.Scene.Players.First(p => !p.IsAI).ScoreManager.KillCount}); texts tapped through: " + string.Join(" | ", texts));

                // The steps came in the chapter's order, and the catch scores for the cat team.
                Assert.True(sawPage && sawSlider);
                Assert.Equal(new[] { "Guide.C1.Dialog:PerceiveMouse", "Guide.G.Dialog:IntroducePersonalScore", "Guide.C1.Dialog:KillMouse" }.Select(k => AppRuntime.StringTable[k]), texts.Take(3));
                Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager.TeamCat.Score > 0, 300));

                // The player goes on as asked to the chapter's end, won; its results are tapped
                // through back to the lobby, and the server holds the chapter as done.
                Assert.True(PlayerLoop.RunUntil(() => { Act(); return guide == null; }, 40000), $"the chapter did not end ({process.RemainingTime} ms left)");
                Assert.Equal(1u, Server.Users.FindUser(AppRuntime.User.Entity.UserId).Entity.Battle.TutorialProgress.GetChapterId(CharacterRole.Cat, BattleGameplay.Cheese));
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
            }
        }

        /// <summary>
        /// Job 6, training: the lobby's training camp asks for a camp; with that camp's tutorial
        /// done it starts a local newbie battle on the chosen side.
        /// </summary>
        [Fact]
        public void TrainingCampStartsALocalBattleOnTheChosenSide()
        {
            ClientHost.Start();
            var main = ToMainWindow("Guide");
            Assert.True(Progress.IsCompleted(CharacterRole.Mouse, BattleGameplay.Cheese));
            Click(main.transform.Find("EntryBar/Battle"));
            Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is MainDirector || !Pause(), 3000));
            Click(main.transform.Find("Pages/Battle/Pane_Training"));
            var startup = WaitFor<BattleStartupWindow>();
            Click(startup.transform.Find("Camps/Mice"));
            Click(startup.transform.Find("StartButton"));
            var user = WaitFor<BattleUser>(3000);
            Assert.True(PlayerLoop.RunUntil(() => user.Scene != null || !Pause(), 3000), "the training battle did not start");
            Assert.Equal(BattleMode.LocalNetwork, user.Mode);
            Assert.Equal(BattleTeamId.Mouse, user.SceneSettings.Players.First(p => !p.IsAI).TeamId);
        }

        static Brivabex.Protocol.Messages.BattleTutorialProgress Progress => AppRuntime.User.Entity.Battle.TutorialProgress;

        /// <summary>Moves the stick toward the direction given, or toward the nearest live mouse.</summary>
        static void Steer(BattleUser user, Vector2? direction)
        {
            if (direction != null)
                Stick(direction.Value);
            else
                ChaseMouse(user);
        }

        /// <summary>The button or press control (Run, Skill) the click hint stands on.</summary>
        static Transform HintedButton(Transform hint)
        {
            var root = UIRoot.GetInstance();
            return root.GetComponentsInChildren<ButtonHandler>().Select(b => b.transform)
                .Concat(root.GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.transform))
                .Where(b => (b.position - hint.position).sqrMagnitude < 0.01f && b != hint)
                .FirstOrDefault() ?? hint;
        }

        static bool TryRequest(System.Action request)
        {
            try { request(); return true; }
            catch (System.InvalidOperationException) { return false; }
        }
    }
}
