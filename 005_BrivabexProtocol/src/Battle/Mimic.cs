/*
 * Drives the lifetime of a mimic entity on the server. While the mimic is alive, touching an
 * attackable enemy on the ground buffs that enemy, records a skill hit for the owner and kills the
 * mimic with the enemy as killer. Each update kills it once its stop time passes or its owner
 * dies. It then moves to a dead snapshot through MimicDiedEvent, and after that snapshot's stop
 * time the entity is removed from the scene. The settings' EndTime seeds the first stop time.
 */
using Brivabex.Protocol;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class Mimic : CharacterRoleComponent
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            MimicSettings mimicSettings = (MimicSettings)base.Settings;
            base.State = new MimicAliveSnapshot
            {
                StopTime = mimicSettings.EndTime
            };
            base.IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (base.IsServer)
            {
                // Both enter and stay go to one handler, so an enemy that is already touching
                // still triggers it.
                base.Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                base.Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        protected override void OnDestroy()
        {
            if (base.IsServer)
            {
                base.Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                base.Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }
            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider other)
        {
            // The IsAlive check means only the first qualifying contact counts, because the
            // self-damage below leaves the mimic dead.
            if (base.IsServer && base.Character.Life.IsAlive && other.IsCharacterCollider(out Character character) && TargetFilterUtils.FilterTarget(base.Character, character, TargetTeamFilter.Enemies, TargetRoleFilter.All, TargetStatusFilter.Ground) && character.Life.CanBeAttacked())
            {
                character.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.MimicBuffTemplateId, (uint)base.Id, base.Simulator.Time + DataConfig.Battle.MimicBuffDuration, 1u);
                OwnerCharacter.SkillManager.ApplySkillEffectsTakenEvent((uint)character.Id, null, OwnerCharacter.CharacterSkill.SkillTemplate.Id);
                // This damages the mimic itself, not the touched character. Damage equal to MaxHP
                // takes full HP to zero, so a DiedEvent is applied with that character as killer.
                base.Life.ApplyHPDamagedEvent((uint)character.Id, DiedEvent.DeathReason.Mimic, base.RuneManager.MaxHP);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (base.IsServer)
            {
                switch (base.State)
                {
                    case MimicAliveSnapshot mimicAliveSnapshot:
                        // The comparison is strict, so the mimic is still alive at exactly
                        // StopTime. Dying this way has no killer.
                        if (base.Life.IsAlive && (base.Simulator.Time > mimicAliveSnapshot.StopTime || OwnerCharacter.Life.IsDead))
                        {
                            base.Life.ApplyHPDamagedEvent(null, DiedEvent.DeathReason.Mimic, base.RuneManager.MaxHP);
                        }
                        // This also catches a death from a collision earlier in the tick. The Dead
                        // snapshot then ends this branch.
                        if (base.Life.IsDead)
                        {
                            ApplyEvent(new MimicDiedEvent
                            {
                                StopTime = base.Simulator.Time + DataConfig.Battle.MimicDeathDuration
                            });
                        }
                        break;
                    case MimicDeadSnapshot mimicDeadSnapshot:
                        // The dead mimic remains for MimicDeathDuration before its entity is
                        // removed.
                        if (base.Simulator.Time > mimicDeadSnapshot.StopTime)
                        {
                            base.Scene.ApplyEvent(base.Scene.CreateEntityRemovedEvent(base.Entity.Id));
                        }
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // Only a MimicDiedEvent received while alive changes the state. Everything else is
            // left to the base class.
            if (!(base.State is MimicAliveSnapshot mimicAliveSnapshot))
            {
                return;
            }
            if (!(args is MimicDiedEvent e))
            {
                return;
            }
            base.State = new MimicDeadSnapshot
            {
                StopTime = e.StopTime
            };
        }
    }
}
