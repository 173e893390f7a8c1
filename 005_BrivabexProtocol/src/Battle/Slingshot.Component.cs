/*
 * Drives a picked-up slingshot that fires a burst of raycast shots. On the server, using the item
 * releases it and fires the first shot at once. OnUpdate then fires one more shot each time the
 * stored ShootStartTime has passed, until ShootCount reaches the template limit and the item is
 * marked used. Each shot is a ShotEvent, and OnEventApplied folds it into the shared
 * ShootingSnapshot: the first shot turns the picked state into a shooting state, and later shots
 * bump the count and record hit target ids. Every applied shot raises OnShot.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using Collider = Brivabex.Protocol.Battle.Physics.Collider;
using ColliderTemplate = Brivabex.Protocol.Battle.Physics.ColliderTemplate;

namespace Brivabex.Protocol.Battle
{
    public sealed class Slingshot : PickableItem
    {
        /// <summary>
        /// shootCount is the snapshot's count including the shot being reported, so the first shot
        /// reports 1.
        /// </summary>
        public delegate void ShootEventHandler(Slingshot sender, Character target, uint shootCount, Vector2D destination);

        public event ShootEventHandler OnShot;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Updates must run so that OnUpdate can fire the follow-up shots of the burst.
            IsUpdateEnabled = true;
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);

            // ApplyShootEvent is only called inside IsServer blocks, so only the server raycasts
            // and applies shot events; other instances change state only through OnEventApplied.
            if (IsServer)
            {
                // The release comes before the first shot so that the shot is applied to the
                // item's post-release state.
                ApplyReleasedEvent();
                ApplyShootEvent(c.Direction);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                if (State is ShootingSnapshot args)
                {
                    // Each shot sets ShootStartTime to its own time plus ShootInterval. For
                    // example, a use at 1000 with an interval of 500 gives 1500, so the next shot
                    // fires on the first update after 1500.
                    if (Simulator.Time > args.ShootStartTime)
                    {
                        ApplyShootEvent();

                        // args is the snapshot that OnEventApplied_Shoot increments. The check
                        // therefore sees the count including the shot just fired: with a limit of
                        // 3, the first shot comes from the use and the third comes from the second
                        // follow-up.
                        if (args.ShootCount >= Template.ShootCount)
                        {
                            ApplyUsedEvent();
                        }
                    }
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // The ShootingSnapshot case is tested first, so a shooting state takes the shot path
            // even if it would also match the picked pattern below.
            switch (State)
            {
                case ShootingSnapshot shootingArgs:
                    OnEventApplied_Shoot(shootingArgs, args);
                    break;
                case PickableItemPickedSnapshot _:
                    OnEventApplied_Picked(args);
                    break;
            }
        }

        private void OnEventApplied_Picked(Event.IArgs args)
        {
            if (args is ShotEvent shotEvent)
            {
                // The first shot replaces the picked state with a shooting state. That state keeps
                // the picker, a count of 1, and the direction that all later shots reuse.
                ShootingSnapshot retArgs = new ShootingSnapshot
                {
                    PickerEntityId = (uint) Picker.Entity.Id,
                    ShootCount = 1u,
                    ShootDirection = shotEvent.Direction,
                    ShootStartTime = shotEvent.ShootStartTime,
                };
                if (shotEvent.TargetId.HasValue)
                {
                    retArgs.HitTargets = new List<uint>();
                    retArgs.HitTargets.Add((uint) shotEvent.TargetId);
                }

                State = retArgs;

                OnShot?.Invoke(this, Scene.FindTarget(shotEvent.TargetId), retArgs.ShootCount, shotEvent.Destination);
            }
        }

        private void OnEventApplied_Shoot(ShootingSnapshot state, Event.IArgs args)
        {
            if (args is ShotEvent shotEvent)
            {
                // The snapshot is changed in place rather than replaced, so the instance OnUpdate
                // holds sees the new count and time.
                state.ShootCount++;
                state.ShootStartTime = shotEvent.ShootStartTime;

                if (shotEvent.TargetId.HasValue)
                {
                    // HitTargets stays null until the first shot that has a target.
                    state.HitTargets ??= new List<uint>();
                    state.HitTargets.Add((uint) shotEvent.TargetId);
                }

                OnShot?.Invoke(this, Scene.FindTarget(shotEvent.TargetId), state.ShootCount, shotEvent.Destination);
            }
        }

        private void ApplyShootEvent(Vector2D? direction = null)
        {
            ShootingSnapshot args = State as ShootingSnapshot;
            // Once shooting has started, the stored direction wins over any new input, so every
            // shot of a burst flies the same way.
            direction = args != null ? args.ShootDirection : CalculateShootDirection(direction);
            ShotEvent retArgs = new ShotEvent
            {
                Direction = direction.Value,
                ShootStartTime = Simulator.Time + Template.ShootInterval,
            };
            // The picker is turned to face the shot before the raycast.
            Picker.Transform.ApplyTransformRotatedEvent(MathUtils.GetRotationAngle(retArgs.Direction));

            // The ray starts at the picker collider's centre in world space.
            Vector2D point = Picker.Transform.Position + Picker.Collider.Center;
            // XOR takes one-way passages out of the blockable-element mask when that mask includes
            // them. The target role layers are then added so that characters can be hit.
            int layerMask = TargetFilterUtils.GetMask(Template.QueryTargetRole) | s_shootLayerMask;
            // The filter, built from QueryFilter for the owner, is disposed at the end of this
            // block, after the raycast.
            using (CollisionSolver.ColliderFilter filter = CollisionSolver.CreateColliderFilter(OwnerCharacter, QueryFilter))
            {
                // On a hit, the destination is the hit point. Only a hit on a character that
                // passes the team, role and non-blocking checks sets TargetId and can interrupt or
                // knock back.
                if (Scene.Physics.Raycast(out RaycastHitResult hitResult, point, retArgs.Direction, Template.ShotDistance, layerMask))
                {
                    retArgs.Destination = hitResult.Point;

                    if (hitResult.Collider.Context is Collider collider && collider.IsCharacterCollider(out Character hitCharacter))
                    {
                        if (TargetFilterUtils.FilterTarget(Picker.Character, hitCharacter, Template.QueryTargetTeam,
                            Template.QueryTargetRole, TargetStatusFilter.ExceptBlocking))
                        {
                            retArgs.TargetId = (uint) hitCharacter.Id;

                            // The effects are layered: item immunity blocks both interrupt and
                            // knockback, while buff immunity blocks only the knockback.
                            if (!hitCharacter.Role.TryImmuneItem(Template.CanImmuneItems))
                            {
                                hitCharacter.Role.ApplyInterruptEvents(Picker.Character, InterruptionFilter.All,
                                    Template.CanInterruptSkills, Template.CanInterruptItems);

                                if (!hitCharacter.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
                                {
                                    hitCharacter.Motion.ApplyKnockbackStartedEvents(Id, direction.Value,
                                        Template.KnockbackBuffTemplateId, Template.KnockbackDistance,
                                        Template.KnockbackDuration, 0f);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // On a miss, the shot ends at full range. For example, a start of (0,0),
                    // direction (1,0) and ShotDistance 6 give (6,0).
                    retArgs.Destination = point + retArgs.Direction * Template.ShotDistance;
                }
            }

            if (retArgs.TargetId.HasValue)
            {
                // Skill effects fire only on a target's first hit in a burst. That happens either
                // on the opening shot from the picked state, or on a later shot whose target is
                // not yet in HitTargets.
                if (State is ShootingSnapshot s && (s.HitTargets == null || !s.HitTargets.Contains((uint)retArgs.TargetId)) || 
                    State is PickableItemPickedSnapshot && !(State is ShootingSnapshot))
                {
                    Picker.SkillManager.ApplySkillEffectsTakenEvent((uint) retArgs.TargetId, Template.Id);
                }
            }

            // Applying the event runs OnEventApplied, which updates the snapshot and raises
            // OnShot.
            ApplyEvent(retArgs);
        }
        
        private bool QueryFilter(ICollider collider)
        {
            // A collider passes the filter if it is a living enemy on the ground, a scene element,
            // or a collider whose context is a ColliderTemplate.
            bool isEnemy = (collider.Context is Collider c && c.IsCharacterCollider(out Character hitCharacter) && 
                            !hitCharacter.Life.IsDead && OwnerCharacter.Team.IsEnemy(hitCharacter.Team) &&
                            hitCharacter.SkillManager.IsGround);
            return isEnemy || (collider.Context is Collider collider2 && collider2.IsSceneElementCollider(out _)) || 
                   collider.Context is ColliderTemplate;
        }

        private Vector2D CalculateShootDirection(Vector2D? direction = null)
        {
            if (direction.HasValue)
            {
                return direction.Value;
            }

            // With no explicit direction, the shot aims at the highest-priority character within
            // QueryRadius of the picker's collider centre.
            Character closestEnemy = Scene.QueryClosestCharacterByPriority(
                Picker.Character, Picker.Transform.Position + Picker.Collider.Center, Template.QueryRadius,
                Template.QueryTargetTeam, Template.QueryTargetRole, TargetStatusFilter.All);
            if (closestEnemy != null)
            {
                // The aim is measured from the picker's position rather than the collider centre
                // used for the search.
                return Vector2D.Normalize(closestEnemy.Transform.Position - Picker.Transform.Position);
            }

            // With no target in range, the shot falls back to the picker's movement input.
            return Vector2D.Normalize(Picker.Motion.InputDirection);
        }
        
        private static readonly int s_shootLayerMask = CollisionLayerUtils.GetBlockableElementMask() ^
            CollisionLayerUtils.GetMask(CollisionLayer.OneWayPassage);

        public SlingshotTemplate Template => (SlingshotTemplate) ItemTemplate;
    }
}
