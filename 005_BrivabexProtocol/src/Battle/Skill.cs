/*
 * Declares the serializable settings, state snapshots, commands and events for skills, and the
 * abstract Skill component that they drive. A skill moves from Idle through Preparing and
 * Releasing to CoolingDown and back to Idle, but only as events are applied in OnEventApplied,
 * which has no server check. Server-only code decides when to emit those events: on commands, on
 * timers in OnUpdate, and on death, respawn or game over. Subclasses override OnSkillStarted and
 * use the protected Apply helpers, which turn durations into absolute stop times on the simulator
 * clock. GetUseSkillResult gates use, and the Can helpers let other skills interrupt this one or
 * gain immunity.
 */
using System;
using System.Linq;
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// TemplateId is looked up in DataConfig.CharacterSkills during initialization.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class SkillSettings : SimulatorObject.ISettings
    {
        [ProtoField(1), FbField(1)]
        public string TemplateId;
    }

    /// <summary>
    /// Base for every skill state. Skill.State holds one of these, and the Is properties test its
    /// type.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class SkillSnapshot : ComponentSnapshot.IArgs
    {

    }

    [ProtoMessage, FbMessage]
    public class SkillIdleSnapshot : SkillSnapshot
    {

    }

    [ProtoMessage, FbMessage]
    public class SkillPreparingSnapshot : SkillSnapshot
    {
        /// <summary>
        /// StopTime is an absolute simulator time, not a duration.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SkillReleasingSnapshot : SkillSnapshot
    {
        /// <summary>
        /// Optional, so a release with no end time is carried as null.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SkillCoolingDownSnapshot : SkillSnapshot
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class UseSkillCommand : Command.IArgs
    {
        /// <summary>
        /// Optional; a skill may ignore the command when the direction is absent, as Rush does.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public Vector2D? Direction;
    }

    [ProtoMessage, FbMessage]
    public class AbortSkillCommand : Command.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class ReleaseSkillCommand : Command.IArgs
    {
        [ProtoField(1), FbField(1)]
        public Vector2D Direction;
    }

    [ProtoMessage, FbMessage]
    public class SkillUseStartedEvent : Event.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class SkillPreparingStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SkillReleasingStartedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SkillCooldownStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SkillCooldownCompletedEvent : Event.IArgs
    {
    }

    /// <summary>
    /// Holds the resolved template and the effective cooldown. The public handler fields are
    /// invoked from OnEventApplied after each state change.
    /// </summary>
    public abstract class Skill : CharacterComponent
    {
        public delegate void SkillEventHandler(Skill sender);

        public SkillTemplate SkillTemplate { get; private set; }
        /// <summary>
        /// Set once in OnInitialize, after the scene's discount rate is applied.
        /// </summary>
        public uint CooldownDuration { get; private set; }
        public SkillEventHandler OnUseStarted;
        public SkillEventHandler OnPreparingStarted;
        public SkillEventHandler OnReleasingStarted;
        public SkillEventHandler OnCooldownStarted;
        public SkillEventHandler OnCooldownCompleted;



        protected abstract void OnSkillStarted(UseSkillCommand command);

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var sts = (SkillSettings)Settings;
            SkillTemplate = DataConfig.CharacterSkills.FindElement(sts.TemplateId);
            // A missing template is fatal at initialization.
            if (SkillTemplate == null) throw new InvalidOperationException($"Skill '{sts.TemplateId}' not exist");
            State = new SkillIdleSnapshot();
            // A rate of zero or less keeps the template value. Example: 10000 with rate 0.25 gives
            // ceil(7500) = 7500; any rate of 1 or more gives 1.
            CooldownDuration = Scene.Settings.SkillCooldownDurationDiscountRate <= 0 ? SkillTemplate.CooldownDuration
                : (uint)Math.Ceiling(Math.Max(1f, SkillTemplate.CooldownDuration * (1f - Scene.Settings.SkillCooldownDurationDiscountRate)));
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Only the server subscribes, and OnDestroy unsubscribes under the same guard.
            if (IsServer)
            {
                Life.OnDied += Life_OnDied;
                Life.OnRespawned += Life_OnRespawned;
                GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Life.OnDied -= Life_OnDied;
                Life.OnRespawned -= Life_OnRespawned;
                GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;
            }
            base.OnDestroy();
        }

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            // Passing true for diedOrOver bypasses the interrupter list, so any skill in use is
            // cut off on death.
            if (CanInterruptSkill(null, true)) InterruptSkill();
        }

        private void Life_OnRespawned(LifeManager sender)
        {
            // Respawning ends any cooldown that is still running.
            if (IsCoolingDown) ApplyCooldownCompletedEvent();
        }

        private void ProcessController_OnGameOver(ProcessController sender)
        {
            if (CanInterruptSkill(null, true)) InterruptSkill();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    case SkillCoolingDownSnapshot snapshot:
                        // Completes on the first tick strictly after StopTime.
                        if (Simulator.Time > snapshot.StopTime)
                        {
                            ApplyEvent(new SkillCooldownCompletedEvent());
                        }
                        break;
                }
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);
            switch (State)
            {
                // Use commands are honored only while idle; in any other state they are ignored.
                case SkillIdleSnapshot _:
                    switch (args)
                    {
                        case UseSkillCommand c:
                            // This check runs on every side, not only the server.
                            if (CanUseSkill())
                            {
                                if (IsServer)
                                {
                                    // On the server, cheese eating and vehicle driving are
                                    // cancelled before the skill begins.
                                    if (CheeseEater != null && CheeseEater.CanAbortEatCheese()) CheeseEater.ApplyCheeseEatingAbortedEvent();
                                    if (VehicleDriver.CanAbortDrivingVehicle()) VehicleDriver.ApplyDrivingCompletedEvents();
                                }
                                StartSkill(c);
                            }
                            break;
                    }
                    break;

            }
        }

        private void StartSkill(UseSkillCommand c)
        {
            // The use-started event is applied before the subclass starts, so OnUseStarted fires
            // ahead of any preparing event the subclass emits.
            if (IsServer) ApplyEvent(new SkillUseStartedEvent());
            OnSkillStarted(c);
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            // Base handling runs first, then the transition depends on the current state.
            base.OnEventApplied(args);
            switch (State)
            {
                case SkillIdleSnapshot _:
                    switch (args)
                    {
                        // This event leaves the state idle until the subclass emits another event.
                        case SkillUseStartedEvent e:
                            OnUseStarted?.Invoke(this);
                            break;

                        case SkillPreparingStartedEvent e:
                            State = new SkillPreparingSnapshot { StopTime = e.StopTime };
                            OnPreparingStarted?.Invoke(this);
                            break;

                        // From idle, a skill may go straight to releasing or cooldown, skipping
                        // preparation.
                        case SkillReleasingStartedEvent e:
                            OnSkillReleasingStartedEvent(e);
                            break;

                        case SkillCooldownStartedEvent e:
                            OnSkillCooldownStartedEvent(e);
                            break;
                    }
                    break;

                case SkillPreparingSnapshot _:
                    switch (args)
                    {
                        case SkillReleasingStartedEvent e:
                            OnSkillReleasingStartedEvent(e);
                            break;

                        case SkillCooldownStartedEvent e:
                            OnSkillCooldownStartedEvent(e);
                            break;
                    }
                    break;

                // A release can only end in cooldown.
                case SkillReleasingSnapshot _:
                    switch (args)
                    {
                        case SkillCooldownStartedEvent e:
                            OnSkillCooldownStartedEvent(e);
                            break;
                    }
                    break;

                case SkillCoolingDownSnapshot _:
                    switch (args)
                    {
                        case SkillCooldownCompletedEvent e:
                            State = new SkillIdleSnapshot();
                            OnCooldownCompleted?.Invoke(this);
                            break;
                    }
                    break;

            }
        }


        /// <summary>
        /// Shared by the idle and preparing paths, so both set the same snapshot and raise the same
        /// handler.
        /// </summary>
        protected void OnSkillReleasingStartedEvent(SkillReleasingStartedEvent e)
        {
            State = new SkillReleasingSnapshot { StopTime = e.StopTime };
            OnReleasingStarted?.Invoke(this);
        }

        protected void OnSkillCooldownStartedEvent(SkillCooldownStartedEvent e)
        {
            State = new SkillCoolingDownSnapshot { StopTime = e.StopTime };
            OnCooldownStarted?.Invoke(this);
        }


        public virtual UseSkillResult GetUseSkillResult()
        {
            // Checks run in order and the first failure is reported, so a dead character after
            // game over gets GameOver. A missing Trampolinist counts as not idle, and any non-idle
            // state, even preparing, reports SkillCooldown.
            if (!GameManager.ProcessController.IsGameStarted || GameManager.ProcessController.IsGameOver) return UseSkillResult.GameOver;
            else if (Life.IsDead) return UseSkillResult.Death;
            else if (!SkillManager.CanUseSkill) return UseSkillResult.CanNotUseSkill;
            else if (Role is Cat cat && cat.IsAttackCooldown == true) return UseSkillResult.AttackCooldown;
            else if (CharacterSkill.IsBeingUsed) return UseSkillResult.CharacterSkillBeingUsed;
            else if (ItemPicker?.HoldingItem?.IsReleasing == true) return UseSkillResult.ItemBeingReleasing;
            else if (Trampolinist == null || !Trampolinist.IsIdle) return UseSkillResult.TrampolinistNotIdle;
            else if (!IsIdle) return UseSkillResult.SkillCooldown;
            else return UseSkillResult.Ok;
        }

        // brief: GetUseSkillResult == UseSkillResult.Ok
        //
        public bool CanUseSkill()
        {
            return GetUseSkillResult() == UseSkillResult.Ok;
        }


        public virtual UseSkillCommand CreateUserSkillCommand()
        {
            // The default command has no direction; overrides can fill one in.
            return new UseSkillCommand();
        }

        protected void ApplySkillPreparingStartedEvent(uint duration)
        {
            ApplyEvent(new SkillPreparingStartedEvent
            {
                StopTime = Simulator.Time + duration,
            });
        }


        protected void ApplySkillReleasingStartedEvent(uint? duration)
        {
            // A null duration gives a null StopTime, meaning the release has no timed end.
            ApplyEvent(new SkillReleasingStartedEvent
            {
                StopTime = !duration.HasValue ? null : Simulator.Time + duration,
            });
        }

        protected virtual void ApplyCooldownStartedEvent()
        {
            ApplyEvent(new SkillCooldownStartedEvent
            {
                StopTime = Simulator.Time + CooldownDuration,
            });

            // A skill pill buff slot is consumed to end the cooldown that just started, so both
            // events are applied back to back.
            if (BuffManager.HasBuffSlot(DataConfig.Battle.SkillPillBuffTemplateId))
            {
                BuffManager.ApplyBuffSlotRemovedEvent(DataConfig.Battle.SkillPillBuffTemplateId);
                ApplyCooldownCompletedEvent();
            }
        }

        internal void ApplyCooldownCompletedEvent()
        {
            ApplyEvent(new SkillCooldownCompletedEvent());
        }

        internal void InterruptSkill()
        {
            // Subclass cleanup runs before the cooldown starts.
            OnSkillInterrupted();
            ApplyCooldownStartedEvent();
        }
        protected virtual void OnSkillInterrupted()
        {
        }

        internal virtual bool CanInterruptSkill(string[] canInterruptSkills, bool diedOrOver = false)
        {
            // Only a skill in use, meaning neither idle nor cooling down, can be interrupted.
            // Outside death or game over, the interrupter's list must contain this template id; a
            // null list allows nothing.
            return IsBeingUsed && (diedOrOver || canInterruptSkills != null && canInterruptSkills.Contains(SkillTemplate.Id));
        }

        internal bool CanImmuneBuff(string[] canImmuneBuffSkills)
        {
            // Immunity follows the same rule as interruption: the skill must be in use and named
            // in a non-null list.
            return IsBeingUsed && canImmuneBuffSkills != null && canImmuneBuffSkills.Contains(SkillTemplate.Id);
        }




        public virtual bool IsIdle => State is SkillIdleSnapshot;
        /// <summary>
        /// True for preparing, releasing, and any state a subclass adds, such as the rush stun.
        /// </summary>
        public virtual bool IsBeingUsed => !IsIdle && !IsCoolingDown;

        public virtual bool IsPreparing => State is SkillPreparingSnapshot;
        public virtual bool IsReleasing => State is SkillReleasingSnapshot;
        public virtual bool IsCoolingDown => State is SkillCoolingDownSnapshot;

        public bool IsCharacterSkill => Character.CharacterSkill == this;

        // null: idle; 0: being used; 0-1: is cooling down; 1: cooldown completed.
        public float? CooldownProgress
        {
            get
            {
                switch (State)
                {
                    case SkillCoolingDownSnapshot snapshot:
                        // Returning 1 here also keeps the unsigned subtraction below from wrapping
                        // once the time has passed.
                        if (snapshot.StopTime <= Simulator.Time) return 1;
                        // Uses the remaining time over the full cooldown. Example: a
                        // CooldownDuration of 8000 with 2000 left gives 0.75.
                        return 1 - ((snapshot.StopTime - Simulator.Time) * 1.0f / CooldownDuration);

                    case SkillIdleSnapshot _:
                        return null;
                }

                // Every state other than idle and cooldown counts as in use.
                return 0;
            }
        }
    }
}
