/*
 * Tracks which door a character may operate and turns open/close commands into door events. On the
 * server, collisions with a door's trigger-layer collider apply OperableDoorChangedEvent; applying
 * that event writes the door id into the snapshot and raises the enter or exit event. Collisions
 * with the door's own Door-layer collider only set a flag, which CollideWithDoor exposes.
 * OnInitialize must run before OnStart, because collision handlers and events read the snapshot it
 * creates.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public class DoorOperator : CharacterComponent
    {
        public event TriggerEventHandler OnDoorTriggerEntered;

        public event TriggerEventHandler OnDoorTriggerExit;

        public delegate void TriggerEventHandler(DoorOperator sender, Door door);

        /// <summary>
        /// Resolves the operable door from the snapshot's DoorEntityId: null when no id is set,
        /// otherwise the scene entity with that id.
        /// </summary>
        private CachedProperty<Door> m_door;

        private bool m_collideWithDoor;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate checks whether a candidate door still matches DoorEntityId (null
            // counts as a match when no id is set). The second looks the door up in the scene.
            m_door = new CachedProperty<Door>(
                v => TheState.DoorEntityId == null ? v == null :
                    (v != null && v.Id == TheState.DoorEntityId),
                () => TheState.DoorEntityId != null ?
                    Scene.FindEntity<SceneElement, Door>(TheState.DoorEntityId.Value) : null);

            State = new DoorOperatorSnapshot();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server listens for collisions, so only the server ever applies
            // OperableDoorChangedEvent.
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
            // Stay events repeat this check each contact. A character who becomes able to operate
            // while already inside a trigger is picked up later. Comparing with the current id
            // keeps the event from being reapplied every frame.
            if (collider.LayerId == CollisionLayer.Trigger &&
                collider.Entity is SceneElement entity && entity.Door != null &&
                entity.Id != TheState.DoorEntityId && CanOperateDoor())
            {
                ApplyEvent(new OperableDoorChangedEvent { DoorEntityId = entity.Id });
            }
            else if (collider.LayerId == CollisionLayer.Door &&
                collider.Entity is SceneElement element && element.Door != null &&
                element.Door == OperableDoor)
            {
                m_collideWithDoor = true;
            }
        }

        private void Collider_OnCollisionExit(Physics.Collider collider)
        {
            // Leaving a trigger other than the current door's does nothing, so the selected door
            // is cleared only by its own trigger.
            if (collider.LayerId == CollisionLayer.Trigger &&
                collider.Entity is SceneElement entity &&
                entity.Id == TheState.DoorEntityId)
            {
                ApplyEvent(new OperableDoorChangedEvent());
            }
            else if (collider.LayerId == CollisionLayer.Door &&
                collider.Entity is SceneElement element && element.Door != null &&
                element.Door == OperableDoor)
            {
                m_collideWithDoor = false;
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            switch (args)
            {
                case OpenDoorCommand c:
                    OnOpenDoorCommand(c);
                    break;
                case CloseDoorCommand c:
                    OnCloseDoorCommand(c);
                    break;
            }
        }

        private void OnOpenDoorCommand(OpenDoorCommand c)
        {
            // The eligibility check runs on both sides, but only the server applies the door's
            // locked open event.
            if (CanOpenDoor() != null)
            {
                if (IsServer)
                {
                    OperableDoor.ApplyOpenLockedEvent();
                }
            }
        }

        private void OnCloseDoorCommand(CloseDoorCommand c)
        {
            if (CanCloseDoor() != null)
            {
                if (IsServer)
                {
                    OperableDoor.ApplyCloseLockedEvent();
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            if (args is OperableDoorChangedEvent e)
            {
                // Captured before the id changes so the exit event reports the door being left;
                // after the assignment OperableDoor resolves the new id.
                var lastOperableDoor = OperableDoor;
                TheState.DoorEntityId = e.DoorEntityId;

                if (e.DoorEntityId != null)
                    OnDoorTriggerEntered?.Invoke(this, OperableDoor);
                else OnDoorTriggerExit?.Invoke(this, lastOperableDoor);
            }
        }

        public Door CanOpenDoor()
        {
            // Returns the door rather than a bool, so callers get the target and the answer in one
            // call; null means it cannot be opened now.
            return OperableDoor != null && CanOperateDoor() && OperableDoor.CanBeOpened(this) ?
                OperableDoor : null;
        }

        public Door CanCloseDoor()
        {
            return OperableDoor != null && CanOperateDoor() && OperableDoor.CanBeClosed(this) ?
                OperableDoor : null;
        }

        private bool CanOperateDoor()
        {
            // The character must be alive, not a Mimic, on the ground and able to move. Enter/stay
            // triggers use the same check before selecting a door.
            return !Life.IsDead && Mimic == null && IsGround &&
                Motion.CanMove(null);
        }

        private DoorOperatorSnapshot TheState => (DoorOperatorSnapshot)State;

        private Door OperableDoor => m_door.GetValue();

        internal bool CollideWithDoor => m_collideWithDoor;
    }
}
