using System;
using System.IO;
using System.Linq;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using UnityEngine;
using Xunit;
using Character = Brivabex.Protocol.Battle.Character;

namespace Client.Tests
{
    [Collection("Client")]
    public class ReplayTests
    {
        /// <summary>What a battle server's simulator runs on: no logs or drawing, maps read from data/Maps.</summary>
        sealed class ServerContext : PhysicsWrapper, Simulator.IContext, SceneTemplate.ILoader
        {
            void Simulator.IContext.LogDebug(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.LogInfo(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.LogWarning(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.LogError(SimulatorObject sender, string msg, params object[] args) { }
            void Simulator.IContext.DrawCircle(SimulatorObject sender, Vector2D center, float raduis) { }
            void Simulator.IContext.DrawAABB(SimulatorObject sender, AABB aabb) { }
            void Simulator.IContext.DrawLine(SimulatorObject sender, Vector2D from, Vector2D to) { }

            SceneTemplate SceneTemplate.ILoader.Load(string path, bool flipX, bool flipY)
            {
                var template = ((DataConfig.ILoader)new DataConfigXmlLoader(Path.Combine(AppContext.BaseDirectory, "data", "Maps"))).Load<SceneTemplate>(path);
                template.Validate();
                return template;
            }
        }

        /// <summary>
        /// The replay job: a battle recorded on a server simulator (user 1's cat chases user 2's
        /// mouse until the cat team reaches its score) is held by BattleRootDirector's m_replay
        /// field as its prefab would hold it; the director plays it through the client's replay
        /// path (ReplaySimulator, the map's scene and pawns) to the same end and scores.
        /// </summary>
        [Fact]
        public void RecordedServerBattlePlaysBackInTheClientToTheSameEnd()
        {
            ClientHost.Start();
            var settings = new BattleSceneSettings
            {
                SceneName = "Small",
                Players = new[]
                {
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Cat, 1, "cat", 1, "Cat1"),
                    PlayerSettings.CreateWithAllCharacters(BattleTeamId.Mouse, 2, "mouse", 1, "Mouse1"),
                },
                Teams = new[] { new TeamSettings { TeamId = BattleTeamId.Cat, MaxScore = 3 }, new TeamSettings { TeamId = BattleTeamId.Mouse, MaxScore = 3 } },
                EnableCharacterAI = false,
            };
            var server = new ServerSimulator(new ServerContext(), 7);
            var replay = new ServerReplay { FileName = "test", SceneSettings = settings, RandomSeed = 7 };
            var recorded = server.Start<BattleScene>(settings);
            void Tick(int count = 1)
            {
                for (int i = 0; i < count; i++)
                {
                    server.Simulate(50);
                    var frame = replay.EnsureFrame(server.Time);
                    frame.DeltaSyncFrame = server.CreateDeltaSyncFrame();
                    if (replay.Frames.Count == 1)
                        frame.FullSyncFrame = ProtoSerializer<FullSyncFrame>.Deserialize(ProtoSerializer<FullSyncFrame>.Serialize(server.CreateFullSyncFrame()));
                }
            }
            void Send(Brivabex.Protocol.Battle.Component receiver, Command.IArgs args, ulong userId)
            {
                server.InputCommand(receiver, args);
                server.OnCommandReceived(userId, server.CreateCommandFrame());
            }
            Player Of(ulong userId) => recorded.Players.First(p => p.UserId == userId);
            Tick();
            Send(Of(1).ConnectionManager, new PlayerConnectCommand(), 1);
            Send(Of(2).ConnectionManager, new PlayerConnectCommand(), 2);
            Tick();
            Send(Of(1).CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = "Cat1", SkinTemplateId = "Cat1Default", IsSubmit = true }, 1);
            Send(Of(2).CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = "Mouse1", SkinTemplateId = "Mouse1Default", IsSubmit = true }, 2);
            Tick(100);
            Send(Of(1).CharacterManager, new PlayerReadyCommand(), 1);
            Send(Of(2).CharacterManager, new PlayerReadyCommand(), 2);
            Tick(100);
            var process = recorded.GameManager.ProcessController;
            for (int i = 0; i < 4000 && !process.IsGameOver; i++)
            {
                Character cat = recorded.Cats.First().Character, mouse = recorded.Mice.First().Character;
                var direction = mouse.Transform.Position - cat.Transform.Position;
                direction.Normalize();
                Send(cat.Motion, new SyncTransformCommand { Position = cat.Transform.Position + direction * 0.2f, Velocity = direction * 4 }, 1);
                Tick();
            }
            Assert.True(process.IsGameOver);

            // The recording as a file beside the director's prefab, which names it in m_replay.
            var folder = Directory.CreateTempSubdirectory("replay").FullName;
            File.WriteAllBytes(Path.Combine(folder, "replay.bytes"), ProtoSerializer<ServerReplay>.Serialize(replay));
            File.WriteAllText(Path.Combine(folder, "BattleRootDirector.prefab"),
                "GameObject BattleRootDirector\n  Component Brivabex.Battle.BattleRootDirector\n    m_mode = Replay\n    m_replay = @replay.bytes\n  Component Brivabex.Battle.BattleUser\n");
            var bundle = AssetBundle.LoadFromFile(folder);
            var realTime = PlayerLoop.RealTime;
            PlayerLoop.RealTime = false;
            try
            {
                var director = GameDirector.CreateClone(bundle.LoadAsset<BattleRootDirector>("BattleRootDirector.prefab"));
                var stack = new DirectorStack(director);
                var user = director.GetComponent<BattleUser>();
                BattleScene scene = null;
                Assert.True(PlayerLoop.RunUntil(() => !stack.Tick() || (scene = user.Scene)?.GameManager?.ProcessController.IsGameOver == true, 20000), "game over");
                Assert.IsType<ReplaySimulator>(user.Simulator);
                Assert.Equal(1ul, user.Simulator.LocalUserId);
                Assert.All(scene.Players, p => Assert.IsType<CharacterPawn>(p.CharacterManager.CurrentCharacter.Context));
                foreach (var player in recorded.Players)
                {
                    var replayed = scene.Players.First(p => p.UserId == player.UserId);
                    Assert.Equal(player.ScoreManager.PlayerScore, replayed.ScoreManager.PlayerScore);
                    Assert.Equal(player.Team.Score, replayed.Team.Score);
                }
                stack.Dispose();
                PlayerLoop.RunFrame();
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
                bundle.Unload(true);
                Directory.Delete(folder, true);
            }
        }
    }
}
