/*
 * Runs a character's alive/dead state machine. Callers use the Apply methods, which work out new
 * values and apply events. OnEventApplied then dispatches on the current snapshot, changes or
 * replaces it, and raises OnDied, OnRespawned or OnHPChanged. Damage that brings HP to zero
 * produces a DiedEvent instead of an HPDamagedEvent. Recovery and respawn cap HP at the
 * RuneManager's MaxHP.
 */
using System;
using System.Linq;
using Brivabex.Protocol;

namespace Brivabex.Protocol.Battle
{
    public sealed class LifeManager : CharacterComponent
    {
        public delegate void DiedEventHandler(LifeManager sender, Character killer, DiedEvent.DeathReason reason);
        public delegate void RespawnedEventHandler(LifeManager sender);
        public delegate void HPChangedEventHandler(LifeManager sender, Character attacker);
        public event DiedEventHandler OnDied;
        public event RespawnedEventHandler OnRespawned;
        public event HPChangedEventHandler OnHPChanged;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The cast's result is discarded. It only throws InvalidCastException when Settings is
            // not a CharacterSettings.
            _ = (CharacterSettings)base.Settings;
            // A new character starts alive with full HP and no deaths.
            base.State = new AliveSnapshot
            {
                HP = base.RuneManager.MaxHP
            };
            base.IsUpdateEnabled = true;
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (base.State)
            {
                case AliveSnapshot state2:
                    OnEventApplied_Alive(state2, args);
                    break;
                case DeadSnapshot state:
                    OnEventApplied_Dead(state, args);
                    break;
            }
        }

        private void OnEventApplied_Alive(AliveSnapshot state, Event.IArgs args)
        {
            // While alive, any event type not listed below throws NotSupportedException, so a new
            // life event must be added here. The dead state ignores everything except a respawn.
            switch (args)
            {
                case DiedEvent e:
                    // The death count goes up once per death, for example from 2 to 3. The killer
                    // is searched for among the scene's characters and is null when KillerEntityId
                    // is null or matches no one.
                    base.State = new DeadSnapshot
                    {
                        DeathCount = (state.DeathCount + 1)
                    };
                    this.OnDied?.Invoke(this, base.Scene.Characters.FirstOrDefault((Character c) => c.Id == (InstanceId?)e.KillerEntityId), e.Reason);
                    break;
                case CanAttackChangedEvent e5:
                    // Modifiers are keyed by id, and the matching cancel event removes the same id
                    // again.
                    state.CanAttack.AddModifier((InstanceId)e5.ModifierId, e5.ModifierValue);
                    break;
                case CanAttackCancelChangedEvent e6:
                    state.CanAttack.RemoveModifier((InstanceId)e6.ModifierId);
                    break;
                case CanBeAttackedChangedEvent e3:
                    state.CanBeAttacked.AddModifier((InstanceId)e3.ModifierId, e3.ModifierValue);
                    break;
                case CanBeAttackedCancelChangedEvent e4:
                    state.CanBeAttacked.RemoveModifier((InstanceId)e4.ModifierId);
                    break;
                case HPDamagedEvent e2:
                    state.HP = e2.HP;
                    // The attacker is looked up from the event's entity id and passed to the
                    // listeners.
                    this.OnHPChanged?.Invoke(this, base.Scene.FindEntity<Character>((InstanceId)e2.AttackerEntityId));
                    break;
                case HPRecoveredEvent e:
                    state.HP = e.HP;
                    this.OnHPChanged?.Invoke(this, null);
                    break;
                default:
                    throw new NotSupportedException(args.ToString());
            }
        }

        private void OnEventApplied_Dead(DeadSnapshot state, Event.IArgs args)
        {
            if (args is RespawnedEvent e)
            {
                // Respawn restores full HP and keeps the death count.
                base.State = new AliveSnapshot
                {
                    DeathCount = state.DeathCount,
                    HP = base.RuneManager.MaxHP
                };
                this.OnRespawned?.Invoke(this);
            }
        }

        public void ApplyHPDamagedEvent(uint? attackerEntityId, DiedEvent.DeathReason reason, uint damage = 1u)
        {
            // Ignored at zero HP, which covers dead characters because HP reads 0 then.
            if (HP == 0) return;
            uint hp = MathUtils.SafeSub(HP, damage);
            // For example, HP 3 with damage 1 gives an HPDamagedEvent with HP 2, while HP 1 with
            // damage 1 reaches 0 and applies a DiedEvent instead.
            if (hp == 0)
            {
                ApplyDiedEvent(attackerEntityId, reason);
            } else
            {
                ApplyEvent(new HPDamagedEvent
                {
                    AttackerEntityId = attackerEntityId.Value,
                    HP = hp
                });
            }
        }

