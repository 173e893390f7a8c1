/*
 * Runs an electric stun device on the same four-state timed machine: open, closed, open-locked and
 * close-locked, each stored as a snapshot with a stop time. `OnInitialize` picks the starting
 * snapshot from the template and adds a widened trigger box. On the server, `OnUpdate` applies
 * opened or closed events once `Simulator.Time` passes the stop time, and `OnEventApplied` swaps
 * the snapshot and raises the C# events. While the device is open, the server hands any character
 * touching the base collider to its `ElectricityDeviceOperator` to start a stun. The template and
 * the eight snapshot and event classes are serialised with XML attributes and numbered Proto/Fb
 * fields.
 */
namespace Brivabex.Protocol.Battle
{
    using Brivabex.Physics;
    using Brivabex.Protocol.Battle.Physics;
    using Brivabex.Protocol.Utils;

    using FastBuff;

    using ProtoSharp;

    using XmlAttribute = System.Xml.Serialization.XmlAttributeAttribute;
    using XmlIgnore = System.Xml.Serialization.XmlIgnoreAttribute;

    public class ElectricityDevice : SceneElementComponent
    {
        public enum Direction
        {
            Horizontal,
            Vertical
        }

        public delegate void ElectricityDeviceEventHandler(ElectricityDevice sender);

        /// <summary>
        /// Cached in `OnInitialize` from the same `ElementTemplate` that the `Template` property
        /// casts on each read.
        /// </summary>
        private ElectricityDeviceTemplate m_template;

        /// <summary>
        /// Unit vector along the device axis: (1,0) for horizontal and (0,1) for vertical. Here it
        /// is used to widen the trigger.
        /// </summary>
        private Vector2D m_direction;

        /// <summary>
        /// Created in `OnInitialize` on the trigger layer and exposed through `Trigger`. The stun
        /// handlers listen on the base `Collider` instead.
        /// </summary>
        private BoxCollider m_trigger;

        /// <summary>
        /// 当电晕机制开启时
        /// </summary>
        public event ElectricityDeviceEventHandler OnOpened;

        /// <summary>
        /// 当电晕机制关闭时
        /// </summary>
        public event ElectricityDeviceEventHandler OnClosed;

        /// <summary>
        /// 当电晕机制开启状态被锁定时
        /// </summary>
        public event ElectricityDeviceEventHandler OnOpenLocked;

        /// <summary>
        /// 当电晕机制开启状态锁定解除时
        /// </summary>
        public event ElectricityDeviceEventHandler OnOpenUnlocked;

        /// <summary>
        /// 当电晕机制关闭状态锁定时
        /// </summary>
        public event ElectricityDeviceEventHandler OnCloseLocked;

        /// <summary>
        /// 当电晕机制关闭状态锁定解除时
        /// </summary>
        public event ElectricityDeviceEventHandler OnCloseUnlocked;

        /// <summary>
        /// 电设备是否是开启的
        /// </summary>
        public bool IsOpen
        {
            get { return State is ElectricityDeviceOpenSnapshot || State is ElectricityDeviceOpenLockedSnapshot; }
        }

        /// <summary>
        /// 电设备是否是关闭的
        /// </summary>
        public bool IsClosed
        {
            get { return State is ElectricityDeviceClosedSnapshot || State is ElectricityDeviceCloseLockedSnapshot; }
        }

        /// <summary>
        /// 电设备是否是开启锁住的
        /// </summary>
        public bool IsOpenLocked
        {
            get { return State is ElectricityDeviceOpenLockedSnapshot; }
        }

        /// <summary>
        ///  电设备是否是关闭锁住的
        /// </summary>
        public bool IsCloseLocked
        {
            get { return State is ElectricityDeviceCloseLockedSnapshot; }
        }

        /// <summary>
        /// 电设备是否是锁住的(不可开启或者关闭)
        /// </summary>
        public bool IsLocked
        {
            get { return State is ElectricityDeviceOpenLockedSnapshot || State is ElectricityDeviceCloseLockedSnapshot; }
        }

        /// <summary>
        /// 电触发用的BoxCollider
        /// </summary>
        public BoxCollider Trigger => m_trigger;

        /// <summary>
        /// 电晕机制的模版
        /// </summary>
        public ElectricityDeviceTemplate Template => (ElectricityDeviceTemplate)ElementTemplate;

