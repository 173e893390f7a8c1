/*
 * Drives a door as a timed state machine with four states: open, closed, open-locked and
 * close-locked. Each state is held as a snapshot in `State` with an optional `StopTime`.
 * `OnInitialize` picks the starting state and builds a widened trigger box. On the server,
 * `OnUpdate` compares `Simulator.Time` with `StopTime` and applies opened or closed events when it
 * passes. `OnEventApplied` is the only place that replaces the snapshot after start-up, and it
 * raises the matching C# events. While the door is closed, the server pushes grounded living
 * characters out of the door collider and stuns them. Clients instead raise `OnBlocked` when such
 * a character enters the trigger.
 */
namespace Brivabex.Protocol.Battle
{
    using Brivabex.Physics;
    using Brivabex.Protocol.Battle.Physics;
    using Brivabex.Protocol.Utils;

    public sealed class Door : SceneElementComponent
    {
        /// <summary>
        /// Selects the axis stored in `m_direction`: horizontal maps to (1,0) and vertical to
        /// (0,1).
        /// </summary>
        public enum Direction
        {
            Horizontal,
            Vertical
        }

        public delegate void DoorEventHandler(Door sender);

        public delegate void DoorCharacherEventHandler(Door sender, Character character);

        private DoorTemplate m_template;

        /// <summary>
        /// Unit vector along the door axis. It widens the trigger box and sets the reference line
        /// for the push-out angle in `Blocker_OnCollisionStay`.
        /// </summary>
        private Vector2D m_direction;

        /// <summary>
        /// Added to the entity as a separate component in `OnInitialize`, on the trigger layer. It
        /// is distinct from the base `Collider` that the server listens to.
        /// </summary>
        private BoxCollider m_trigger;

        /// <summary>
        /// 当门开启时
        /// </summary>
        public event DoorEventHandler OnOpened;

        /// <summary>
        /// 当门关闭时
        /// </summary>
        public event DoorEventHandler OnClosed;

        /// <summary>
        /// 当门被开启锁住时
        /// </summary>
        public event DoorEventHandler OnOpenLocked;

        /// <summary>
        /// 当门被解除开启锁住时
        /// </summary>
        public event DoorEventHandler OnOpenUnlocked;

        /// <summary>
        /// 当门被关闭锁住时
        /// </summary>
        public event DoorEventHandler OnCloseLocked;

        /// <summary>
        /// 当门被解除关闭锁住时
        /// </summary>
        public event DoorEventHandler OnCloseUnlocked;

        /// <summary>
        /// 角色靠近关闭状态门触发
        /// </summary>
        public event DoorCharacherEventHandler OnBlocked;

        /// <summary>
        /// 门是否是开启的
        /// </summary>
        public bool IsOpen
        {
            // The open and closed checks each cover the locked variant as well, so exactly one of
            // `IsOpen` and `IsClosed` is true whenever `State` holds one of the four door
            // snapshots.
            get { return State is DoorOpenSnapshot || State is DoorOpenLockedSnapshot; }
        }

        /// <summary>
        /// 门是否是关闭的
        /// </summary>
        public bool IsClosed
        {
            get { return State is DoorClosedSnapshot || State is DoorCloseLockedSnapshot; }
        }

        /// <summary>
        /// 门是否是开启锁住的
        /// </summary>
        public bool IsOpenLocked
        {
            get { return State is DoorOpenLockedSnapshot; }
        }

        /// <summary>
        /// 门是否是关闭锁住的
        /// </summary>
        public bool IsCloseLocked
        {
            get { return State is DoorCloseLockedSnapshot; }
        }

        /// <summary>
        /// 门是否是锁住的(不可开启或者关闭)
        /// </summary>
        public bool IsLocked
        {
            get { return State is DoorOpenLockedSnapshot || State is DoorCloseLockedSnapshot; }
        }

