/*
 * Gives a character a two-state speed mode. NormalSpeedSnapshot means no change, and
 * SpeedChangingSnapshot records the controller entity of the floor area that applies it. On the
 * server, touching a SpeedChangeableArea while grounded and allowed switches to speed-changing,
 * being off the ground switches back, and leaving switches back only when no such area still
 * overlaps. OnEventApplied honours only the transition that is valid from the current state.
 * MaxSpeedOffset and VehicleMaxSpeedOffset turn the controller's template values and StatePercent
 * into the current offset.
 */
using System;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class NormalSpeedSnapshot : ComponentSnapshot.IArgs { }

    [ProtoMessage, FbMessage]
    public class SpeedChangingSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint ControllerEntityId;
    }

    [ProtoMessage, FbMessage]
    public class NormalSpeedStartedEvent : Event.IArgs { }

    [ProtoMessage, FbMessage]
    public class SpeedChangeStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint ControllerEntityId;
    }

    public sealed class SpeedChangeableAreaWalker : CharacterComponent
    {

        public event SpeedChangeableAreaEventHandler OnNormalStarted;

        public event SpeedChangeableAreaEventHandler OnSpeedChangeStarted;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The cached controller is valid when it matches the id stored in a speed-changing
            // state, and in any other state only when it is null.
            m_speedChangeableAreaController = new CachedProperty<SpeedChangeableAreaController>(v =>
            {
                switch (State)
                {
                    case SpeedChangingSnapshot s:
                        return v != null && v.Entity.Id == s.ControllerEntityId;
                    default:
                        return v == null;
                }
            }, () =>
            {
                switch (State)
                {
                    case SpeedChangingSnapshot s:
                        return Scene.FindEntity<SceneElement, SpeedChangeableAreaController>(s.ControllerEntityId);
                    default:
                        return null;
                }
            });

            // The cache lambdas read State only when called, so it is fine to set State after
            // creating them.
            State = new NormalSpeedSnapshot();
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                // This is the character's own collider; the handlers filter by the other
                // collider's layer.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= OnCollisionExit;
            }
            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            if (IsServer && collider.LayerId == CollisionLayer.SpeedChangeableArea)
            {
                // Leaving the ground switches back to normal even while still touching the area.
                if (!SkillManager.IsGround)
                {
                    if (!IsNormal)
                        ApplyNormalSpeedStartedEvent();
                }
                else if (CanSpeedChange())
                {
                    // Only a switch from normal records a controller, so moving from one area
                    // straight onto another keeps the first controller until a return to normal.
                    if (IsNormal)
                        ApplySpeedChangeStartedEvent((uint)((SceneElement)collider.Entity).SpeedChangeableArea.Controller.Entity.Id);
                }
            }
        }

        private void OnCollisionExit(Collider collider)
        {
            // The character's own circle is tested again at its current position, so leaving one
            // of two overlapping areas keeps the speed change.
            if (IsServer && collider.LayerId == CollisionLayer.SpeedChangeableArea && !IsNormal
            && !Scene.Physics.OverlapCircle(Transform.Position + Collider.Center, Collider.Radius,
            CollisionLayerUtils.GetMask(CollisionLayer.SpeedChangeableArea)))
            {
                ApplyNormalSpeedStartedEvent();
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // An event that does not fit the current state, such as a second
            // SpeedChangeStartedEvent while already changing, is ignored.
            switch (State)
            {
                case NormalSpeedSnapshot s:
                    switch (args)
                    {
                        case SpeedChangeStartedEvent e:
                            // Each transition swaps in a new snapshot object, and the cache
                            // predicate then detects the changed controller id.
                            State = new SpeedChangingSnapshot { ControllerEntityId = e.ControllerEntityId };
                            OnSpeedChangeStarted?.Invoke(this);
                            break;
                    }
                    break;
                case SpeedChangingSnapshot s:
                    switch (args)
                    {
                        case NormalSpeedStartedEvent e:
                            State = new NormalSpeedSnapshot();
                            OnNormalStarted?.Invoke(this);
                            break;
                    }
                    break;
            }
        }

        private void ApplyNormalSpeedStartedEvent() => ApplyEvent(new NormalSpeedStartedEvent());

        private void ApplySpeedChangeStartedEvent(uint controllerEntityId) => ApplyEvent(new SpeedChangeStartedEvent() { ControllerEntityId = controllerEntityId });

        private bool CanSpeedChange()
        {
            if (!GameManager.ProcessController.IsGameStarted || GameManager.ProcessController.IsGameOver || Life.IsDead)
                return false;
            // No trigger while aiming or jumping on a trampoline.
            if (Trampolinist != null && (Trampolinist.IsAiming || Trampolinist.IsJumping))//蹦床时不触发
                return false;
            return true;
        }

        public bool IsNormal => State is NormalSpeedSnapshot;

        public bool IsSpeedChanging => State is SpeedChangingSnapshot;

        internal float MaxSpeedOffset
        {
            get
            {
                switch (State)
                {
                    case SpeedChangingSnapshot s:
                        var controller = SpeedChangeableAreaController;
                        // StatePercent blends between the two template offsets, moving toward the
                        // SpeedUp value when the controller is speeding up. For example, with a
                        // SpeedDown value of -2, a SpeedUp value of 3 and a StatePercent of 0.4,
                        // the result is -2 + 0.4 × 5 = 0.
                        if (controller.IsSpeedUp)
                            return MathUtils.Lerp(controller.Template.SpeedDownChangeableFloorCharacterMaxSpeedOffset,
                                                    controller.Template.SpeedUpChangeableFloorCharacterMaxSpeedOffset,
                                                    controller.StatePercent);
                        else
                            return MathUtils.Lerp(controller.Template.SpeedUpChangeableFloorCharacterMaxSpeedOffset,
                                                    controller.Template.SpeedDownChangeableFloorCharacterMaxSpeedOffset,
                                                    controller.StatePercent);
                    default:
                        // Callers must check IsSpeedChanging first, because the normal state
                        // throws.
                        throw new NotSupportedException("NormalSpeed State No MaxSpeedOffset");
                }
            }
        }

        /// <summary>
        /// Same blend as MaxSpeedOffset, using the vehicle offsets from the template.
        /// </summary>
        internal float VehicleMaxSpeedOffset
        {
            get
            {
                switch (State)
                {
                    case SpeedChangingSnapshot s:
                        var controller = SpeedChangeableAreaController;
                        if (controller.IsSpeedUp)
                            return MathUtils.Lerp(controller.Template.SpeedDownChangeableFloorVehicleMaxSpeedOffset,
                                                    controller.Template.SpeedUpChangeableFloorVehicleMaxSpeedOffset,
                                                    controller.StatePercent);
                        else
                            return MathUtils.Lerp(controller.Template.SpeedUpChangeableFloorVehicleMaxSpeedOffset,
                                                    controller.Template.SpeedDownChangeableFloorVehicleMaxSpeedOffset,
                                                    controller.StatePercent);
                    default:
                        throw new NotSupportedException("NormalSpeed State No VehicleMaxSpeedOffset");
                }
            }
        }

        public SpeedChangeableAreaController SpeedChangeableAreaController => m_speedChangeableAreaController.GetValue();

        private CachedProperty<SpeedChangeableAreaController> m_speedChangeableAreaController;

        public delegate void SpeedChangeableAreaEventHandler(SpeedChangeableAreaWalker sender);
    }
}
