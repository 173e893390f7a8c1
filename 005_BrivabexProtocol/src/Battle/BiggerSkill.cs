/*
 * Implements a temporary size-up skill. On the server, starting the skill enters the releasing
 * state for BiggerDuration, adds a buff, and teleports the character to a position solved against
 * the normal blocking layers. Applying the releasing event enlarges the character's circle
 * collider to the template's radius and offset, and applying the cooldown event puts back the
 * character template's values. A separate circle trigger on the skill's entity lets the server
 * attack any collider touching it while releasing. Update starts the cooldown once the releasing
 * stop time has passed.
 */
using FastBuff;
using ProtoSharp;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class BiggerTemplate : SkillTemplate
    {
        /// <summary>
        /// 变大持续时间（毫秒）
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public uint BiggerDuration = 1000;
        
        /// <summary>
        /// Bigger 的 Buff TemplateId
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public string BiggerBuffTemplateId = "Bigger";
        
        /// <summary>
        /// 变大时新的碰撞大小
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float NewRadius = 0.6f;
        
        /// <summary>
        /// 变大时新的碰撞 X 偏移值
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float NewOffsetX = 0.0f;

        /// <summary>
        /// 变大时新的碰撞 Y 偏移值
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float NewOffsetY = 1.0f;
        
        /// <summary>
        /// 保证攻击范围有更好的体验
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float AttackOffsetX = 0.0f;
        
        /// <summary>
        /// 保证攻击范围有更好的体验
        /// </summary>
        [ProtoField(7)]
        [FbField(7)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float AttackOffsetY = 1.0f;

        /// <summary>
        /// 保证攻击范围有更好的体验
        /// </summary>
        [ProtoField(8)]
        [FbField(8)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public float AttackRadius = 1.0f;
        
        /// <summary>
        /// Only the duration, the buff id and the new radius are checked here.
        /// </summary>
        public override void Validate()
        {
            // 验证 SkillTemplate 的数据
            base.Validate();
            
            // 验证变大属性
            BiggerDuration.ValidateNotZero("变大持续时间");
            BiggerBuffTemplateId.ValidateNotEmpty("变大 BUFF ID");
            NewRadius.ValidateGreaterThanZero("变大后新的碰撞大小");
        }
    }

    public sealed class Bigger : Skill, ICountDownProgress
    {
        /// <summary>
        /// The trigger is created on every side, but its collision handlers are attached only on
        /// the server in OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // 在 Bigger 上面挂载一个圆形碰撞器作为触发器
            Trigger = Entity.AddComponent<CircleCollider>(new CircleColliderSettings
            {
                Radius = TheTemplate.AttackRadius, Center = new Vector2D(TheTemplate.AttackOffsetX, TheTemplate.AttackOffsetY),
                LayerId = (int)CollisionLayer.Trigger
            });
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            if (IsServer)
            {
                // 触发器模式下添加碰撞器接触事件
                Trigger.OnCollisionEnter += OnTriggerCollisionEnterOrStay;
                // Enter and stay share one handler, so a collider that remains inside the trigger
                // can be attacked on each stay callback, subject to the checks in the handler.
                Trigger.OnCollisionStay += OnTriggerCollisionEnterOrStay;
            }
        }
        
        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // 触发器模式下移除碰撞器接触事件
                Trigger.OnCollisionEnter -= OnTriggerCollisionEnterOrStay;
                Trigger.OnCollisionStay -= OnTriggerCollisionEnterOrStay;
            }
            base.OnDestroy();
        }

        private void OnTriggerCollisionEnterOrStay(Collider collider)
        {
            // Attacks only while releasing and only while Life.CanAttack allows it.
            if (IsServer && IsReleasing && Life.CanAttack()) Cat.Attack(collider);
        }
        
        #region 方法
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            if (IsServer)
            {
                // The releasing event is applied first; it is the event that OnEventApplied uses
                // to swap in the larger collider. The buff and position correction follow.
                ApplySkillReleasingStartedEvent(TheTemplate.BiggerDuration);
                ApplyBiggerStartEvent();   // 触发时开始玩法伤害判定
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                // The comparison is strict, so the cooldown starts on the first update after
                // StopTime.
                if (State is SkillReleasingSnapshot s && Simulator.Time > s.StopTime) ApplyCooldownStartedEvent();  // 超过发动周期后进入冷却状态
            }
        }
        #endregion
        
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case SkillIdleSnapshot _:
                    switch (args)
                    {
                        case SkillReleasingStartedEvent e:
                            // 应用变大碰撞
                            var collider = (CircleColliderWrapper) Character.Collider.TheCollider;
                            collider.Radius = TheTemplate.NewRadius;
                            collider.Center = new Vector2D(TheTemplate.NewOffsetX, TheTemplate.NewOffsetY);
                            OnSkillReleasingStartedEvent(e);
                            return;
                    }
                    break;
                case SkillReleasingSnapshot _:
                    switch (args)
                    {
                        case SkillCooldownStartedEvent e:
                            // 恢复原本碰撞
                            var collider2 = (CircleColliderWrapper) Character.Collider.TheCollider;
                            // Restores the values from the character template rather than values
                            // saved before enlarging.
                            collider2.Radius = Character.Template.ColliderRadius;
                            collider2.Center = new Vector2D(Character.Template.ColliderOffsetX, Character.Template.ColliderOffsetY);
                            OnSkillCooldownStartedEvent(e);
                            return;
                    }
                    break;
            }
            base.OnEventApplied(args);
        }
        
        private void ApplyBiggerStartEvent()
        {
            // The buff ends at the same time the releasing phase does.
            BuffManager.ApplyBuffAddedEvent(TheTemplate.BiggerBuffTemplateId, Id.Value, Simulator.Time + TheTemplate.BiggerDuration, 1);
            // 同时在变大的时候修正人物碰撞
            var position = CollisionSolver.SolvePosition(Character.Collider, CharacterMotionController.NormalBlockLayerMask, out _, out _);
            Transform.ApplyTransformTeleportedEvent(position, Transform.RotationAngle);
        }
        
        // 属性
        private BiggerTemplate TheTemplate => (BiggerTemplate) SkillTemplate;
        /// <summary>
        /// Null outside the releasing state. Otherwise it is the time left until StopTime, with
        /// BiggerDuration as the total.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration => State is SkillReleasingSnapshot s ? MathUtils.SafeSub(s.StopTime.Value, Simulator.Time) : null;
        uint? ICountDownProgress.TotalDuration => State is SkillReleasingSnapshot ? TheTemplate.BiggerDuration : null;
        public CircleCollider Trigger { get; private set; }
    }
    
}
