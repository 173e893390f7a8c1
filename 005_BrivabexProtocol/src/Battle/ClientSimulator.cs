/*
 * Runs the battle on the client side. Commands input locally go into a pending frame and are
 * applied to the scene at once. Those whose receiving component has a predictor are also kept
 * until the server acknowledges them. Server frames given to ReceiveFullSync and ReceiveDeltaSync
 * are only stored, and the next Simulate applies them. A full frame rebuilds the entities from
 * snapshots. Delta frames replay events and, on a new acknowledgement, may rewind the predictors
 * and re-run the unacknowledged commands up to the current time. CreateCommandFrame adds transform
 * sync commands for the local character and hands off the pending frame for sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 模拟客户端
    /// </summary>
    public sealed class ClientSimulator : Simulator
    {
        /// <summary>
        /// Remembers a predictive command with the start time and length of the tick it was applied
        /// in; both are overwritten when the command is replayed after a rewind.
        /// </summary>
        private class CommandInfo
        {
            public Command Command;
            public uint Time;
            public uint DeltaTime;

            public CommandInfo(Command command, uint time, uint deltaTime)
            {
                Command = command;
                Time = time;
                DeltaTime = deltaTime;
            }
        }

        /// <summary>
        /// Pre-incremented in InputCommand, so the first command gets sequence 1 and an
        /// acknowledged sequence of 0 means nothing has been acknowledged yet.
        /// </summary>
        private uint m_lastCommandSeq;

        /// <summary>
        /// Created by the first input after a hand-off and set back to null by CreateCommandFrame;
        /// null means there is nothing to send.
        /// </summary>
        private CommandFrame m_unsentCommandFrame;

        /// <summary>
        /// Filled in input order, so sequences and times rise from head to tail;
        /// DequeueAcknowledgedCommands and GetUnacknowledgedCommands both rely on that order to
        /// stop early.
        /// </summary>
        private Queue<CommandInfo> m_unacknowledgedCommands = new Queue<CommandInfo>();

        private uint m_lastAcknowledgedCommandSeq;

        private List<Predictor> m_predictors = new List<Predictor>();

        /// <summary>
        /// Scratch list of commands for the next UpdatePredictors call, which clears it.
        /// </summary>
        private List<Command> m_predictiveCommands = new List<Command>();

        /// <summary>
        /// Stays null until the first tick with unacknowledged commands; comparing Time with null
        /// is false, so approximate snapshots are not allowed before then.
        /// </summary>
        private uint? m_predictionConvergenceTime;

        /// <summary>
        /// Only the latest received full frame is kept; it is applied and cleared at the start of
        /// the next Simulate.
        /// </summary>
        private FullSyncFrame m_fullSyncFrame;

        private Queue<DeltaSyncFrame> m_deltaSyncFrames = new Queue<DeltaSyncFrame>();

        /// <summary>
        /// Time of the most recently received sync frame, full or delta, whether or not it has been
        /// applied.
        /// </summary>
        private uint m_maxUnprocessedSyncFrameTime;

        /// <summary>
        /// Time of the last full or delta frame actually applied by Simulate.
        /// </summary>
        private uint m_maxProcessedSyncFrameTime;

        /// <summary>
        /// Simulator time of the last transform sync command; it limits unforced sync commands to
        /// one per server step.
        /// </summary>
        private uint m_lastSyncTransformTime;

        /// <summary>
        /// Cached after the first successful lookup and not looked up again afterwards.
        /// </summary>
        private Character m_localCharacter;

        public ClientSimulator(IContext context, ulong localUserId) : base(context, false, true, null, localUserId)
        {
        }

        /// <summary>
        /// Gives the command the next sequence number and appends it to the pending frame; it
        /// reaches the scene in the next Simulate and the server after CreateCommandFrame.
        /// </summary>
        public override Command InputCommand(Component component, Command.IArgs commandArgs)
        {
            var command = new Command(component, ++m_lastCommandSeq, commandArgs);
            (m_unsentCommandFrame ?? (m_unsentCommandFrame = new CommandFrame())).AddCommand(command);
            return command;
        }

        /// <summary>
        /// Only stores the frame; a second full frame before the next Simulate replaces the first.
        /// </summary>
        public void ReceiveFullSync(FullSyncFrame frame)
        {
            m_fullSyncFrame = frame;
            m_maxUnprocessedSyncFrameTime = frame.Time;
        }

        /// <summary>
        /// Frames are queued in arrival order and applied by Simulate, which expects their times to
        /// rise.
        /// </summary>
        public void ReceiveDeltaSync(DeltaSyncFrame frame)
        {
            m_deltaSyncFrames.Enqueue(frame);
            m_maxUnprocessedSyncFrameTime = frame.Time;
        }

        public override void Simulate(uint deltaTime)
        {
            if (deltaTime == 0)
                throw new ArgumentOutOfRangeException(nameof(deltaTime));

            // 全量同步
            // 比较同步时间和当前 Entities，销毁、创建和校正Entity
            // 丢弃不晚于全量同步时间的增量同步帧
            if (m_fullSyncFrame != null)
            {
                // The simulator jumps to the snapshot time, forward or backward, before the base
                // step advances it by deltaTime.
                Time = m_fullSyncFrame.Time;
                m_maxProcessedSyncFrameTime = m_fullSyncFrame.Time;

                // Entities with no snapshot in the frame are removed first; ToArray takes them out
                // before removal, so removal does not run while Scene.Entities is being
                // enumerated.
                var removedEntities = Scene.Entities
                    .Where(e => !m_fullSyncFrame.Entities.Any(s => s.EntityId == e.Id.Value))
                    .ToArray();
                foreach (var removedEntity in removedEntities)
                {
                    Scene.RemoveEntity(removedEntity);
                }

                // Entities already in the scene are brought to their snapshot state in place
                // rather than recreated.
                var existEntities = m_fullSyncFrame.Entities
                    .Select(s => new { s = s, e = Scene.FindEntity(new InstanceId(s.EntityId)) })
                    .Where(a => a.e != null)
                    .Select(a => new { Entity = a.e, Snapshot = a.s })
                    .ToArray();
                foreach (var a in existEntities)
                {
                    a.Entity.RecoverSnapshot(m_maxProcessedSyncFrameTime, a.Snapshot);
                }

                // Snapshots whose entity is still missing get one created from their settings and
                // then recovered, so every snapshot ends up as an entity in the scene.
                var missingSnapshots = m_fullSyncFrame.Entities
                    .Where(s => Scene.FindEntity(new InstanceId(s.EntityId)) == null)
                    .ToArray();
                foreach (var s in missingSnapshots)
                {
                    var entity = Scene.CreateEntity(new InstanceId(s.EntityId), s.Settings);
                    entity.RecoverSnapshot(m_maxProcessedSyncFrameTime, s);
                }

                // Queued delta frames at or before the snapshot time are already contained in it
                // and are dropped; later ones stay for the next ticks.
                while (m_deltaSyncFrames.Count > 0 && m_deltaSyncFrames.Peek().Time <= m_maxProcessedSyncFrameTime)
                    m_deltaSyncFrames.Dequeue();

                m_fullSyncFrame = null;
            }
            // 增量同步
            // 应用该帧同步事件
            // 根据确认的命令序列号，移除已确认命令并得到回退时间
            // 回退预测状态，循环将预测状态向前模拟，每次最多模拟一个服务器单位时间
            else
            {
                // Applies queued frames up to the end of this tick, continuing while the last
                // applied frame is not past Time + deltaTime. Example: Time 100, deltaTime 33,
                // frames at 120, 150, 180. 120 is applied, then 150 because 120 is not past 133,
                // then the loop stops with 150 and 180 both past 133.
                while (m_deltaSyncFrames.Count > 0 &&
                    (m_maxProcessedSyncFrameTime <= Time + deltaTime ||
                    m_deltaSyncFrames.Peek().Time <= Time + deltaTime))
                {
                    var frame = m_deltaSyncFrames.Dequeue();
                    m_maxProcessedSyncFrameTime = frame.Time;

                    foreach (var e in frame.Events ?? new Event[0])
                        DispatchEvent(e);

                    // The server's highest acknowledged sequence for this user; an older or
                    // repeated acknowledgement skips the rewind step.
                    var acknowledgedCommandSeq = frame.GetAcknowledgedCommandSeq(LocalUserId);
                    if (acknowledgedCommandSeq <= m_lastAcknowledgedCommandSeq)
                        continue;
                    m_lastAcknowledgedCommandSeq = acknowledgedCommandSeq;
                    // Drops every acknowledged predictive command and gets the end of the latest
                    // tick among them; null when no queued command was acknowledged.
                    var rewindTime = DequeueAcknowledgedCommands();
                    if (rewindTime == null)
                        continue;

                    bool hasPredictionError = false;
                    // A rewind happens only if at least one predictor reports a mismatch at the
                    // rewind time; otherwise the predicted state is kept.
                    foreach (var predictor in m_predictors)
                    {
                        if (predictor.HasPredictionError(rewindTime.Value))
                        {
                            hasPredictionError = true;
                            break;
                        }
                    }
                    if (!hasPredictionError)
                        continue;

                    var time = rewindTime.Value;
                    // Time before this tick's base step, so the replay stops where the current
                    // tick begins.
                    var curTime = Time;
                    var stepTime = DataConfig.Battle.ServerSimulatorDeltaTime;

                    // Every predictor is rewound, including those that reported no error, before
                    // the replay.
                    foreach (var predictor in m_predictors)
                        predictor.RewindPredictiveState(time);
                    // Replays in server-sized steps and clips the last one. Example: rewind time
                    // 100, current time 170, step 33. Steps run at 100 and 133 with length 33,
                    // then at 166 with length 4.
                    for (uint t = time; t < curTime; t += stepTime)
                    {
                        if (t + stepTime > curTime)
                            stepTime = curTime - t;

                        // Each step first collects the unacknowledged commands falling in it, then
                        // feeds them and advances the predictors.
                        GetUnacknowledgedCommands(t, stepTime);
                        UpdatePredictors(t, stepTime);
                    }
                }
            }

            // Advances the simulation; TimeBeforeSimulate and DeltaTime used below describe this
            // tick.
            base.Simulate(deltaTime);

            // 分发未发送的命令
            if (m_unsentCommandFrame != null)
            {
                // Commands input since the last hand-off are applied to the scene directly while
                // they wait to be sent.
                foreach (var command in m_unsentCommandFrame.Commands)
                    DispatchCommand(command);
            }

            // This tick's predictive commands are recorded with its start and length so a later
            // rewind can replay them.
            GetUnsentCommands();
            UpdatePredictors(TimeBeforeSimulate, DeltaTime);

            // The scene updates after commands and predictors, and the predictors' late update
            // follows the scene's late update.
            Scene.Update();
            Scene.LateUpdate();

            LateUpdatePredictors();
        }

        /// <summary>
        /// Clears the scratch list, then adds only commands whose receiver has a predictor; other
        /// commands are neither predicted nor tracked for acknowledgement.
        /// </summary>
        private void GetUnsentCommands()
        {
            m_predictiveCommands.Clear();
            if (m_unsentCommandFrame != null)
            {
                foreach (var command in m_unsentCommandFrame.Commands)
                {
                    if (command.Receiver.Predictor != null)
                    {
                        m_unacknowledgedCommands.Enqueue(new CommandInfo(command, TimeBeforeSimulate, DeltaTime));
                        m_predictiveCommands.Add(command);
                    }
                }
            }
        }

        /// <summary>
        /// Adds queued commands whose recorded start lies in [time, time + deltaTime) and re-dates
        /// them to this step, so a later rewind uses the replayed timing. Earlier ones are skipped,
        /// and the scan stops at the first later one, relying on rising times.
        /// </summary>
        private void GetUnacknowledgedCommands(uint time, uint deltaTime)
        {
            foreach (var item in m_unacknowledgedCommands)
            {
                if (item.Time < time)
                    continue;
                if (item.Time < time + deltaTime)
                {
                    item.Time = time;
                    item.DeltaTime = deltaTime;
                    m_predictiveCommands.Add(item.Command);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Commands reach their receivers' predictors before any predictor updates, so this step's
        /// update sees them; the list is then cleared for the next step.
        /// </summary>
        private void UpdatePredictors(uint time, uint deltaTime)
        {
            foreach (var command in m_predictiveCommands)
                command.Receiver.Predictor.ReceivePredictiveCommand(time, deltaTime, command.Args);
            m_predictiveCommands.Clear();
            foreach (var predictor in m_predictors)
                predictor.Update(time, deltaTime);
        }

        /// <summary>
        /// Approximate snapshots are allowed only once no commands await acknowledgement and Time
        /// has passed the convergence time. Example: convergence time 500. A pending command seen
        /// at Time 1000 sets it to 1500, and from Time 1501 with an empty queue they are allowed.
        /// </summary>
        private void LateUpdatePredictors()
        {
            var isApproximateSnapshotAllowed = false;
            if (m_unacknowledgedCommands.Count > 0)
                m_predictionConvergenceTime = Time + DataConfig.Battle.PredictionConvergenceTime;
            else if (Time > m_predictionConvergenceTime)
                isApproximateSnapshotAllowed = true;

            foreach (var predictor in m_predictors)
                predictor.LateUpdate(TimeBeforeSimulate, DeltaTime, isApproximateSnapshotAllowed);
        }

        /// <summary>
        /// Dequeues from the head while sequences are acknowledged and returns the largest Time +
        /// DeltaTime among them. Example: entries 100+33 and 133+33 give 166. Returns null when
        /// nothing was dequeued.
        /// </summary>
        private uint? DequeueAcknowledgedCommands()
        {
            uint? rewindTime = null;
            while (m_unacknowledgedCommands.Count > 0 && m_unacknowledgedCommands.Peek().Command.Sequence <= m_lastAcknowledgedCommandSeq)
            {
                var command = m_unacknowledgedCommands.Dequeue();
                if (rewindTime == null || command.Time + command.DeltaTime > rewindTime)
                    rewindTime = command.Time + command.DeltaTime;
            }
            return rewindTime;
        }

        /// <summary>
        /// Adds a transform sync command for the local character when one is due, forced whenever
        /// other commands are pending, then gives away the pending frame; returns null when nothing
        /// was input.
        /// </summary>
        public CommandFrame CreateCommandFrame()
        {
            var character = TryGetLocalCharacter();
            if (character != null)
                TryInputSyncTransformCommands(character, m_unsentCommandFrame != null);

            CommandFrame commandFrame = null;
            if (m_unsentCommandFrame != null)
            {
                commandFrame = m_unsentCommandFrame;
                m_unsentCommandFrame = null;
            }
            return commandFrame;
        }

        private void TryInputSyncTransformCommands(Character character, bool force)
        {
            // Unforced, at most one sync per server step. Example: step 33 and last sync at 100;
            // calls before Time 133 return without input.
            if (!force && Time - m_lastSyncTransformTime < DataConfig.Battle.ServerSimulatorDeltaTime)
                return;
            // A driving character syncs its vehicle's transform through the vehicle motion;
            // otherwise it syncs its own, but only if it can move. When neither applies the sync
            // time stays unchanged, so the next call tries again.
            if (character.VehicleDriver.IsDriving)
            {
                InputCommand(
                            character.VehicleDriver.Vehicle.Motion,
                            new SyncTransformCommand()
                            {
                                Position = character.VehicleDriver.Vehicle.Transform.Position,
                                RotationAngle = character.VehicleDriver.Vehicle.Transform.RotationAngle,
                                Velocity = character.VehicleDriver.Vehicle.Transform.Velocity,
                            });
                m_lastSyncTransformTime = Time;
            }
            else if (character.Motion.CanMove(null, true))
            {
                InputCommand(
                        character.Motion,
                        new SyncTransformCommand()
                        {
                            Position = character.Transform.Position,
                            RotationAngle = character.Transform.RotationAngle,
                            Velocity = character.Transform.Velocity,
                        });
                m_lastSyncTransformTime = Time;
            }
        }

        /// <summary>
        /// Finds the player matching LocalUserId in the battle scene and caches that player's
        /// current character; returns null while no such player exists.
        /// </summary>
        private Character TryGetLocalCharacter()
        {
            if (m_localCharacter == null)
            {
                var scene = (BattleScene)Scene;
                var player = scene.Players.FirstOrDefault(p => p.UserId == LocalUserId);
                if (player != null)
                    m_localCharacter = player.CharacterManager.CurrentCharacter;
            }
            return m_localCharacter;
        }

        /// <summary>
        /// Predictors in this list are rewound, replayed and late-updated by Simulate.
        /// </summary>
        internal void AddPredictor(Predictor predictor)
        {
            m_predictors.Add(predictor);
        }

        internal void RemovePredictor(Predictor predictor)
        {
            m_predictors.Remove(predictor);
        }

        /// <summary>
        /// Number of delta frames received but not yet applied.
        /// </summary>
        public int DeltaSyncFrames => m_deltaSyncFrames.Count;

        public uint MaxUnprocessedSyncFrameTime => m_maxUnprocessedSyncFrameTime;

        public uint MaxProcessedSyncFrameTime => m_maxProcessedSyncFrameTime;
    }
}
