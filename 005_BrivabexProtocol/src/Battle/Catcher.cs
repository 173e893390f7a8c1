/*
 * Defines a trap item: its template settings and validation, the waiting snapshot, the waiting and
 * caught events, and the Catcher component that uses them. Using the item on the server drops it
 * at the picker's position, marks it released and used, and starts a waiting state that lasts
 * ExistenceDuration. While the trap waits, the first enemy that passes CanBeCaught triggers a
 * caught event, possibly the catcher buff, and the trap's removal. Otherwise OnUpdate removes the
 * trap once the wait expires.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class CatcherTemplate : PickableItemTemplate
    {
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public string CatcherBuffTemplateId = "Catcher";
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint CatcherBuffDuration = 1000;
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public uint ExistenceDuration = 15000;

        /// <summary>
        /// After the base template checks, rejects an empty buff id and a zero buff or existence
        /// duration.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            CatcherBuffTemplateId.ValidateNotEmpty("捕鼠夹 Buff ID");
            CatcherBuffDuration.ValidateNotZero("捕鼠夹 Buff 持续时间(毫秒)");
            ExistenceDuration.ValidateNotZero("捕鼠夹存在的时间");
        }

        /// <summary>
        /// With AutoDestroyAfterUsed false, the trap outlives its use and removes itself on a catch
        /// or on expiry.
        /// </summary>
        public override bool IsHoldable => true;
        public override bool IsUsable => true;
        public override bool AutoDestroyAfterUsed => false;
    }

    [ProtoMessage]
    [FbMessage]
    public class CatcherWaitingSnapshot : PickableItemUsedSnapshot
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class CatcherWaitingStartedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class CatcherCaughtEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint TargetEntityId;
        [ProtoField(2)]
        [FbField(2)]
        public bool IsHit;
    }

    public sealed class Catcher : PickableItem
    {
        private CatcherTemplate m_template;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_template = (CatcherTemplate)ItemTemplate;
            IsUpdateEnabled = true;
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);

            if (IsServer)
            {
                // Places the trap at the picker's position and keeps its current rotation.
                Transform.ApplyTransformTeleportedEvent(picker.Transform.Position, Transform.RotationAngle);
                ApplyReleasedEvent();
                ApplyUsedEvent();
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                // The waiting event changes state only when State is by then a
                // PickableItemUsedSnapshot, so it is applied after the used event.
                ApplyCatcherWaitingStartedEvent();
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // Removing a handler that was never added does nothing, so this step is also
                // harmless for a catcher destroyed before it was used.
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            if (!IsServer)
                return;

            if (!(State is CatcherWaitingSnapshot))
                return;

            if (!collider.IsCharacterCollider(out Character targetCharacter))
                return;

            if (!CanBeCaught(targetCharacter))
                return;

            // A target immune to the item is still reported in the caught event with hit false,
            // and the trap is removed anyway.
            var hit = !targetCharacter.Role.TryImmuneItem(m_template.CanImmuneItems);

            if (hit)
            {
                targetCharacter.Role.ApplyInterruptEvents(Picker.Character, InterruptionFilter.All, m_template.CanInterruptSkills, m_template.CanInterruptItems);

                if (!targetCharacter.SkillManager.CanImmuneBuff(m_template.CanImmuneBuffSkills))
                {
                    targetCharacter.Motion.ApplyResetMoveInputEvent();
                    // For example, at time 20000 with the default 1000 duration the buff ends at
                    // 21000.
                    targetCharacter.BuffManager.ApplyBuffAddedEvent(m_template.CatcherBuffTemplateId, Id, Simulator.Time + m_template.CatcherBuffDuration, 1);
                }
            }
            ApplyCatcherCaughtEvent(targetCharacter.Id, hit);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case CatcherWaitingSnapshot cws:
                        // For example, a wait started at 2000 with ExistenceDuration 15000 gives
                        // StopTime 17000, and the first tick after 17000 removes the trap.
                        if (Simulator.Time > cws.StopTime)
                            ApplyRemovedEvent();
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                // The derived CatcherWaitingSnapshot case must come before its base
                // PickableItemUsedSnapshot, so a second waiting-started event on a waiting trap is
                // ignored.
                case CatcherWaitingSnapshot _:
                    switch (args)
                    {
                        case CatcherCaughtEvent e:
                            OnCaught?.Invoke(this, Scene.FindTarget(e.TargetEntityId), e.IsHit);
                            break;
                    }
                    break;
                case PickableItemUsedSnapshot pius:
                    switch (args)
                    {
                        case CatcherWaitingStartedEvent e:
                            // PickerEntityId is copied from the used snapshot so the owner stays
                            // known in the new state.
                            State = new CatcherWaitingSnapshot { PickerEntityId = pius.PickerEntityId, StopTime = e.StopTime };
                            OnWaitingStarted?.Invoke(this);
                            break;
                    }
                    break;
            }
        }

        private void ApplyCatcherWaitingStartedEvent()
        {
            ApplyEvent(new CatcherWaitingStartedEvent { StopTime = Simulator.Time + m_template.ExistenceDuration });
        }

        private void ApplyCatcherCaughtEvent(uint target, bool hit)
        {
            ApplyEvent(new CatcherCaughtEvent { TargetEntityId = target, IsHit = hit });
            // Removal follows the caught event directly, so a trap ends after its first catch.
            ApplyRemovedEvent();
        }

        /// <summary>
        /// Compares the squared distance between collider centres with the squared sum of the
        /// radii, which avoids a square root. For example, radii 0.5 and 0.3 give a limit of 0.64,
        /// so a distance of 0.7 (0.49) passes and 0.9 (0.81) fails.
        /// </summary>
        private bool CanBeCaught(Character target)
        {
            // 是敌对目标
            if (!Picker.Team.IsEnemy(target.Team))
                return false;

            // 目标存活
            if (!target.Life.IsAlive)
                return false;

            // 在地面
            if (!target.Life.IsGround)
                return false;

            // 两点距离小于等于两个碰撞体半径和
            if (Brivabex.Physics.Vector2D.DistanceSquared(target.Transform.Position + target.Collider.Center, Transform.Position + CircleCollider.Center) > Math.Pow(CircleCollider.Radius + target.Collider.Radius, 2))
                return false;

            return true;
        }

        public event WaitingEventHandler OnWaitingStarted;
        public delegate void WaitingEventHandler(Catcher catcher);
        /// <summary>
        /// hit is false when the target resisted the item through TryImmuneItem.
        /// </summary>
        public event CaughtEventHandler OnCaught;
        public delegate void CaughtEventHandler(Catcher sender, Character target, bool hit);
    }
}
