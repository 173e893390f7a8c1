/*
 * Defines the snapshot, command and event messages for a character's run-and-roll movement, along
 * with the Runner component that moves between idle, running and rolling states. On the server,
 * commands and per-update checks decide when to start, abort, complete or roll, and the Apply
 * helpers emit those events together with the matching motion and AP events. OnEventApplied has no
 * server check and is the only place State moves between the three snapshots and raises the
 * callbacks. A roll can only start while running, shortly after the run began, and it ends when
 * its time runs out or the rolling conditions fail.
 */
using System;
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class RunnerIdleSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class RunnerRunningSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StartTime;
        /// <summary>
        /// Set by RunningAbortedEvent. The run continues until OnUpdate sees that
        /// RunningMinDuration has passed since StartTime.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public bool Aborted;
    }

    [ProtoMessage]
    [FbMessage]
    public class RunnerRollingSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Simulation time after which OnUpdate completes the roll.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class StartRunningCommand : Command.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class AbortRunningCommand : Command.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class StartRollingCommand : Command.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public Vector2D Direction;
    }

    [ProtoMessage]
    [FbMessage]
    public class RunningStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StartTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class RunningAbortedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class RunningCompletedEvent : Event.IArgs
    {

    }

    [ProtoMessage]
    [FbMessage]
    public class RollingStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class RollingCompletedEvent : Event.IArgs
    {

    }

    public sealed class Runner : CharacterComponent
    {
        public delegate void RunnerEventHandler(Runner sender);

        /// <summary>
        /// Invoked from OnEventApplied after State has been replaced, so a handler already sees the
        /// new state.
        /// </summary>
        public RunnerEventHandler OnRunningStarted;
        public RunnerEventHandler OnRunningCompleted;
        public RunnerEventHandler OnRollingStarted;
        public RunnerEventHandler OnRollingCompleted;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new RunnerIdleSnapshot();
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// Commands are acted on only on the server. Each handler rechecks its precondition, so a
        /// command that arrives in the wrong state is dropped without any event.
        /// </summary>
        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            if (IsServer)
            {
                switch (args)
                {
                    case StartRunningCommand c:
                        OnStartRunningCommand(c);
                        break;
                    case AbortRunningCommand c:
                        OnAbortRunningCommand(c);
                        break;
                    case StartRollingCommand c:
                        OnStartRollingCommand(c);
                        break;
                }
            }
        }

        private void OnStartRunningCommand(StartRunningCommand c)
        {
            if (CanStartRunning())
                ApplyRunningStartedEvents();
        }

        private void OnAbortRunningCommand(AbortRunningCommand c)
        {
            if (CanStopRunning())
                ApplyEvent(new RunningAbortedEvent());
        }

        private void OnStartRollingCommand(StartRollingCommand c)
        {
            if (CanStartRolling())
                ApplyRollingStartedEvents(c.Direction);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case RunnerRunningSnapshot ns:
                        // With StartTime 1000 and RunningMinDuration 200, an aborted run completes
                        // on the first update after time 1200. CanRun(false) drops the startup AP
                        // threshold, so any run, aborted or not, also stops once AP reaches zero
                        // or another running condition fails.
                        if ((ns.Aborted && Simulator.Time > ns.StartTime + CharacterTemplate.RunningMinDuration) || !CanRun(false))
                            ApplyRunningCompletedEvents();
                        break;
                    case RunnerRollingSnapshot ns:
                        if (Simulator.Time > ns.StopTime || !CanRoll(false))
                            ApplyRollingCompletedEvents();
                        break;
                }
            }
        }

        /// <summary>
        /// Any event that does not fit the current state is ignored. Starting a roll from running
        /// raises OnRunningCompleted and then OnRollingStarted, because that path applies no
        /// separate RunningCompletedEvent.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                case RunnerIdleSnapshot ns:
                    switch (args)
                    {
                        case RunningStartedEvent e:
                            State = new RunnerRunningSnapshot { StartTime = e.StartTime };

                            OnRunningStarted?.Invoke(this);
                            break;
                    }
                    break;
                case RunnerRunningSnapshot ns:
                    switch (args)
                    {
                        case RunningAbortedEvent e:
                            // Changes the existing snapshot in place instead of replacing it, so
                            // StartTime is kept for the minimum-duration check.
                            ns.Aborted = true;
                            break;
                        case RunningCompletedEvent e:
                            State = new RunnerIdleSnapshot();

                            OnRunningCompleted?.Invoke(this);
                            break;
                        case RollingStartedEvent e:
                            State = new RunnerRollingSnapshot { StopTime = e.StopTime };

                            OnRunningCompleted?.Invoke(this);
                            OnRollingStarted?.Invoke(this);
                            break;
                    }
                    break;
                case RunnerRollingSnapshot ns:
                    switch (args)
                    {
                        case RollingCompletedEvent e:
                            State = new RunnerIdleSnapshot();

                            OnRollingCompleted?.Invoke(this);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The event is applied first so that State is already running when the motion and AP
        /// events follow. The speed offset comes from the rune-adjusted RunningMaxSpeedOffset.
        /// </summary>
        private void ApplyRunningStartedEvents()
        {
            ApplyEvent(new RunningStartedEvent { StartTime = Simulator.Time });
            Motion.ApplyMaxSpeedChangedEvent(Id, ChangableFloatProperty.ModifierType.PercentOffset, RuneManager.RunningMaxSpeedOffset);
            Motion.ApplyChangedToMomentumMotionModeEvent(Id, ChangableFloatProperty.ModifierType.PercentOffset, CharacterTemplate.RunningMomentumAccelerationOffset);

            AP.ApplyConsumingStartedEvent(CharacterTemplate.RunningAPConsumptionSpeed);
        }

        /// <summary>
        /// With recoverAP false, the speed and momentum changes are cancelled, but State stays
        /// running and no AP recovery starts. The rolling path relies on this: its
        /// RollingStartedEvent moves State on and sets a new AP consumption rate.
        /// </summary>
        private void ApplyRunningCompletedEvents(bool recoverAP = true)
        {
            Motion.ApplyMaxSpeedCancelChangedEvent(Id);
            Motion.ApplyCancelChangedToMomentumMotionModeEvent(Id);

            if (recoverAP)
            {
                AP.ApplyMoveRecoveringStartedEvent();
                ApplyEvent(new RunningCompletedEvent());
            }
        }

        private void ApplyRollingStartedEvents(Vector2D direction)
        {
            ApplyRunningCompletedEvents(false);

            // With RollingMinAP 20, RollingMaxAP 100 and RollingMaxDuration 600, AP 50 gives a
            // proportion of 0.5 and a duration of 300. AP 10 is clamped up to 20, giving 0.2 and
            // 120. Distance is scaled by the same proportion of the rune-adjusted
            // RollingMaxDistance.
            var rollingProportion = MathUtils.Clamp(AP.Value * 1f, CharacterTemplate.RollingMinAP, CharacterTemplate.RollingMaxAP)
                / CharacterTemplate.RollingMaxAP;
            var rollingDuration = (uint)Math.Ceiling(rollingProportion * CharacterTemplate.RollingMaxDuration);
            var rollignDistance = rollingProportion * RuneManager.RollingMaxDistance;
            ApplyEvent(new RollingStartedEvent { StopTime = Simulator.Time + rollingDuration });
            Motion.ApplyKnockbackStartedEvents(Id, direction, DataConfig.Battle.RollingBuffTemplateId,
                rollignDistance, rollingDuration, 0.3f);

            // RollingNoConsumeAP acts as a chance. When it is positive and the random sample is
            // not above it, consumption restarts at rate zero and the roll costs no AP.
            if (RuneManager.RollingNoConsumeAP > 0 && Random.Sample() <= RuneManager.RollingNoConsumeAP)
            {
                AP.ApplyConsumingStartedEvent(0);
                return;
            }
            AP.ApplyConsumingStartedEvent(CharacterTemplate.RollingAPConsumptionSpeed);
        }

        private void ApplyRollingCompletedEvents()
        {
            ApplyEvent(new RollingCompletedEvent());
            AP.ApplyMoveRecoveringStartedEvent();
        }

        public bool IsIdle => State is RunnerIdleSnapshot;
        public bool IsRunning => State is RunnerRunningSnapshot;
        public bool IsRolling => State is RunnerRollingSnapshot;

        public bool CanStartRunning(bool checkAP = true)
        {
            return State is RunnerIdleSnapshot && CanRun(true, checkAP);
        }

        /// <summary>
        /// With checkStartup, starting a run needs AP above RunningMinAP; without it, continuing
        /// only needs AP above zero. Modifiers owned by this component do not block movement here.
        /// A skill in use blocks running unless it is an Anywhere skill that is releasing, and so
        /// does a held item that is releasing.
        /// </summary>
        private bool CanRun(bool checkStartup, bool checkAP = true)
        {
            return
                GameManager.ProcessController.IsGameStarted &&
                !GameManager.ProcessController.IsGameOver &&
                (!checkAP || AP.Value > (checkStartup ? CharacterTemplate.RunningMinAP : 0)) &&
                Life.IsAlive &&
                IsGround &&
                Motion.CanMove(m => (InstanceId)m.Id != Id, true) &&
                ((CharacterSkill is Anywhere && ((Anywhere)CharacterSkill).IsReleasing) || !CharacterSkill.IsBeingUsed) &&
                (!(ItemPicker != null && ItemPicker.HoldingItem != null) || !ItemPicker.HoldingItem.IsReleasing);
        }

        public bool CanStopRunning()
        {
            return State is RunnerRunningSnapshot;
        }

        /// <summary>
        /// A roll is allowed only while running and before RollingMaxDelayDuration has passed since
        /// the run started. For example, StartTime 1000 and a delay of 300 allow rolls up to time
        /// 1299.
        /// </summary>
        public bool CanStartRolling(bool checkAP = true)
        {
            return State is RunnerRunningSnapshot ns &&
                ns.StartTime + DataConfig.Battle.RollingMaxDelayDuration > Simulator.Time &&
                CanRoll(true, checkAP);
        }

        /// <summary>
        /// AP is checked only when both checkStartup and checkAP are true, so low AP never ends a
        /// roll already in progress. Unlike CanRun, this check does not require the character to be
        /// on the ground.
        /// </summary>
        public bool CanRoll(bool checkStartup, bool checkAP = true)
        {
            return
                GameManager.ProcessController.IsGameStarted &&
                !GameManager.ProcessController.IsGameOver &&
                (!checkStartup || !checkAP || AP.Value > CharacterTemplate.RollingMinAP) &&
                Life.IsAlive &&
                Motion.CanMove(ExcludeSelfModifiers, true) &&
                ((CharacterSkill is Anywhere && ((Anywhere)CharacterSkill).IsReleasing) || !CharacterSkill.IsBeingUsed) &&
                (!(ItemPicker != null && ItemPicker.HoldingItem != null) || !ItemPicker.HoldingItem.IsReleasing);
        }

        /// <summary>
        /// Excludes blocking modifiers owned by this component or by the active rolling buff, so
        /// the knockback applied for the roll does not itself make CanRoll fail and end the roll.
        /// </summary>
        private bool ExcludeSelfModifiers(ChangableBooleanProperty.Modifier modifier)
        {
            return
                (InstanceId)modifier.Id != Id &&
                BuffManager.FindBuffSlot(DataConfig.Battle.RollingBuffTemplateId)?.InstanceId != modifier.Id;
        }
    }
}
