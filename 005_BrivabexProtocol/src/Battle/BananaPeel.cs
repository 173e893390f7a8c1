/*
 * A throwable banana peel that, once thrown on the server, lies in wait for ExistenceDuration and
 * makes the first valid enemy character it touches skate in a randomized direction before being
 * stunned. The peel moves from the generic used snapshot to a flying snapshot, then to a
 * being-skated snapshot, and every transition happens in OnEventApplied. OnUpdate watches the stop
 * time of whichever snapshot is current: it removes an expired flying peel, or stuns the skater
 * and ends the skate. Collision handlers are attached when use starts and detached on destroy, and
 * the skater's death handler lets an early death end the skate.
 */
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 香蕉皮
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BananaPeelTemplate : ThrowableItemTemplate
    {
        /// <summary>
        /// 滑行时间（毫秒）
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public uint SkateDuration = 400;

        /// <summary>
        /// 滑行速度
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public float SkateDistance = 4;

        /// <summary>
        /// 滑行方向的最小角度
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public float MinSkateAngle = 45;

        /// <summary>
        /// 滑行方向的最大角度
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        [XmlAttribute]
        public float MaxSkateAngle = 135;

        /// <summary>
        /// 眩晕 Buff 模板 ID
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        [XmlAttribute]
        public string StunBuffTemplateId = "Stun";

        /// <summary>
        /// 眩晕 Buff 时长（毫秒）
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        [XmlAttribute]
        public uint StunBuffDuration = 250;

        /// <summary>
        /// 击退 Buff 模板 ID
        /// </summary>
        [ProtoField(7)]
        [FbField(7)]
        [XmlAttribute]
        public string SkateBuffTemplateId = "Knockback";

        /// <summary>
        /// 道具存活时间（毫秒）
        /// </summary>
        [ProtoField(8)]
        [FbField(8)]
        [XmlAttribute]
        public uint ExistenceDuration = 3000;

        public override bool IsHoldable => true;

        public override bool IsUsable => true;

        /// <summary>
        /// The peel is not removed just for being used; it stays in the scene until one of its own
        /// timers or a skate ends it.
        /// </summary>
        public override bool AutoDestroyAfterUsed => false;

        /// <summary>
        /// Runs the base checks, then rejects zero durations, a non-positive distance or angle
        /// bound, and empty buff IDs; each Chinese string names the field reported on failure.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            SkateDuration.ValidateNotZero("滑行时间（毫秒）");
            SkateDistance.ValidateGreaterThanZero("滑行速度");
            MinSkateAngle.ValidateGreaterThanZero("滑行方向的最小角度");
            MaxSkateAngle.ValidateGreaterThanZero("滑行方向的最大角度");
            StunBuffTemplateId.ValidateNotEmpty("眩晕 Buff ID");
            StunBuffDuration.ValidateNotZero("眩晕 Buff 时长（毫秒）");
            SkateBuffTemplateId.ValidateNotEmpty("击退 Buff ID");
            ExistenceDuration.ValidateNotZero("道具存活时间（毫秒）");
        }
    }

    /// <summary>
    /// 香蕉皮 飞行快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BananaPeelFlyingSnapshot : PickableItemUsedSnapshot
    {
        /// <summary>
        /// 停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// 香蕉皮 正在滑行快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BananaPeelBeingSkatedSnapshot : PickableItemUsedSnapshot
    {
        /// <summary>
        /// 停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;

        /// <summary>
        /// 滑者实体 ID
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint SkaterEntityId;
    }

    /// <summary>
    /// 香蕉皮 飞行已开始事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BananaPeelFlyingStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 停止时间
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// 香蕉皮
    /// </summary>
    public sealed class BananaPeel : ThrowableItem
    {
        /// <summary>
        /// Signature shared by the skate start and finish events; handlers receive the peel and the
        /// skater component of the affected character.
        /// </summary>
        public delegate void SkatingEventHandler(BananaPeel sender, BananaPeelSkater skater);

        /// <summary>
        /// Holds the skater lookup so the scene is searched again only when the snapshot's skater
        /// id no longer matches the cached value.
        /// </summary>
        private CachedProperty<BananaPeelSkater> m_skater;

        private BananaPeelTemplate m_template;

        /// <summary>
        /// Raised from OnEventApplied after State has become the being-skated snapshot, so Skater
        /// already resolves to the new skater.
        /// </summary>
        public event SkatingEventHandler OnSkatingStarted;
        /// <summary>
        /// Raised when the completed event is applied while the state is still being-skated, so
        /// Skater is still available to handlers.
        /// </summary>
        public event SkatingEventHandler OnSkatingCompleted;

        /// <summary>
        /// 滑者
        /// </summary>
        public BananaPeelSkater Skater => m_skater.GetValue();

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate decides whether the cached value is still valid: while being
            // skated it must match SkaterEntityId, otherwise it must be null. The second delegate
            // refetches the value, searching the scene only in the being-skated state.
            m_skater = new CachedProperty<BananaPeelSkater>(
                v => (State is BananaPeelBeingSkatedSnapshot s) ? (v != null && v.Id.Value == s.SkaterEntityId) : (v == null),
                () => (State is BananaPeelBeingSkatedSnapshot s) ? Scene.FindEntity<Character, BananaPeelSkater>((InstanceId)s.SkaterEntityId) : null);

            m_template = (BananaPeelTemplate)ItemTemplate;

            // Update must be enabled, because OnUpdate is where both expiry timers are checked.
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// On the server, use throws the peel, marks it released and used, then starts the flying
        /// state whose timer bounds how long the peel lies in wait.
        /// </summary>
        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);

            if (IsServer)
            {
                // 扔出去
                ThrowItem(c);

                // 应用 释放/使用 事件
                ApplyReleasedEvent();
                ApplyUsedEvent();

                // 开始飞行
                ApplyBananaPeelFlyingStartedEvent();

                // 添加碰撞事件
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                // Stay is handled as well as Enter, so a character already overlapping the peel
                // keeps being checked; CanBeSkated stops a second trigger once the state leaves
                // flying.
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        /// <summary>
        /// Detaches only on the server, matching where the handlers were attached.
        /// </summary>
        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // 移除碰撞事件
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// 碰撞器进入或停留
        /// </summary>
        /// <param name="collider">另一个碰撞器</param>
        private void OnCollisionEnterOrStay(Collider collider)
        {
            // A skate needs all of the following: a server instance, a peel still in the flying
            // state, a collider belonging to a character, that character being an enemy of the
            // picker's team, and its skater component allowing a skate.
            if (IsServer &&
                CanBeSkated() &&
                collider.IsCharacterCollider(out Character character) &&
                Picker.Team.IsEnemy(character.Team) &&
                character.BananaPeelSkater.CanSkate())
            {
                // If the character is immune to the item or to the buff, the peel is still used
                // up, but without a skate.
                bool canSkate = true;

                // 免疫道具
                if (character.Role.TryImmuneItem(Template.CanImmuneItems))
                    canSkate = false;
                else
                {
                    // 可被打断的技能/道具
                    character.Role.ApplyInterruptEvents(OwnerCharacter, InterruptionFilter.All, Template.CanInterruptSkills, Template.CanInterruptItems);

                    // 免疫 Buff
                    if (character.SkillManager.CanImmuneBuff(Template.CanImmuneBuffSkills))
                        canSkate = false;
                }

                if (canSkate)
                {
                    // 开始滑
                    var e = new BananaPeelSkatingStartedEvent
                    {
                        SkaterEntityId = (uint)character.Id,
                        BananaPeelEntityId = Item.Id.Value,
                        StopTime = Simulator.Time + m_template.SkateDuration
                    };
                    // Applying the event to the peel first moves State to the being-skated
                    // snapshot, which makes CanBeSkated false and lets Skater resolve. The same
                    // event instance is then applied to the character's skater component.
                    ApplyEvent(e);
                    // The peel's motion starts following the skater, so the peel travels with the
                    // character during the skate.
                    Motion.ApplyItemFollowMotionStartedEvent(character);
                    character.BananaPeelSkater.ApplyEvent(e);

                    // 计算击退方向
                    var direction = CalculateSkateDirection(character);

                    // 添加击退 Buff
                    character.Motion.ApplyKnockbackStartedEvents(Id, direction, m_template.SkateBuffTemplateId, m_template.SkateDistance, m_template.SkateDuration, 0);

                    // 滑者死亡时应让道具消亡
                    character.Life.OnDied += Life_OnDied;
                }
                else
                {
                    // 消除
                    ApplyBananaPeelSkatingCompletedEvent();
                }

                // 应用技能被命中事件
                Picker.SkillManager.ApplySkillEffectsTakenEvent((uint)character.Id, Template.Id);
            }
        }

        /// <summary>
        /// If the skater dies mid-skate, the skate ends at once and the peel is removed.
        /// </summary>
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            ApplyBananaPeelSkatingCompletedEvent();
        }

        /// <summary>
        /// 计算滑行方向
        /// </summary>
        /// <returns></returns>
        private Brivabex.Physics.Vector2D CalculateSkateDirection(Character character)
        {
            // 先计算滑者的方向
            var lhs = Picker.Transform.Position - character.Transform.Position;
            // If the picker and the character are almost at the same spot (squared length under
            // 0.001), their offset gives no usable direction, so the character's facing is used
            // instead.
            if (lhs.LengthSquared() < 0.001f)
                lhs = MathUtils.GetRotationDirection(character.Transform.RotationAngle);
            float lhsAngle = MathUtils.GetRotationAngle(lhs);

            // 使用预设的范围随机添加误差
            float addAngle = Random.Range(m_template.MinSkateAngle, m_template.MaxSkateAngle);
            // The sign is chosen by a coin flip, so the peel veers to one side or the other. With
            // the defaults 45 and 135 and a base angle of 90, the result lands between 135 and 225
            // or between -45 and 45.
            addAngle *= Random.Range(0f, 1f) > 0.5f ? 1 : -1;

            lhsAngle += addAngle;
            return MathUtils.GetRotationDirection(lhsAngle);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case BananaPeelFlyingSnapshot e:
                        // A peel that was thrown but never stepped on disappears on the first
                        // update after StopTime, which by default is 3000 after the throw.
                        if (Simulator.Time > e.StopTime)
                            ApplyRemovedEvent();
                        break;

                    case BananaPeelBeingSkatedSnapshot e:
                        // Example: a skate that starts at 10000 has StopTime 10400. The first
                        // update after that stuns the skater until that moment plus
                        // StunBuffDuration, then ends the skate.
                        if (Simulator.Time > e.StopTime)
                        {
                            // 击晕滑行目标
                            Skater.BuffManager.ApplyBuffAddedEvent(m_template.StunBuffTemplateId, (uint)Item.Id, Simulator.Time + m_template.StunBuffDuration);

                            // 滑行结束
                            ApplyBananaPeelSkatingCompletedEvent();
                        }
                        break;
                }
            }
        }

        private void ApplyBananaPeelFlyingStartedEvent()
        {
            // StopTime becomes the deadline that OnUpdate checks while the peel is in the flying
            // state.
            ApplyEvent(new BananaPeelFlyingStartedEvent
            {
                StopTime = Simulator.Time + m_template.ExistenceDuration
            });
        }

        /// <summary>
        /// Ends any active skate and then always removes the peel. If it is called while still
        /// flying, as in the immunity branch, only the removal takes effect.
        /// </summary>
        private void ApplyBananaPeelSkatingCompletedEvent()
        {
            if (State is BananaPeelBeingSkatedSnapshot)
            {
                // 清除事件
                Skater.Life.OnDied -= Life_OnDied;

                // 恢复能动性
                Skater.Motion.ApplyCanMoveCancelChangedEvent(Id);
                Skater.Motion.ApplyResetMoveInputEvent();
                // These three steps undo the movement changes that the knockback made, each keyed
                // by this peel's Id as the modifier.
                Skater.Motion.ApplyEvent(new CancelChangedToUniformMotionModeEvent { ModifierId = (uint)Id });

                var e = new BananaPeelSkatingCompletedEvent();

                // 滑者应用滑行完成事件
                Skater.ApplyEvent(e);

                // 应用事件
                ApplyEvent(e);
            }

            // Removal happens on every path, including when no skate was active.
            ApplyRemovedEvent();
        }

        /// <summary>
        /// 已应用事件
        /// </summary>
        /// <param name="args"></param>
        protected override void OnEventApplied(Event.IArgs args)
        {
            // The flying and being-skated cases come before the generic used case because both
            // derive from PickableItemUsedSnapshot and would otherwise be caught by it.
            base.OnEventApplied(args);

            switch (State)
            {
                case BananaPeelFlyingSnapshot s:
                    switch (args)
                    {
                        case BananaPeelSkatingStartedEvent e:
                            // PickerEntityId is carried into each new snapshot so that the picker
                            // stays known after the state changes.
                            State = new BananaPeelBeingSkatedSnapshot
                            {
                                PickerEntityId = s.PickerEntityId,
                                SkaterEntityId = e.SkaterEntityId,
                                StopTime = e.StopTime
                            };
                            OnSkatingStarted?.Invoke(this, Skater);
                            break;
                    }
                    break;

                case BananaPeelBeingSkatedSnapshot s:
                    switch (args)
                    {
                        case BananaPeelSkatingCompletedEvent e:
                            var skater = Skater;
                            // State has not changed on this path, so Skater still returns the
                            // skater being released.
                            OnSkatingCompleted?.Invoke(this, Skater);
                            break;
                    }
                    break;

                case PickableItemUsedSnapshot s:
                    switch (args)
                    {
                        // Flying can start only from a used snapshot that is neither flying nor
                        // being-skated, because those two are matched by the cases above.
                        case BananaPeelFlyingStartedEvent e:
                            State = new BananaPeelFlyingSnapshot
                            {
                                PickerEntityId = s.PickerEntityId,
                                StopTime = e.StopTime
                            };
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only a peel in the flying state can trigger a skate, so each peel can start at most one
        /// skate.
        /// </summary>
        private bool CanBeSkated()
        {
            return State is BananaPeelFlyingSnapshot;
        }
    }
}
