/*
 * Checks that the first tutorial chapter, run as a standalone battle, holds the match before its
 * countdown while the intro page is up, and starts the countdown once the page is closed. A fake
 * guide context attached to the chapter's controller records each page shown and keeps it visible
 * until the test clears its flag. The battle is started through BattleHost and ended in a finally
 * block.
 */
using System.Collections.Generic;
using Brivabex.Battle;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Tutorials;
using UnityEngine;
using Xunit;
using Transform = Brivabex.Protocol.Battle.Transform;

namespace Client.Tests
{
    /// <summary>
    /// Shares the "Client" collection, so xUnit does not run it in parallel with the other tests
    /// that drive the same client.
    /// </summary>
    [Collection("Client")]
    public class BattleTutorialTests
    {
        /// <summary>
        /// Stands where the guide's window would: it keeps the page the tutorial shows until the
        /// player closes it, and records the rest.
        /// </summary>
        class GuideContext : TutorialController.IContext
        {
            public readonly List<string> Pages = new List<string>();
            /// <summary>
            /// ShowUIPage sets this and HideUIPage clears it. The test also clears it directly to
            /// act as the player closing the window.
            /// </summary>
            public bool IsUIPageVisible { get; set; }

            public void ShowUIPage(string pageName, string localizationKey)
            {
                Pages.Add(pageName);
                IsUIPageVisible = true;
            }

            public void HideUIPage() { IsUIPageVisible = false; }
            /// <summary>
            /// The remaining members do nothing, because the test checks only pages and their
            /// visibility.
            /// </summary>
            public void ShowUI(string[] paths) { }
            public void HideUI(params string[] paths) { }
            public void ShowUIHint(string path, int siblingIndex, bool buttonClick, Vector2D offset, UIHintType hintType, bool useFrameSize, Vector2D? frameSize, Vector2D? frameOffset) { }
            public void HideUIHint() { }
            public void ShowUIText(string localizationKey, UITextType textType, UIAnchor textAnchor, Vector2D offset, Vector2D size, bool fullScreenClick) { }
            public void HideUIText(UITextType textType) { }
            public void ShowTransformHint(Transform transform, string localizationKey, Vector2D offset) { }
            public void HideTransformHint() { }
            public void ShowTransformHighlight(Transform transform, Vector2D offset, Vector2D size) { }
            public void HideTransformHighlight() { }
            public void ShowNavPath(Transform from, Transform to) { }
            public void HideNavPath() { }
        }

        [Fact]
        public void ChapterControllerStartsTheCountdownOnceThePlayerClosesTheIntroPage()
        {
            BattleHost.Start();
            var chapter = DataConfig.Battle.Tutorial.FindElement(1);
            var user = BattleHost.StartStandalone(chapter.CreateBattleSceneSettings(1, "Me"), 1, BattleMode.Tutorial);
            try
            {
                // GameManager makes the chapter's controller from its ControllerTypeName.
                Assert.True(PlayerLoop.RunUntil(() => user.Scene.GameManager != null, 30));
                var controller = Assert.IsType<Cat1TutorialController>(user.Scene.GameManager.TutorialController);
                var process = user.Scene.GameManager.ProcessController;
                var context = new GuideContext();
                // Attached once the controller exists and before more frames run, so the intro
                // page it shows lands in this context.
                controller.Context = context;

                // The intro page stays up, and the match, past its wait for ready players (10 s),
                // waits for the countdown while it does.
                PlayerLoop.Run(450);
                Assert.Contains("Page-CatIntro", context.Pages);
                Assert.True(context.IsUIPageVisible);
                // The match is past its ready wait but still held, because the page has not been
                // closed.
                Assert.True(process.IsWaitingCountdown);

                // The player closes it: the chapter starts the countdown.
                context.IsUIPageVisible = false;
                // Allows at most 30 frames for the countdown to begin after the page closes.
                Assert.True(PlayerLoop.RunUntil(() => process.IsCountdown, 30));
            }
            finally
            {
                // Runs even when an assertion fails, so the next test in the collection does not
                // find this battle's simulator running.
                BattleHost.End(user);
            }
        }
    }
}
