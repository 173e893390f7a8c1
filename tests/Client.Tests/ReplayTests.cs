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
        /// The replay job: the battle server stand-in runs a battle (user 1's cat against user 2's
        /// mouse, both played by the AI) and saves its replay; that file, held by
        /// BattleRootDirector's m_replay as its prefab would hold it, plays through the client's
        /// replay path (ReplaySimulator, the map's scene and pawns) to the end and the scores of
        /// the battle's own result.
        /// </summary>
        [Fact]
        public void ServerSavedReplayPlaysBackInTheClientToItsEnd()
        {
            ClientHost.Start();
            var settings = BattleRun.CreateSettings();
            foreach (var player in settings.Players)
                player.IsAI = true;
            settings.EnableCharacterAI = true;
            settings.ChooseCharacterDuration = 0;
            settings.GameTotalDuration = 10000;
            // The battle server stand-in as the lobby runs it, here handing the game's result to the test.
            GameResult recorded = null;
            string file = null;
            using (var battles = new Brivabex.Server.BattleServer(0, Path.Combine(AppContext.BaseDirectory, "data", "Maps"), (room, result) => recorded = result, ClientHost.Replays))
            {
                battles.Start();
                battles.StartBattle(1, "replay", settings);
                Assert.True(System.Threading.SpinWait.SpinUntil(() => (file = Directory.GetFiles(ClientHost.Replays).FirstOrDefault()) != null, 60000), "replay saved");
            }
            var end = ProtoSerializer<ServerReplay>.Deserialize(File.ReadAllBytes(file)).Frames.Last().Time;

            // The saved file beside the director's prefab, which names it in m_replay.
            var bundle = ClientStart.ReplayBundle(file);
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
                // The local player's character, which the camera follows, has its pawn (others have
                // one only while in the camera's view).
                Assert.IsType<CharacterPawn>(scene.Players.First(p => p.UserId == 1).CharacterManager.CurrentCharacter.Context);
                Assert.InRange(user.Simulator.Time, end, end + 100);
                // The replay ends on the recorded battle's scores.
                var replayed = scene.GameManager.ProcessController.CreateGameResult();
                Assert.Equal(recorded.Teams.Select(t => (t.TeamId, t.Score)), replayed.Teams.Select(t => (t.TeamId, t.Score)));
                Assert.Equal(recorded.Players.Select(p => (p.UserId, p.PlayerScore)), replayed.Players.Select(p => (p.UserId, p.PlayerScore)));
                stack.Dispose();
                PlayerLoop.RunFrame();
            }
            finally
            {
                PlayerLoop.RealTime = realTime;
                bundle.Unload(true);
                Directory.Delete(Path.Combine(Path.GetTempPath(), bundle.name), true);
            }
        }
    }
}
