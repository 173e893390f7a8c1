using System;
using System.IO;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using Xunit;
using Character = Brivabex.Protocol.Battle.Character;

namespace Brivabex.Protocol.Tests
{
    /// <summary>
    /// Test stand-in for the client's simulator context: logs nowhere, draws nothing, physics through
    /// PhysicsWrapper, maps read from data/Maps by DataConfigXmlLoader.
    /// </summary>
    internal sealed class BattleTestContext : PhysicsWrapper, Simulator.IContext, SceneTemplate.ILoader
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
            var template = ((DataConfig.ILoader)new DataConfigXmlLoader(Path.Combine(TestConfig.DataDirectory, "Maps"))).Load<SceneTemplate>(path);
            template.Validate();
            return template;
        }
    }

    /// <summary>
    /// Drives one battle on the shipped map: user 1 plays the cat, user 2 the mouse.
    /// With a ServerSimulator, commands go through a CommandFrame and the cat moves by SyncTransformCommand,
    /// as a client would send them; each step is recorded into a ServerReplay.
    /// </summary>
    internal sealed class BattleRun
    {
        public readonly Simulator Simulator;
        public readonly BattleScene Scene;
        public readonly ServerReplay Replay;
        public const uint Step = 50;

        public BattleRun(bool server)
        {
            TestConfig.EnsureLoaded();
            var settings = CreateSettings();
            if (server)
            {
                Simulator = new ServerSimulator(new BattleTestContext(), 7);
                Replay = new ServerReplay { FileName = "test", SceneSettings = settings, RandomSeed = 7 };
            }
            else
                Simulator = new StandaloneSimulator(new BattleTestContext(), 7, 1);
            Scene = Simulator.Start<BattleScene>(settings);
            Tick();
        }

        public static BattleSceneSettings CreateSettings()
        {
            return new BattleSceneSettings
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
        }

        public Player CatPlayer => Scene.Players.First(p => p.UserId == 1);
        public Player MousePlayer => Scene.Players.First(p => p.UserId == 2);
        public Character Cat => Scene.Cats.First().Character;
        public Character Mouse => Scene.Mice.First().Character;
        public bool IsGameOver => Scene.GameManager.ProcessController.IsGameOver;

        public void Send(Component receiver, Command.IArgs args, ulong userId)
        {
            Simulator.InputCommand(receiver, args);
            if (Simulator is ServerSimulator server)
                server.OnCommandReceived(userId, server.CreateCommandFrame());
        }

        public void Tick(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Simulator.Simulate(Step);
                if (Simulator is ServerSimulator server)
                {
                    var frame = Replay.EnsureFrame(server.Time);
                    frame.DeltaSyncFrame = server.CreateDeltaSyncFrame();
                    // The snapshot holds the live states, so it is stored as the bytes a server would write.
                    if (Replay.Frames.Count == 1)
                        frame.FullSyncFrame = ProtoSerializer<FullSyncFrame>.Deserialize(ProtoSerializer<FullSyncFrame>.Serialize(server.CreateFullSyncFrame()));
                }
            }
        }

        /// <summary>Connects both players, spawns their characters, readies them and waits out the countdown.</summary>
        public void StartGame()
        {
            if (Simulator is ServerSimulator)
                Send(CatPlayer.ConnectionManager, new PlayerConnectCommand(), 1);
            Send(MousePlayer.ConnectionManager, new PlayerConnectCommand(), 2);
            Tick();
            Send(CatPlayer.CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = "Cat1", SkinTemplateId = "Cat1Default", IsSubmit = true }, 1);
            Send(MousePlayer.CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = "Mouse1", SkinTemplateId = "Mouse1Default", IsSubmit = true }, 2);
            Tick(100);
            Send(CatPlayer.CharacterManager, new PlayerReadyCommand(), 1);
            Send(MousePlayer.CharacterManager, new PlayerReadyCommand(), 2);
            Tick(100);
        }

        /// <summary>Moves the cat one step towards the target.</summary>
        public void MoveCatTowards(Vector2D target)
        {
            var direction = target - Cat.Transform.Position;
            direction.Normalize();
            if (Simulator is ServerSimulator)
                Send(Cat.Motion, new SyncTransformCommand { Position = Cat.Transform.Position + direction * 0.2f, Velocity = direction * 4 }, 1);
            else
                Send(Cat.Motion, new MoveCharacterCommand { Direction = direction, Magnitude = 1 }, 1);
            Tick();
        }

        public void ChaseMouseUntilGameOver()
        {
            for (int i = 0; i < 4000 && !IsGameOver; i++)
                MoveCatTowards(Mouse.Transform.Position);
        }
    }

    public class BattleTests
    {
        static readonly Vector2D s_treasurePosition = new Vector2D(8, 4);

        [Fact]
        public void StandaloneBattle_PlaysFromCharacterChoiceToGameOver()
        {
            var run = new BattleRun(server: false);
            run.StartGame();
            Assert.True(run.Scene.GameManager.ProcessController.IsGameStarted);
            Assert.Equal("Cat1", run.Cat.Template.Id);
            Assert.Equal("Mouse1", run.Mouse.Template.Id);

            var start = run.Cat.Transform.Position;
            for (int i = 0; i < 200 && run.Cat.ItemPicker.HoldingItem == null; i++)
                run.MoveCatTowards(s_treasurePosition);
            Assert.True(Vector2D.Distance(run.Cat.Transform.Position, s_treasurePosition) < Vector2D.Distance(start, s_treasurePosition) - 3);
            Assert.Equal("SpeedUp", run.Cat.ItemPicker.HoldingItem?.Template.Id);

            run.Send(run.Cat.ItemPicker, new UseItemCommand(), 1);
            run.Tick();
            Assert.Null(run.Cat.ItemPicker.HoldingItem);
            Assert.True(run.Cat.BuffManager.FindBuffSlot("SpeedUp")?.Buffs.Count > 0);

            var beforeSkill = run.Cat.Transform.Position;
            run.Send(run.Cat.CharacterSkill, new UseSkillCommand { Direction = new Vector2D(1, 0) }, 1);
            run.Tick(40);
            Assert.True(run.Cat.Transform.Position.X - beforeSkill.X > 3);

            run.ChaseMouseUntilGameOver();
            Assert.True(run.IsGameOver);
            Assert.True(run.CatPlayer.ScoreManager.PlayerScore > 0);
            Assert.Equal(3u, run.CatPlayer.Team.Score);
            var result = run.Scene.GameManager.ProcessController.CreateGameResult();
            Assert.Equal(GameResultType.Win, result.Teams.First(t => t.TeamId == BattleTeamId.Cat).Result);
            Assert.Equal(GameWinReason.MaxScore, result.Teams.First(t => t.TeamId == BattleTeamId.Cat).WinReason);
        }

        [Fact]
        public void UseItemCommand_WithoutHeldItem_ChangesNothing()
        {
            var run = new BattleRun(server: false);
            run.StartGame();
            var picker = run.Cat.ItemPicker;
            var before = EntitySnapshotSerializer.Instance.Serialize(run.Cat.CreateSnapshot());
            var pickerEvents = 0;
            run.Simulator.OnEventApplied += e => { if (e.Sender == picker || e.Args is PickableItemUsedEvent) pickerEvents++; };

            run.Send(picker, new UseItemCommand(), 1);
            run.Tick();

            Assert.Null(picker.HoldingItem);
            Assert.Equal(0, pickerEvents);
            Assert.Equal(before, EntitySnapshotSerializer.Instance.Serialize(run.Cat.CreateSnapshot()));
        }

        [Fact]
        public void FullSyncFrame_RestoredIntoClient_GivesServerState()
        {
            var run = new BattleRun(server: true);
            run.StartGame();
            for (int i = 0; i < 20; i++)
                run.MoveCatTowards(run.Mouse.Transform.Position);

            var bytes = ProtoSerializer<FullSyncFrame>.Serialize(((ServerSimulator)run.Simulator).CreateFullSyncFrame());
            var client = new ClientSimulator(new BattleTestContext(), 3);
            var clientScene = client.Start<BattleScene>(BattleRun.CreateSettings());
            client.ReceiveFullSync(ProtoSerializer<FullSyncFrame>.Deserialize(bytes));
            client.Simulate(BattleRun.Step);

            Assert.Equal(run.Scene.Entities.Select(e => e.Id.Value).OrderBy(id => id), clientScene.Entities.Select(e => e.Id.Value).OrderBy(id => id));
            foreach (var entity in run.Scene.Entities)
            {
                var clientEntity = clientScene.FindEntity(entity.Id);
                Assert.Equal(EntitySnapshotSerializer.Instance.Serialize(entity.CreateSnapshot()), EntitySnapshotSerializer.Instance.Serialize(clientEntity.CreateSnapshot()));
            }
        }

        [Fact]
        public void ReplayOfRecordedServerBattle_ReachesTheSameEnd()
        {
            var run = new BattleRun(server: true);
            run.StartGame();
            run.ChaseMouseUntilGameOver();
            Assert.True(run.IsGameOver);

            var replay = ProtoSerializer<ServerReplay>.Deserialize(ProtoSerializer<ServerReplay>.Serialize(run.Replay));
            var simulator = new ReplaySimulator(new BattleTestContext(), replay, 1);
            var scene = simulator.Start<BattleScene>(replay.SceneSettings);
            while (simulator.Time < run.Simulator.Time)
                simulator.Simulate(BattleRun.Step);

            Assert.True(scene.GameManager.ProcessController.IsGameOver);
            foreach (var player in run.Scene.Players)
            {
                var replayed = scene.Players.First(p => p.UserId == player.UserId);
                Assert.Equal(player.ScoreManager.PlayerScore, replayed.ScoreManager.PlayerScore);
                Assert.Equal(player.Team.Score, replayed.Team.Score);
            }
        }
    }
}
