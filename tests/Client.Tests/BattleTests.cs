using System;
using System.IO;
using System.Reflection;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    /// <summary>Battles on the started client (ClientHost).</summary>
    public sealed class BattleHost
    {
        static bool s_realTime;

        public static void Start() => ClientHost.Start();

        /// <summary>
        /// Ends a battle as InBattleDirector does when it is disposed: the simulator paused and the
        /// audio listener, which the local character's pawn borrows, handed back to GameApp.
        /// </summary>
        internal static void End(BattleUser user)
        {
            user.PauseSimulator(true);
            GameApp.Instance.ReturnAudioListener();
            UnityEngine.Object.Destroy(user.gameObject);
            PlayerLoop.RunFrame();
            PlayerLoop.RealTime = s_realTime;
        }

        /// <summary>The shipped Cheese room: the local player (user 1) a cat, a bot the mouse.</summary>
        internal static BattleSceneSettings CheeseSettings(uint chooseCharacterDuration)
        {
            return new BattleSceneSettings
            {
                BattleEntry = BattleEntry.Development,
                BattleGameplay = BattleGameplay.Cheese,
                BattleRoomSize = BattleRoomSize.Small,
                SceneName = "Small",
                ChooseCharacterDuration = chooseCharacterDuration,
                Players = new[]
                {
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Cat, 1, "Me", 1, true),
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Mouse, 2, "Bot", 1, false, isAI: true),
                },
            };
        }

        internal static Character LocalCharacter(BattleUser user)
        {
            var player = System.Linq.Enumerable.FirstOrDefault(user.Scene.Players, p => p.UserId == user.Simulator.LocalUserId);
            return player != null ? player.CharacterManager.CurrentCharacter : null;
        }

        /// <summary>A BattleUser on the shipped map, its simulator started, as PreBattleDirector does it after loading the map's scene.</summary>
        internal static BattleUser StartStandalone(BattleSceneSettings settings, ulong userId, BattleMode mode)
        {
            Start();
            // The battle's frames take the fixed frame time, whatever pace the client ran at.
            s_realTime = PlayerLoop.RealTime;
            PlayerLoop.RealTime = false;
            SceneManager.LoadScene(settings.SceneName);
            PlayerLoop.RunFrame();
            var user = new GameObject("BattleUser").AddComponent<BattleUser>();
            user.InitializeStandalone(userId, 1, settings, mode);
            user.StartSimulator();
            return user;
        }
    }

    [Collection("Client")]
    public class BattleUserTests
    {
        [Fact]
        public void StandaloneUserRunsItsSimulatorOnTheShippedMapFrameByFrame()
        {
            BattleHost.Start();
            var settings = BattleHost.CheeseSettings(chooseCharacterDuration: 0);
            var user = BattleHost.StartStandalone(settings, 1, BattleMode.Standalone);
            try
            {
                Assert.IsType<StandaloneSimulator>(user.Simulator);
            Assert.Equal(new Brivabex.Physics.Vector2D(20, 20), user.Scene.Template.Size);

                // Each frame's Update steps the simulation by the frame's time.
                var time = user.Simulator.Time;
                PlayerLoop.RunFrame();
                Assert.True(user.Simulator.Time > time);

                // The local character is spawned and gets its pawn, with its skin's avatar.
                Assert.True(PlayerLoop.RunUntil(() => BattleHost.LocalCharacter(user) != null && BattleHost.LocalCharacter(user).Context is CharacterPawn, 300));
                Assert.NotNull(((CharacterPawn)BattleHost.LocalCharacter(user).Context).AvatarPawn);
            }
            finally
            {
                BattleHost.End(user);
            }
        }
    }
}
