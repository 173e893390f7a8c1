/*
 * Lets a character drive a vehicle by switching between two snapshot states: not driving and
 * driving a given vehicle id. Both states share the same CanDriveVehicle modifier property. On the
 * server, touching a drivable vehicle starts driving. Death or an AbortDrivingVehicleCommand ends
 * it. The client only raises the vehicle's OnDrivenFailed when driving cannot start. The Apply
 * methods push follow-mode, transform, collider, own and vehicle events in a fixed order.
 * OnEventApplied performs the actual state swap and raises OnDrivingStarted or OnDrivingCompleted.
 */
using ProtoSharp;
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [FbMessage]
    public sealed class VehicleDriverSettings : SimulatorObject.ISettings
    {

    }

    /// <summary>
    /// Not-driving state. It carries only the modifier-based permission.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public sealed class NotDrivingVehicleSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public ChangableBooleanProperty CanDriveVehicle;
    }

    /// <summary>
    /// Driving state. VehicleEntityId is what the Vehicle property resolves.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public sealed class DrivingVehicleSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public ChangableBooleanProperty CanDriveVehicle;

        [ProtoField(2)]
        [FbField(2)]
        public uint VehicleEntityId;
    }

    /// <summary>
    /// Only VehicleEntityId is read by this component when the event is applied.
    /// </summary>
    [FbMessage]
    public class DrivingVehicleStartedEvent : Event.IArgs
    {
        [FbField(1)]
        public uint DriverEntityId;

        [FbField(2)]
        public uint VehicleEntityId;
    }

    [FbMessage]
    public class DrivingVehicleCompletedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class CanDriveVehicleChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class CanDriveVehicleCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }

    /// <summary>
    /// Honoured only on the server, while driving, and when CanAbortDrivingVehicle holds.
    /// </summary>
    [FbMessage]
    public class AbortDrivingVehicleCommand : Command.IArgs
    {
    }

    public sealed class VehicleDriver : CharacterComponent
    {
        /// <summary>
        /// 驾驶员开始或结束驾驶载具时的事件处理方法
        /// </summary>
        /// <param name="sender">驾驶员对象</param>
        /// <param name="vehicle">驾驶的载具</param>
        public delegate void VehicleDriverEventHandler(VehicleDriver sender, Vehicle vehicle);

        public event VehicleDriverEventHandler OnDrivingStarted;
        public event VehicleDriverEventHandler OnDrivingCompleted;

        /// <summary>
        /// Caches the vehicle entity so Vehicle does not search the scene on every read.
        /// </summary>
        private CachedProperty<Vehicle> m_vehicle;

        #region 初始化逻辑

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The first lambda accepts a held value only if it matches the current state: the same
            // vehicle id while driving, or null while not driving. The second looks the vehicle up
            // by VehicleEntityId, or yields null when not driving.
            m_vehicle = new CachedProperty<Vehicle>(v => State is DrivingVehicleSnapshot ? 
                v != null && v.Id.Value == ((DrivingVehicleSnapshot)State).VehicleEntityId : v == null, 
                () => State is DrivingVehicleSnapshot ? Scene.FindEntity<SceneElement, Vehicle>(new InstanceId(((DrivingVehicleSnapshot)State).VehicleEntityId)) : null);
            // Every driver starts out not driving, with driving permitted until a modifier says
            // otherwise.
            State = new NotDrivingVehicleSnapshot
            {
                CanDriveVehicle = new ChangableBooleanProperty { BaseValue = true },
            };
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Collision stay is handled as well as enter, so a character already touching a
            // vehicle starts driving once its blocking conditions clear.
            if (IsServer)
            {
                Life.OnDied += Life_OnDied;
                Collider.OnCollisionEnter += Server_OnCollisionEnterOrStay;
                Collider.OnCollisionStay += Server_OnCollisionEnterOrStay;
            }
            if (IsClient)
                Collider.OnCollisionEnter += Client_OnCollisionEnter;
        }

        protected override void OnDestroy()
        {
            // The unsubscriptions mirror the ones in OnStart under the same server and client
            // checks.
            if (IsServer)
            {
                Life.OnDied -= Life_OnDied;
                Collider.OnCollisionEnter -= Server_OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= Server_OnCollisionEnterOrStay;
            }
            if (IsClient)
                Collider.OnCollisionEnter -= Client_OnCollisionEnter;
            base.OnDestroy();
        }

        #endregion

        #region 事件处理逻辑

        void Server_OnCollisionEnterOrStay(Collider collider)
        {
            if (IsServer)
            {
                // The NotDrivingVehicleSnapshot check stops repeated stay callbacks from starting
                // a second drive. The vehicle must also accept this driver.
                if (State is NotDrivingVehicleSnapshot 
                    && CanStartDriveVehicle()
                    && collider.Entity is SceneElement
                    && ((SceneElement)collider.Entity).Role is Vehicle vehicle
                    && vehicle.CanBeDriven(this))
                {
                    ApplyDrivingStartedEvents(vehicle);
                }
            }
        }

        /// <summary>
        /// 作为客户端时，不能驾驶碰撞到的载具则执行OnDrivenFailed事件
        /// </summary>
        /// <param name="collider"></param>
        void Client_OnCollisionEnter(Collider collider)
        {
            if (IsClient)
            {
                if (collider.Entity is SceneElement 
                    && ((SceneElement)collider.Entity).Role is Vehicle vehicle
                    && vehicle.CanBeDriven(this))
                {
                    // The client never changes state here. It only reports failure when the driver
                    // cannot start or is already in a vehicle.
                    switch (State)
                    {
                        case NotDrivingVehicleSnapshot _:
                            if (!CanStartDriveVehicle())
                                vehicle.OnDrivenFailed?.Invoke(vehicle, this);
                            break;
                        case DrivingVehicleSnapshot _:
                            vehicle.OnDrivenFailed?.Invoke(vehicle, this);
                            break;
                    }
                }
            }
        }

        void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            // Death ends driving on the server only, and only while a vehicle is being driven.
            if (IsServer && !(State is NotDrivingVehicleSnapshot))
            {
                ApplyDrivingCompletedEvents();
            }
        }

        #endregion

        #region 重写虚方法&HandleEvent部分

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // Events are accepted per state. A start event while driving, a completion while not
            // driving, or any other event type throws NotSupportedException.
            switch (State)
            {
                case NotDrivingVehicleSnapshot snapshot:
                    switch (args)
                    {
                        case CanDriveVehicleChangedEvent e:
                            snapshot.CanDriveVehicle.AddModifier(e.ModifierId, e.ModifierValue); break;
                        case CanDriveVehicleCancelChangedEvent e:
                            snapshot.CanDriveVehicle.RemoveModifier(e.ModifierId); break;
                        case DrivingVehicleStartedEvent e:
                            // The same CanDriveVehicle instance moves into the new snapshot, so
                            // active modifiers survive the transition, and the same happens in the
                            // other direction.
                            State = new DrivingVehicleSnapshot
                            {
                                CanDriveVehicle = snapshot.CanDriveVehicle,
                                VehicleEntityId = e.VehicleEntityId,
                            };
                            Motion.OnCanMoveChanged?.Invoke(Motion);
                            // Vehicle is read after the State swap, so the lookup resolves the
                            // newly assigned VehicleEntityId.
                            OnDrivingStarted?.Invoke(this, Vehicle);
                            break;
                        default:
                            throw new NotSupportedException(args.ToString());
                    }
                    break;
                case DrivingVehicleSnapshot snapshot:
                    switch (args)
                    {
                        case DrivingVehicleCompletedEvent e:
                            // The vehicle is captured before State changes, because Vehicle
                            // resolves to null once the driver is no longer driving. Handlers
                            // still receive the vehicle just left.
                            var vehicle = Vehicle;
                            State = new NotDrivingVehicleSnapshot
                            {
                                CanDriveVehicle = snapshot.CanDriveVehicle,
                            };
                            Motion.OnCanMoveChanged?.Invoke(Motion);
                            OnDrivingCompleted?.Invoke(this, vehicle);
                            break;
                        case CanDriveVehicleChangedEvent e:
                            snapshot.CanDriveVehicle.AddModifier(e.ModifierId, e.ModifierValue); break;
                        case CanDriveVehicleCancelChangedEvent e:
                            snapshot.CanDriveVehicle.RemoveModifier(e.ModifierId); break;
                        default:
                            throw new NotSupportedException(args.ToString());
                    }
                    break;
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);
            // Only the server acts on commands, and only the abort command while driving. Anything
            // else is ignored here.
            if (IsServer)
            {
                switch (State)
                {
                    case DrivingVehicleSnapshot snapshot:
                        switch (args)
                        {
                            case AbortDrivingVehicleCommand e:
                                if (CanAbortDrivingVehicle())
                                    ApplyDrivingCompletedEvents();
                                break;
                        }
                        break;
                }
            }
        }

        #endregion

        #region 逻辑方法

        /// <summary>
        /// 应用驾驶开始的相关事件：
        /// [1] 终止当前角色释放奶酪的行为
        /// [2] 终止角色运动输入信息应用
        /// [3] 角色的运动方式改为跟随
        /// [4] 角色的坐标系改为跟随载具实体
        /// [5] 角色的碰撞器中心坐标变化
        /// [6] 应用DrivingVehicleStartedEvent
        /// [7] 载具应用相关事件
        /// </summary>
        /// <param name="vehicle"></param>
        void ApplyDrivingStartedEvents(Vehicle vehicle)
        {
            // A cheese-eating action in progress is aborted first, if it can be.
            if (CheeseEater != null && CheeseEater.CanAbortEatCheese())
                CheeseEater.ApplyCheeseEatingAbortedEvent();
            // The driver's facing is read before the motion reset, then handed to the vehicle so
            // the vehicle turns to match it.
            var rotationAngle = Transform.RotationAngle;
            Motion.ApplyResetMoveInputEvent();
            Motion.ApplyEvent(new ChangedToFollowMotionModeEvent
            {
                ModifierId = Id,
            });
            Transform.ApplyEvent(new TransformFollowEntityChangedEvent
            {
                FollowEntityId = vehicle.Entity.Id
            });
            // The collider centre moves by the vehicle template's driver offset. Completion
            // reverts it with a cancel event rather than subtracting the offset.
            Collider.ApplyEvent(new ColliderCenterChangedEvent
            {
                Center = Collider.Center + vehicle.Template.DriverColliderOffset
            });

            var @event = new DrivingVehicleStartedEvent { DriverEntityId = Entity.Id, VehicleEntityId = vehicle.Entity.Id };
            // The driver's own state switches only after its motion, transform and collider events
            // are applied. The vehicle events come afterwards.
            ApplyEvent(@event);

            vehicle.Transform.ApplyTransformRotatedEvent(rotationAngle);
            vehicle.ApplyDrivenStartedEvents(this, @event);
        }

        /// <summary>
        /// 应用驾驶完成的相关事件：
        /// [1] 角色的运动方式改为正常
        /// [2] 角色的坐标系改为不跟随载具实体
        /// [3] 角色的碰撞器中心坐标改为原始值
        /// [4] 应用DrivingVehicleCompletedEvent
        /// [5] 角色的坐标改为下车的位置
        /// [6] 载具取消角色的驾驶
        /// </summary>
        internal void ApplyDrivingCompletedEvents()
        {
            // The vehicle is taken while the driving state still holds, because the completion
            // event clears it.
            var vehicle = Vehicle;
            Motion.ApplyEvent(new CancelChangedToFollowMotionModeEvent
            {
                ModifierId = Id,
            });
            // No FollowEntityId set, so the transform stops following the vehicle.
            Transform.ApplyEvent(new TransformFollowEntityChangedEvent
            {
            });
            Collider.ApplyEvent(new ColliderCenterCancelChangedEvent
            {
            });

            var @event = new DrivingVehicleCompletedEvent();
            ApplyEvent(@event);

            // The collider centre has already been reverted, so the getting-off position uses the
            // driver's normal centre.
            var position = CalculateGettingOffPosition(vehicle);
            position = CollisionSolver.SolvePosition(Collider, position, CharacterMotionController.NormalBlockLayerMask, out _, out bool isSolved);
            if (isSolved)
                Transform.ApplyTransformMovedEvent(position, Transform.RotationAngle);
            else
                Transform.ApplyTransformMovedEvent(vehicle.Transform.Position + Collider.Center + vehicle.Template.DriverColliderOffset, Transform.RotationAngle);

            vehicle.ApplyDrivenCompletedEvents(this);
        }

        /// <summary>
        /// The target is one full clearance away: both collider radii plus 0.1. For example, radii
        /// 0.5 and 1.5 give 2.1. A circle cast from the driver's collider centre toward that target
        /// shortens the distance to the first blocking hit.
        /// </summary>
        Vector2D CalculateGettingOffPosition(Vehicle vehicle)
        {
            var vehiclePosition = vehicle.Collider.Position + vehicle.Collider.Center;
            // The vehicle's input direction is used, with the driver's own input direction as the
            // fallback when the vehicle has none.
            var direction = vehicle.Motion.InputDirection ?? Motion.InputDirection;
            float distance = Collider.Radius + vehicle.CircleCollider.Radius + 0.1f;
            var targetPosition = vehiclePosition + direction * distance;
            // The variable is reused and now holds the driver's collider centre, which is the
            // origin both for the cast and for the returned point.
            vehiclePosition = Collider.Position + Collider.Center;
            var ray = targetPosition - vehiclePosition;
            if (Scene.Physics.CircleCast(out RaycastHitResult hitResult, vehiclePosition, Collider.Radius, Vector2D.Normalize(ray), ray.Length(), CharacterMotionController.NormalBlockLayerMask))
                distance = hitResult.Distance;

            return vehiclePosition + direction * distance;
        }

        #endregion

        #region 检测是否可以驾驶载具

        /// <summary>
        /// 当且仅当符合以下6种情况时，才返回true：
        /// [1] 游戏已经开始且没有结束
        /// [2] 角色的生命处于存活状态
        /// [3] 角色没有在使用技能，且手持的道具没有在释放
        /// [4] 角色当前可以进行移动
        /// [5] 角色没有在运送奶酪或定时炸弹，且弹跳处于空闲状态
        /// [6] CanDriveVehicle为true
        /// </summary>
        /// <returns></returns>
        internal bool CanStartDriveVehicle()
        {
            // Optional components that are absent count as not blocking. The final check also
            // requires the not-driving state.
            return GameManager.ProcessController.IsGameStarted
                && !GameManager.ProcessController.IsGameOver
                && Life.IsAlive
                && !CharacterSkill.IsBeingUsed
                && (ItemPicker == null || ItemPicker.HoldingItem == null || !ItemPicker.HoldingItem.IsReleasing)
                && Motion.CanMove(null, true)
                && (CheeseTransporter == null || CheeseTransporter.IsNotTransportingCheese)
                && (TimeBombTransporter == null || TimeBombTransporter.IsNotTransportingTimeBomb)
                && (Trampolinist == null || Trampolinist.IsIdle)
                && (State is NotDrivingVehicleSnapshot snapshot) && snapshot.CanDriveVehicle.CalculateValue();
        }

        /// <summary>
        /// 当且仅当符合以下4种情况时，才返回true：
        /// [1] 游戏已经开始且没有结束
        /// [2] 角色的生命处于存活状态
        /// [3] 角色当前可以进行移动
        /// [4] CanDriveVehicle为true
        /// </summary>
        /// <returns></returns>
        internal bool CanDriveVehicle()
        {
            // Unlike CanStartDriveVehicle, this requires the driving state and passes false as
            // CanMove's second argument.
            return GameManager.ProcessController.IsGameStarted
                && !GameManager.ProcessController.IsGameOver
                && Life.IsAlive
                && Motion.CanMove(null, false)
                && (State is DrivingVehicleSnapshot snapshot) && snapshot.CanDriveVehicle.CalculateValue();
        }

        /// <summary>
        /// 当且仅当符合以下3种情况时，才返回true：
        /// [1] 游戏已经开始且没有结束
        /// [2] 角色的生命处于存活状态
        /// [3] CanDriveVehicle为true
        /// </summary>
        /// <returns></returns>
        public bool CanAbortDrivingVehicle()
        {
            // A driver whose CanDriveVehicle modifiers evaluate to false cannot abort, even while
            // alive.
            return GameManager.ProcessController.IsGameStarted
                && !GameManager.ProcessController.IsGameOver
                && Life.IsAlive
                && (State is DrivingVehicleSnapshot snapshot) && snapshot.CanDriveVehicle.CalculateValue();
        }

        #endregion

        #region 成员属性

        /// <summary>
        /// Null whenever the driver is not driving, or when no vehicle with the stored id is found.
        /// </summary>
        public Vehicle Vehicle => m_vehicle.GetValue();

        public bool IsDriving => State is DrivingVehicleSnapshot;

        #endregion
    }
}