        /// <summary>
        /// 电晕机制的方向
        /// </summary>
        public Vector2D DeviceDirection => m_direction;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // A hard cast, so a template of any other type throws `InvalidCastException`.
            m_template = (ElectricityDeviceTemplate)ElementTemplate;

            m_direction = m_template.Direction == Direction.Horizontal ? new Vector2D(1, 0) : new Vector2D(0, 1);

            var doorColliderTemplate = (BoxColliderTemplate)m_template.CreateCollider();
            // The trigger grows by `TriggerSize` on each side along the axis only. A vertical
            // device of size (1,3) with the default `TriggerSize` 0.5 gets a trigger of (1,4).
            m_trigger = Entity.AddComponent<BoxCollider>(new BoxColliderSettings
            {
                Center = doorColliderTemplate.Offset,
                Size = doorColliderTemplate.Size + m_direction * m_template.TriggerSize * 2,
                LayerId = (int)CollisionLayer.Trigger
            });
            // With both auto durations at their default of 0, the stop time is null and the device
            // stays in its initial state until an event changes it.
            if (m_template.InitialOpen)
            {
                State = new ElectricityDeviceOpenSnapshot
                {
                    StopTime = m_template.AutoCloseDuration <= 0
                        ? (uint?)null
                        : Simulator.Time + m_template.AutoCloseDuration
                };
            }
            else
            {
                State = new ElectricityDeviceClosedSnapshot
                {
                    StopTime = m_template.AutoOpenDuration <= 0
                        ? (uint?)null
                        : Simulator.Time + m_template.AutoOpenDuration
                };
            }

