using System;
using System.IO;
using System.Linq;
using Brivabex.App;
using Brivabex.Battle;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using ProtoSharp;
using UnityEngine;
using Brivabex.Protocol.Tests;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class ReplayTests
    {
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
            // Recorded as the Protocol tests record a server battle (BattleRun).
            var run = new BattleRun(server: true);
            run.StartGame();
            run.ChaseMouseUntilGameOver();
            var recorded = run.Scene;
            var replay = run.Replay;
            Assert.True(run.IsGameOver);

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
