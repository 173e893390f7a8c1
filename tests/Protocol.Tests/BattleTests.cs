/*
 * These tests drive whole battles through the BattleRun helper, either standalone or as a server,
 * by sending commands and ticking the simulator, then check the state that results. They cover a
 * full game up to a max-score win, a tombstone QTE with three mice, a server start with no player
 * list, using an item with nothing held, re-adding a buff after its slot empties, restoring a
 * full-sync frame into a client, and replaying a recorded battle. Where the tests need exact
 * equality, they compare entity snapshots as serialized bytes.
 */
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
    public class BattleTests
    {
        /// <summary>
        /// The cat walks toward this point until it holds an item, and the first test expects that
        /// item to be SpeedUp.
        /// </summary>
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
            // The 200-move cap ends the loop even if no item is ever picked up; the next assertion
            // then requires the cat to have closed at least 3 units of the distance.
            for (int i = 0; i < 200 && run.Cat.ItemPicker.HoldingItem == null; i++)
                run.MoveCatTowards(s_treasurePosition);
            Assert.True(Vector2D.Distance(run.Cat.Transform.Position, s_treasurePosition) < Vector2D.Distance(start, s_treasurePosition) - 3);
            Assert.Equal("SpeedUp", run.Cat.ItemPicker.HoldingItem?.Template.Id);

            // The last argument is the sending user's id, as the mouse walk below passes
            // Player.UserId there.
            run.Send(run.Cat.ItemPicker, new UseItemCommand(), 1);
            run.Tick();
            Assert.Null(run.Cat.ItemPicker.HoldingItem);
            Assert.True(run.Cat.BuffManager.FindBuffSlot("SpeedUp")?.Buffs.Count > 0);

            var beforeSkill = run.Cat.Transform.Position;
            run.Send(run.Cat.CharacterSkill, new UseSkillCommand { Direction = new Vector2D(1, 0) }, 1);
            // After 40 ticks, the skill aimed along (1, 0) must have carried the cat more than 3
            // units in X.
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
        public void MouseLeavingSecondTombstone_DuringQte_KeepsTheQteOfTheChargedOne()
        {
            // The cat catches two mice side by side; the third stands on both tombstones and, while the QTE
            // of the one it charges runs, steps off the other. Mice move by SyncTransformCommand, as their
            // clients send it. That tombstone fills as this QTE comes due, so no later QTE can follow.
            var run = new BattleRun(server: false, mice: 3);
            run.StartGame();
            var mice = run.Scene.Mice.Select(m => m.Character).ToArray();
            // Each call moves the mouse at most 0.3 units per tick. From 1 unit away the step is
            // scaled by 0.3; from 0.2 away, Min gives 1, so the mouse lands exactly on the target
            // and the loop stops. If the mouse already stands on the target, the loop never runs,
            // so the zero-length step is never divided.
            void Walk(Character mouse, Vector2D to)
            {
                for (int i = 0; i < 100 && mouse.Transform.Position != to; i++)
                {
                    var step = to - mouse.Transform.Position;
                    step = step * Math.Min(1, 0.3f / step.Length());
                    run.Send(mouse.Motion, new SyncTransformCommand { Position = mouse.Transform.Position + step, Velocity = step * 20 }, mouse.Player.UserId);
                    run.Tick();
                }
            }
            Walk(mice[0], new Vector2D(6, 8));
            Walk(mice[1], new Vector2D(6.8f, 8));
            // The cat chases each of the first two mice until it dies, or for at most 200 moves.
            foreach (var victim in mice.Take(2))
                for (int i = 0; i < 200 && victim.Life.IsAlive; i++)
                    run.MoveCatTowards(victim.Transform.Position);
            // The cat moves toward (4, 2) for ten moves before the third mouse arrives.
            for (int i = 0; i < 10; i++)
                run.MoveCatTowards(new Vector2D(4, 2));
            // The point 6.4 lies midway between the two victims at 6 and 6.8, so the third mouse
            // stands on both tombstones.
            Walk(mice[2], new Vector2D(6.4f, 8));
            var charger = mice[2].TombstoneCharger;
            // Ticks until the charger's QTE begins, with a cap of 300.
            for (int i = 0; i < 300 && !charger.IsQte; i++)
                run.Tick();
            Assert.True(charger.IsQte);
            Assert.Equal(2, run.Scene.Tombstones.Count);

            var charged = charger.Tombstone;
            // Walking onto the charged tombstone steps off the other one. The charger must keep
            // the same tombstone and its QTE.
            Walk(mice[2], charged.Transform.Position);
            Assert.Same(charged, charger.Tombstone);
            Assert.True(charger.IsQte);
        }

        [Fact]
        public void ServerBattle_WithoutPlayerList_LeavesConnectionPhase()
        {
            TestConfig.EnsureLoaded();
            var settings = BattleRun.CreateSettings();
            // With no player list, the two steps below must still end the wait for player
            // connections.
            settings.Players = null;
            var simulator = new ServerSimulator(new BattleTestContext(), 7);
            var scene = simulator.Start<BattleScene>(settings);
            simulator.Simulate(BattleRun.Step);
            simulator.Simulate(BattleRun.Step);
            Assert.False(scene.GameManager.ProcessController.IsWaitingPlayerConnections);
        }

        [Fact]
        public void UseItemCommand_WithoutHeldItem_ChangesNothing()
        {
            var run = new BattleRun(server: false);
            run.StartGame();
            var picker = run.Cat.ItemPicker;
            // The cat's serialized snapshot taken before the command lets the test check byte for
            // byte that nothing changed.
            var before = EntitySnapshotSerializer.Instance.Serialize(run.Cat.CreateSnapshot());
            var pickerEvents = 0;
            // Counts events sent by the picker and any item-used event from any sender; none may
            // occur.
            run.Simulator.OnEventApplied += e => { if (e.Sender == picker || e.Args is PickableItemUsedEvent) pickerEvents++; };

            run.Send(picker, new UseItemCommand(), 1);
            run.Tick();

            Assert.Null(picker.HoldingItem);
            Assert.Equal(0, pickerEvents);
            Assert.Equal(before, EntitySnapshotSerializer.Instance.Serialize(run.Cat.CreateSnapshot()));
        }

        [Fact]
        public void BuffAddedAgainAfterItsSlotEmptied_TakesTheNewLevel()
        {
            var run = new BattleRun(server: false);
            run.StartGame();
            var buffs = run.Cat.BuffManager;
            buffs.ApplyBuffAddedEvent("SpeedUp", 1, run.Simulator.Time, 1);
            run.Tick(2);
            Assert.Empty(buffs.FindBuffSlot("SpeedUp").Buffs);

            // Once the slot has emptied, adding again with 2 as the last argument must yield one
            // buff at level 2.
            buffs.ApplyBuffAddedEvent("SpeedUp", 1, run.Simulator.Time + 1000, 2);
            Assert.Single(buffs.FindBuffSlot("SpeedUp").Buffs);
            Assert.Equal(2u, buffs.FindBuffSlot("SpeedUp").Level);
        }

        [Fact]
        public void FullSyncFrame_RestoredIntoClient_GivesServerState()
        {
            var run = new BattleRun(server: true);
            run.StartGame();
            for (int i = 0; i < 20; i++)
                run.MoveCatTowards(run.Mouse.Transform.Position);

            // The frame goes through protobuf bytes, so the client restores from the wire form and
            // not from the server's objects.
            var bytes = ProtoSerializer<FullSyncFrame>.Serialize(((ServerSimulator)run.Simulator).CreateFullSyncFrame());
            var client = new ClientSimulator(new BattleTestContext(), 3);
            var clientScene = client.Start<BattleScene>(BattleRun.CreateSettings());
            client.ReceiveFullSync(ProtoSerializer<FullSyncFrame>.Deserialize(bytes));
            // One step runs after the full sync, before the states are compared.
            client.Simulate(BattleRun.Step);

            // Entity ids are compared sorted, so the order of the two scenes' lists does not
            // matter.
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

            // The replay also passes through protobuf bytes before it is played back.
            var replay = ProtoSerializer<ServerReplay>.Deserialize(ProtoSerializer<ServerReplay>.Serialize(run.Replay));
            var simulator = new ReplaySimulator(new BattleTestContext(), replay, 1);
            var scene = simulator.Start<BattleScene>(replay.SceneSettings);
            // The replay advances step by step until its time reaches the recorded battle's end
            // time.
            while (simulator.Time < run.Simulator.Time)
                simulator.Simulate(BattleRun.Step);

            Assert.True(scene.GameManager.ProcessController.IsGameOver);
            foreach (var player in run.Scene.Players)
            {
                // Players are matched by UserId, so the order in the two scenes does not matter.
                var replayed = scene.Players.First(p => p.UserId == player.UserId);
                Assert.Equal(player.ScoreManager.PlayerScore, replayed.ScoreManager.PlayerScore);
                Assert.Equal(player.Team.Score, replayed.Team.Score);
            }
        }
    }
}