            // Enables updates so that the stop-time checks in `OnUpdate` can run.
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // 服务器处理角色进入和持续碰撞组件事件，使角色眩晕
            if (IsServer)
            {
                // The same handler runs on both enter and stay, so a character who is already
                // touching when the device opens is still caught on a later stay callback.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        protected override void OnDestroy()
        {
            // Mirrors the subscriptions made in `OnStart` under the same `IsServer` condition.
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            if (IsServer)
            {
                // `CanBeStun` rejects characters who are already stunned, which stops the stay
                // callback from restarting a stun on every contact frame.
                if (collider.IsCharacterCollider(out Character character) && CanBeStun(character))
                {
                    // The source id passed here comes from the owning entity.
                    character.ElectricityDeviceOperator.ApplyElectricStunStartedEvents((uint)Entity.Id);
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // A null stop time on the open or closed snapshot makes the lifted comparison
                // false, so no timer fires. Locked snapshots always hold a time, so every lock
                // eventually expires, into plain open or plain closed respectively.
                switch (State)
                {
                    case ElectricityDeviceOpenSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyClosedEvent();

                        break;

                    case ElectricityDeviceClosedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyOpenedEvent();

                        break;

                    case ElectricityDeviceOpenLockedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyOpenedEvent();

                        break;

                    case ElectricityDeviceCloseLockedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyClosedEvent();

                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case ElectricityDeviceOpenedEvent e:
                    OnElectricityDeviceOpenedEvent(e);

                    break;

                case ElectricityDeviceClosedEvent e:
                    OnElectricityDeviceClosedEvent(e);

                    break;

                case ElectricityDeviceOpenLockedEvent e:
                    OnElectricityDeviceOpenLockedEvent(e);

                    break;

                case ElectricityDeviceCloseLockedEvent e:
                    OnElectricityDeviceCloseLockedEvent(e);

                    break;
            }
        }

        private void OnElectricityDeviceOpenedEvent(ElectricityDeviceOpenedEvent e)
        {
            // Read before it is replaced, so the notification below can tell an unlock from a
            // normal opening.
            var state = State;

            State = new ElectricityDeviceOpenSnapshot
            {
                StopTime = e.StopTime
            };

            // From open-locked only `OnOpenUnlocked` fires. From closed only `OnOpened` fires.
            // From open nothing fires.
            if (state is ElectricityDeviceOpenLockedSnapshot)
                OnOpenUnlocked?.Invoke(this);
            else if (state is ElectricityDeviceClosedSnapshot)
                OnOpened?.Invoke(this);
        }

        private void OnElectricityDeviceClosedEvent(ElectricityDeviceClosedEvent e)
        {
            var state = State;

            State = new ElectricityDeviceClosedSnapshot
            {
                StopTime = e.StopTime
            };

            // From close-locked only `OnCloseUnlocked` fires. From open only `OnClosed` fires.
            // From closed nothing fires.
            if (state is ElectricityDeviceCloseLockedSnapshot)
                OnCloseUnlocked?.Invoke(this);
            else if (state is ElectricityDeviceOpenSnapshot)
                OnClosed?.Invoke(this);
        }

        private void OnElectricityDeviceOpenLockedEvent(ElectricityDeviceOpenLockedEvent e)
        {
            // Only `OnOpenLocked` is raised, even if the device was closed before, so `OnOpened`
            // listeners are not told about this change.
            State = new ElectricityDeviceOpenLockedSnapshot
            {
                StopTime = e.StopTime
            };

            OnOpenLocked?.Invoke(this);
        }

        private void OnElectricityDeviceCloseLockedEvent(ElectricityDeviceCloseLockedEvent e)
        {
            // Only `OnCloseLocked` is raised, even if the device was open before.
            State = new ElectricityDeviceCloseLockedSnapshot
            {
                StopTime = e.StopTime
            };

            OnCloseLocked?.Invoke(this);
        }

        /// <summary>
        /// The stop time schedules the automatic close, counted from now. With `AutoCloseDuration`
        /// 0 it is null, and the device stays open until another event arrives.
        /// </summary>
        internal void ApplyOpenedEvent()
        {
            ApplyEvent(new ElectricityDeviceOpenedEvent
            {
                StopTime = m_template.AutoCloseDuration <= 0
                    ? (uint?)null
                    : Simulator.Time + m_template.AutoCloseDuration
            });
        }

        private void ApplyClosedEvent()
        {
            ApplyEvent(new ElectricityDeviceClosedEvent
            {
                StopTime = m_template.AutoOpenDuration <= 0
                    ? (uint?)null
                    : Simulator.Time + m_template.AutoOpenDuration
            });
        }

        /// <summary>
        /// The lock end is always the current time plus `OpenLockDuration`. A duration of 0 ends
        /// the lock on the next server update after time advances.
        /// </summary>
        internal void ApplyOpenLockedEvent()
        {
            ApplyEvent(new ElectricityDeviceOpenLockedEvent
            {
                StopTime = Simulator.Time + m_template.OpenLockDuration
            });
        }

        internal void ApplyCloseLockedEvent()
        {
            ApplyEvent(new ElectricityDeviceCloseLockedEvent
            {
                StopTime = Simulator.Time + m_template.CloseLockDuration
            });
        }

        /// <summary>
        /// 电晕机制能不能被开门
        /// </summary>
        internal bool CanBeOpened(ElectricityDeviceOperator @operator)
        {
            // Only the plain closed state passes: a close-locked device is closed but locked.
            // `CanOpen` further requires a non-zero `OpenLockDuration`.
            if (IsLocked || !IsClosed || !m_template.CanOpen)
                return false;

            return true;
        }

        /// <summary>
        /// 电晕机制能不能被关门
        /// </summary>
        internal bool CanBeClosed(ElectricityDeviceOperator @operator)
        {
            // Only the plain open state passes, and `CanClose` requires a non-zero
            // `CloseLockDuration`.
            if (IsLocked || !IsOpen || !m_template.CanClose)
                return false;

            return true;
        }

        /// <summary>
        /// A stun needs an open or open-locked device and a character who is not already stunned,
        /// not underground, and not part-way through a `ClimbOverWall` climb.
        /// </summary>
        private bool CanBeStun(Character character)
        {
            if (!IsOpen || character.ElectricityDeviceOperator.IsStun || character.ElectricityDeviceOperator.IsUnderGround)
                return false;

            if (character.CharacterSkill is ClimbOverWall skill && skill.IsClimbing)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Each field is written as an XML attribute and also carries Proto and Fb field numbers. Those
    /// numbers identify fields in serialised data, so an existing number must not be reassigned to
    /// another field.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceTemplate : SceneElementTemplate
    {
        /// <summary>
        /// 电晕机制的方向
        /// </summary>
        [XmlAttribute]
        [ProtoField(1)]
        [FbField(1)]
        public ElectricityDevice.Direction Direction;

        /// <summary>
        /// 自动开门的时间（默认一直关闭）
        /// </summary>
        [XmlAttribute]
        [ProtoField(2)]
        [FbField(2)]
        public uint AutoOpenDuration = 0;

        /// <summary>
        /// 自动关门的时间（默认一直开启）
        /// </summary>
        [XmlAttribute]
        [ProtoField(3)]
        [FbField(3)]
        public uint AutoCloseDuration = 0;

        /// <summary>
        /// 开门锁定的时间（默认不锁定）
        /// </summary>
        [XmlAttribute]
        [ProtoField(4)]
        [FbField(4)]
        public uint OpenLockDuration = 0;

        /// <summary>
        /// 关门锁定的时间（默认不锁定）
        /// </summary>
        [XmlAttribute]
        [ProtoField(5)]
        [FbField(5)]
        public uint CloseLockDuration = 0;

        /// <summary>
        /// 初始门的状态是开启的
        /// </summary>
        [XmlAttribute]
        [ProtoField(6)]
        [FbField(6)]
        public bool InitialOpen = false;

        /// <summary>
        /// 触发开关门触碰盒的大小
        /// </summary>
        [XmlAttribute]
        [ProtoField(7)]
        [FbField(7)]
        public float TriggerSize = 0.5f;

        /// <summary>
        /// 角色接近电供器后的眩晕的Buff的模版ID
        /// </summary>
        [XmlAttribute]
        [ProtoField(8)]
        [FbField(8)]
        public string StunBuffTemplateId = "ElectricityStun";

        /// <summary>
        /// 角色接近电供器后的眩晕的Buff持续的时间
        /// </summary>
        [XmlAttribute]
        [ProtoField(9)]
        [FbField(9)]
        public uint StunBuffDuration = 2000;

        /// <summary>
        /// 角色眩晕时向反方向击飞的距离
        /// </summary>
        [XmlAttribute]
        [ProtoField(10)]
        [FbField(10)]
        public float HitDistance = 1.0f;

        /// <summary>
        /// A space-separated list that `Validate` splits into `ImmuneBuffSkills`. It is optional
        /// and may be left null.
        /// </summary>
        [XmlAttribute]
        [ProtoField(11, Rule = ProtoFieldRule.Optional)]
        [FbField(11, Rule = FbFieldRule.Optional)]
        public string CanImmuneBuffSkills;

        /// <summary>
        /// A space-separated list that `Validate` splits into `InterruptSkills`. It is optional and
        /// may be left null.
        /// </summary>
        [XmlAttribute]
        [ProtoField(12, Rule = ProtoFieldRule.Optional)]
        [FbField(12, Rule = FbFieldRule.Optional)]
        public string CanInterruptSkills;

        /// <summary>
        /// Checks the collider, the direction, the stun buff id, the stun duration and the hit
        /// distance, using the quoted labels in its messages. It then parses the two skill lists,
        /// so those arrays are only filled after a call here.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            ValidateColliderExists();

            Direction.ValidateIsDefined("方向");

            StunBuffTemplateId.ValidateNotEmpty("眩晕 Buff ID");
            StunBuffDuration.ValidateNotZero("眩晕 Buff 时间（毫秒）");

            HitDistance.ValidateGreaterThanZero("击飞距离");

            // The split uses single spaces and `?.`. A null list stays null, "a b" becomes two
            // entries, and "a  b" yields an empty middle entry.
            ImmuneBuffSkills = CanImmuneBuffSkills?.Split(' ');
            InterruptSkills = CanInterruptSkills?.Split(' ');
        }

        /// <summary>
        /// Set only by `Validate`, and null before it runs or when the matching string is null.
        /// </summary>
        public string[] ImmuneBuffSkills { get; private set; }
        public string[] InterruptSkills { get; private set; }

        /// <summary>
        /// Manual opening is allowed exactly when an open-lock duration is set, and manual closing
        /// when a close-lock duration is set.
        /// </summary>
        [XmlIgnore]
        public bool CanOpen => OpenLockDuration != 0;

        [XmlIgnore]
        public bool CanClose => CloseLockDuration != 0;
    }

    /// <summary>
    /// `StopTime` is optional on the open and closed snapshots: null means no automatic change of
    /// state.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceOpenSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceClosedSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceOpenLockedSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// The locked snapshots require a `StopTime`, because every lock has an end.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceCloseLockedSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// The event classes carry the same `StopTime` rule as the snapshots, and `OnEventApplied`
    /// copies that value into the new snapshot unchanged.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceOpenedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceClosedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceOpenLockedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage]
    [FbMessage]
    public class ElectricityDeviceCloseLockedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint StopTime;
    }
}
