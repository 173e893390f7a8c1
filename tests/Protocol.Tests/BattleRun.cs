/*
 * Runs a battle in-process for protocol tests. BattleTestContext gives the simulator silent
 * logging and drawing, and it loads map templates from the data folder. BattleRun builds the
 * settings and starts either a ServerSimulator, which records a ServerReplay, or a
 * StandaloneSimulator, both with seed 7. It then advances the battle in fixed steps. Callers
 * construct it, call StartGame, then move the cat through MoveCatTowards or
 * ChaseMouseUntilGameOver; every command goes through Send, and every advance goes through Tick.
 */
using System;
using System.IO;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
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
            // Each call reads the template again from the Maps folder under
            // TestConfig.DataDirectory and validates it before the scene uses it.
            var template = ((DataConfig.ILoader)new DataConfigXmlLoader(Path.Combine(TestConfig.DataDirectory, "Maps"))).Load<SceneTemplate>(path);
            template.Validate();
            return template;
        }
    }

    /// <summary>
    /// Drives one battle on the shipped map: user 1 plays the cat, users 2 and up the mice (Mouse1, Mouse2, ...).
    /// With a ServerSimulator, commands go through a CommandFrame and the cat moves by SyncTransformCommand,
    /// as a client would send them; each step is recorded into a ServerReplay.
    /// </summary>
    internal sealed class BattleRun
    {
        public readonly Simulator Simulator;
        public readonly BattleScene Scene;
        public readonly ServerReplay Replay;
        /// <summary>
        /// Each Tick advances the simulator by this amount, so Tick(100) moves it on by 5000.
        /// </summary>
        public const uint Step = 50;

        public BattleRun(bool server, int mice = 1)
        {
            TestConfig.EnsureLoaded();
            var settings = CreateSettings(mice);
            if (server)
            {
                Simulator = new ServerSimulator(new BattleTestContext(), 7);
                // The replay stores the same seed the simulator was built with, so a playback can
                // rebuild the same random sequence.
                Replay = new ServerReplay { FileName = "test", SceneSettings = settings, RandomSeed = 7 };
            }
            else
                Simulator = new StandaloneSimulator(new BattleTestContext(), 7, 1);
            Scene = Simulator.Start<BattleScene>(settings);
            // This first tick gives the server replay its opening frame, which is the one that
            // carries the full snapshot.
            Tick();
        }

        /// <summary>
        /// With mice = 2, Enumerable.Range(2, 2) yields users 2 and 3 on the mouse team, after cat
        /// user 1. Each team ends at a MaxScore of 3, and character AI starts off; the replay test
        /// switches it on.
        /// </summary>
        public static BattleSceneSettings CreateSettings(int mice = 1)
        {
            return new BattleSceneSettings
            {
                SceneName = "Small",
                Players = new[] { PlayerSettings.CreateWithAllCharacters(BattleTeamId.Cat, 1, "cat", 1, "Cat1") }
                    .Concat(Enumerable.Range(2, mice).Select(id => PlayerSettings.CreateWithAllCharacters(BattleTeamId.Mouse, (ulong)id, "mouse", 1, "Mouse1"))).ToArray(),
                Teams = new[] { new TeamSettings { TeamId = BattleTeamId.Cat, MaxScore = 3 }, new TeamSettings { TeamId = BattleTeamId.Mouse, MaxScore = 3 } },
                EnableCharacterAI = false,
            };
        }

        public Player CatPlayer => Scene.Players.First(p => p.UserId == 1);
        public Character Cat => Scene.Cats.First().Character;
        public Character Mouse => Scene.Mice.First().Character;
        public bool IsGameOver => Scene.GameManager.ProcessController.IsGameOver;

        public void Send(Component receiver, Command.IArgs args, ulong userId)
        {
            // The command is only queued here. On the server path, CreateCommandFrame then packs
            // the queued input and OnCommandReceived credits it to userId, as if that user's
            // client had sent the frame.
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
                    // EnsureFrame keys the frame by the server's time after the step, and each
                    // step stores a delta sync frame.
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
            // Only the server path connects the cat player; the mice are connected in both modes.
            if (Simulator is ServerSimulator)
                Send(CatPlayer.ConnectionManager, new PlayerConnectCommand(), 1);
            var mice = Scene.Players.Where(p => p.UserId > 1).ToList();
            mice.ForEach(p => Send(p.ConnectionManager, new PlayerConnectCommand(), p.UserId));
            Tick();
            Send(CatPlayer.CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = "Cat1", SkinTemplateId = "Cat1Default", IsSubmit = true }, 1);
            // User 2 takes Mouse1 and user 3 takes Mouse2, each with the matching default skin.
            mice.ForEach(p => Send(p.CharacterManager, new ChooseCharacterCommand { CharacterTemplateId = $"Mouse{p.UserId - 1}", SkinTemplateId = $"Mouse{p.UserId - 1}Default", IsSubmit = true }, p.UserId));
            // Each 100-tick wait runs the simulation for 5000, first after the choices and then
            // after the ready commands, before the game is expected to run.
            Tick(100);
            Send(CatPlayer.CharacterManager, new PlayerReadyCommand(), 1);
            mice.ForEach(p => Send(p.CharacterManager, new PlayerReadyCommand(), p.UserId));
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
            // The loop stops after 4000 steps (200000 at Step 50) even if the game has not ended,
            // so callers still need to check IsGameOver.
            for (int i = 0; i < 4000 && !IsGameOver; i++)
                MoveCatTowards(Mouse.Transform.Position);
        }
    }
}