        internal void ApplyHPRecoveredEvent(uint recoverHP)
        {
            // For example, HP 2, recovering 5 with MaxHP 4, ends at 4.
            uint hp = Math.Min(HP + recoverHP, base.RuneManager.MaxHP);
            ApplyEvent(new HPRecoveredEvent
            {
                HP = hp
            });
        }

        private void ApplyDiedEvent(uint? killerEntityId, DiedEvent.DeathReason reason)
        {
            ApplyEvent(new DiedEvent
            {
                KillerEntityId = killerEntityId,
                Reason = reason
            });
        }

        internal void ApplyRespawnedEvent()
        {
            // The event is applied first so the character is alive before buffs and teleporting.
            // With a Cat component present, it gets the cat respawn buff and is teleported to a
            // random position from the best spawner. Otherwise only the mouse respawn buff is
            // added.
            ApplyEvent(new RespawnedEvent());
            if (base.Cat != null)
            {
                base.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.CatRespawnBuffTemplateId, (uint)base.Id, base.Simulator.Time + DataConfig.Battle.CatRespawnBuffDuration, 1u);
                CharacterSpawner characterSpawner = CharacterSpawner.SelectBestSpawner(base.Scene, base.Character);
                characterSpawner.SelectRandomPosition(CharacterTemplate, out var teleportPosition, out var teleportBearingAngle);
                base.Transform.ApplyTransformTeleportedEvent(teleportPosition, teleportBearingAngle);
                return;
            }
            base.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.MouseRespawnBuffTemplateId, (uint)base.Id, base.Simulator.Time + DataConfig.Battle.MouseRespawnBuffDuration, 1u);
        }

        internal void ApplyCanAttackChangedEvent(InstanceId modifierId, bool canAttack)
        {
            ApplyEvent(new CanAttackChangedEvent
            {
                ModifierId = (uint)modifierId,
                ModifierValue = canAttack
            });
        }

        internal void ApplyCanAttackCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new CanAttackCancelChangedEvent
            {
                ModifierId = (uint)modifierId
            });
        }

        internal void ApplyCanBeAttackedChangedEvent(InstanceId modifierId, bool canBeAttacked)
        {
            ApplyEvent(new CanBeAttackedChangedEvent
            {
                ModifierId = (uint)modifierId,
                ModifierValue = canBeAttacked
            });
        }

        internal void ApplyCanBeAttackedCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new CanBeAttackedCancelChangedEvent
            {
                ModifierId = (uint)modifierId
            });
        }

        public bool CanAttack()
        {
            // Requires being alive, a true calculated CanAttack value, not skating and not
            // carrying a time bomb.
            if (State is AliveSnapshot aliveSnapshot && aliveSnapshot.CanAttack.CalculateValue(null) && !base.BananaPeelSkater.IsSkating)
            {
                return base.TimeBombTransporter.IsNotTransportingTimeBomb;
            }
            return false;
        }

        public bool CanBeAttacked()
        {
            if (State is AliveSnapshot aliveSnapshot)
            {
                return aliveSnapshot.CanBeAttacked.CalculateValue(null);
            }
            return false;
        }

        public bool IsAlive => base.State is AliveSnapshot;

        public bool IsDead => base.State is DeadSnapshot;

        /// <summary>
        /// Readable in both states. Any other snapshot type throws NotSupportedException.
        /// </summary>
        public uint DeathCount
        {
            get
            {
                ComponentSnapshot.IArgs state = base.State;
                if (!(state is DeadSnapshot deadSnapshot))
                {
                    if (state is AliveSnapshot aliveSnapshot)
                    {
                        return aliveSnapshot.DeathCount;
                    }
                    throw new NotSupportedException(base.State.ToString());
                }
                return deadSnapshot.DeathCount;
            }
        }

        public uint HP
        {
            get
            {
                ComponentSnapshot.IArgs state = base.State;
                if (!(state is AliveSnapshot aliveSnapshot))
                {
                    if (state is DeadSnapshot)
                    {
                        return 0u;
                    }
                    throw new NotSupportedException(base.State.ToString());
                }
                return aliveSnapshot.HP;
            }
        }
    }
}
