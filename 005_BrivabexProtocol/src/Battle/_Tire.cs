/*
 * Defines the tire item's template, its explosion event and the component that runs it. When use
 * starts, the server sets a release stop time ReleaseDuration ahead. It also gives the picker an
 * invincible buff for the same span and subscribes to the picker's collider. A grounded enemy
 * touched while releasing is interrupted, knocked back, stunned if not immune, and recorded in an
 * explosion event, after which the item is marked used. If nothing is hit, the update loop ends
 * the release once the stop time passes.
 */
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class TireTemplate : PickableItemTemplate
    {
        /// <summary>
        /// Requires non-empty knockback, stun and invincible buff ids and non-zero knockback, stun
        /// and release durations.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            ValidationExtensions.ValidateNotEmpty(KnockbackBuffTemplateId, "击退 Buff ID");
            ValidationExtensions.ValidateNotZero(KnockbackDuration, "击退 Buff 持续时间");
            ValidationExtensions.ValidateNotEmpty(StunBuffTemplateId, "眩晕 Buff2 ID");
            ValidationExtensions.ValidateNotZero(StunDuration, "眩晕 Buff2 持续时间");
            ValidationExtensions.ValidateNotEmpty(InvincibleBuffTemplateId, "轮胎 Buff3 ID");
            ValidationExtensions.ValidateNotZero(ReleaseDuration, "场景最大数量");
        }

        public override bool IsHoldable => true;

        public override bool IsUsable => true;

        public override bool IsUseAbortable => true;

        /// <summary>击退目标使用的 Buff ID，默认为 <c>Knockback</c></summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public string KnockbackBuffTemplateId = "Knockback";

        /// <summary>命中目标时的击退距离，默认为 5</summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public float KnockbackDistance = 5.0f;

        /// <summary>命中目标时施加在目标上的击退持续时间，默认为 500</summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public uint KnockbackDuration = 500;

        /// <summary>
        /// Buff applied to a hit target until the current time plus StunDuration, with this item as
        /// source.
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public string StunBuffTemplateId = "Stun";

        [ProtoField(5), FbField(5), XmlAttribute]
        public uint StunDuration = 1000;

        /// <summary>
        /// Buff given to the picker for the release span; it is removed by source when the use is
        /// interrupted or ends.
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public string InvincibleBuffTemplateId = "Invincible";

        /// <summary>释放持续时间（毫秒）</summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public uint ReleaseDuration = 3500;
    }

    [ProtoMessage]
    [FbMessage]
    public class TireExplosionEvent : Event.IArgs
    {
        /// <summary>
        /// Id of the character hit; it is resolved with Scene.FindTarget when the event is applied.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint TargetEntityId;
    }

    public sealed class Tire : PickableItem, ICountDownProgress
    {
        public event TireExplosionEventHandler OnTireExplosion;

        public TireTemplate Template => (TireTemplate)ItemTemplate;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Updates are needed to end the release when the stop time passes without a hit.
            IsUpdateEnabled = true;
        }

        protected override void OnDestroy()
        {
            // Detaches only under the same conditions the handlers were attached under in
            // OnUseStarted, which needs a picker on the server.
            if (IsServer && Picker != null)
            {
                Picker.Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Picker.Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// 服务端与玩家发生碰撞
        /// </summary>
        private void OnCollisionEnterOrStay(Collider collider)
        {
            Character target;
            // Only enemies on the ground can trigger the tire, and only while it is releasing.
            if (IsServer && collider.IsCharacterCollider(out target) && CanExplode(target))
            {
                HitCharacter(target);
            }
        }

        internal void HitCharacter(Character character)
        {
            // Every hit target is interrupted with the full filter, even if it is immune to the
            // buffs.
            character.Role.ApplyInterruptEvents(Picker.Character, InterruptionFilter.All, Template.CanInterruptSkills, Template.CanInterruptItems);

            if (!character.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
            {
                // Pushes the target away from the picker. Example: picker at (0,0) and target at
                // (3,4) give direction (0.6,0.8), moved KnockbackDistance (default 5) along it.
                var direction = Vector2D.Normalize(character.Transform.Position - Picker.Transform.Position);
                character.Motion.ApplyKnockbackStartedEvents(Id, direction, Template.KnockbackBuffTemplateId, Template.KnockbackDistance, Template.KnockbackDuration, 0);
                character.BuffManager.ApplyBuffAddedEvent(Template.StunBuffTemplateId, (uint)Id, Simulator.Time + Template.StunDuration, 1);
            }

            // The explosion and used events, and the effect report on the picker's skill manager,
            // happen whether or not the target was immune.
            ApplyTireExplosionEvent(character);
            Picker.SkillManager.ApplySkillEffectsTakenEvent((uint)character.Id, Template.Id);
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            // Picker is read after the base call.
            base.OnUseStarted(picker, c);
            
            if (IsServer)
            {
                // Release and invincibility end at the same moment. Example: at time 10000 with
                // the default 3500, both end at 13500.
                ApplyReleasedEvent(Simulator.Time + Template.ReleaseDuration);
                Picker.BuffManager.ApplyBuffAddedEvent(Template.InvincibleBuffTemplateId, (uint)Id, Simulator.Time + Template.ReleaseDuration, 1);
                Picker.Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Picker.Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        protected internal override void OnUseInterrupted(ItemPicker picker)
        {
            base.OnUseInterrupted(picker);
            // Removes only the invincible buff whose source is this item's id, leaving other
            // invincible buffs in place.
            if (IsServer) Picker.BuffManager.ApplyBuffRemovedEventBySource(Template.InvincibleBuffTemplateId, (uint)Id);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    case PickableItemReleasingSnapshot snapshot:
                        // Strict comparison, so the release ends on the first update after
                        // StopTime.
                        if (Simulator.Time > snapshot.StopTime) ApplyTireUsedEvents();
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            // The base runs first, so State already reflects the event before the releasing-state
            // dispatch.
            base.OnEventApplied(args);

            switch (State)
            {
                case PickableItemReleasingSnapshot s:
                    OnEventApplied_Releasing(args);
                    break;
            }
        }

        private void OnEventApplied_Releasing(Event.IArgs args)
        {
            switch (args)
            {
                case TireExplosionEvent exp:
                    OnTireExplosion?.Invoke(this, Scene.FindTarget(exp.TargetEntityId));
                    break;
            }
            
        }


        // 事件生成相关函数。
        private void ApplyTireExplosionEvent(Character target)
        {
            ApplyEvent(new TireExplosionEvent
            {
                TargetEntityId = target.Id.Value
            });
            // A hit ends the release at once, instead of waiting for the stop time.
            ApplyTireUsedEvents();
        }

        private void ApplyTireUsedEvents()
        {
            // The invincible buff is dropped before the used event, on both the hit path and the
            // timeout path.
            Picker.BuffManager.ApplyBuffRemovedEventBySource(Template.InvincibleBuffTemplateId, (uint)Id);
            ApplyUsedEvent();
        }


        private bool CanExplode(Character target)
        {
            return IsReleasing && target.SkillManager.IsGround && Picker.Team.IsEnemy(target.Team);
        }

        public delegate void TireExplosionEventHandler(Tire sender, Character target);

        #region 实现 ICountDownProgress

        uint? ICountDownProgress.RemainingDuration
        {
            get
            {
                switch (State)
                {
                    case PickableItemReleasingSnapshot snapshot:
                        // Reports a countdown only while releasing; in other states it returns
                        // null.
                        return MathUtils.SafeSub(snapshot.StopTime.Value, Simulator.Time);
                    default:
                        return null;
                }
            }
        }

        uint? ICountDownProgress.TotalDuration
        {
            get
            {
                switch (State)
                {
                    case PickableItemReleasingSnapshot snapshot:
                        return Template.ReleaseDuration;
                    default:
                        return null;
                }
            }
        }

        #endregion

    }
}
