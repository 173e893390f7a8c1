/*
 * Implements a teleport-door skill as a state machine in which only the server decides when to
 * advance. Starting the skill creates a door item at the character's position and enters a
 * releasing state that holds the door's entity id. A release command received while releasing
 * sinks the character into the ground with two buffs until a stop time. When that time passes, the
 * character comes out of the ground, teleported to the door if it still exists, and a final
 * timeout interrupts the skill, which removes the door. OnEventApplied has no server check, so the
 * state transitions run wherever these events are applied.
 */
using FastBuff;
using ProtoSharp;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class AnywhereTemplate : SkillTemplate
    {
        /// <summary>
        /// 传送门模板标识
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public string ItemTemplateId = null;
        
        /// <summary>
        /// 传送门消失的间隔时间（毫秒）
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public uint ItemExistenceDuration = 0;
        
        /// <summary>
        /// 释放时间（毫秒）
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public uint ReleaseDuration = 0;

        /// <summary>
        /// 传送的 BUFF 模板标识
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public string AnywhereBuffTemplateId = "Anywhere";
        
        /// <summary>
        /// 传送后的 无敌BUFF 模板标识
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public string AnywhereInvincibleBuffTemplateId = "Invincible";

        /// <summary>
        /// 传送的Buff持续时间（毫秒）
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        [System.Xml.Serialization.XmlAttributeAttribute]
        public uint AnywhereBuffDuration = 1000;
        
        /// <summary>
        /// Runs the base checks first, then requires every id here to be non-empty and every
        /// duration to be nonzero, since each duration is added to the current time to form a stop
        /// time.
        /// </summary>
        public override void Validate()
        {
            // 验证 SkillTemplate 的数据
            base.Validate();
            
            // 验证 AnywhereTemplate
            ItemTemplateId.ValidateNotEmpty("传送门的ID");
            ItemExistenceDuration.ValidateNotZero("传送门消失的间隔时间");
            ReleaseDuration.ValidateNotZero("技能的持续时间（毫秒）");
            AnywhereBuffTemplateId.ValidateNotEmpty("传送的Buff");
            AnywhereInvincibleBuffTemplateId.ValidateNotEmpty("传送的无敌Buff");
            AnywhereBuffDuration.ValidateNotZero("传送的Buff持续时间（毫秒）");
        }
    }

    // 场景快照
    [ProtoMessage]
    [FbMessage]
    public class AnywhereReleasingSnapshot : SkillReleasingSnapshot
    {
        /// <summary>
        /// Id of the door item created when the skill started; the cached door lookup matches the
        /// door against this id.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint AnywhereDoorEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class AnywhereIntoGroundSnapshot : SkillSnapshot
    {
        /// <summary>
        /// Simulator time after which the server's update moves the character out of the ground; it
        /// is the current time plus AnywhereBuffDuration.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
        
        /// <summary>
        /// Copied from the releasing snapshot rather than from the event, which carries no door id.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint AnywhereDoorEntityId;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class AnywhereOutGroundSnapshot : SkillSnapshot
    {
        /// <summary>
        /// Simulator time after which the server's update interrupts the skill.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
        
        /// <summary>
        /// Carried over from the into-ground snapshot so the door can still be found and removed on
        /// interruption.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint AnywhereDoorEntityId;
    }

    // 事件
    [ProtoMessage]
    [FbMessage]
    public class AnywhereReleasingEvent : SkillReleasingStartedEvent
    {
        /// <summary>
        /// Taken from the entity-created event in ApplyAnywhereDoorEvent and copied into the new
        /// releasing snapshot.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint AnywhereDoorEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class AnywhereIntoGroundEvent : Event.IArgs
    {
        /// <summary>
        /// Only the stop time travels with this event; the door id is taken from the releasing
        /// snapshot it replaces.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class AnywhereOutGroundEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }
    
    public sealed class Anywhere : Skill, ISkillReleasable, ICountDownProgress
    {
        #region 主事件
        
        /// <summary>
        /// The door argument comes from the AnywhereDoor property, so it is null when the door
        /// cannot be found.
        /// </summary>
        public delegate void AnywhereEventHandler(Anywhere sender, AnywhereDoor door);
        
        // 进入地面
        public event AnywhereEventHandler OnInGroundStarted;
        
        // 摆脱地面
        public event AnywhereEventHandler OnOutGroundStarted;
        
        #endregion
        
        #region 生命周期
        
        /// <summary>
        /// The first lambda accepts a cached door only if its id equals the door id in the current
        /// Anywhere snapshot, and accepts only null in any other state. The second lambda looks the
        /// door up in the scene by that same id. Both read State when called, so a state change
        /// alters which door is valid.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // 在线状态下，创建传送门时候，可能处于一种『距离过远』的状态，此时即便使用 World 来查询，也无法获取数据
            // 这里需要预处理一下，
            m_anywhereDoor = new CachedProperty<AnywhereDoor>(
                v => this.State switch {
                    AnywhereReleasingSnapshot s => v != null && v.Entity.Id == s.AnywhereDoorEntityId,
                    AnywhereIntoGroundSnapshot s=> v != null && v.Entity.Id == s.AnywhereDoorEntityId,
                    AnywhereOutGroundSnapshot s => v != null && v.Entity.Id == s.AnywhereDoorEntityId,
                    _ => v == null
                }, 
            () => this.State switch
            {
                AnywhereReleasingSnapshot s => Scene.FindEntity<Item, AnywhereDoor>(s.AnywhereDoorEntityId),
                AnywhereIntoGroundSnapshot s => Scene.FindEntity<Item, AnywhereDoor>(s.AnywhereDoorEntityId),
                AnywhereOutGroundSnapshot s => Scene.FindEntity<Item, AnywhereDoor>(s.AnywhereDoorEntityId),
                _ => null
            });
        }
        
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            // The door and the releasing state are produced only on the server at skill start.
            if (IsServer) ApplyAnywhereDoorEvent();
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            if (IsServer)
            {
                // 只有服务器处理发射指令
                switch (args)
                {
                    case ReleaseSkillCommand _:
                        // A release command is consumed here even when CanRelease is false; the
                        // return keeps it from reaching the base handler.
                        if (CanRelease()) ApplyAnywhereInGroundEvent();
                        return;
                }
            }
            base.OnCommandReceived(args);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    // Example: with ReleaseDuration 3000 started at time 10000, StopTime is 13000.
                    // If no release arrives, the skill is interrupted on the first update after
                    // 13000. The comparison is strict, so nothing happens at exactly 13000.
                    case AnywhereReleasingSnapshot s when Simulator.Time > s.StopTime:
                        InterruptSkill();
                        break;
                    // Example: sinking at time 20000 with AnywhereBuffDuration 1000 gives StopTime
                    // 21000, so the character comes out on the first update past 21000.
                    case AnywhereIntoGroundSnapshot s when Simulator.Time > s.StopTime:
                        ApplyAnywhereOutGroundEvent();
                        break;
                    case AnywhereOutGroundSnapshot s when Simulator.Time > s.StopTime:
                        InterruptSkill();
                        break;
                }
            }
        }

        protected override void OnSkillInterrupted()
        {
            base.OnSkillInterrupted();
            // Removes the door from whichever state the interruption happens in.
            ApplyAnywhereDoorRemovedEvent();
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            // Each event is accepted only in the state listed for it. Anything unmatched falls
            // through to the base handler.
            switch (State)
            {
                case SkillIdleSnapshot _:
                    switch (args)
                    {
                        case AnywhereReleasingEvent e:
                            // 应用释放时应用快照
                            State = new AnywhereReleasingSnapshot{StopTime = e.StopTime, AnywhereDoorEntityId = e.AnywhereDoorEntityId};
                            OnReleasingStarted?.Invoke(this); // 通知已经开始
                            return;
                    }
                    break;
                case AnywhereReleasingSnapshot s:
                    switch (args)
                    {
                        case AnywhereIntoGroundEvent e:
                            // 应用释放时应用快照
                            State = new AnywhereIntoGroundSnapshot{StopTime = e.StopTime, AnywhereDoorEntityId = s.AnywhereDoorEntityId};
                            // The door is read after State is replaced, so the lookup uses the new
                            // snapshot's id, which equals the previous one.
                            OnInGroundStarted?.Invoke(this, AnywhereDoor); // 通知已经开始
                            return;
                        // A cooldown arriving while still releasing is handled here instead of
                        // falling through to the base handler.
                        case SkillCooldownStartedEvent e:
                            OnSkillCooldownStartedEvent(e);
                            return;
                    }
                    break;
                case AnywhereIntoGroundSnapshot s:
                    switch (args)
                    {
                        case AnywhereOutGroundEvent e:
                            // 应用释放时应用快照
                            State = new AnywhereOutGroundSnapshot{StopTime = e.StopTime, AnywhereDoorEntityId = s.AnywhereDoorEntityId};
                            OnOutGroundStarted?.Invoke(this, AnywhereDoor); // 通知已经开始
                            return;
                    }
                    break;
                case AnywhereOutGroundSnapshot _:
                    switch (args)
                    {
                        case SkillCooldownStartedEvent e:
                            OnSkillCooldownStartedEvent(e);
                            return;
                    }
                    break;
            }
            base.OnEventApplied(args);
        }
        #endregion
        
        // 应用事件
        private void ApplyAnywhereDoorEvent() 
        {
            // The door item expires ItemExistenceDuration after creation and is owned by the
            // character. It is applied to the scene before the releasing event that records its
            // id.
            var doorEvent = Scene.CreateEntityCreatedEvent(new ItemSettings
            {
                TemplateId = TheTemplate.ItemTemplateId,
                Position = Transform.Position,
                RotationAngle = Transform.RotationAngle,
                OwnerEntityId = Character.Id,
                EndTime = Simulator.Time+TheTemplate.ItemExistenceDuration
            });
            Scene.ApplyEvent(doorEvent);
            ApplyEvent(new AnywhereReleasingEvent{StopTime = Simulator.Time + TheTemplate.ReleaseDuration, AnywhereDoorEntityId = doorEvent.EntityId});
        }
        
        private void ApplyAnywhereInGroundEvent()
        {
            Motion.ApplyResetMoveInputEvent(); // 覆盖技能的输入时间，防止消耗技能时间
            // Both buffs and the into-ground stop time share this one end time.
            var time = Simulator.Time + TheTemplate.AnywhereBuffDuration;
            BuffManager.ApplyBuffAddedEvent(TheTemplate.AnywhereBuffTemplateId, Id, time, 1);
            BuffManager.ApplyBuffAddedEvent(TheTemplate.AnywhereInvincibleBuffTemplateId, Id, time, 1);
            ApplyEvent(new AnywhereIntoGroundEvent{StopTime = time});
        }
        
        private void ApplyAnywhereOutGroundEvent()
        {
            // Read once so the null check and the teleport use the same door.
            var anywhere = AnywhereDoor;
            // 传送门可能由于服务端逻辑被销毁，需要考虑这种情况，直接跳到下一个状态
            if (anywhere != null)
                Character.Transform.ApplyTransformTeleportedEvent(anywhere.Transform.Position, Character.Transform.RotationAngle);

            // The same two buffs are added again, ending when the out-ground phase ends.
            var time = Simulator.Time + TheTemplate.AnywhereBuffDuration;
            BuffManager.ApplyBuffAddedEvent(TheTemplate.AnywhereBuffTemplateId, Id, time, 1);
            BuffManager.ApplyBuffAddedEvent(TheTemplate.AnywhereInvincibleBuffTemplateId, Id, time, 1);
            ApplyEvent(new AnywhereOutGroundEvent{StopTime = time});
        }
        
        private void ApplyAnywhereDoorRemovedEvent()
        {
            // 传送门可能由于服务端逻辑被销毁，需要考虑这种情况
            var anywhereDoor = AnywhereDoor;
            // Nothing is removed when the door is already gone or the state holds no door id.
            if (anywhereDoor == null) return;
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(anywhereDoor.Entity.Id));
        }

        // 职能方法
        public bool CanRelease()
        {
            // 是否满足释放条件（只有服务器端处理）
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver && State is AnywhereReleasingSnapshot;
        }

        /// <summary>
        /// Explicit interface implementation, so the release command is built only through
        /// ISkillReleasable.
        /// </summary>
        Command.IArgs ISkillReleasable.CreateReleaseCommand()
        {
            return new ReleaseSkillCommand();
        }
        
        // 属性
        internal AnywhereTemplate TheTemplate => (AnywhereTemplate) SkillTemplate;

        private CachedProperty<AnywhereDoor> m_anywhereDoor;
        internal AnywhereDoor AnywhereDoor => m_anywhereDoor.GetValue();

        /// <summary>
        /// Counts down only during the releasing phase and is null in every other state. Example:
        /// StopTime 13000 at time 12000 gives 1000 remaining out of a TotalDuration of 3000.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration => State is AnywhereReleasingSnapshot s ? MathUtils.SafeSub(s.StopTime.Value, Simulator.Time) : null;
        uint? ICountDownProgress.TotalDuration => State is AnywhereReleasingSnapshot ? TheTemplate.ReleaseDuration : null;
    }
}
