/*
 * Runs a battle in which every player is an AI. It records the name of each applied event type and
 * samples the characters after each step. The test then checks that the bots connected, readied,
 * moved, stayed on the navmesh, approached cheese, chased, pushed and finished the game. A second
 * test checks that AI queries return nothing when the AI is not enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.AI;
using Xunit;

namespace Brivabex.Protocol.Tests
{
    public class BotBattleTests
    {
        [Fact]
        public void AllAIBattle_BotsPlayTheShippedMapToGameOver()
        {
            TestConfig.EnsureLoaded();
            var settings = BattleRun.CreateSettings();
            foreach (var player in settings.Players)
                player.IsAI = true;
            settings.EnableCharacterAI = true;

            var simulator = new StandaloneSimulator(new BattleTestContext(), 57, 0);
            var events = new List<string>();
            // Stores the type name of each event's Args, or null when Args is null, for the counts
            // below.
            simulator.OnEventApplied += e => events.Add(e.Args?.GetType().Name);
            var scene = simulator.Start<BattleScene>(settings);
            // The scene's navmesh is cast to NavMeshWrapper to reach the underlying NavMesh and
            // its IsInnerPoint.
            var navMesh = ((NavMeshWrapper)scene.NavMesh).NavMesh;

            bool chased = false, offNavMesh = false;
            var cheeseDistance = new Dictionary<Cheese, (float first, float closest)>();
            // Runs at most 10000 steps; while GameManager is null the condition stays true, so
            // stepping continues.
            for (int i = 0; i < 10000 && scene.GameManager?.ProcessController.IsGameOver != true; i++)
            {
                simulator.Simulate(BattleRun.Step);
                var cat = scene.Cats.FirstOrDefault()?.Character;
                var mouse = scene.Mice.FirstOrDefault()?.Character;
                // Samples are skipped until both characters have spawned.
                if (cat == null || mouse == null)
                    continue;
                offNavMesh |= !navMesh.IsInnerPoint(cat.Transform.Position) || !navMesh.IsInnerPoint(mouse.Transform.Position);
                chased |= cat.AI.GetChasingMouse() == mouse.Mouse;
                var cheese = mouse.AI.GetPickingCheese();
                if (cheese != null)
                {
                    var distance = Vector2D.Distance(cheese.Transform.Position, mouse.Transform.Position);
                    // For each cheese, keeps the distance at which the mouse first targeted it and
                    // the smallest distance seen since.
                    cheeseDistance[cheese] = cheeseDistance.TryGetValue(cheese, out var d) ? (d.first, System.Math.Min(d.closest, distance)) : (distance, distance);
                }
            }

            // The bots connected, chose their characters and got ready by their own commands.
            Assert.Equal(2, events.Count(e => e == nameof(PlayerConnectedEvent)));
            Assert.Equal(2, events.Count(e => e == nameof(PlayerReadyEvent)));
            Assert.All(scene.Players, p => Assert.True(p.CharacterManager.CurrentCharacter.AI.IsAIEnabled));
            // Their move commands walked them along navmesh paths towards their targets.
            Assert.True(events.Count(e => e == nameof(MoveInputChangedEvent)) > 100);
            Assert.False(offNavMesh);
            // At least one targeted cheese must have been approached closer than the distance at
            // which it was first targeted.
            Assert.Contains(cheeseDistance.Values, d => d.closest < d.first);
            Assert.Contains(nameof(CheeseTransportStartedEvent), events);
            Assert.True(chased);
            // A bot used the push that a supply chest gave it.
            Assert.Contains(nameof(TargetPushedEvent), events);
            Assert.True(scene.GameManager.ProcessController.IsGameOver);
        }

        [Fact]
        public void CharacterAIQueries_BeforeTheAIStarts_AnswerNothing()
        {
            var run = new BattleRun(server: false);
            run.StartGame();

            // These characters were chosen by commands with EnableCharacterAI off, so the AI stays
            // disabled and reports no targets.
            Assert.False(run.Cat.AI.IsAIEnabled);
            Assert.Null(run.Cat.AI.GetChasingMouse());
            Assert.Null(run.Mouse.AI.GetPickingCheese());
        }
    }
}