        /// <summary>
        /// 开关门触发用的BoxCollider
        /// </summary>
        public BoxCollider Trigger => m_trigger;

        /// <summary>
        /// 门的模版
        /// </summary>
        public DoorTemplate Template => m_template;

        /// <summary>
        /// 门的方向
        /// </summary>
        internal Vector2D DoorDirection => m_direction;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // A hard cast, so any `ElementTemplate` that is not a `DoorTemplate` throws
            // `InvalidCastException` here.
            m_template = (DoorTemplate)ElementTemplate;

            m_direction = m_template.Direction == Direction.Horizontal ? new Vector2D(1, 0) : new Vector2D(0, 1);

            var doorColliderTemplate = (BoxColliderTemplate)m_template.CreateCollider();
            // The trigger grows only along the door axis, by `TriggerSize` on each side. For
            // example, a horizontal door of size (4,1) with `TriggerSize` 0.5 gets a trigger of
            // (5,1) at the same offset.
            m_trigger = Entity.AddComponent<BoxCollider>(new BoxColliderSettings
            {
                Center = doorColliderTemplate.Offset,
                Size = doorColliderTemplate.Size + m_direction * m_template.TriggerSize * 2,
                LayerId = (int)CollisionLayer.Trigger
            });
            // A duration of 0 or less gives a null `StopTime`, so the state never changes by
            // itself. With `Time` 10000 and `AutoCloseDuration` 3000, the door starts open and
            // closes on the first server update after 13000.
            if (m_template.InitialOpen)
            {
                State = new DoorOpenSnapshot
                {
                    StopTime = m_template.AutoCloseDuration <= 0
                        ? (uint?)null
                        : Simulator.Time + m_template.AutoCloseDuration
                };
            }
            else
            {
                State = new DoorClosedSnapshot
                {
                    StopTime = m_template.AutoOpenDuration <= 0
                        ? (uint?)null
                        : Simulator.Time + m_template.AutoOpenDuration
                };
            }

            // Enables updates so that the `StopTime` checks in `OnUpdate` can run.
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // 客户端处理角色进入碰撞触发回调事件
            if (IsClient)
            {
                // Clients listen on the widened trigger, which raises `OnBlocked` before the
                // character reaches the door body.
                m_trigger.OnCollisionEnter += Client_OnCollisionEnter;
            }

            // 服务器处理角色长时间碰撞组件事件，阻止角色继续移动
            if (IsServer)
            {
                // The server listens on the base `Collider` rather than the trigger, so the
                // push-out only happens on real contact with the door.
                Collider.OnCollisionStay += Blocker_OnCollisionStay;
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribes under the same `IsClient`/`IsServer` conditions used in `OnStart`, so
            // each handler added there is removed.
            if (IsClient)
            {
                m_trigger.OnCollisionEnter -= Client_OnCollisionEnter;
            }

            if (IsServer)
            {
                Collider.OnCollisionStay -= Blocker_OnCollisionStay;
            }

            base.OnDestroy();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // A comparison against a null `StopTime` is false, so timers without a stop time
                // never fire. An expired open-lock returns the door to plain open, and an expired
                // close-lock returns it to plain closed.
                switch (State)
                {
                    case DoorOpenSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyClosedEvent();

                        break;

                    case DoorClosedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyOpenedEvent();

                        break;

                    case DoorOpenLockedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyOpenedEvent();

                        break;

                    case DoorCloseLockedSnapshot snapshot:
                        if (Simulator.Time > snapshot.StopTime) ApplyClosedEvent();

                        break;
                }
            }
        }

        /// <summary>
        /// 角色碰撞触发回调
        /// </summary>
        private void Client_OnCollisionEnter(Collider collider)
        {
            // `IsClosed` already includes the close-locked state, so both closed states block. A
            // dead or airborne character raises nothing.
            if (IsClient && (IsClosed || IsCloseLocked))
                if (collider.IsCharacterCollider(out Character character) && character.Life.IsAlive)
                {
                    if (character.DoorOperator.IsGround)
                        OnBlocked?.Invoke(this, character);
                }
        }

