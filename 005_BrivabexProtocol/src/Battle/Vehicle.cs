/*
 * Runs a vehicle's ride cycle as a state machine over three snapshot types: idle, driven and
 * cooling down. The internal Apply...Events methods, plus server-side update and collision hooks,
 * raise events. OnEventApplied then switches State based on the current snapshot and the event,
 * and fires the matching C# events. The id of the last driver is carried from driven through
 * cooldown back to idle. It bars that driver from driving again until the server sees their
 * character collider leave the vehicle. Cooldown ends on the server once simulator time passes the
 * stored stop time, and the vehicle then returns to its template pose.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public class Vehicle : SceneElementComponent
    {
        public delegate void DrivenEventHandler(Vehicle sender, VehicleDriver driver);

        public delegate void CooldownEventHandler(Vehicle sender);

        public event DrivenEventHandler OnDrivenStarted;

        public event DrivenEventHandler OnDrivenCompleted;

        public DrivenEventHandler OnDrivenFailed;

        public event CooldownEventHandler OnCooldownStarted;

        public event CooldownEventHandler OnCooldownCompleted;

        /// <summary>
        /// Resolves the current VehicleDriver from the driven snapshot's entity id; it is read
        /// through the Driver property.
        /// </summary>
        private CachedProperty<VehicleDriver> m_driver;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The first delegate is true only when the given value agrees with State: while
            // driven, a driver whose character id equals the snapshot's driver id; otherwise null.
            // The second delegate looks the driver up in the scene by that id, or yields null
            // outside the driven state.
            m_driver = new CachedProperty<VehicleDriver>(
                v => State is VehicleDrivenSnapshot snapshot
                    ? v != null && v.Character.Id.Value == snapshot.DriverEntityId
                    : v == null,
                () => State is VehicleDrivenSnapshot snapshot
                    ? Scene.FindEntity<Character>(snapshot.DriverEntityId).VehicleDriver
                    : null);
            State = new VehicleIdleSnapshot();
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (IsServer)
            {
                // Only the server subscribes, and OnDestroy removes the handler under the same
                // IsServer check.
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionExit -= OnCollisionExit;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Lifts the last-driver bar once that driver's character collider stops touching the
        /// vehicle. LastDriverEntityId is null while driven, so an exit during a ride matches
        /// nothing.
        /// </summary>
        private void OnCollisionExit(Collider collider)
        {
            if (IsServer
                && collider.IsCharacterCollider(out var character)
                && character.Id == LastDriverEntityId)
            {
                ApplyEvent(new DriverLeftVehicleEvent());
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Completion requires time strictly past StopTime. If Simulator.Time is 10000 when the
            // ride ends and the default cooldown of 8000 applies, StopTime is 18000, and
            // completion fires on the first update with time above 18000.
            if (IsServer && State is VehicleCoolingDownSnapshot snapshot && Simulator.Time > snapshot.StopTime)
            {
                ApplyCooldownCompletedEvents();
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                case VehicleIdleSnapshot snapshot:
                {
                    switch (args)
                    {
                        case DriverLeftVehicleEvent:
                            // Modifies the current snapshot in place rather than replacing State.
                            // The vehicle stays idle, and CanBeDriven accepts that driver again.
                            snapshot.LastDriverEntityId = null;
                            break;
                        case DrivingVehicleStartedEvent e:
                            State = new VehicleDrivenSnapshot { DriverEntityId = e.DriverEntityId };
                            // Driver is read after State changes so that the cached property
                            // resolves the new driver.
                            OnDrivenStarted?.Invoke(this, Driver);
                            break;
                    }

                    break;
                }

                case VehicleDrivenSnapshot snapshot:
                {
                    if (args is VehicleCooldownStartedEvent e)
                    {
                        // Captured before State is replaced, because once State is no longer a
                        // driven snapshot, Driver yields null and the handlers would not receive
                        // the driver who just finished.
                        var driver = Driver;
                        State = new VehicleCoolingDownSnapshot
                        {
                            LastDriverEntityId = snapshot.DriverEntityId,
                            StopTime = e.StopTime
                        };
                        OnDrivenCompleted?.Invoke(this, driver);
                        OnCooldownStarted?.Invoke(this);
                    }

                    break;
                }

                case VehicleCoolingDownSnapshot snapshot:
                {
                    switch (args)
                    {
                        case DriverLeftVehicleEvent:
                            snapshot.LastDriverEntityId = null;
                            break;
                        case VehicleCooldownCompletedEvent:
                            // The last driver id is kept into idle, so that driver still cannot
                            // drive again until the server sees them leave.
                            State = new VehicleIdleSnapshot
                            {
                                LastDriverEntityId = snapshot.LastDriverEntityId
                            };
                            OnCooldownCompleted?.Invoke(this);
                            break;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// False while driven or cooling down. In idle it is also false for the character whose id
        /// is still recorded as last driver; a null LastDriverEntityId admits anyone.
        /// </summary>
        public bool CanBeDriven(VehicleDriver driver)
        {
            return State is VehicleIdleSnapshot snapshot &&
                   snapshot.LastDriverEntityId != driver.Entity.Id.Value;
        }

        /// <summary>
        /// With no driver, every team can see the vehicle; otherwise visibility follows the
        /// driver's role.
        /// </summary>
        public virtual bool CanBeSeen(Team team)
        {
            if (Driver == null)
            {
                return true;
            }

            return Driver.Role.CanBeSeen(team);
        }

        /// <summary>
        /// Enters the driven state first, then starts momentum motion seeded with the driver's
        /// current move input. Next, the driver's collider is resolved against the normal block
        /// layer. On overlap the vehicle is teleported to the solved position with its rotation
        /// unchanged. If no clear spot was found, it still moves there and a warning is logged.
        /// </summary>
        internal void ApplyDrivenStartedEvents(VehicleDriver driver, DrivingVehicleStartedEvent e)
        {
            ApplyEvent(e);
            Motion.ApplyEvent(new VehicleMomentumMotionStartedEvent());
            Motion.ApplyEvent(new MoveInputChangedEvent
            {
                Direction = driver.Motion.InputDirection,
                Magnitude = driver.Motion.InputMagnitude
            });
            var position = CollisionSolver.SolvePosition(
                driver.Collider,
                CharacterMotionController.NormalBlockLayerMask,
                out var isCollision,
                out var isSolved);
            if (isCollision)
            {
                Transform.ApplyTransformTeleportedEvent(position, Vehicle.Transform.RotationAngle);

                if (!isSolved)
                {
                    LogWarning("Failed to solve position. Collider: Position: {0}, Center: {1}, Radius: {2}, NewPosition: {3}",
                        driver.Collider.Position,
                        driver.Collider.Center,
                        driver.Collider.Radius,
                        position);
                }
            }
        }

        /// <summary>
        /// Puts the vehicle's motion to idle, then starts cooldown with StopTime set to the current
        /// simulator time plus the template's combined cooldown.
        /// </summary>
        internal void ApplyDrivenCompletedEvents(VehicleDriver driver)
        {
            Motion.ApplyIdleEvent(driver.Character.Id);
            ApplyEvent(new VehicleCooldownStartedEvent
            {
                StopTime = Simulator.Time + Template.CooldownDuration
            });
        }

        /// <summary>
        /// Teleports back to the template's position and rotation before completing cooldown, so
        /// the vehicle becomes idle at its template pose.
        /// </summary>
        internal void ApplyCooldownCompletedEvents()
        {
            var position = new Vector2D(Template.PositionX, Template.PositionY);
            var rotationAngle = Template.RotationAngle;
            Transform.ApplyTransformTeleportedEvent(position, rotationAngle);
            ApplyEvent(new VehicleCooldownCompletedEvent());
        }


        public VehicleTemplate Template => (VehicleTemplate)ElementTemplate;

        public bool IsIdle => State is VehicleIdleSnapshot;

        public bool IsBeingDriven => State is VehicleDrivenSnapshot;

        public bool IsCoolingDown => State is VehicleCoolingDownSnapshot;

        public VehicleDriver Driver => m_driver.GetValue();

        /// <summary>
        /// Null in the driven state, which makes OnCollisionExit ignore exits while a ride is in
        /// progress.
        /// </summary>
        private uint? LastDriverEntityId
        {
            get
            {
                return State switch
                {
                    VehicleIdleSnapshot snapshot => snapshot.LastDriverEntityId,
                    VehicleCoolingDownSnapshot snapshot => snapshot.LastDriverEntityId,
                    _ => null
                };
            }
        }
    }
}
