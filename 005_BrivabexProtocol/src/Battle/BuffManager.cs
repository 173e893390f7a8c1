/*
 * Keeps a character's active buffs, grouped into one slot per buff template, and turns them into
 * modifier events on other components. Every state change goes through an event handled in
 * OnEventApplied: BuffAddedEvent, BuffRemovedEvent, BuffSlotRemovedEvent or AllBuffsRemovedEvent.
 * The server alone raises removals from expiry in OnUpdate, from death and from game over, and the
 * server alone forwards modifiers to Motion, Life, FieldOfView, SkillManager and the optional
 * vehicle and time-bomb components. Each modifier is keyed by the slot's InstanceId, so a slot's
 * add and cancel events pair up; effects apply when a slot gains its first buff and cancel when it
 * loses its last.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class BuffManager : CharacterComponent
    {
        public delegate void BuffSlotChangedEventHandler(BuffManager sender, BuffSlot buffSlot, Buff buff);
        /// <summary>
        /// OnBuffAdded fires after the buff is stored in its slot but before its effects are
        /// applied; OnBuffRemoved fires after the buff has left the slot but before effects are
        /// cancelled.
        /// </summary>
        public event BuffSlotChangedEventHandler OnBuffAdded;
        public event BuffSlotChangedEventHandler OnBuffRemoved;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The snapshot's BuffSlots list is the state this component reads and writes, and
            // IsUpdateEnabled lets OnUpdate run the per-tick expiry check.
            State = new BuffManagerSnapshot();
            IsUpdateEnabled = true;
        }

        #region Buff Remove Event
        protected override void OnStart()
        {
            base.OnStart();

            // Subscriptions are server-only, matching the IsServer check in OnDestroy so every
            // handler added here is removed there.
            if (IsServer)
            {
                Life.OnDied += Life_OnDied;
                GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Life.OnDied -= Life_OnDied;
                GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Death and game over both clear every buff at once; the count check skips the event when
        /// the slot list is empty.
        /// </summary>
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (TheState.BuffSlots.Count > 0)
                ApplyEvent(new AllBuffsRemovedEvent());
        }

        private void ProcessController_OnGameOver(ProcessController sender)
        {
            if (TheState.BuffSlots.Count > 0)
                ApplyEvent(new AllBuffsRemovedEvent());
        }
        #endregion

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // Expired buffs are only collected here and removed after both loops, because
                // applying a BuffRemovedEvent calls RemoveAll on the Buffs list being enumerated,
                // which would make the foreach throw. The list is created lazily so a tick with
                // nothing expired allocates nothing.
                List<BuffRemovedEvent> tmpList = null;

                // do not update when no buff.
                if (TheState.BuffSlots.Count == 0)
                    return;

                // Removal handlers empty a slot's Buffs but leave the slot in BuffSlots, so empty
                // slots are normal here and are skipped.
                foreach (BuffSlot buffSlot in TheState.BuffSlots)
                {
                    // do not update when no buff.
                    if (buffSlot.Buffs.Count == 0)
                        continue;

                    foreach (var buff in buffSlot.Buffs)
                    {
                        // Strictly greater: a buff with EndTime 500 is still present at time 500
                        // and is collected on the first update where the time exceeds 500.
                        if (Simulator.Time > buff.EndTime)
                        {
                            if (tmpList == null )
                                tmpList = new List<BuffRemovedEvent>(1);

                            tmpList.Add(new BuffRemovedEvent
                                        {
                                            BuffTemplateId = buffSlot.BuffTemplateId,
                                            BuffInstanceId = buff.InstanceId
                                        });
                        }
                    }
                }

                if (tmpList != null)
                {
                    foreach (var e in tmpList)
                        ApplyEvent(e);
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case BuffAddedEvent e:
                    OnBuffAddedEvent(e.BuffTemplateId,
                                     e.BuffInstanceId,
                                     e.BuffSlotInstanceId,
                                     e.SourceInstanceId,
                                     e.EndTime,
                                     e.Level);
                    break;
                case BuffRemovedEvent e:
                    // The slot is looked up by template id, since removal events carry only the
                    // template id and buff id.
                    OnBuffRemovedEvent(FindBuffSlot(e.BuffTemplateId),
                                       e.BuffInstanceId);

                    break;
                case AllBuffsRemovedEvent e:
                    OnAllBuffsRemovedEvent();
                    break;
                case BuffSlotRemovedEvent e:
                    OnBuffSlotRemovedEvent(FindBuffSlot(e.BuffTemplateId));
                    break;
            }
        }
        
        /// <summary>
        /// Puts the buff into the existing slot for its template when the event has no slot id, or
        /// into a new slot with the given id, then raises OnBuffAdded and applies effects. The
        /// buff's StartTime comes from the simulator clock at the moment the event is applied, not
        /// from the event.
        /// </summary>
        private void OnBuffAddedEvent
            (string buffTemplateId,
             uint buffInstanceId,
             uint? buffSlotInstanceId,
             uint sourceInstanceId,
             uint endTime,
             uint level)
        {
            // An unknown template id throws before any state changes.
            BuffTemplate buffTemplate = DataConfig.Buffs.FindElement(buffTemplateId);

            if (buffTemplate == null)
                throw new InvalidOperationException($"Missing buff '{buffTemplateId}'");

            BuffSlot buffSlot;

            // No slot id means ApplyBuffAddedEvent found a slot for this template, which may be
            // empty after earlier removals.
            if (! buffSlotInstanceId.HasValue)
            {
                buffSlot = FindBuffSlot(buffTemplateId);

                // An empty slot adopts the new level; a non-empty slot requires the same level,
                // e.g. a slot at level 2 holding one buff rejects a level-3 add with
                // ArgumentException, but accepts it once that buff is gone.
                if (buffSlot.Buffs.Count == 0)
                    buffSlot.Level = level;
                else if (buffSlot.Level != level)
                    throw new ArgumentException(
                        $"Buffslot.Level != level. Buffslot.Level:{buffSlot.Level}, level:{level}");
            }
            else
            {
                buffSlot = new BuffSlot
                {
                    InstanceId = buffSlotInstanceId.Value,
                    BuffTemplateId = buffTemplateId,
                    Level = level
                };

                TheState.BuffSlots.Add(buffSlot);
            }

            Buff buff = new Buff
            {
                InstanceId = buffInstanceId,
                SourceInstanceId = sourceInstanceId,
                EndTime = endTime,
                StartTime = Simulator.Time
            };

            buffSlot.Buffs.Add(buff);
            
            OnBuffAdded?.Invoke(this, buffSlot, buff);

            // Unique slots apply effects only for their first buff, so a second buff of the same
            // template adds no second set of modifiers; any other slot type throws, after the buff
            // has already been stored and announced.
            switch (buffTemplate.SlotType)
            {
                case BuffSlotType.Unique:
                    if (buffSlot.Buffs.Count == 1)
                    {
                        AddBuffEffects(buffTemplate, buffSlot, buff);
                    }

                    break;
                default:
                    throw new NotSupportedException(buffTemplate.SlotType.ToString());
            }
        }

        /// <summary>
        /// Removes the buff with the given id from the slot, capturing it inside the RemoveAll
        /// predicate so the event and effect cancelling can use it. An id not in the slot is
        /// ignored and raises nothing. A Unique slot's effects are cancelled only when its last
        /// buff goes, mirroring OnBuffAddedEvent.
        /// </summary>
        private void OnBuffRemovedEvent(BuffSlot buffSlot,
                                        uint buffInstanceId)
        {
            Buff buff = null;

            buffSlot.Buffs.RemoveAll(b =>
            {
                if (b.InstanceId == buffInstanceId)
                {
                    buff = b;
                    return true;
                }
                else
                    return false;
            });

            if (buff == null)
                return;

            OnBuffRemoved?.Invoke(this, buffSlot, buff);


            BuffTemplate buffTemplate = DataConfig.Buffs.FindElement(buffSlot.BuffTemplateId);

            switch (buffTemplate.SlotType)
            {
                case BuffSlotType.Unique:
                    if (buffSlot.Buffs.Count == 0)
                    {
                        RemoveBuffEffects(buffTemplate, buffSlot, buff);
                    }
                    break;
                default:
                    throw new NotSupportedException(buffTemplate.SlotType.ToString());
            }

            
        }

        /// <summary>
        /// Removes buffs from the end until the slot is empty; the loop always ends because each
        /// chosen id matches at least the buff it was read from. Effects are cancelled once, on the
        /// last removal.
        /// </summary>
        private void OnBuffSlotRemovedEvent(BuffSlot buffSlot)
        {
            while (buffSlot.Buffs.Count > 0)
                OnBuffRemovedEvent(buffSlot,
                                   buffSlot.Buffs[buffSlot.Buffs.Count - 1].InstanceId);
        }

        /// <summary>
        /// Only each slot's Buffs list changes, not BuffSlots, so this enumeration stays valid and
        /// the emptied slots remain in the list.
        /// </summary>
        private void OnAllBuffsRemovedEvent()
        {
            foreach (BuffSlot buffSlot in TheState.BuffSlots)
                OnBuffSlotRemovedEvent(buffSlot);
        }

        /// <summary>
        /// Server-only: turns every modifier in the template into an event or call on the matching
        /// component, with the slot's InstanceId as modifier id. Float values add the level growth
        /// to the base, e.g. a Value of 2 with GetGrowthValue(3) returning 0.5 sends 2.5 for a
        /// level-3 slot. Null modifier lists are skipped; an unknown property name throws
        /// NotSupportedException after the earlier modifiers in the loop have already been sent.
        /// </summary>
        private void AddBuffEffects(BuffTemplate buffTemplate, BuffSlot buffSlot, Buff buff)
        {
            if (!IsServer)
                return;

            if (buffTemplate.FloatModifiers != null)
            {
                foreach (FloatPropertyModifier modifier in buffTemplate.FloatModifiers)
                {
                    switch (modifier.Name)
                    {
                        case FloatPropertyName.MaxSpeed:
                            Motion.ApplyEvent(new MaxSpeedChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId,
                                ModifierType = modifier.Type,
                                ModifierValue = modifier.Value + modifier.GetGrowthValue(buffSlot.Level)
                            });
                            break;
                        case FloatPropertyName.MomentumAcceleration:
                            Motion.ApplyEvent(new MomentumAccelerationChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId,
                                ModifierType = modifier.Type,
                                ModifierValue = modifier.Value + modifier.GetGrowthValue(buffSlot.Level)
                            });
                            break;
                        case FloatPropertyName.BounceMaxSpeed:
                            Motion.ApplyBounceMaxSpeedChangedEvent(
                                buffSlot.InstanceId,
                                modifier.Type,
                                modifier.Value + modifier.GetGrowthValue(buffSlot.Level));
                            break;
                        case FloatPropertyName.ViewRadius:
                            FieldOfView.ApplyEvent(new ViewRadiusChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId,
                                ModifierType = modifier.Type,
                                ModifierValue = modifier.Value + modifier.GetGrowthValue(buffSlot.Level)
                            });
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }

            if (buffTemplate.BooleanModifiers != null)
            {
                foreach (BooleanPropertyModifier modifier in buffTemplate.BooleanModifiers)
                {
                    switch (modifier.Name)
                    {
                        case BooleanPropertyName.CanMove:
                            Motion.ApplyCanMoveChangedEvent(buffSlot.InstanceId,
                                                            modifier.Value);
                            break;
                        case BooleanPropertyName.CanRotate:
                            Motion.ApplyCanRotateChangedEvent(buffSlot.InstanceId,
                                                              modifier.Value);
                            break;
                        case BooleanPropertyName.CanAttack:
                            Life.ApplyCanAttackChangedEvent(buffSlot.InstanceId,
                                                            modifier.Value);
                            break;
                        case BooleanPropertyName.CanBeAttack:
                            Life.ApplyCanBeAttackedChangedEvent(buffSlot.InstanceId,
                                                                modifier.Value);
                            break;
                        case BooleanPropertyName.CanUseSkill:
                            SkillManager.ApplyEvent(new CanUseSkillChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId,
                                ModifierValue = modifier.Value
                            });
                            break;
                        case BooleanPropertyName.CanDriveVehicle:
                            // VehicleDriver and TimeBombTransporter are null-conditional, so a
                            // character without them skips these modifiers silently.
                            VehicleDriver?.ApplyEvent(new CanDriveVehicleChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId,
                                ModifierValue = modifier.Value
                            });
                            break;
                        case BooleanPropertyName.CanTransportTimeBomb:
                            TimeBombTransporter?.ApplyCanTransportTimeBombChangedEvent(buffSlot.InstanceId,
                                                                                        modifier.Value);
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }

            if (buffTemplate.EnumModifiers != null)
            {
                foreach (EnumPropertyModifier modifier in buffTemplate.EnumModifiers)
                {
                    switch (modifier.Name)
                    {
                        case EnumPropertyName.MotionMode:
                            // The stored enum value is cast straight to CharacterMotionMode.
                            Motion.ApplyMotionModeChangedEvent(buffSlot.InstanceId,
                                                               (CharacterMotionMode) modifier.EnumValue);
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Undoes AddBuffEffects: each cancel carries only the slot's InstanceId, so it targets
        /// exactly the modifiers that slot applied, whatever their level or value. It walks the
        /// template's modifier lists again rather than a record of what was sent, so it depends on
        /// seeing the same lists as when the effects were added.
        /// </summary>
        private void RemoveBuffEffects(BuffTemplate buffTemplate, BuffSlot buffSlot, Buff buff)
        {
            if (!IsServer)
                return;

            if (buffTemplate.FloatModifiers != null)
            {
                foreach (FloatPropertyModifier modifier in buffTemplate.FloatModifiers)
                {
                    switch (modifier.Name)
                    {
                        case FloatPropertyName.MaxSpeed:
                            Motion.ApplyEvent(new MaxSpeedCancelChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId
                            });
                            break;
                        case FloatPropertyName.MomentumAcceleration:
                            Motion.ApplyEvent(new MomentumAccelerationCancelChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId
                            });
                            break;
                        case FloatPropertyName.BounceMaxSpeed:
                            Motion.ApplyBounceMaxSpeedCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        case FloatPropertyName.ViewRadius:
                            FieldOfView.ApplyEvent(new ViewRadiusCancelChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId
                            });
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }

            if (buffTemplate.BooleanModifiers != null)
            {
                foreach (BooleanPropertyModifier modifier in buffTemplate.BooleanModifiers)
                {
                    switch (modifier.Name)
                    {
                        case BooleanPropertyName.CanMove:
                            Motion.ApplyCanMoveCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        case BooleanPropertyName.CanRotate:
                            Motion.ApplyCanRotateCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        case BooleanPropertyName.CanAttack:
                            Life.ApplyCanAttackCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        case BooleanPropertyName.CanBeAttack:
                            Life.ApplyCanBeAttackedCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        case BooleanPropertyName.CanUseSkill:
                            SkillManager.ApplyEvent(new CanUseSkillCancelChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId
                            });
                            break;
                        case BooleanPropertyName.CanDriveVehicle:
                            VehicleDriver?.ApplyEvent(new CanDriveVehicleCancelChangedEvent
                            {
                                ModifierId = buffSlot.InstanceId
                            });
                            break;
                        case BooleanPropertyName.CanTransportTimeBomb:
                            TimeBombTransporter?.ApplyCanTransportTimeBombCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }

            if (buffTemplate.EnumModifiers != null)
            {
                foreach (EnumPropertyModifier modifier in buffTemplate.EnumModifiers)
                {
                    switch (modifier.Name)
                    {
                        case EnumPropertyName.MotionMode:
                            Motion.ApplyMotionModeCancelChangedEvent(buffSlot.InstanceId);
                            break;
                        default:
                            throw new NotSupportedException(modifier.Name.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan that returns the first slot whose template id matches by ordinal string
        /// equality, or null when none exists; slots emptied by removals are still found.
        /// </summary>
        public BuffSlot FindBuffSlot(string buffTemplateId)
        {
            foreach (BuffSlot buffSlot in TheState.BuffSlots)
            {
                if (buffSlot.BuffTemplateId == buffTemplateId)
                    return buffSlot;
            }

            return null;
        }

        /// <summary>
        /// Returns the first buff in the template's slot whose SourceInstanceId equals the given
        /// id's Value, or null when the slot or such a buff is missing.
        /// </summary>
        public Buff FindBuffBySource(string buffTemplateId, InstanceId sourceInstanceId)
        {
            BuffSlot buffSlot = FindBuffSlot(buffTemplateId);

            if (buffSlot == null)
                return null;

            foreach (Buff buff in buffSlot.Buffs)
            {
                if (buff.SourceInstanceId == sourceInstanceId.Value)
                    return buff;
            }

            return null;
        }

        public IEnumerable<BuffSlot> BuffSlots => TheState.BuffSlots;

        public int BuffSlotsCount => TheState.BuffSlots.Count;

        /// <summary>
        /// True only when the slot exists and still holds at least one buff, since empty slots stay
        /// in the list.
        /// </summary>
        public bool HasBuffSlot(string buffTemplateId)
        {
            BuffSlot buffSlot = FindBuffSlot(buffTemplateId);

            if (buffSlot != null)
                return buffSlot.Buffs.Count > 0;

            return false;
        }

        /// <summary>
        /// Each call takes a fresh buff id from the simulator; a slot id is created only when no
        /// slot for the template exists, which tells OnBuffAddedEvent whether to reuse or create
        /// the slot. Level defaults to 1, and reusing a non-empty slot at another level makes the
        /// handler throw.
        /// </summary>
        public void ApplyBuffAddedEvent(string buffTemplateId, uint sourceInstanceId, uint endTime, uint level = 1)
        {
            BuffAddedEvent e = new BuffAddedEvent
            {
                BuffTemplateId = buffTemplateId,
                BuffInstanceId = Simulator.CreateEntityId().Value,
                SourceInstanceId = sourceInstanceId,
                EndTime = endTime,
                Level = level
            };

            BuffSlot buffSlot = FindBuffSlot(buffTemplateId);
            if (buffSlot == null)
                e.BuffSlotInstanceId = Simulator.CreateEntityId().Value;
           
            
            ApplyEvent(e);
        }

        private void ApplyBuffRemovedEvent(string buffTemplateId, uint instanceId)
        {
             ApplyEvent(new BuffRemovedEvent
             {
                 BuffTemplateId = buffTemplateId,
                 BuffInstanceId = instanceId
             });
        }

        /// <summary>
        /// Removes only the first buff from that source; a missing slot or buff means no event.
        /// </summary>
        internal void ApplyBuffRemovedEventBySource(string buffTemplateId, uint sourceId)
        {
            Buff buff = FindBuffBySource(buffTemplateId, sourceId);

            if (buff != null)
                ApplyBuffRemovedEvent(buffTemplateId, buff.InstanceId);
        }

        /// <summary>
        /// Sends nothing when the slot is missing or already empty, so the handler, which looks the
        /// slot up again, always gets a slot with buffs to clear.
        /// </summary>
        internal void ApplyBuffSlotRemovedEvent(string buffTemplateId)
        {
            BuffSlot buffSlot = FindBuffSlot(buffTemplateId);
            
            if(buffSlot != null && buffSlot.Buffs.Count > 0)
            ApplyEvent(new BuffSlotRemovedEvent
            {
                BuffTemplateId = buffTemplateId,
            });
        }

        public bool CanAddBuff()
        {
            return Life.IsAlive;
        }

        /// <summary>
        /// Uses the buff with the latest EndTime (the first one on ties) and returns the share of
        /// its duration still remaining, e.g. StartTime 100, EndTime 300 and time 150 give (300 -
        /// 150) / 200 = 0.75; null when the slot has no buffs. The float cast on the denominator
        /// keeps this from being integer division.
        /// </summary>
        public float? GetBuffProgress(BuffSlot buffSlot)
        {
            if (buffSlot.Buffs == null || buffSlot.Buffs.Count == 0)
                return null;

            Buff buff = buffSlot.Buffs[0];
            
            foreach (Buff b in buffSlot.Buffs)
            {
                if (b.EndTime > buff.EndTime)
                    buff = b;
            }

            if (Simulator.Time >= buff.EndTime)
                return 1;
            else
                return (buff.EndTime - Simulator.Time) / (float)(buff.EndTime - buff.StartTime);
        }
        
        /// <summary>
        /// Typed view of State, which OnInitialize sets to a BuffManagerSnapshot.
        /// </summary>
        private BuffManagerSnapshot TheState => (BuffManagerSnapshot) State;

    }
}