        /// <summary>
        /// 持续碰撞阻挡器
        /// </summary>
        private void Blocker_OnCollisionStay(Collider collider)
        {
            // `IsClosed` covers both closed states, so a close-locked door pushes characters out
            // too.
            if (IsServer && IsClosed)
            {
                if (collider.IsCharacterCollider(out Character character) &&
                    character.DoorOperator.IsGround &&
                    character.Life.IsAlive)
                {
                    // Both positions are collider centres in world space, so the vector between
                    // them ignores any offset of either collider from its transform.
                    var doorPosition = Transform.Position + BoxCollider.Center;
                    var characterPosition = character.Transform.Position + character.Collider.Center;

                    // 角色到门柱的向量
                    var direction = characterPosition - doorPosition;

                    // 计算角度大于90时到另一端的反方向用于推动角色
                    var angle = MathUtils.GetAngleBetween(m_direction, direction);
                    // The angle decides which side of the door the character is on. For a
                    // horizontal door with the character at (+2,+1) from the centre, the angle is
                    // about 27 degrees, giving a sign of +1. At (-2,+1) it is about 153 degrees,
                    // giving -1.
                    int directionSign = angle < 90 ? 1 : -1;

                    if (m_template.Direction == Direction.Horizontal)
                    {
                        // Only the coordinate on the door axis moves: the character is placed just
                        // past the door edge plus its radius and a 0.05 gap. For example, a door
                        // centre X of 10, width 4 and radius 0.5 give an X of 12.55 or 7.45.
                        characterPosition.X = doorPosition.X + directionSign * (BoxCollider.Size.X / 2.0f + character.Collider.Radius + 0.05f);
                    }
                    else
                    {
                        characterPosition.Y = doorPosition.Y + directionSign * (BoxCollider.Size.Y / 2.0f + character.Collider.Radius + 0.05f);
                    }

                    // The buff is keyed to the door's `Id` and expires at `Simulator.Time` plus
                    // `StunBuffDuration`. It is skipped when `CanAddBuff` is false, but the
                    // push-out below still happens.
                    if (character.BuffManager.CanAddBuff())
                        character.BuffManager.ApplyBuffAddedEvent(
                            m_template.StunBuffTemplateId,
                            (uint)Id,
                            Simulator.Time + m_template.StunBuffDuration,
                            1);

                    // 被眩晕的角色客户端表现移动使用
                    Transform transform = character.VehicleDriver != null && character.VehicleDriver.IsDriving
                        ? character.VehicleDriver.Vehicle.Transform
                        : character.Transform;

                    // Subtracting the collider centre turns the target centre back into a
                    // transform position. `SolvePosition` then adjusts it against the normal
                    // blocking layers. The `left` and `right` outputs are not read.
                    var position = CollisionSolver.SolvePosition(character.Collider, characterPosition - character.Collider.Center, CharacterMotionController.NormalBlockLayerMask, out bool left, out bool right);

                    // Teleports the vehicle when the character is driving one, and the character
                    // otherwise. The rotation stays the same.
                    transform.ApplyEvent(new TransformTeleportedEvent
                    {
                        Position = position,
                        RotationAngle = transform.RotationAngle
                    });
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Event types not listed here pass through to the base class only.
            switch (args)
            {
                case DoorOpenedEvent e:
                    OnDoorOpenedEvent(e);

                    break;

                case DoorClosedEvent e:
                    OnDoorClosedEvent(e);

                    break;

                case DoorOpenLockedEvent e:
                    OnDoorOpenLockedEvent(e);

                    break;

                case DoorCloseLockedEvent e:
                    OnDoorCloseLockedEvent(e);

                    break;
            }
        }

        private void OnDoorOpenedEvent(DoorOpenedEvent e)
        {
            // The previous snapshot must be read before it is overwritten, because the
            // notification raised below depends on it.
            var state = State;

            State = new DoorOpenSnapshot
            {
                StopTime = e.StopTime
            };

            // Coming from open-locked raises only `OnOpenUnlocked`. Coming from closed raises
            // `OnOpened`. Coming from open raises nothing, so re-applying an open event is silent.
            if (state is DoorOpenLockedSnapshot)
                OnOpenUnlocked?.Invoke(this);
            else if (state is DoorClosedSnapshot)
                OnOpened?.Invoke(this);
        }

        private void OnDoorClosedEvent(DoorClosedEvent e)
        {
            var state = State;

            State = new DoorClosedSnapshot
            {
                StopTime = e.StopTime
            };

            // Mirrors the opened case: close-locked leads to `OnCloseUnlocked`, open leads to
            // `OnClosed`, and closed leads to nothing.
            if (state is DoorCloseLockedSnapshot)
                OnCloseUnlocked?.Invoke(this);
            else if (state is DoorOpenSnapshot)
                OnClosed?.Invoke(this);
        }

        /// <summary>
        /// Raises `OnOpened` and then `OnOpenLocked` whatever the previous state was, so listeners
        /// see an open even when the door was already open.
        /// </summary>
        private void OnDoorOpenLockedEvent(DoorOpenLockedEvent e)
        {
            State = new DoorOpenLockedSnapshot
            {
                StopTime = e.StopTime
            };

            OnOpened?.Invoke(this);

            OnOpenLocked?.Invoke(this);
        }

        private void OnDoorCloseLockedEvent(DoorCloseLockedEvent e)
        {
            State = new DoorCloseLockedSnapshot
            {
                StopTime = e.StopTime
            };

            OnClosed?.Invoke(this);

            OnCloseLocked?.Invoke(this);
        }

        /// <summary>
        /// Called internally and from the `OnUpdate` timers. The new `StopTime` starts the
        /// auto-close countdown from now, or is null when `AutoCloseDuration` is 0 or less.
        /// </summary>
        internal void ApplyOpenedEvent()
        {
            ApplyEvent(new DoorOpenedEvent
            {
                StopTime = m_template.AutoCloseDuration <= 0
                    ? (uint?)null
                    : Simulator.Time + m_template.AutoCloseDuration
            });
        }

        private void ApplyClosedEvent()
        {
            ApplyEvent(new DoorClosedEvent
            {
                StopTime = m_template.AutoOpenDuration <= 0
                    ? (uint?)null
                    : Simulator.Time + m_template.AutoOpenDuration
            });
        }

        /// <summary>
        /// Lock events always carry a stop time. With `OpenLockDuration` 0, `StopTime` equals the
        /// current time, so the lock ends on the next server update where time has advanced.
        /// </summary>
        internal void ApplyOpenLockedEvent()
        {
            ApplyEvent(new DoorOpenLockedEvent
            {
                StopTime = Simulator.Time + m_template.OpenLockDuration
            });
        }

        internal void ApplyCloseLockedEvent()
        {
            ApplyEvent(new DoorCloseLockedEvent
            {
                StopTime = Simulator.Time + m_template.CloseLockDuration
            });
        }

        /// <summary>
        /// 门能不能被开门
        /// </summary>
        internal bool CanBeOpened(DoorOperator @operator)
        {
            // Because `IsClosed` includes close-locked and `IsLocked` excludes it, only a plain
            // closed door passes, and only if its template allows opening.
            if (IsLocked || !IsClosed || !m_template.CanOpen)
                return false;

            return true;
        }

        /// <summary>
        /// 门能不能被关门
        /// </summary>
        internal bool CanBeClosed(DoorOperator @operator)
        {
            // Only a plain open door passes, and only if its template allows closing.
            if (IsLocked || !IsOpen || !m_template.CanClose)
                return false;

            return true;
        }
    }
}
