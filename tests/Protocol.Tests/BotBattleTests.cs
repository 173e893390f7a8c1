using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using Xunit;
using Xunit.Abstractions;
using Character = Brivabex.Protocol.Battle.Character;

namespace Brivabex.Protocol.Tests
{
    public class BotBattleTests
    {
        private readonly ITestOutputHelper m_output;
        public BotBattleTests(ITestOutputHelper output) { m_output = output; }

        static string Act(Character c) { var env = typeof(Brivabex.Protocol.Battle.AI.StatedCharacterAI).GetField("m_env", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c.AI); if (env == null) return "-"; var a = env.GetType().GetProperty("Action", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(env); return a?.ToString() ?? "null"; }
        [Fact]
        public void AllAIBattle_BotsPlayToGameOver()
        {
            TestConfig.EnsureLoaded();
            var settings = BattleRun.CreateSettings();
            foreach (var player in settings.Players)
                player.IsAI = true;
            settings.EnableCharacterAI = true;

            var simulator = new StandaloneSimulator(new BattleTestContext(), 7, 0);
            var events = new Dictionary<string, int>();
            simulator.OnEventApplied += e => { var n = e.Args?.GetType().Name ?? "null"; events[n] = events.TryGetValue(n, out var c) ? c + 1 : 1; };
            var scene = simulator.Start<BattleScene>(settings);
            int chasing = 0, picking = 0;
            for (int i = 0; i < 20000 && !(scene.GameManager?.ProcessController.IsGameOver ?? false); i++)
            {
                simulator.Simulate(BattleRun.Step);
                var cat = scene.Cats.FirstOrDefault()?.Character;
                var mouse = scene.Mice.FirstOrDefault()?.Character;
                if (cat?.AI.GetChasingMouse() != null) chasing++;
                if (mouse?.AI.GetPickingCheese() != null) picking++;
                if (mouse != null) { var q = (mouse.AI.GetPickingEnergyPotion() != null ? "potion " : "") + (mouse.AI.GetTransportingCheeseLamp() != null ? "lamp " : "") + (mouse.AI.GetPickingTreasure() != null ? "treasure " : "") + (mouse.AI.GetTransportingCheeseStorageSpot() != null ? "spot " : ""); if (q != "") events["Q " + q] = events.TryGetValue("Q " + q, out var c2) ? c2 + 1 : 1; }
                if (i % 40 == 0 && cat != null && mouse != null)
                    m_output.WriteLine($"{simulator.Time}: cat {cat.Transform.Position.X:F1},{cat.Transform.Position.Y:F1} ai={cat.AI.IsAIEnabled} mouse {mouse.Transform.Position.X:F1},{mouse.Transform.Position.Y:F1} score {scene.Players.First().Team.Score} potions={scene.EnergyPotions.Count()} idle={scene.CheeseSpawner2?.IsIdle} full={mouse.EnergyPotionPicker?.IsFullEnergyPotion} act={Act(mouse)} catact={Act(cat)}");
            }
            m_output.WriteLine($"over={scene.GameManager.ProcessController.IsGameOver} time={simulator.Time} chasing={chasing} picking={picking}");
            foreach (var kv in events.OrderBy(k => k.Key)) m_output.WriteLine(kv.Key + " " + kv.Value);
        }
    }
}
