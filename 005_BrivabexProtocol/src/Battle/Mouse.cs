/*
 * Runs a mouse character's ghost cycle after death and its ghost hammer attack, and declares the
 * messages that carry them. The server reacts to death, timer ticks and the hammer command by
 * calling ApplyEvent with the message classes declared here. OnEventApplied then swaps or edits
 * the State snapshot and raises the matching C# event. State moves MouseSnapshot →
 * MouseGhostPreparingSnapshot → MouseGhostAppearSnapshot → MouseGhostSnapshot →
 * MouseGhostDisappearSnapshot → MouseSnapshot, and the disappear stage can also be entered from
 * the preparing or appear stage. Each stage's stop time is an absolute Simulator.Time value set
 * when the event is built. On the client, the per-tick work only tracks which cat the hammer would
 * hit.
 */
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Ghost-stage state. The hammer fields are null until a UseGhostHammerCommand is accepted.
    /// GhostHammerPrepareStopTime is set while preparing and cleared when releasing starts, and
    /// GhostHammerReleaseStopTime is set while releasing and cleared on completion, so at most one
    /// of the two is set at a time. Field numbers match across the ProtoSharp and FastBuff
    /// attributes.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostSnapshot : CharacterRoleSnapshot
    {
        /// <summary>
        /// 墓碑
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TombstoneEntityId;
        /// <summary>
        /// 鬼锤方向
        /// </summary>
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public Brivabex.Physics.Vector2D? GhostHammerDirection;
        /// <summary>
        /// 鬼锤准备停止时间
        /// </summary>
        [ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? GhostHammerPrepareStopTime;
        /// <summary>
        /// 鬼锤释放停止时间
        /// </summary>
        [ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? GhostHammerReleaseStopTime;
    }

    /// <summary>
    /// State while the ghost fades out; StopTime is the absolute time at which the server applies
    /// MouseGhostStoppedEvent and returns to MouseSnapshot.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostDisappearSnapshot : CharacterRoleSnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// Client request to swing the ghost hammer. The server acts on it only in the ghost stage, and
    /// only while no hammer direction is set yet.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class UseGhostHammerCommand : Command.IArgs
    {
        /// <summary>
        /// Copied into the ghost snapshot's GhostHammerDirection through
        /// GhostHammerPreparingStartedEvent.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Brivabex.Physics.Vector2D Direction;
    }
    
    /// <summary>
    /// Applied on death; moves the mouse from MouseSnapshot into the preparing stage.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostPreparingStartedEvent : Event.IArgs
    {
        /// <summary>
        /// End of the preparing stage: the death time plus the configured prepare duration.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
        /// <summary>
        /// StopTime minus the tombstone template's appear duration, so the tombstone spawns that
        /// long before preparing ends.
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint TombstoneAppearTime;
    }

    /// <summary>
    /// Moves preparing into the appear stage; the server only sends it once a tombstone id has been
    /// recorded.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostAppearedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TombstoneEntityId;
        /// <summary>
        /// Absolute end of the appear stage, when the ghost proper starts.
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint StopTime;
    }

    /// <summary>
    /// Enters the ghost stage; the id is carried over so the Tombstone property can resolve the
    /// tombstone entity.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TombstoneEntityId;
    }

    /// <summary>
    /// Carries no fields; applied in the disappear stage, it resets the mouse to a fresh
    /// MouseSnapshot.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostStoppedEvent : Event.IArgs
    {
    }

    /// <summary>
    /// Starts a hammer swing; Direction and StopTime go into the ghost snapshot's hammer fields.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GhostHammerPreparingStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Brivabex.Physics.Vector2D Direction;
        /// <summary>
        /// Absolute time after which the server starts releasing.
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint StopTime;
    }

    /// <summary>
    /// Replaces the prepare timer with the release timer in the ghost snapshot.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GhostHammerReleasingStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// Ends a swing. Both fields are null when no cat was found, and KillCat is read after the
    /// hit's damage has been applied.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class GhostHammerReleasingCompletedEvent : Event.IArgs
    {
        /// <summary>
        /// 锤击结果(找到目标)
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? HitEntityId;
        /// <summary>
        /// 鬼锤是否击杀了猫
        /// </summary>
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public bool? KillCat;
    }

    /// <summary>
    /// Records the spawned tombstone's entity id in the preparing snapshot, which allows the appear
    /// transition to run.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class TombstoneAppearEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TombstoneEntityId;
    }

    /// <summary>
    /// Handled in the preparing, appear and ghost stages, each of which switches to the disappear
    /// stage.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostDisappearedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }
}

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Component on a mouse character. All ghost state lives in State, so the Is* properties and
    /// CanUseGhostHammer read it rather than keeping separate fields.
    /// </summary>
    public sealed class Mouse : CharacterRoleComponent
    {
        public delegate void GhostEventHandler(Mouse sender);

        public delegate void GhostHammerEventHandler(Mouse sender, Cat target);

        /// <summary>
        /// The ghost and hammer events are raised from OnEventApplied after State has been updated,
        /// so handlers already see the new stage.
        /// </summary>
        public event GhostEventHandler OnGhostPreparingStarted;
        public event GhostEventHandler OnTombstoneAppeared;
        public event GhostEventHandler OnGhostAppeared;
        public event GhostEventHandler OnGhostStarted;
        public event GhostEventHandler OnGhostDisappeared;
        public event GhostEventHandler OnGhostStopped;
        public event GhostEventHandler OnHammerPreparingStarted;
        public event GhostEventHandler OnHammerReleasingStarted;
        public event GhostEventHandler OnHammerReleasingCompleted;
        /// <summary>
        /// Raised only from OnUpdate_Client, when the closest hammer target changes.
        /// </summary>
        public event GhostHammerEventHandler OnHammerTargetEntered;
        public event GhostHammerEventHandler OnHammerTargetLeft;

        /// <summary>
        /// Cached lookup of the tombstone entity named by the ghost snapshot.
        /// </summary>
        private CachedProperty<Tombstone> m_tombstone;
        /// <summary>
        /// Last hammer target seen by the client, compared each tick to detect changes.
        /// </summary>
        private Cat m_hammerTarget;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new MouseSnapshot();

            // The first lambda accepts a cached value only if it still matches: in the ghost stage
            // it must be non-null and carry the snapshot's TombstoneEntityId, and outside that
            // stage it must be null. The second looks the tombstone up in Scene by that id, or
            // yields null outside the ghost stage, so Tombstone is null in the preparing and
            // appear stages even though a tombstone id exists.
            m_tombstone = new CachedProperty<Tombstone>(v => State is Protocol.Battle.MouseGhostSnapshot s2 ? v != null && v.Id.Value == s2.TombstoneEntityId : v == null, () => State is Protocol.Battle.MouseGhostSnapshot s2 ? Scene.FindEntity<Item, Tombstone>(s2.TombstoneEntityId) : null);

            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server reacts to death; clients learn of it through
            // MouseGhostPreparingStartedEvent.
            if (IsServer)
                Life.OnDied += Life_OnDied;
        }

        protected override void OnDestroy()
        {
            // Mirrors the subscription made in OnStart.
            if (IsServer)
                Life.OnDied -= Life_OnDied;

            base.OnDestroy();
        }

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            // Applied whatever the killer or reason; the event only changes State when the mouse
            // is in MouseSnapshot.
            ApplyGhostPreparingStartedEvents();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
                OnUpdate_Server();

            if (IsClient)
                OnUpdate_Client();
        }

        /// <summary>
        /// Server timer checks, one per stage. Each fires an Apply method whose event moves State
        /// on, so every transition happens once per stage.
        /// </summary>
        private void OnUpdate_Server()
        {
            switch (State)
            {
                case MouseGhostPreparingSnapshot s2:
                    // The preparing stage has two timers. Example: a death at 10000 with a 3000
                    // prepare duration and a 1000 tombstone appear duration gives
                    // TombstoneAppearTime 12000 and StopTime 13000. The tombstone spawns on the
                    // first tick at or after 12000, and the appear stage starts on the first tick
                    // strictly after 13000, but only if a tombstone id has been recorded by then.
                    if (s2.TombstoneEntityId.HasValue && Simulator.Time > s2.StopTime)
                        ApplyMouseGhostAppearedEvent(s2.TombstoneEntityId.Value);
                    else if (!s2.TombstoneEntityId.HasValue && Simulator.Time >= s2.TombstoneAppearTime)
                        ApplyTombstoneAppearEvent();
                    break;
                case MouseGhostAppearSnapshot s2:
                    if (Simulator.Time >= s2.StopTime)
                        ApplyGhostStartedEvents(s2.TombstoneEntityId);
                    break;
                case Protocol.Battle.MouseGhostSnapshot s2:
                    // Comparing against a null uint? yields false, so with no swing in progress
                    // neither branch runs. While preparing only the first branch can fire, and
                    // while releasing only the second.
                    if (Simulator.Time > s2.GhostHammerPrepareStopTime)
                        ApplyHammerReleasingStartedEvents(s2);
                    else if (Simulator.Time > s2.GhostHammerReleaseStopTime)
                        ApplyHammerReleasingCompletedEvents();
                    break;
                case Protocol.Battle.MouseGhostDisappearSnapshot s2:
                    if (Simulator.Time >= s2.StopTime)
                        ApplyGhostStoppedEvents();
                    break;
            }
        }

        private void OnUpdate_Client()
        {
            // The client looks for a target only in the ghost stage before a swing; otherwise
            // m_hammerTarget keeps its last value.
            if (CanUseGhostHammer())
            {
                var target = QueryGhostHamerTarget();
                if (target != m_hammerTarget)
                {
                    // Switching straight from one cat to another raises only OnHammerTargetEntered
                    // for the new cat. OnHammerTargetLeft fires only when no cat remains, and it
                    // passes the previous one.
                    if (target != null)
                        OnHammerTargetEntered?.Invoke(this, target);
                    else
                        OnHammerTargetLeft?.Invoke(this, m_hammerTarget);

                    m_hammerTarget = target;
                }
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            // Only the server acts on commands, and only in the ghost stage; other stages ignore
            // them.
            if (IsServer)
            {
                switch (State)
                {
                    case Protocol.Battle.MouseGhostSnapshot s2:
                        OnCommandReceived_MouseGhost(s2, args);
                        break;
                }
            }
        }

        private void OnCommandReceived_MouseGhost(Protocol.Battle.MouseGhostSnapshot state, Command.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.UseGhostHammerCommand c:
                    OnUseGhostHammerCommand(state, c);
                    break;
            }
        }

        private void OnUseGhostHammerCommand(Protocol.Battle.MouseGhostSnapshot state, Protocol.Battle.UseGhostHammerCommand c)
        {
            // CanUseGhostHammer returns false once GhostHammerDirection is set, so a second
            // command during a swing is ignored.
            if (CanUseGhostHammer())
            {
                ApplyHammerPreparingStartedEvent(c.Direction);
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Dispatches by the current stage, so an event only takes effect in a stage whose
            // handler lists it; for example, MouseGhostStoppedEvent is ignored outside the
            // disappear stage.
            switch (State)
            {
                case MouseSnapshot s2:
                    OnEventApplied_Mouse(args);
                    break;
                case MouseGhostPreparingSnapshot s2:
                    OnEventApplied_MouseGhostPreparing(s2, args);
                    break;
                case MouseGhostAppearSnapshot s2:
                    OnEventApplied_MouseGhostAppear(s2, args);
                    break;
                case Protocol.Battle.MouseGhostSnapshot s2:
                    OnEventApplied_MouseGhost(s2, args);
                    break;
                case Protocol.Battle.MouseGhostDisappearSnapshot s2:
                    OnEventApplied_MouseGhostDisappear(s2, args);
                    break;
            }
        }

        private void OnEventApplied_Mouse(Event.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.MouseGhostPreparingStartedEvent e2:
                    State = new MouseGhostPreparingSnapshot
                    {
                        StopTime = e2.StopTime,
                        TombstoneAppearTime = e2.TombstoneAppearTime
                    };
                    OnGhostPreparingStarted?.Invoke(this);
                    break;
            }
        }

        private void OnEventApplied_MouseGhostPreparing(MouseGhostPreparingSnapshot state, Event.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.TombstoneAppearEvent e2:
                    // Edits the existing preparing snapshot instead of replacing it, which keeps
                    // StopTime and TombstoneAppearTime.
                    state.TombstoneEntityId = e2.TombstoneEntityId;
                    OnTombstoneAppeared?.Invoke(this);
                    break;
                case Protocol.Battle.MouseGhostAppearedEvent e2:
                    State = new MouseGhostAppearSnapshot
                    {
                        StopTime = e2.StopTime,
                        TombstoneEntityId = e2.TombstoneEntityId
                    };
                    OnGhostAppeared?.Invoke(this);
                    break;
                case Protocol.Battle.MouseGhostDisappearedEvent e2:
                    State = new Protocol.Battle.MouseGhostDisappearSnapshot
                    {
                        StopTime = e2.StopTime
                    };
                    OnGhostDisappeared?.Invoke(this);
                    break;
            }
        }

        private void OnEventApplied_MouseGhostAppear(MouseGhostAppearSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.MouseGhostStartedEvent e2:
                    State = new Protocol.Battle.MouseGhostSnapshot
                    {
                        TombstoneEntityId = e2.TombstoneEntityId
                    };
                    OnGhostStarted?.Invoke(this);
                    break;
                case Protocol.Battle.MouseGhostDisappearedEvent e2:
                    State = new Protocol.Battle.MouseGhostDisappearSnapshot
                    {
                        StopTime = e2.StopTime
                    };
                    OnGhostDisappeared?.Invoke(this);
                    break;
            }
        }

        private void OnEventApplied_MouseGhost(Protocol.Battle.MouseGhostSnapshot state, Event.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.MouseGhostDisappearedEvent e2:
                    State = new Protocol.Battle.MouseGhostDisappearSnapshot
                    {
                        StopTime = e2.StopTime
                    };
                    OnGhostDisappeared?.Invoke(this);
                    break;
                case Protocol.Battle.GhostHammerPreparingStartedEvent e2:
                    // The in-place edits keep TombstoneEntityId, so the Tombstone property still
                    // resolves.
                    state.GhostHammerDirection = e2.Direction;
                    state.GhostHammerPrepareStopTime = e2.StopTime;
                    OnHammerPreparingStarted?.Invoke(this);
                    break;
                case Protocol.Battle.GhostHammerReleasingStartedEvent e2:
                    // Clearing the prepare time stops the server's first timer branch from firing
                    // again.
                    state.GhostHammerPrepareStopTime = null;
                    state.GhostHammerReleaseStopTime = e2.StopTime;
                    OnHammerReleasingStarted?.Invoke(this);
                    break;
                case Protocol.Battle.GhostHammerReleasingCompletedEvent e2:
                    // GhostHammerDirection stays set after completion.
                    state.GhostHammerReleaseStopTime = null;
                    OnHammerReleasingCompleted?.Invoke(this);
                    break;
            }
        }

        private void OnEventApplied_MouseGhostDisappear(Protocol.Battle.MouseGhostDisappearSnapshot s, Event.IArgs args)
        {
            switch (args)
            {
                case Protocol.Battle.MouseGhostStoppedEvent e2:
                    // A fresh MouseSnapshot drops every ghost and hammer field.
                    State = new MouseSnapshot();
                    OnGhostStopped?.Invoke(this);
                    break;
            }
        }

        private void ApplyGhostPreparingStartedEvents()
        {
            var e1 = new Protocol.Battle.MouseGhostPreparingStartedEvent
            {
                StopTime = Simulator.Time + DataConfig.Battle.MouseGhostPrepareDuration
            };
            var t1 = (TombstoneTemplate)DataConfig.Items.FindElement(DataConfig.Battle.Tombstone);
            // The tombstone appears AppearDuration before preparing ends; see the worked numbers
            // in OnUpdate_Server.
            e1.TombstoneAppearTime = MathUtils.SafeSub(e1.StopTime, t1.AppearDuration);
            ApplyEvent(e1);
        }

        private void ApplyMouseGhostAppearedEvent(uint tombstoneEntityId)
        {
            ApplyEvent(new Protocol.Battle.MouseGhostAppearedEvent
            {
                StopTime = Simulator.Time + DataConfig.Battle.MouseGhostAppearDuration,
                TombstoneEntityId = tombstoneEntityId
            });
        }

        private void ApplyTombstoneAppearEvent()
        {
            // Creates the tombstone at the mouse's current position and rotation, owned by this
            // character. The scene event must be applied before FindEntity can return the
            // tombstone, and the tombstone is initialized before its id is recorded.
            var e1 = Scene.CreateEntityCreatedEvent(new ItemSettings
            {
                TemplateId = DataConfig.Battle.Tombstone,
                OwnerEntityId = Character.Id,
                Position = Transform.Position,
                RotationAngle = Transform.RotationAngle,
            });
            Scene.ApplyEvent(e1);

            var tombstone = Scene.FindEntity<Item, Tombstone>(e1.EntityId);
            tombstone.ApplyInitializedEvent();

            ApplyEvent(new Protocol.Battle.TombstoneAppearEvent
            {
                TombstoneEntityId = e1.EntityId
            });
        }

        private void ApplyGhostStartedEvents(uint tombstoneEntityId)
        {
            // The offset is the gap between the configured ghost max speed and the current max
            // speed; for example, 8 - 5 = 3, and adding it lands on 8. ApplyGhostStoppedEvents
            // cancels it under the same Id.
            var s1 = DataConfig.Battle.MouseGhostMaxSpeed - Motion.MaxSpeed;
            Motion.ApplyMaxSpeedChangedEvent(Id, ChangableFloatProperty.ModifierType.ValueOffset, s1);

            ApplyEvent(new Protocol.Battle.MouseGhostStartedEvent
            {
                TombstoneEntityId = tombstoneEntityId
            });
        }

        /// <summary>
        /// Public entry to the disappear stage. Movement is disabled here and re-enabled by
        /// ApplyCanMoveCancelChangedEvent in ApplyGhostStoppedEvents.
        /// </summary>
        public void ApplyGhostDisappearedEvent()
        {
            Motion.ApplyCanMoveChangedEvent(Id, false);

            ApplyEvent(new Protocol.Battle.MouseGhostDisappearedEvent
            {
                StopTime = Simulator.Time + DataConfig.Battle.MouseGhostDisappearDuration
            });
        }

        public void ApplyGhostStoppedEvents()
        {
            // Finds this character's tombstone by owner rather than through the Tombstone
            // property, which is null outside the ghost stage.
            var tomb = Scene.Tombstones.FirstOrDefault(t => t.OwnerCharacter == Character);
            if (tomb != null)
                tomb.ApplyTombstoneDisappearedEvent();

            Motion.ApplyCanMoveCancelChangedEvent(Id);
            Motion.ApplyMaxSpeedCancelChangedEvent(Id);

            ApplyEvent(new Protocol.Battle.MouseGhostStoppedEvent
            {
            });

            // The respawn comes after the stopped event, so State is already MouseSnapshot.
            Life.ApplyRespawnedEvent();
        }

        private void ApplyHammerPreparingStartedEvent(Brivabex.Physics.Vector2D direction)
        {
            // Movement is locked for the swing and unlocked in
            // ApplyHammerReleasingCompletedEvents.
            Motion.ApplyCanMoveChangedEvent(Id, false);

            ApplyEvent(new Protocol.Battle.GhostHammerPreparingStartedEvent
            {
                Direction = direction,
                StopTime = Simulator.Time + DataConfig.Battle.MouseGhostHammerPrepareDuration
            });
        }

        private void ApplyHammerReleasingStartedEvents(Protocol.Battle.MouseGhostSnapshot s2)
        {
            ApplyEvent(new Protocol.Battle.GhostHammerReleasingStartedEvent
            {
                StopTime = Simulator.Time + DataConfig.Battle.MouseGhostHammerReleaseDuration
            });
        }

        private void ApplyHammerReleasingCompletedEvents()
        {
            Motion.ApplyCanMoveCancelChangedEvent(Id);

            // The server passes false so the hit ignores visibility, while the client preview uses
            // the default visible-only check.
            var target = QueryGhostHamerTarget(false);
            if (target != null)
            {
                // Interruption comes first, then the stun, then the damage; KillCat below reads
                // IsDead after the damage.
                target.Role.ApplyInterruptEvents(Character, InterruptionFilter.Skill | InterruptionFilter.TrampolinistAim | InterruptionFilter.EatCheese, DataConfig.Battle.GhostHammerInterruptSkills);

                // Immunity skips only the stun; interruption and damage still apply.
                if (!target.SkillManager.CanImmuneBuff(DataConfig.Battle.ImmuneGhostHammerBuffSkills))
                {
                    // The attacker's rune increase is added and the target's rune decrease
                    // subtracted, then the result is raised to at least
                    // MinMouseGhostHammerBuffDuration. Example: 2000 + 500 - 1000 = 1500; with a
                    // minimum of 1000, the stun ends 1500 after now.
                    var hammerBuffDuration = MathUtils.SafeSub(MathUtils.SafeAdd(DataConfig.Battle.MouseGhostHammerBuffDuration, RuneManager.IncreaseGhostHammerStunDuration), target.RuneManager.DecreaseGhostHammerStunDuration);

                    target.Motion.ApplyResetMoveInputEvent();
                    target.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.MouseGhostHammerStunBuffTemplateId, Id, Simulator.Time + Math.Max(hammerBuffDuration, DataConfig.Battle.MinMouseGhostHammerBuffDuration));
                }

                target.Life.ApplyHPDamagedEvent(Entity.Id, DiedEvent.DeathReason.GhostHammer);
            }

            ApplyEvent(new Protocol.Battle.GhostHammerReleasingCompletedEvent
            {
                HitEntityId = target?.Entity.Id,
                KillCat = target?.Life.IsDead,
            });
        }

        /// <summary>
        /// True only in the ghost stage with no direction set; used both for server command
        /// validation and for the client target preview.
        /// </summary>
        public bool CanUseGhostHammer()
        {
            return State is Protocol.Battle.MouseGhostSnapshot s && !s.GhostHammerDirection.HasValue;
        }

        public Cat QueryGhostHamerTarget(bool checkVisible = true)
        {
            // Finds the closest enemy cat within MouseGhostHammerDistance of the collider's
            // centre, by default only among visible ones; yields null when no character is found,
            // and otherwise that character's Cat.
            var character = Scene.QueryClosestCharacterInCircle(Character, Collider.Position + Collider.Center, DataConfig.Battle.MouseGhostHammerDistance, TargetTeamFilter.Enemies, TargetRoleFilter.Cat, checkVisible ? TargetStatusFilter.Visible : 0);
            return character?.Cat;
        }
        
        public bool IsInSafetyArea(Character cat)
        {
            // True when this mouse carries a SafetyAreaBuffTemplateId buff whose source is the
            // given character's safety area.
            return BuffManager.FindBuffBySource(DataConfig.Battle.SafetyAreaBuffTemplateId, cat.SafetyArea.Id) != null;
        }

        public bool IsGhostPreparing => State is MouseGhostPreparingSnapshot;
        public bool IsGhostPreparingTombstoneAppear
        {
            get
            {
                return State is MouseGhostPreparingSnapshot s && s.TombstoneEntityId.HasValue;
            }
        }
        public bool IsGhostAppear => State is MouseGhostAppearSnapshot;
        public bool IsGhost => State is Protocol.Battle.MouseGhostSnapshot;
        public bool IsGhostDisappear => State is Protocol.Battle.MouseGhostDisappearSnapshot;
        /// <summary>
        /// Preparing and releasing differ only in which stop time is set; both also require the
        /// direction.
        /// </summary>
        public bool IsGhostHammerPreparing
        {
            get
            {
                return State is Protocol.Battle.MouseGhostSnapshot s && s.GhostHammerDirection.HasValue && s.GhostHammerPrepareStopTime.HasValue;
            }
        }
        public bool IsGhostHammerReleasing
        {
            get
            {
                return State is Protocol.Battle.MouseGhostSnapshot s && s.GhostHammerDirection.HasValue && s.GhostHammerReleaseStopTime.HasValue;
            }
        }

        public Tombstone Tombstone => m_tombstone.GetValue();
        public bool HasHammerTarget => m_hammerTarget != null;
    }
}
