/*
 * Lets a character select and operate electricity devices, and stuns the character when a device
 * hits it. State switches between a normal snapshot, with an optional selected device, and a stun
 * snapshot holding the stunning device and a stop time. On the server, trigger collisions select
 * or clear the device, and ApplyElectricStunStartedEvents adds a stun buff and enters the stun
 * state. OnUpdate ends the stun once the stop time passes, first pushing the character clear of
 * the device if it still overlaps it. Events are acted on only when they fit the current state, so
 * stun-start and device-change events are ignored while stunned, and stun-stop events are ignored
 * otherwise.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using System;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// A null DeviceEntityId means no device is currently selected.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ElectricityDeviceOperatorNormalSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Each field carries the same number in both serializer attribute sets; keep the two in
        /// step when adding fields.
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? DeviceEntityId;
    }

    /// <summary>
    /// Unlike the normal snapshot, the device id is required here, because a stun always has a
    /// causing device.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ElectricityDeviceOperatorStunSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint DeviceEntityId;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class OpenElectricityDeviceCommand : Command.IArgs
    {
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class CloseElectricityDeviceCommand : Command.IArgs
    {
    }

    /// <summary>
    /// Carries the stop time computed on the server, so clients copy it instead of computing their
    /// own.
    /// </summary>
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ElectricStunStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint DeviceEntityId;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class ElectricStunStoppedEvent : Event.IArgs
    {
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class OperableElectricityDeviceChangedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? DeviceEntityId;
    }

    public sealed class ElectricityDeviceOperator : CharacterComponent
    {
        public event ElectricityDeviceHandler OnElectricStunStarted;

        public event ElectricityDeviceHandler OnElectricStunStopped;

        public event ElectricityDeviceHandler OnDeviceTriggerEntered;

        public event ElectricityDeviceHandler OnDeviceTriggerExit;

        /// <summary>
        /// Resolves the device from whichever snapshot is current: the selected device when normal,
        /// the stunning device when stunned.
        /// </summary>
        private CachedProperty<ElectricityDevice> m_device;

        /// <summary>
        /// True while the character touches the selected device's ElectricityDevice-layer collider;
        /// it is set and cleared only in the normal state.
        /// </summary>
        private bool m_collideWithDevice;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_device = new CachedProperty<ElectricityDevice>(
                v =>
                {
                    // Checks a candidate device against the id in the current snapshot type; with
                    // any other state only null matches.
                    switch (State)
                    {
                        case ElectricityDeviceOperatorNormalSnapshot sn:
                            return v != null && v.Id == sn.DeviceEntityId;
                        case ElectricityDeviceOperatorStunSnapshot sn:
                            return v != null && v.Id == sn.DeviceEntityId;
                        default:
                            return v == null;
                    }
                },
                () =>
                {
                    switch (State)
                    {
                        case ElectricityDeviceOperatorNormalSnapshot sn:
                            return sn.DeviceEntityId != null ?
                                Scene.FindEntity<SceneElement, ElectricityDevice>(sn.DeviceEntityId.Value) : null;
                        case ElectricityDeviceOperatorStunSnapshot sn:
                            return Scene.FindEntity<SceneElement, ElectricityDevice>(sn.DeviceEntityId);
                        default:
                            return null;
                    }
                });

            State = new ElectricityDeviceOperatorNormalSnapshot();

            // OnUpdate holds the stun timeout check.
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                Collider.OnCollisionEnter += Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionStay += Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionExit += Collider_OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= Collider_OnCollisionExit;
            }

            base.OnDestroy();
        }

        private void Collider_OnCollisionEnterOrStay(Physics.Collider collider)
        {
            // Selection happens only in the normal state and only for a device other than the
            // current one. A stunned character cannot pick a device.
            if (State is ElectricityDeviceOperatorNormalSnapshot sn &&
                collider.LayerId == CollisionLayer.Trigger &&
                collider.Entity is SceneElement entity && entity.ElectricityDevice != null &&
                entity.Id != sn.DeviceEntityId && CanOperateDevice())
            {
                ApplyEvent(new OperableElectricityDeviceChangedEvent { DeviceEntityId = entity.Id });
            }
            else if (!m_collideWithDevice &&
                State is ElectricityDeviceOperatorNormalSnapshot sn2 &&
                collider.LayerId == CollisionLayer.ElectricityDevice &&
                collider.Entity is SceneElement element && element.ElectricityDevice != null &&
                element.ElectricityDevice == OperableDevice)
            {
                m_collideWithDevice = true;
            }
        }

        private void Collider_OnCollisionExit(Physics.Collider collider)
        {
            // Only the selected device's trigger clears the selection, and only in the normal
            // state.
            if (State is ElectricityDeviceOperatorNormalSnapshot sn &&
                collider.LayerId == CollisionLayer.Trigger &&
                collider.Entity is SceneElement entity &&
                entity.Id == sn.DeviceEntityId)
            {
                ApplyEvent(new OperableElectricityDeviceChangedEvent());
            }
            else if (m_collideWithDevice &&
                State is ElectricityDeviceOperatorNormalSnapshot sn2 &&
                collider.LayerId == CollisionLayer.ElectricityDevice &&
                collider.Entity is SceneElement element && element.ElectricityDevice != null &&
                element.ElectricityDevice == OperableDevice)
            {
                m_collideWithDevice = false;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (State)
                {
                    case ElectricityDeviceOperatorStunSnapshot sn:
                        // Strictly greater: with StopTime 12000 the stun still holds at Time 12000
                        // and ends on the first update after it.
                        if (Simulator.Time > sn.StopTime)
                            ApplyElectricStunStoppedEvent();
                        break;
                }
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            switch (args)
            {
                case OpenElectricityDeviceCommand c:
                    OnOpenElectricityDeviceCommand(c);
                    break;
                case CloseElectricityDeviceCommand c:
                    OnCloseElectricityDeviceCommand(c);
                    break;
            }
        }

        private void OnOpenElectricityDeviceCommand(OpenElectricityDeviceCommand c)
        {
            if (CanOpenDevice() != null)
            {
                if (IsServer)
                {
                    OperableDevice.ApplyOpenLockedEvent();
                }
            }
        }

        private void OnCloseElectricityDeviceCommand(CloseElectricityDeviceCommand c)
        {
            if (CanCloseDevice() != null)
            {
                if (IsServer)
                {
                    OperableDevice.ApplyCloseLockedEvent();
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Dispatches by current state first, so an event that does not fit the state is
            // dropped.
            switch (State)
            {
                case ElectricityDeviceOperatorNormalSnapshot sn:
                    switch (args)
                    {
                        case ElectricStunStartedEvent e:
                            OnElectricStunStartedEvent(e);
                            break;
                        case OperableElectricityDeviceChangedEvent e:
                            OnOperableElectricityDeviceChangedEvent(sn, e);
                            break;
                    }
                    break;

                case ElectricityDeviceOperatorStunSnapshot sn:
                    switch (args)
                    {
                        case ElectricStunStoppedEvent e:
                            OnElectricStunStoppedEvent();
                            break;
                    }
                    break;
            }
        }

        private void OnElectricStunStartedEvent(ElectricStunStartedEvent e)
        {
            // Read before State is replaced. Afterwards OperableDevice resolves the stunning
            // device from the new stun snapshot. A previously selected device gets a trigger-exit
            // notice because the stun clears the selection.
            var lastOperableDevice = OperableDevice;

            State = new ElectricityDeviceOperatorStunSnapshot
            {
                StopTime = e.StopTime,
                DeviceEntityId = e.DeviceEntityId
            };

            OnElectricStunStarted?.Invoke(this, OperableDevice);

            if (lastOperableDevice != null)
                OnDeviceTriggerExit?.Invoke(this, lastOperableDevice);
        }

        private void OnOperableElectricityDeviceChangedEvent(ElectricityDeviceOperatorNormalSnapshot state,
            OperableElectricityDeviceChangedEvent e)
        {
            // Read before the id changes so the exit event still gets the device being left.
            var lastOperableDevice = OperableDevice;

            state.DeviceEntityId = e.DeviceEntityId;

            if (e.DeviceEntityId != null)
                OnDeviceTriggerEntered?.Invoke(this, OperableDevice);
            else OnDeviceTriggerExit?.Invoke(this, lastOperableDevice);
        }

        private void OnElectricStunStoppedEvent()
        {
            var lastOperableDevice = OperableDevice;

            // A fresh normal snapshot has no device, so the selection is cleared. Trigger stay
            // collisions can select a device again afterwards.
            State = new ElectricityDeviceOperatorNormalSnapshot();

            OnElectricStunStopped?.Invoke(this, lastOperableDevice);
        }

        /// <summary>
        /// Aborts cheese eating first, if allowed, whether or not the stun lands. The stun applies
        /// only if a buff can be added and the device's immune-buff skills do not protect the
        /// character.
        /// </summary>
        internal void ApplyElectricStunStartedEvents(uint deviceEntityId)
        {
            if (CheeseEater != null && CheeseEater.CanAbortEatCheese())
                CheeseEater.ApplyCheeseEatingAbortedEvent();

            var device = Scene.FindEntity<SceneElement, ElectricityDevice>(deviceEntityId);

            if (BuffManager.CanAddBuff())
            {
                // Interruptible skills are interrupted even when immunity then blocks the stun
                // itself.
                SkillManager.TryInterruptSkill(device.Template.InterruptSkills);

                if (!SkillManager.CanImmuneBuff(device.Template.ImmuneBuffSkills))
                {
                    Motion.ApplyResetMoveInputEvent();

                    // Example: Time 10000 and StunBuffDuration 2000 give stopTime 12000. The same
                    // value goes into the buff and the stun event, so both end together.
                    var stopTime = Simulator.Time + device.Template.StunBuffDuration;

                    BuffManager.ApplyBuffAddedEvent(device.Template.StunBuffTemplateId,
                        (uint)Id, stopTime, 1);

                    ApplyEvent(new ElectricStunStartedEvent
                    {
                        StopTime = stopTime,
                        DeviceEntityId = deviceEntityId
                    });
                }
            }
        }

        private void ApplyElectricStunStoppedEvent()
        {
            var device = OperableDevice;
            // Collider center in world space. It is the overlap probe's center and the base of the
            // push-out position.
            var position = Transform.Position + Collider.Center;

            if (Life.IsAlive && Scene.Physics.OverlapCircleAll(out ICollider[] hits, position, Collider.Radius,
                CollisionLayerUtils.GetMask(CollisionLayer.ElectricityDevice)))
            {
                // Only a box collider belonging to the stunning device counts; other devices in
                // range are ignored.
                var hit = Array.Find(hits, h =>
                {
                    if (h.Context is BoxCollider c && c.Entity is SceneElement e &&
                        e.ElectricityDevice == device)
                        return true;
                    else return false;
                });

                if (hit != null)
                {
                    // While driving, the vehicle's transform is the one teleported and its input
                    // direction picks the side.
                    Transform transform = null;
                    Vector2D inputDirection;

                    if (VehicleDriver != null && VehicleDriver.IsDriving)
                    {
                        transform = VehicleDriver.Vehicle.Transform;
                        inputDirection = VehicleDriver.Vehicle.Motion.InputDirection.Value;
                    }
                    else
                    {
                        transform = Transform;
                        inputDirection = Motion.InputDirection;
                    }

                    var center = device.Transform.Position + device.BoxCollider.Center;
                    // An angle under 90 degrees between device direction and input puts the
                    // character on the positive side, otherwise the negative side. Example:
                    // horizontal device center X 10, box width 4, radius 0.5, HitDistance 1 gives
                    // offset 3.5, so X becomes 13.5 or 6.5. Y keeps the character's value.
                    var angle = MathUtils.GetAngleBetween(device.DeviceDirection, inputDirection);
                    var dir = angle < 90f ? 1 : -1;

                    if (device.Template.Direction == ElectricityDevice.Direction.Horizontal)
                    {
                        position.X = center.X + dir * (device.BoxCollider.Size.X / 2 + Collider.Radius +
                            device.Template.HitDistance);
                    }
                    else
                    {
                        position.Y = center.Y + dir * (device.BoxCollider.Size.Y / 2 + Collider.Radius +
                            device.Template.HitDistance);
                    }

                    // Collider.Center is subtracted to turn the collider-center position back into
                    // a transform position before blocking geometry is resolved.
                    var newPosition = CollisionSolver.SolvePosition(Collider, position - Collider.Center,
                        CharacterMotionController.NormalBlockLayerMask,
                        out var _, out var _);

                    transform.ApplyTransformTeleportedEvent(newPosition, transform.RotationAngle);
                }
            }

            // Applied whether or not a push-out happened, so a dead or non-overlapping character
            // still leaves the stun.
            ApplyEvent(new ElectricStunStoppedEvent());
        }

        public ElectricityDevice CanOpenDevice()
        {
            // Requires the normal state, so a stunned character can neither open nor close a
            // device. Returns the device or null.
            return State is ElectricityDeviceOperatorNormalSnapshot &&
                OperableDevice != null && OperableDevice.CanBeOpened(this) &&
                CanOperateDevice() ? OperableDevice : null;
        }

        public ElectricityDevice CanCloseDevice()
        {
            return State is ElectricityDeviceOperatorNormalSnapshot &&
                OperableDevice != null && OperableDevice.CanBeClosed(this) &&
                CanOperateDevice() ? OperableDevice : null;
        }

        private bool CanOperateDevice()
        {
            return !Life.IsDead && Mimic == null && IsGround &&
                Motion.CanMove(null);
        }

        /// <summary>
        /// Derived only from the snapshot type, so clients see it once the stun events are applied.
        /// </summary>
        public bool IsStun => State is ElectricityDeviceOperatorStunSnapshot;

        internal bool CollideWithDevice => m_collideWithDevice;

        private ElectricityDevice OperableDevice => m_device.GetValue();

        public delegate void ElectricityDeviceHandler(ElectricityDeviceOperator sender,
            ElectricityDevice device);
    }
}
