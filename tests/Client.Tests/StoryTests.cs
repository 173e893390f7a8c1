using System.Collections;
using Brivabex.App;
using Brivabex.Storyboards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class StoryTests
    {
        [Fact]
        public void IntroPlaysItsStoryboardsAndBattleThenHandsOn()
        {
            BattleHost.Start();
            // The scene "OpeningMap" as the engine would load it: its objects, shipped in the maps bundle.
            SceneManager.RegisterScene("OpeningMap", () =>
            {
                using (var scene = AppRuntime.AssetDepot.Load<GameObject>("Maps/Scenes/OpeningMap.prefab"))
                    Object.Instantiate(scene.Asset).name = "LevelStatics";
            });
            bool storyboardPlayed = false, handedOn = false;
            void Watch() => storyboardPlayed |= Object.FindObjectOfType<Storyboard>() != null;
            PlayerLoop.Updating += Watch;
            // The first start plays the intro this way (LoginDirector), then goes on.
            ChatTests.HostDirector.Run(0, () => Intro(() => handedOn = true));
            try
            {
                Assert.True(ChatTests.Wait(() => handedOn));
                Assert.True(storyboardPlayed);
                Assert.Null(Object.FindObjectOfType<StoryboardRootDirector>());
                Assert.Null(Object.FindObjectOfType<StoryboardBattleDirector>());
            }
            finally
            {
                PlayerLoop.Updating -= Watch;
                ChatTests.HostDirector.Restore();
            }
        }

        static IEnumerator Intro(System.Action next)
        {
            yield return GameDirector.Create<StoryboardRootDirector>();
            next();
        }
    }
}
