/*
 * Runs the intro the way the first start does: a coroutine on ChatTests.HostDirector yields a
 * StoryboardRootDirector and then calls a handoff action. The first test watches every PlayerLoop
 * update for a Storyboard and then a battle director, and checks that both directors are gone
 * after the handoff. The second test taps Skip during the battle's fade-out mask.
 */
using System.Collections;
using Brivabex.App;
using Brivabex.Storyboards;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class StoryTests
    {
        [Fact]
        public void IntroPlaysItsStoryboardsAndBattleThenHandsOn()
        {
            ClientHost.Start();
            bool storyboardPlayed = false, battlePlayed = false, handedOn = false;
            void Watch()
            {
                storyboardPlayed |= Object.FindObjectOfType<Storyboard>() != null;
                // The battle only counts once a storyboard has been seen, so the assertion also
                // checks that they came in that order.
                battlePlayed |= storyboardPlayed && Object.FindObjectOfType<StoryboardBattleDirector>() != null;
            }
            PlayerLoop.Updating += Watch;
            // The first start plays the intro this way (LoginDirector), then goes on.
            ChatTests.HostDirector.Run(0, () => Intro(() => handedOn = true));
            try
            {
                Assert.True(ChatTests.Wait(() => handedOn));
                Assert.True(storyboardPlayed && battlePlayed);
                Assert.Null(Object.FindObjectOfType<StoryboardRootDirector>());
                Assert.Null(Object.FindObjectOfType<StoryboardBattleDirector>());
            }
            finally
            {
                // The watcher is removed even when an assertion fails, so later tests do not keep
                // running it.
                PlayerLoop.Updating -= Watch;
            }
        }

        /// <summary>
        /// Skip, tapped once the intro battle's fade-out mask shows, lays a second mask; both go
        /// once the launcher is back, so the screen is not left covered.
        /// </summary>
        [Fact]
        public void SkipDuringTheBattleFadeOutLeavesNoMask()
        {
            ClientHost.Start();
            bool handedOn = false;
            ChatTests.HostDirector.Run(0, () => Intro(() => handedOn = true));
            Assert.True(ChatTests.Wait(() => Object.FindObjectOfType<StoryboardBattleDirector>() != null
                && Object.FindObjectOfType<Brivabex.UI.ScreenMask>() != null));
            // ButtonSkip is looked up as a direct child of the storyboard window.
            ClientHost.Click(Object.FindObjectOfType<StoryboardWindow>().transform.Find("ButtonSkip"));
            Assert.True(ChatTests.Wait(() => handedOn));
            Assert.True(ChatTests.Wait(() => Object.FindObjectOfType<Brivabex.UI.ScreenMask>() == null), "a mask stays");
        }

        static IEnumerator Intro(System.Action next)
        {
            yield return GameDirector.Create<StoryboardRootDirector>();
            // This line runs only when the enumerator is resumed after the yielded director.
            next();
        }
    }
}
