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
                var chapter = new Chapter("Cat", 1u);
                Assert.IsType<Cat1TutorialController>(chapter.User.Scene.GameManager.TutorialController);
                var user = chapter.User;
                var process = chapter.Process;
                var texts = chapter.Texts;
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    Assert.True(chapter.Window != null, "the chapter's guide closed before its end");
                    chapter.Act();
                    return user.Scene.Players.First(p => !p.IsAI).ScoreManager.KillCount > 0 && texts.Count >= 3;
                }, 12000), $"the chapter did not reach its kill step ({process.RemainingTime} ms left, {user.Scene.GameManager.TeamCat.Score}:{user.Scene.GameManager.TeamMouse.Score}, kills {user.Scene.Players.First(p => !p.IsAI).ScoreManager.KillCount}); texts tapped through: " + string.Join(" | ", texts));

                // The steps came in the chapter's order, and the catch scores for the cat team.
                Assert.True(chapter.SawPage && chapter.SawSlider);
                Assert.Equal(new[] { "Guide.C1.Dialog:PerceiveMouse", "Guide.G.Dialog:IntroducePersonalScore", "Guide.C1.Dialog:KillMouse" }.Select(k => AppRuntime.StringTable[k]), texts.Take(3));
                Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager.TeamCat.Score > 0, 300));

                // The player goes on as asked to the chapter's end, won; its results are tapped
                // through back to the lobby, and the server holds the chapter as done.
                chapter.PlayToEnd(40000);
                Assert.Equal(1u, Server.Users.FindUser(AppRuntime.User.Entity.UserId).Entity.Battle.TutorialProgress.GetChapterId(CharacterRole.Cat, BattleGameplay.Cheese));
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
            }
        }

        /// <summary>
        /// Job 6, the mouse's side, and 3v3: a level-3 player picks 3v3 in the lobby before its
        /// tutorial is done and takes the offered chapter. Each chapter, played as each hint asks,
        /// runs to its end, whose progress the server saves.
        /// </summary>
        [Theory]
        [InlineData("Mouse", 3u, typeof(Mouse1TutorialController))]
        [InlineData("Sym3v3", 5u, typeof(Sym3v3TutorialController))]
        public void ChapterRunsToItsEnd(string side, uint id, System.Type controller)
        {
            ClientHost.Start();
            var realTime = PlayerLoop.RealTime;
            try
            {
                var chapter = new Chapter(side, id);
                Assert.IsType(controller, chapter.User.Scene.GameManager.TutorialController);
                chapter.PlayToEnd(60000);
                var template = Brivabex.Protocol.DataConfig.Battle.Tutorial.FindElement(id);
                Assert.Equal(id, Server.Users.FindUser(AppRuntime.User.Entity.UserId).Entity.Battle.TutorialProgress.GetChapterId(template.CharacterRole, template.BattleGameplay));
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
            }
        }

        /// <summary>
        /// Job 6, training: the lobby's training camp asks for a camp; with that camp's tutorial
        /// done it starts a local newbie battle on the chosen side, which runs to its results.
        /// </summary>
        [Fact]
        public void TrainingCampRunsALocalBattleOnTheChosenSideToItsResults()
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
            var realTime = PlayerLoop.RealTime;
            PlayerLoop.RealTime = false;
            try
            {
                // The versus intro ends on its animation's event; the match is played out, its
                // banners tapped through, and the results confirmed back to the lobby.
                Invoke(WaitFor<VsShowAnimatorController>(1200), "AnimationStartLoop");
                ConfirmResults(TapToResults(20000));
                WaitFor<MainWindow>(600);
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
            }
        }

        /// <summary>
        /// Job 7, a tutorial review (the cat chapters picked again in the lobby's guide): once the
        /// guide's tips are confirmed, the score bar's option button opens the in-battle settings,
        /// which pause the game, and their Exit, confirmed, leaves the chapter for the lobby.
        /// </summary>
        [Fact]
        public void ReviewIsLeftThroughTheOptionButton()
        {
            ClientHost.Start();
            Click(ToMainWindow("Review").transform.Find("Status/Guide"));
            Click(WaitFor<GuideModeSelectWindow>().transform.Find("Cat"));
            WaitFor<GuideDirector>(3000);
            PlayerLoop.RealTime = false;
            InBattleWindow hud = null;
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                var box = Object.FindObjectOfType<Brivabex.UI.MessageBox>();
                if (box != null)
                    Click(box.transform.Find("ButtonGroup1/Button0"));
                var tap = Object.FindObjectOfType<TapToContinueWindow>();
                if (tap != null)
                    ClickBackground(tap);
                return (hud = Object.FindObjectOfType<InBattleWindow>()) != null && Time.timeScale == 1;
            }, 3000), "the chapter's battle did not run");
            // The HUD's director joins the window's exit a few frames after it shows.
            PlayerLoop.Run(30);
            Click(hud.transform.Find("GameStatusHolder/GameStatusWidget/OptionButton"));
            Assert.Equal(0, Time.timeScale);
            Click(WaitFor<InBattleSettingsWindow>().transform.Find("ExitButton"));
            Click(WaitFor<Brivabex.UI.MessageBox>().transform.Find("ButtonGroup2/Button0"));
            Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is MainDirector || !Pause(), 1200), "not back in the lobby");
            Assert.Equal(1, Time.timeScale);
        }

        /// <summary>
        /// A tutorial chapter picked in the lobby's guide (3v3's from the battle page's picker), with its progress reset, and a player who
        /// does what each hint asks: taps through boxes, pages and full-screen texts, moves the stick
        /// when it is pointed at, presses the button the hint marks, and otherwise goes where the
        /// hint's path leads, or a cat runs after the nearest mouse; a 3v3 cat keeps by its team's
        /// mouse to keep it safe, as that chapter's hints ask.
        /// </summary>
        class Chapter
        {
            public readonly GuideDirector Guide;
            public readonly GuideWindow Window;
            public readonly BattleUser User;
            public readonly ProcessController Process;
            public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
            public bool SawPage, SawSlider;

            public Chapter(string side, uint id)
            {
                var main = ToMainWindow("Guide");
                var sym = side == "Sym3v3";
                System.Func<Brivabex.Users.IRequest> reset = () => AppRuntime.User.ResetBattleTutorialProgress(side == "Cat" ? false : (bool?)null, side == "Mouse" ? false : (bool?)null, sym ? false : (bool?)null);
                // 3v3 is offered from level 3 (300 exp).
                if (sym)
                    Send(reset, () => AppRuntime.User.IncreaseResources(null, null, 300));
                else
                    Send(reset);
                Assert.Equal(0u, Progress.GetChapterId(side == "Mouse" ? CharacterRole.Mouse : CharacterRole.Cat, sym ? BattleGameplay.Sym3v3 : BattleGameplay.Cheese));

                Assert.True(PlayerLoop.RunUntil(() => GameApp.Instance.DirectorStack.Top is MainDirector || !Pause(), 3000));
                if (sym)
                {
                    // Battle → 3v3, and the offer of its tutorial is taken.
                    Click(main.transform.Find("EntryBar/Battle"));
                    Click(main.transform.Find("Pages/Battle/Pane_CheeseGrabbing"));
                    Click(WaitFor<BattleGameplaySelectionWindow>().transform.Find("Sym3v3"));
                    Click(WaitFor<Brivabex.UI.MessageBox>().transform.Find("ButtonGroup2/Button0"));
                }
                else
                {
                    Click(main.transform.Find("Status/Guide"));
                    Click(WaitFor<GuideModeSelectWindow>().transform.Find(side));
                }
                Guide = WaitFor<GuideDirector>(3000);
                PlayerLoop.RealTime = false;
                Window = WaitFor<GuideWindow>(3000);
                User = WaitFor<BattleUser>(3000);
                Assert.True(PlayerLoop.RunUntil(() => User.Scene != null || !Pause(), 3000), "the chapter's battle did not start");
                Assert.Equal(BattleMode.Tutorial, User.Mode);
                Assert.Equal(id, User.SceneSettings.TutorialChapterId);
                Assert.True(PlayerLoop.RunUntil(() => User.Scene.GameManager?.TutorialController != null, 300));
                Process = User.Scene.GameManager.ProcessController;
            }

            public void Act()
            {
                var box = Object.FindObjectOfType<Brivabex.UI.MessageBox>();
                var tap = Object.FindObjectOfType<Brivabex.UI.TapToContinueWindow>();
                var page = Object.FindObjectOfType<GuidePageWindow>();
                if (box != null)
                    Click(box.transform.Find("ButtonGroup1/Button0"));
                else if (tap != null)
                    ClickBackground(tap);
                else if (Window == null || Process.IsGameOver)
                    return;
                else if (page != null && page.gameObject.activeInHierarchy)
                {
                    SawPage = true;
                    Click(page.transform.Find("Common/CloseButton"));
                }
                else if (Window.transform.Find("FullScreenButton").gameObject.activeInHierarchy)
                {
                    Texts.Add(Window.transform.Find("TextBox/Text").GetComponent<UnityEngine.UI.Text>().text);
                    Click(Window.transform.Find("FullScreenButton"));
                }
                else if (Window.transform.Find("SliderHint").gameObject.activeInHierarchy)
                {
                    SawSlider = true;
                    Stick(new Vector2(1, 0));
                }
                else if (Window.transform.Find("ClickHint").gameObject.activeInHierarchy)
                    Click(HintedButton(Window, Window.transform.Find("ClickHint")));
                else if (User.SceneSettings.BattleGameplay == BattleGameplay.Sym3v3)
                    ChaseMouse(User, User.Scene.Mice.First(m => m.Team == User.LocalCharacter.Team).Transform.Position);
                else if (!Window.transform.Find("TipsBox").gameObject.activeInHierarchy)
                    Stick(Vector2.zero);
                else
                    ChaseMouse(User, ((Brivabex.Protocol.Battle.Transform)typeof(GuideWindow).GetField("m_navTo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Window))?.Position);
            }

            /// <summary>Plays on as asked to the chapter's end; its results are tapped through back to the lobby.</summary>
            public void PlayToEnd(int frames)
            {
                Assert.True(PlayerLoop.RunUntil(() => { Act(); return Guide == null; }, frames), $"the chapter did not end ({Process.RemainingTime} ms left)");
            }
        }

        static Brivabex.Protocol.Messages.BattleTutorialProgress Progress => AppRuntime.User.Entity.Battle.TutorialProgress;

        /// <summary>The press control (Run, Skill) the guide waits on, or the button the click hint stands on.</summary>
        static Transform HintedButton(GuideWindow window, Transform hint)
        {
            var root = UIRoot.GetInstance();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            if (typeof(GuideWindow).GetField("m_onPress", flags).GetValue(window) != null)
            {
                var press = (string)typeof(GuideWindow).GetField("m_pressButton", flags).GetValue(window);
                return root.GetComponentsInChildren<ButtonHandler>().First(b => b.Name == press && b.gameObject.activeInHierarchy).transform;
            }
            return root.GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.transform)
                .Where(b => (b.position - hint.position).sqrMagnitude < 0.01f && b != hint)
                .FirstOrDefault() ?? hint;
        }
    }
}
