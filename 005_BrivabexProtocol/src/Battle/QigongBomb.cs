/*
 * Implements a flying projectile item that bursts into a one-shot explosion. It explodes when it
 * touches a scene element other than an open door, touches a static template collider, catches an
 * enemy character in its trigger circle, or outlives its stop time. OnInitialize adds a separate
 * trigger circle and stores the flying snapshot with the stop time from the item settings. OnStart
 * hooks the server-side collision handlers and OnDestroy unhooks them. On a valid character hit,
 * the target is interrupted, its move input is reset and the Qigong buff is added, unless it is
 * immune. Every explosion applies a hit event and then removes the item entity, and OnEventApplied
 * turns the hit event into the OnHit callback.
 */
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [FbMessage]
    [ProtoMessage]
    public class QigongBombTemplate : SkillItemTemplate
    {
        /// <summary>
        ///     Buff ID
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public string QigongBuffTemplateId = "Qigong";

        /// <summary>
        ///     持续时间（毫秒）
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint QigongBuffDuration = 3000;

        /// <summary>
        ///     中弹半径
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public float TriggerRadius = 6;

        public override void Validate()
        {
            base.Validate();
            // Validate requires a non-empty buff id and a non-zero duration. TriggerRadius is not
            // checked here.
            QigongBuffTemplateId.ValidateNotEmpty("气功 Buff ID");
            QigongBuffDuration.ValidateNotZero("气功 Buff 时长（毫秒）");
        }
    }

    [ProtoMessage, FbMessage]
    public class QigongBombFlyingSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// An absolute simulator time. OnUpdate explodes the bomb once Simulator.Time passes it.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class QigongBombHitEvent : Event.IArgs
    {
        /// <summary>
        /// Null when the bomb exploded on scenery or timed out, rather than on a character.
        /// </summary>
        [ProtoField(1), FbField(1, Rule = FbFieldRule.Optional)]
        public uint? TargetEntityId = null;
    }

    /// <summary>
    ///     【道具】【气泡】
    /// </summary>
    public sealed class QigongBomb : ItemComponent
    {
        public delegate void QigongBombEventHandler(QigongBomb sender, Character target);

        public event QigongBombEventHandler OnHit;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // A second collider, separate from the item's own Collider, on the Trigger layer. It
            // detects characters within TriggerRadius, placed at the template's collider offset.
            Trigger = Entity.AddComponent<CircleCollider>(new CircleColliderSettings
            {
                Radius = Template.TriggerRadius,
                Center = new Vector2D(Template.CircleCollider.OffsetX, Template.CircleCollider.OffsetY),
                LayerId = (int)CollisionLayer.Trigger
            });
            // EndTime must be set in the item settings. Reading .Value on a null Nullable throws.
            var s = (ItemSettings)Item.Settings;
            State = new QigongBombFlyingSnapshot
            {
                StopTime = s.EndTime.Value
            };
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (IsServer)
            {
                // Both enter and stay are hooked, so a contact that already exists when the bomb
                // starts still counts.
                Collider.OnCollisionEnter += OnColliderCollisionEnterOrStay;
                Collider.OnCollisionStay += OnColliderCollisionEnterOrStay;
                Collider.OnStaticCollisionEnter += OnStaticCollisionEnterOrStay;
                Collider.OnStaticCollisionStay += OnStaticCollisionEnterOrStay;
                Trigger.OnCollisionEnter += OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionStay += OnTriggerCollisionEnterOrStay;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // Unhooking mirrors the server-only hooking in OnStart.
                Collider.OnCollisionEnter -= OnColliderCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnColliderCollisionEnterOrStay;
                Collider.OnStaticCollisionEnter -= OnStaticCollisionEnterOrStay;
                Collider.OnStaticCollisionStay -= OnStaticCollisionEnterOrStay;
                Trigger.OnCollisionEnter -= OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionStay -= OnTriggerCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        private void OnColliderCollisionEnterOrStay(Collider collider)
        {
            if (IsServer)
            {
                if (collider.Entity is SceneElement se)
                {
                    // An open door lets the bomb pass. Any other scene element, including a closed
                    // door, makes it explode.
                    if (se.Door != null && se.Door.IsOpen) return;
                    ApplyQigongBombExplosion();
                }
            }
        }

        private void OnStaticCollisionEnterOrStay(ICollider collider)
        {
            if (IsServer)
            {
                // Only static colliders whose context is a ColliderTemplate cause an explosion.
                if (collider.Context is ColliderTemplate)
                    ApplyQigongBombExplosion();
            }
        }

        private void OnTriggerCollisionEnterOrStay(Collider collider)
        {
            if (IsServer)
            {
                if (collider.IsCharacterCollider(out var target))
                {
                    // The target must be a live, grounded enemy with no blocking element on the
                    // line between it and the trigger center.
                    if (OwnerCharacter.Team.IsEnemy(target.Team) && target.Life.IsAlive && target.Life.IsGround &&
                        !CheckRaycast(collider))
                    {
                        // An immune target gets no interrupt or buff, but the bomb still explodes
                        // and reports that target below.
                        if (!target.Role.TryImmuneItem(Template.CanImmuneItems))
                        {
                            // Interrupts skills, item use and vehicle driving.
                            target.Role.ApplyInterruptEvents(OwnerCharacter,
                                InterruptionFilter.Skill | InterruptionFilter.Item | InterruptionFilter.DriveVehicle,
                                Template.CanInterruptSkills, Template.CanInterruptItems);

                            if (!target.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
                            {
                                target.Motion.ApplyResetMoveInputEvent();
                                // The buff expiry is absolute. At Simulator.Time 10000 with the
                                // default 3000 duration, it ends at 13000.
                                target.BuffManager.ApplyBuffAddedEvent(Template.QigongBuffTemplateId, Id,
                                    Simulator.Time + Template.QigongBuffDuration);
                            }
                        }

                        ApplyQigongBombExplosion(target.Id.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Casts a ray from the character collider's center to the trigger's center, over exactly
        /// the distance between them. It returns true when a blockable element lies in between.
        /// </summary>
        private bool CheckRaycast(Collider collider)
        {
            var from = collider.Position + collider.Center;
            var direction = Trigger.Position + Trigger.Center - from;
            return Scene.Physics.Raycast(from, Vector2D.Normalize(direction), direction.Length(),
                CollisionLayerUtils.GetBlockableElementMask());
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    case QigongBombFlyingSnapshot s:
                        // The comparison is strict. With StopTime 13000, nothing happens at time
                        // 13000 and the bomb explodes on the first update after it.
                        if (Simulator.Time > s.StopTime) ApplyQigongBombExplosion();
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // The hit is reported only while the state is the flying snapshot.
            switch (State)
            {
                case QigongBombFlyingSnapshot _:
                {
                    switch (args)
                    {
                        case QigongBombHitEvent a: OnHit?.Invoke(this, Scene.FindTarget(a.TargetEntityId)); break;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// The hit event is applied before the removal, so OnHit handlers still run while the
        /// entity exists.
        /// </summary>
        private void ApplyQigongBombExplosion(uint? targetEntityId = null)
        {
            ApplyQigongBombHitEvent(targetEntityId);
            ApplyQigongBombRemovedEvent();
        }

        private void ApplyQigongBombHitEvent(uint? targetEntityId)
        {
            ApplyEvent(new QigongBombHitEvent { TargetEntityId = targetEntityId });
        }

        private void ApplyQigongBombRemovedEvent()
        {
            // Removes the whole item entity through the scene, not just this component.
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Item.Id));
        }

        public QigongBomb() { }

        public new QigongBombTemplate Template => (QigongBombTemplate)ItemTemplate;
        public CircleCollider Trigger { get; private set; }
    }
}
