/*
 * Drives a character's movement inside the battle simulation. Commands become events such as
 * MoveInputChangedEvent, and OnEventApplied folds each event into a snapshot whose properties
 * stack modifiers by id. OnUpdate then turns input, motion mode and those properties into
 * transform events each tick, through CalculateTransformEvents and CollisionSolver. The
 * Predictor.IComponent members run the same step on a reduced state holding only input, and send
 * predicted transform events to the Transform predictor. Knockback, ice skating and speed areas
 * override stored values through the MaxSpeed, MomentumAcceleration and MotionMode getters.
 */
using System;
using Brivabex.Physics;
using static Brivabex.Protocol.Battle.Timepoint;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    ///     角色运动组件，用于处理角色的运动。
    /// </summary>
    public sealed class CharacterMotionController : CharacterComponent, Predictor.IComponent
    {
        /// <summary>
        /// Default collision mask made from the blockable-element layers; set in OnInitialize and
        /// restored whenever the boundary-blocker override is cancelled.
        /// </summary>
        internal static readonly int NormalBlockLayerMask = Physics.CollisionLayerUtils.GetBlockableElementMask();

        /// <summary>
        /// Mask containing only the BoundaryBlocker layer, used while a
        /// ChangedToBoundaryBlockerLayerMaskEvent is in effect.
        /// </summary>
        private static readonly int s_boundaryBlockLayerMask = Physics.CollisionLayerUtils.GetMask(Physics.CollisionLayer.BoundaryBlocker);

        /// <summary>
        /// XOR flips the Door and OneWayPassage bits of the blockable mask, dropping them where
        /// they are set, so a dead character moved in OnUpdate is not stopped by those layers.
        /// </summary>
        private static readonly int s_ghostBlockLayerMask =
            Physics.CollisionLayerUtils.GetBlockableElementMask() ^ Physics.CollisionLayerUtils.GetMask(Physics.CollisionLayer.Door, Physics.CollisionLayer.OneWayPassage);

        public delegate void CanMoveChangedEventHandler(CharacterMotionController sender);

        public delegate void MoveEventHandler(CharacterMotionController sender, bool isPredictive);

        /// <summary>
        /// A plain delegate field rather than an event, so any holder can assign or clear it;
        /// raised after each CanMove modifier is added or removed.
        /// </summary>
        public CanMoveChangedEventHandler OnCanMoveChanged;

        /// <summary>
        /// The bool argument is false when raised from applied events and true when raised while
        /// applying predictive events, so listeners can tell the two apart.
        /// </summary>
        public event MoveEventHandler OnMoveStarted;

        public event MoveEventHandler OnMoveStopped;

        public delegate void BounceEventHandler(CharacterMotionController sender, Vector2D direction);

        /// <summary>
        /// Raised by OnUpdate after a collision bounce, with the normalized velocity the bounce
        /// produced.
        /// </summary>
        public event BounceEventHandler OnBounced;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Every property starts at its base value with no modifiers. MaxSpeed comes from the
            // character template, and BounceVelocityCoefficient starts at 0, so a bounce keeps its
            // speed (factor 1 + 0) until a modifier changes it.
            State = new CharacterMotionControllerSnapshot
            {
                CanMove = new ChangableBooleanProperty
                {
                    BaseValue = true,
                },
                CanRotate = new ChangableBooleanProperty
                {
                    BaseValue = true,
                },
                MaxSpeed = new ChangableFloatProperty
                {
                    BaseValue = CharacterTemplate.MaxSpeed,
                    MinValue = DataConfig.Battle.MinCharacterMaxSpeed,
                    MaxValue = DataConfig.Battle.MaxCharacterMaxSpeed,
                },
                MomentumAcceleration = new ChangableFloatProperty
                {
                    BaseValue = DataConfig.Battle.BaseCharacterMomentumAcceleration,
                    MinValue = DataConfig.Battle.MinCharacterMomentumAcceleration,
                    MaxValue = DataConfig.Battle.MaxCharacterMomentumAcceleration,
                },
                MotionMode = new ChangableEnumProperty
                {
                    BaseValue = (int)CharacterMotionMode.Humanoid,
                },
                CollisionLayerMask = NormalBlockLayerMask,
                SolveType = new ChangableEnumProperty
                {
                    BaseValue = (int)CollisionSolver.SolveType.Slide,
                },
                BounceVelocityCoefficient = new ChangableFloatProperty
                {
                    BaseValue = 0,
                    MinValue = DataConfig.Battle.MinCharacterBounceVelocityCoefficient,
                    MaxValue = DataConfig.Battle.MaxCharacterBounceVelocityCoefficient,
                },
                BounceMaxSpeed = new ChangableFloatProperty
                {
                    BaseValue = DataConfig.Battle.BaseCharacterBounceMaxSpeed,
                    MinValue = DataConfig.Battle.MinCharacterBounceMaxSpeed,
                    MaxValue = DataConfig.Battle.MaxCharacterBounceMaxSpeed,
                },
            };

            IsUpdateEnabled = true;
            IsLateUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server zeroes move input when a mouse dies or a cat attacks;
            // ApplyResetMoveInputEvent also acts only on the server.
            if (IsServer)
            {
                if (Mouse is not null)
                {
                    Life.OnDied += Life_OnDied;
                }

                if (Cat is not null)
                {
                    Cat.OnAttacked += Cat_OnAttacked;
                }
            }

            // Teleport handling only clears predicted state, so it is subscribed only where a
            // predictor exists.
            if (Predictor is not null)
            {
                Transform.OnTeleported += Transform_OnTeleported;
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribes under the same conditions OnStart used to subscribe, so each handler
            // added there is removed here; change both sides together.
            if (IsServer)
            {
                if (Mouse is not null)
                {
                    Life.OnDied -= Life_OnDied;
                }

                if (Cat is not null)
                {
                    Cat.OnAttacked -= Cat_OnAttacked;
                }
            }

            if (Predictor is not null)
            {
                Transform.OnTeleported -= Transform_OnTeleported;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Both handlers ignore their arguments and stop the character by resetting its move input.
        /// </summary>
        private void Cat_OnAttacked(Cat sender, Character mouse) => ApplyResetMoveInputEvent();

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason) => ApplyResetMoveInputEvent();

        #region 根据传送清空预测状态

        private void Transform_OnTeleported(Transform sender, Vector2D lastPosition, float lastRotationAngle)
        {
            // Predictions built from the position before the teleport no longer start from the
            // current transform, so they are discarded.
            if (Predictor is not null)
            {
                Predictor.ClearPrediction();
            }
        }

        #endregion

        #region 命令

        /// <summary>
        ///     接收客户端命令。
        /// </summary>
        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            // Only move and transform-sync commands are handled here; any other command type is
            // left to the base class.
            switch (args)
            {
                case MoveCharacterCommand cmd:
                    OnMoveCharacterCommand(cmd);
                    break;

                case SyncTransformCommand cmd:
                    OnSyncTransformCommand(cmd);
                    break;
            }
        }

        /// <summary>
        ///     处理角色移动命令。
        /// </summary>
        private void OnMoveCharacterCommand(MoveCharacterCommand cmd)
        {
            // Input is accepted on the server and on the owning client, and only while CanMove
            // holds. IsClient marks events the client produced itself, so OnEventApplied can
            // separate them from copies sent by the server.
            if ((IsServer || IsLocalCharacter) && CanMove())
            {
                ApplyEvent(new MoveInputChangedEvent
                {
                    Direction = cmd.Direction,
                    Magnitude = cmd.Magnitude,
                    IsClient = IsClient,
                });
            }
        }

        /// <summary>
        ///     处理同步坐标命令。
        /// </summary>
        private void OnSyncTransformCommand(SyncTransformCommand cmd)
        {
            // While the character can move, the server adopts the client's reported position,
            // rotation and velocity; a rejected sync sends the server's own transform back through
            // TransformSyncResetEvent.
            if (IsServer && CanMove())
            {
                if (CanSyncTransform(cmd))
                {
                    Transform.ApplyEvent(new TransformSyncedEvent
                    {
                        Position = cmd.Position,
                        RotationAngle = cmd.RotationAngle,
                        Velocity = cmd.Velocity,
                    });
                }
                else
                {
                    Transform.ApplyEvent(new TransformSyncResetEvent
                    {
                        Position = Transform.Position,
                        RotationAngle = Transform.RotationAngle,
                        Velocity = Transform.Velocity,
                    });
                }
            }
        }

        #endregion

        #region 事件

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case MoveInputChangedEvent evt:
                {
                    // On a client, the local character ignores input events it did not produce
                    // itself, because its own input has already been applied locally.
                    if (Simulator is ClientSimulator && !evt.IsClient && IsLocalCharacter)
                    {
                        return;
                    }

                    // Start and stop fire only when the magnitude crosses 0.001: 0 to 0.5 raises
                    // OnMoveStarted, 0.5 to 0 raises OnMoveStopped, and 0.3 to 0.7 raises neither.
                    var lastInputMagnitude = TheState.InputMagnitude;

                    TheState.InputDirection = evt.Direction;
                    TheState.InputMagnitude = evt.Magnitude;

                    if (lastInputMagnitude < 0.001f && TheState.InputMagnitude > 0.001f)
                    {
                        OnMoveStarted?.Invoke(this, false);
                    }
                    else if (lastInputMagnitude > 0.001f && TheState.InputMagnitude < 0.001f)
                    {
                        OnMoveStopped?.Invoke(this, false);
                    }

                    break;
                }

                case MaxSpeedChangedEvent evt:
                    // Modifiers are keyed by id; the matching cancel event must carry the same
                    // ModifierId to undo the change.
                    TheState.MaxSpeed.AddModifier(evt.ModifierId, evt.ModifierType, evt.ModifierValue);
                    break;

                case MaxSpeedCancelChangedEvent evt:
                    TheState.MaxSpeed.RemoveModifier(evt.ModifierId);
                    break;

                case ChangedToMomentumMotionModeEvent evt:
                    // The motion-mode and acceleration modifiers share one ModifierId, so
                    // CancelChangedToMomentumMotionModeEvent removes both at once.
                    TheState.MotionMode.AddModifier(evt.ModifierId, (int)CharacterMotionMode.Momentum);
                    TheState.MomentumAcceleration.AddModifier(evt.ModifierId, evt.AccelerationModifierType, evt.AccelerationModifierValue);
                    break;

                case CancelChangedToMomentumMotionModeEvent evt:
                    TheState.MotionMode.RemoveModifier(evt.ModifierId);
                    TheState.MomentumAcceleration.RemoveModifier(evt.ModifierId);
                    break;

                case ChangedToUniformMotionModeEvent evt:
                    TheState.MotionMode.AddModifier(evt.ModifierId, (int)CharacterMotionMode.Uniform);
                    // Only one destination is stored, so a later uniform-mode event replaces it,
                    // and any cancel clears it.
                    TheState.UniformDestination = evt.Destination;
                    break;

                case CancelChangedToUniformMotionModeEvent evt:
                    TheState.MotionMode.RemoveModifier(evt.ModifierId);
                    TheState.UniformDestination = null;
                    break;

                case ChangedToFollowMotionModeEvent evt:
                    TheState.MotionMode.AddModifier(evt.ModifierId, (int)CharacterMotionMode.Follow);
                    break;

                case CancelChangedToFollowMotionModeEvent evt:
                    TheState.MotionMode.RemoveModifier(evt.ModifierId);
                    break;

                case CanMoveChangedEvent evt:
                    // When the combined CanMove value is false, the input magnitude is zeroed so
                    // the character does not resume with stale input once movement returns.
                    // Prediction is switched off under the same modifier id and switched back on
                    // by the cancel event.
                    TheState.CanMove.AddModifier(evt.ModifierId, evt.ModifierValue);

                    if (!TheState.CanMove.CalculateValue())
                    {
                        TheState.InputMagnitude = 0;
                    }

                    TogglePredictive(evt.ModifierId, false);
                    OnCanMoveChanged?.Invoke(this);
                    break;

                case CanMoveCancelChangedEvent evt:
                    TheState.CanMove.RemoveModifier(evt.ModifierId);
                    TogglePredictive(evt.ModifierId, true);
                    OnCanMoveChanged?.Invoke(this);
                    break;

                case CanRotateChangedEvent evt:
                    TheState.CanRotate.AddModifier(evt.ModifierId, evt.ModifierValue);
                    break;

                case CanRotateCancelChangedEvent evt:
                    TheState.CanRotate.RemoveModifier(evt.ModifierId);
                    break;

                case MomentumAccelerationChangedEvent evt:
                    TheState.MomentumAcceleration.AddModifier(evt.ModifierId, evt.ModifierType, evt.ModifierValue);
                    break;

                case MomentumAccelerationCancelChangedEvent evt:
                    TheState.MomentumAcceleration.RemoveModifier(evt.ModifierId);
                    break;

                case MotionModeChangedEvent evt:
                    TheState.MotionMode.AddModifier(evt.ModifierId, evt.ModifierValue);
                    break;

                case MotionModeCancelChangedEvent evt:
                    TheState.MotionMode.RemoveModifier(evt.ModifierId);
                    break;

                case ChangedToBoundaryBlockerLayerMaskEvent evt:
                    // The collision mask is a single value, not a stacked property, so any cancel
                    // restores the normal mask even after several overrides.
                    TheState.CollisionLayerMask = s_boundaryBlockLayerMask;
                    break;

                case CancelChangedToBoundaryBlockerLayerMaskEvent evt:
                    TheState.CollisionLayerMask = NormalBlockLayerMask;
                    break;

                case SolveTypeChangedEvent evt:
                    TheState.SolveType.AddModifier(evt.ModifierId, evt.ModifierValue);
                    break;

                case SolveTypeCancelChangedEvent evt:
                    TheState.SolveType.RemoveModifier(evt.ModifierId);
                    break;

                case BounceVelocityCoefficientChangedEvent evt:
                    TheState.BounceVelocityCoefficient.AddModifier(evt.ModifierId, evt.ModifierType, evt.ModifierValue);
                    break;

                case BounceVelocityCoefficientCancelChangedEvent evt:
                    TheState.BounceVelocityCoefficient.RemoveModifier(evt.ModifierId);
                    break;

                case BounceMaxSpeedChangedEvent evt:
                    TheState.BounceMaxSpeed.AddModifier(evt.ModifierId, evt.ModifierType, evt.ModifierValue);
                    break;

                case BounceMaxSpeedCancelChangedEvent evt:
                    TheState.BounceMaxSpeed.RemoveModifier(evt.ModifierId);
                    break;

                case KnockbackStartedEvent evt:
                    // Knockback lasts while Simulator.Time is before StopTime. During that window
                    // MaxSpeed, MomentumAcceleration and MotionMode return the knockback values
                    // instead of the stacked properties.
                    TheState.KnockbackStopTime = evt.StopTime;
                    TheState.KnockbackMaxSpeed = evt.MaxSpeed;
                    TheState.KnockbackMomentumAcceleration = evt.MomentumAcceleration;
                    break;

                default:
                    // Every event routed to this component needs a case here; any unlisted event
                    // type throws NotSupportedException.
                    throw new NotSupportedException(args.ToString());
            }
        }

        #endregion

        #region 更新

        /// <summary>
        ///     更新组件。
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Movement is simulated on the owning client while it can move, and on the server
            // while it cannot move or when AI drives it; a remote character on a client is not
            // stepped here. A movable, non-AI character on the server has its transform set by
            // SyncTransformCommand instead.
            var canMove = CanMove();

            if (((IsClient && IsLocalCharacter) && canMove) || (IsServer && (!canMove || AI.IsAIEnabled)))
            {
                var motionMode = MotionMode;

                switch (motionMode)
                {
                    // Follow mode produces no transform events here; CalculateTransformEvents has
                    // no case for it and would throw.
                    case CharacterMotionMode.Follow:
                        return;
                }

                // Dead characters collide through the ghost mask instead of the current mask.
                var layerMask = Life.IsAlive ? TheState.CollisionLayerMask : s_ghostBlockLayerMask;

                CalculateTransformEvents(
                    Simulator.DeltaTime,
                    Transform.Position,
                    Transform.RotationAngle,
                    Transform.Velocity,
                    TheState.InputDirection,
                    TheState.InputMagnitude,
                    layerMask,
                    out var movedEvent,
                    out var velocityChangedEvent,
                    out var isBounce);

                if (movedEvent is not null)
                {
                    Transform.ApplyEvent(movedEvent);
                }

                if (velocityChangedEvent is not null)
                {
                    Transform.ApplyEvent(velocityChangedEvent);
                }

                if (isBounce)
                {
                    OnBounced?.Invoke(this, Vector2D.Normalize(Transform.Velocity));
                }
            }
        }

        /// <summary>
        /// Computes the transform events for one step without applying them. OnUpdate and Predict
        /// both call it and apply the results themselves; only OnUpdate uses isBounce.
        /// </summary>
        private void CalculateTransformEvents(
            uint deltaTime,
            Vector2D position,
            float rotationAngle,
            Vector2D velocity,
            Vector2D inputDirection,
            float inputMagnitude,
            int layerMask,
            out TransformMovedEvent movedEvent,
            out TransformVelocityChangedEvent velocityChangedEvent,
            out bool isBounce)
        {
            velocityChangedEvent = null;
            movedEvent = null;

            Vector2D newVelocity, newAcceleration, newDirection;

            isBounce = false;

            // Living characters and ghost mice move according to the motion mode; any other dead
            // character gets zero velocity and keeps its input direction.
            if (Life.IsAlive || Mouse?.IsGhost == true)
            {
                switch (MotionMode)
                {
                    case CharacterMotionMode.Humanoid:
                        CalculateHumanoidMotion(
                            inputDirection,
                            inputMagnitude,
                            out newVelocity,
                            out newAcceleration,
                            out newDirection);
                        break;

                    case CharacterMotionMode.Momentum:
                    case CharacterMotionMode.MomentumKnockback:
                        CalculateMomentumMotion(
                            velocity,
                            inputDirection,
                            inputMagnitude,
                            out newVelocity,
                            out newAcceleration,
                            out newDirection);
                        break;

                    case CharacterMotionMode.Uniform:
                        CalculateUniformMotion(
                            velocity,
                            out newVelocity,
                            out newAcceleration,
                            out newDirection);
                        break;

                    default:
                        throw new NotSupportedException(MotionMode.ToString());
                }
            }
            else
            {
                newVelocity = Vector2D.Zero;
                newDirection = inputDirection;
            }

            // Collision solving and any position change happen only with nonzero velocity; at
            // rest, only a velocity change can be produced.
            if (newVelocity.LengthSquared() > MathUtils.EpsilonSquared)
            {
                // Solve returns the next position and may rewrite newVelocity through ref, so
                // every later step sees the solved velocity.
                var nextPosition = CollisionSolver.Solve(
                    Collider,
                    deltaTime,
                    position,
                    SolveType,
                    ref newVelocity,
                    layerMask,
                    out isBounce,
                    out var throughOneWayPassage,
                    !AI.IsAIEnabled);

                if (isBounce)
                {
                    // After a bounce the speed is scaled by 1 + BounceVelocityCoefficient and then
                    // capped: length 4 with coefficient 0.5 becomes 6, and a cap of 5 brings it
                    // back to 5 with the same direction.
                    newVelocity *= 1 + BounceVelocityCoefficient;

                    var bounceMaxSpeed = BounceMaxSpeed;

                    if (newVelocity.LengthSquared() > bounceMaxSpeed * bounceMaxSpeed)
                    {
                        newVelocity = Vector2D.Normalize(newVelocity) * bounceMaxSpeed;
                    }
                }

                if (IsClient)
                {
                    // Only the client raises the one-way passage callback, and only when the
                    // solver reports a passage that was crossed.
                    throughOneWayPassage?.OnOneWayPassageBlockStarted?.Invoke(throughOneWayPassage, Entity.Id.Value);
                }

                // If the position changed, the move event faces the solved velocity when rotation
                // is allowed; otherwise it keeps the old angle.
                if (Vector2D.DistanceSquared(nextPosition, position) > MathUtils.EpsilonSquared)
                {
                    var newDirectionAngle = rotationAngle;

                    if (CanRotate())
                    {
                        newDirectionAngle = MathUtils.GetRotationAngle(newVelocity);
                    }

                    movedEvent = new TransformMovedEvent
                    {
                        Position = nextPosition,
                        RotationAngle = newDirectionAngle,
                    };
                }
                else
                {
                    // When blocked in place but still pushing input, the character turns toward
                    // the input direction without moving, and only if that angle differs from the
                    // current one.
                    if (CanMove() && inputMagnitude > MathUtils.Epsilon)
                    {
                        var inputDirectionAngle = MathUtils.GetRotationAngle(newDirection);

                        if (System.Math.Abs(inputDirectionAngle - rotationAngle) > MathUtils.Epsilon)
                        {
                            movedEvent = new TransformMovedEvent
                            {
                                Position = position,
                                RotationAngle = inputDirectionAngle,
                            };
                        }
                    }
                }
            }

            // A velocity event is produced only when the new velocity differs from the old by more
            // than 0.001, so idle ticks emit nothing.
            if (!MathUtils.IsApproximate(velocity, newVelocity, 0.001f))
            {
                velocityChangedEvent = new TransformVelocityChangedEvent
                {
                    Velocity = newVelocity,
                };
            }
        }

        #region 运动模式

        /// <summary>
        ///     计算类人型运动数据。
        /// </summary>
        private void CalculateHumanoidMotion(
            Vector2D moveDirection,
            float moveMagnitude,
            out Vector2D newVelocity,
            out Vector2D newAcceleration,
            out Vector2D newDirection)
        {
            // Humanoid motion has no inertia: input (3,4) normalizes to (0.6,0.8), and velocity
            // becomes that times MaxSpeed. Magnitude only decides between moving and stopped,
            // never the speed.
            newAcceleration = Vector2D.Zero;

            newDirection = Vector2D.Normalize(moveDirection);

            if (moveMagnitude < 0.001f)
            {
                newVelocity = Vector2D.Zero;
            }
            else
            {
                newVelocity = newDirection * MaxSpeed;
            }
        }

        /// <summary>
        ///     计算动量型运动数据。
        /// </summary>
        private void CalculateMomentumMotion(
            Vector2D velocity,
            Vector2D moveDirection,
            float moveMagnitude,
            out Vector2D newVelocity,
            out Vector2D newAcceleration,
            out Vector2D newDirection)
        {
            // DeltaTime is in milliseconds, hence the division by 1000 in both branches below.
            newDirection = Vector2D.Normalize(moveDirection);

            if (moveMagnitude < 0.001f)
            {
                var oldSpeed = velocity.Length();

                if (oldSpeed > 0.001f)
                {
                    // With no input, speed falls by MomentumAcceleration per second but never
                    // below zero: speed 2, acceleration 10 and a 50 ms tick remove min(2, 0.5) =
                    // 0.5, leaving 1.5. During knockback this is how the knockback acceleration
                    // slows the character.
                    newAcceleration = Vector2D.Normalize(velocity) * -1 * System.Math.Min(oldSpeed, MomentumAcceleration * Simulator.DeltaTime / 1000);
                    newVelocity = velocity + newAcceleration;
                }
                else
                {
                    newAcceleration = Vector2D.Zero;
                    newVelocity = Vector2D.Zero;
                    // Returning here leaves newDirection as the normalized input rather than the
                    // velocity direction.
                    return;
                }
            }
            else
            {
                var maxSpeed = MaxSpeed;
                newAcceleration = Vector2D.Normalize(moveDirection) * TheState.MomentumAcceleration.CalculateValue() * Simulator.DeltaTime / 1000;
                newVelocity = velocity + newAcceleration;

                // Speed is capped at MaxSpeed and the acceleration is recomputed as the actual
                // change: if adding acceleration gives length 7 against a cap of 5, the velocity
                // is rescaled to length 5.
                if (newVelocity.Length() > maxSpeed)
                {
                    newVelocity = Vector2D.Normalize(newVelocity) * maxSpeed;
                    newAcceleration = newVelocity - velocity;
                }
            }

            newDirection = Vector2D.Normalize(newVelocity);
        }

        /// <summary>
        ///     计算匀速型运动数据。
        /// </summary>
        private void CalculateUniformMotion(
            Vector2D velocity,
            out Vector2D newVelocity,
            out Vector2D newAcceleration,
            out Vector2D newDirection)
        {
            newVelocity = velocity;
            newAcceleration = Vector2D.Zero;
            newDirection = Vector2D.Normalize(newVelocity);

            // With a destination set, a step that would overshoot is shortened to land exactly on
            // it: speed 10 over a 100 ms tick covers 1 unit, so a destination 0.4 away sets
            // velocity to that offset divided by 0.1 s, a speed of 4.
            if (TheState.UniformDestination is not null)
            {
                var deltaTimeSeconds = Simulator.DeltaTime / 1000f;

                var restDistanceSquared = Vector2D.DistanceSquared(Transform.Position, TheState.UniformDestination.Value);
                var maxForwardDistanceInThisTick = newVelocity.Length() * deltaTimeSeconds;
                var maxForwardDistanceInThisTickSquared = maxForwardDistanceInThisTick * maxForwardDistanceInThisTick;

                if (restDistanceSquared < maxForwardDistanceInThisTickSquared)
                {
                    newVelocity = (TheState.UniformDestination.Value - Transform.Position) / deltaTimeSeconds;
                    newDirection = Vector2D.Normalize(newVelocity);
                }
            }
        }

        #endregion

        #endregion

        #region 属性设置/查询

        /// <summary>
        /// All conditions must hold: the game has started and is not over, the character is alive
        /// or a ghost mouse, BananaPeelSkater is not skating, no vehicle is being driven unless
        /// checkVehicleDriving is false, and the stacked CanMove value, optionally filtered by
        /// predicate, is true.
        /// </summary>
        public bool CanMove(Predicate<ChangableBooleanProperty.Modifier> predicate = null, bool checkVehicleDriving = true) =>
            GameManager.ProcessController.IsGameStarted &&
            !GameManager.ProcessController.IsGameOver &&
            (Life.IsAlive || (Mouse?.IsGhost == true)) &&
            (!BananaPeelSkater.IsSkating) &&
            (!checkVehicleDriving || (VehicleDriver is null || VehicleDriver.IsDriving is false)) &&
            TheState.CanMove.CalculateValue(predicate);

        /// <summary>
        /// Unlike CanMove, rotation ignores skating and vehicle driving.
        /// </summary>
        public bool CanRotate() =>
            GameManager.ProcessController.IsGameStarted &&
            !GameManager.ProcessController.IsGameOver &&
            (Life.IsAlive || (Mouse?.IsGhost == true)) &&
            TheState.CanRotate.CalculateValue();

        private bool CanSyncTransform(SyncTransformCommand command)
        {
            return true;
        }

        /// <summary>
        ///     切换预测状态。
        /// </summary>
        internal void TogglePredictive(InstanceId modifierId, bool isPredictive)
        {
            // One modifier id toggles prediction for this component and for the transform
            // together, keeping both predictors in step.
            if (Predictor is not null)
            {
                Predictor.TogglePredictive(modifierId, isPredictive);
                Transform.Predictor.TogglePredictive(modifierId, isPredictive);
            }
        }

        /// <summary>
        ///     应用重置移动输入事件。
        /// </summary>
        internal void ApplyResetMoveInputEvent()
        {
            // Keeps the last input direction but zeroes the magnitude, and resets the transform
            // velocity so the stop takes effect immediately.
            if (IsServer)
            {
                ApplyEvent(new MoveInputChangedEvent { Direction = TheState.InputDirection, Magnitude = 0 });
                Transform.ApplyTransformVelocityResetEvent();
            }
        }

        internal void ApplyKnockbackStartedEvents(
            InstanceId source,
            Vector2D direction,
            string buffTemplateId,
            float distance,
            uint duration,
            float finalSpeedPercent = 0)
        {
            // The buff is added to expire at the same moment as the knockback stop time set below.
            BuffManager.ApplyBuffAddedEvent(buffTemplateId, source, Simulator.Time + duration, 1);

            // The character starts at v2 and slows linearly to finalSpeedPercent × v2, so average
            // speed times duration equals distance. Example: distance 3 over 500 ms with final 0
            // gives v2 = 12 and a2 = 24; final 0.5 gives v2 = 8 and a2 = 8, ending at speed 4
            // after the same 3 units.
            var time = duration / 1000f;
            var v2 = (2 * distance / time) / (1 + finalSpeedPercent); // 初速度
            var a2 = ((1 - finalSpeedPercent) * v2 / time); // 加速度

            Transform.ApplyTransformVelocityChangedEvent(direction * v2);

            // While knockback lasts, the MaxSpeed and MomentumAcceleration getters return v2 and
            // a2 from this event, and MotionMode reports MomentumKnockback, so
            // CalculateMomentumMotion applies them.
            ApplyEvent(new KnockbackStartedEvent
            {
                StopTime = Simulator.Time + duration,
                MaxSpeed = v2,
                MomentumAcceleration = a2,
            });
        }

        /// <summary>
        ///     应用角色最大移动速度改变事件。
        /// </summary>
        internal void ApplyMaxSpeedChangedEvent(InstanceId modifierId, ChangableFloatProperty.ModifierType modifierType, float modifierValue)
        {
            ApplyEvent(new MaxSpeedChangedEvent
            {
                ModifierId = modifierId,
                ModifierType = modifierType,
                ModifierValue = modifierValue,
            });
        }

        /// <summary>
        ///     应用取消改变的角色最大移动速度改变事件。
        /// </summary>
        internal void ApplyMaxSpeedCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new MaxSpeedCancelChangedEvent
            {
                ModifierId = modifierId,
            });
        }

        /// <summary>
        ///     应用角色开始与结束移动改变事件。
        /// </summary>
        internal void ApplyCanMoveChangedEvent(InstanceId modifierId, bool canMove)
        {
            ApplyEvent(new CanMoveChangedEvent
            {
                ModifierId = modifierId,
                ModifierValue = canMove,
            });
        }

        /// <summary>
        ///     应用取消改变的角色开始与结束移动改变事件。
        /// </summary>
        internal void ApplyCanMoveCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new CanMoveCancelChangedEvent
            {
                ModifierId = modifierId,
            });
        }

        /// <summary>
        ///     应用角色是否可旋转事件。
        /// </summary>
        internal void ApplyCanRotateChangedEvent(InstanceId modifierId, bool canRotate)
        {
            ApplyEvent(new CanRotateChangedEvent
            {
                ModifierId = modifierId,
                ModifierValue = canRotate,
            });
        }

        /// <summary>
        ///     应用取消改变的角色是否可旋转事件。
        /// </summary>
        internal void ApplyCanRotateCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new CanRotateCancelChangedEvent
            {
                ModifierId = modifierId,
            });
        }

        /// <summary>
        ///     应用移动模式改变事件。
        /// </summary>
        internal void ApplyMotionModeChangedEvent(InstanceId modifierId, CharacterMotionMode mode)
        {
            ApplyEvent(new MotionModeChangedEvent
            {
                ModifierId = modifierId,
                ModifierValue = (int)mode,
            });
        }

        /// <summary>
        ///     应用取消改变的移动模式改变事件。
        /// </summary>
        internal void ApplyMotionModeCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new MotionModeCancelChangedEvent
            {
                ModifierId = modifierId,
            });
        }

        internal void ApplyChangedToMomentumMotionModeEvent(InstanceId modifierId, ChangableFloatProperty.ModifierType type, float value)
        {
            ApplyEvent(new ChangedToMomentumMotionModeEvent
            {
                ModifierId = modifierId,
                AccelerationModifierType = type,
                AccelerationModifierValue = value,
            });
        }

        internal void ApplyCancelChangedToMomentumMotionModeEvent(InstanceId modifierId)
        {
            ApplyEvent(new CancelChangedToMomentumMotionModeEvent
            {
                ModifierId = modifierId,
            });
        }

        #region 几何

        /// <summary>
        ///     应用碰撞求解类型改变事件。
        /// </summary>
        internal void ApplySolveTypeChangedEvent(InstanceId modifierId, CollisionSolver.SolveType solveType)
        {
            ApplyEvent(new SolveTypeChangedEvent
            {
                ModifierId = modifierId,
                ModifierValue = (int)solveType,
            });
        }

        /// <summary>
        ///     应用取消改变的碰撞求解类型改变事件。
        /// </summary>
        internal void ApplySolveTypeCancelChangedEvent(InstanceId modifierId)
        {
            ApplyEvent(new SolveTypeCancelChangedEvent
            {
                ModifierId = modifierId,
            });
        }

        /// <summary>
        ///     应用反弹速度系数改变事件。
        /// </summary>
        internal void ApplyBounceVelocityCoefficientChangedEvent(InstanceId id, ChangableFloatProperty.ModifierType type, float value)
        {
            ApplyEvent(new BounceVelocityCoefficientChangedEvent
            {
                ModifierId = id,
                ModifierType = type,
                ModifierValue = value,
            });
        }

        /// <summary>
        ///     应用取消更改反弹速度系数改变事件。
        /// </summary>
        internal void ApplyBounceVelocityCoefficientCancelChangedEvent(InstanceId id)
        {
            ApplyEvent(new BounceVelocityCoefficientCancelChangedEvent
            {
                ModifierId = id,
            });
        }

        /// <summary>
        ///     应用反弹最大速度改变事件。
        /// </summary>
        internal void ApplyBounceMaxSpeedChangedEvent(InstanceId id, ChangableFloatProperty.ModifierType type, float value)
        {
            ApplyEvent(new BounceMaxSpeedChangedEvent
            {
                ModifierId = id,
                ModifierType = type,
                ModifierValue = value,
            });
        }

        /// <summary>
        ///     应用取消反弹最大速度改变事件。
        /// </summary>
        internal void ApplyBounceMaxSpeedCancelChangedEvent(InstanceId id)
        {
            ApplyEvent(new BounceMaxSpeedCancelChangedEvent
            {
                ModifierId = id,
            });
        }

        #endregion

        /// <summary>
        ///     计算角色最终最大移动速度。
        /// </summary>
        internal float CalculateMaxSpeed(float baseSpeed, float minSpeed, float maxSpeed)
        {
            // Evaluates the stacked MaxSpeed modifiers against a base, min and max supplied by the
            // caller instead of the stored ones.
            return TheState.MaxSpeed.CalculateValue(baseSpeed, minSpeed, maxSpeed);
        }

        /// <summary>
        ///     计算角色最终动量加速度。
        /// </summary>
        internal float CalculateMomentumAcceleration(float baseAcceleration, float minAcceleration, float maxAcceleration)
        {
            // Same as CalculateMaxSpeed, applied to the momentum acceleration modifiers.
            return TheState.MomentumAcceleration.CalculateValue(baseAcceleration, minAcceleration, maxAcceleration);
        }

        #endregion

        #region 预测

        /// <summary>
        ///     创建角色运动状态的复制体。
        /// </summary>
        ISnapshotArgs Predictor.IComponent.CloneState(ComponentSnapshot.IArgs state)
        {
            // The predictive snapshot holds only input direction and magnitude; everything else
            // used during prediction comes from the live state.
            var snapshot = (CharacterMotionControllerSnapshot)state;

            return new CharacterMotionControllerPredictiveSnapshot
            {
                InputDirection = snapshot.InputDirection,
                InputMagnitude = snapshot.InputMagnitude,
            };
        }

        /// <summary>
        ///     应用角色运动预测事件。
        /// </summary>
        ISnapshotArgs Predictor.IComponent.ApplyEvent(ISnapshotArgs state, Event.IArgs args)
        {
            switch (args)
            {
                case MoveInputChangedEvent evt:
                {
                    // Works on a clone so the incoming predictive state stays unchanged; start and
                    // stop use the same thresholds as OnEventApplied but pass isPredictive true.
                    var newState = (CharacterMotionControllerPredictiveSnapshot)state.Clone();

                    var lastInputMagnitude = newState.InputMagnitude;

                    newState.InputDirection = evt.Direction;
                    newState.InputMagnitude = evt.Magnitude;

                    if (lastInputMagnitude < 0.001f && newState.InputMagnitude > 0.001f)
                    {
                        OnMoveStarted?.Invoke(this, true);
                    }
                    else if (lastInputMagnitude > 0.001f && newState.InputMagnitude < 0.001f)
                    {
                        OnMoveStopped?.Invoke(this, true);
                    }

                    return newState;
                }
            }

            // Events other than MoveInputChangedEvent return null.
            return null;
        }

        /// <summary>
        ///     应用角色运动预测命令。
        /// </summary>
        ISnapshotArgs Predictor.IComponent.ReceiveCommand(ISnapshotArgs state, Command.IArgs command)
        {
            switch (command)
            {
                case MoveCharacterCommand cmd:
                {
                    // Replayed move commands update the predicted input directly, without the
                    // CanMove check that OnMoveCharacterCommand applies.
                    var newState = (CharacterMotionControllerPredictiveSnapshot)state.Clone();
                    newState.InputDirection = cmd.Direction;
                    newState.InputMagnitude = cmd.Magnitude;
                    return newState;
                }
            }

            return null;
        }

        /// <summary>
        ///     应用角色运动预测状态。
        /// </summary>
        ISnapshotArgs Predictor.IComponent.Predict(ISnapshotArgs state, uint time, uint deltaTime)
        {
            // Follow mode is skipped here, as it is in OnUpdate.
            if (MotionMode == CharacterMotionMode.Follow)
            {
                return null;
            }

            var newState = (CharacterMotionControllerPredictiveSnapshot)state.Clone();
            // Prediction starts from the transform predictor's state at the given time and runs
            // the same step as OnUpdate with the stored collision mask, never the ghost mask. The
            // resulting events go to the transform predictor, and bounces are ignored.
            var transformState = (TransformSnapshot)Transform.Predictor.GetPredictiveState(time);

            CalculateTransformEvents(
                deltaTime,
                transformState.Position,
                transformState.RotationAngle,
                transformState.Velocity,
                newState.InputDirection,
                newState.InputMagnitude,
                TheState.CollisionLayerMask,
                out var movedEvent,
                out var velocityChangedEvent,
                out _);

            if (movedEvent is not null)
            {
                Transform.Predictor.ApplyPredictiveEvent(time, deltaTime, movedEvent);
            }

            if (velocityChangedEvent is not null)
            {
                Transform.Predictor.ApplyPredictiveEvent(time, deltaTime, velocityChangedEvent);
            }

            return null;
        }

        /// <summary>
        ///     获取角色预测输入。
        /// </summary>
        public Vector2D GetPredictiveInputDirection()
        {
            // Without a predictor, the authoritative input is returned; otherwise, the predicted
            // input at the current simulator time.
            if (Predictor is null)
            {
                return TheState.InputDirection;
            }

            var predictiveState = (CharacterMotionControllerPredictiveSnapshot)Predictor.GetPredictiveState(Simulator.Time);
            return predictiveState.InputDirection;
        }

        public float GetPredictiveInputMagnitude()
        {
            if (Predictor is null)
            {
                return TheState.InputMagnitude;
            }

            var predictiveState = (CharacterMotionControllerPredictiveSnapshot)Predictor.GetPredictiveState(Simulator.Time);
            return predictiveState.InputMagnitude;
        }

        #endregion

        #region 信息

        /// <summary>
        /// Typed view of the component's State, which OnInitialize sets to a
        /// CharacterMotionControllerSnapshot.
        /// </summary>
        private CharacterMotionControllerSnapshot TheState => (CharacterMotionControllerSnapshot)State;

        /// <summary>
        ///     获取角色最大移动速度。
        /// </summary>
        public float MaxSpeed
        {
            get
            {
                // Precedence is knockback speed, then ice skating, then a speed-changing area,
                // then the plain stacked value. The ice and area cases add an offset to the base
                // value before the same modifiers are applied.
                if (IsKnockingBack)
                {
                    return TheState.KnockbackMaxSpeed;
                }

                if (IceSkater.IsSkating)
                {
                    return TheState.MaxSpeed.CalculateValue(TheState.MaxSpeed.BaseValue + DataConfig.Battle.IceFloorCharacterMaxSpeedOffset);
                }

                if (SpeedChangeableAreaWalker.IsNormal is false)
                {
                    return TheState.MaxSpeed.CalculateValue(TheState.MaxSpeed.BaseValue + SpeedChangeableAreaWalker.MaxSpeedOffset);
                }

                return TheState.MaxSpeed.CalculateValue();
            }
        }

        /// <summary>
        ///     获取角色动量加速度。
        /// </summary>
        public float MomentumAcceleration
        {
            get
            {
                // Same precedence as MaxSpeed, except that speed-changing areas do not affect
                // acceleration.
                if (IsKnockingBack)
                {
                    return TheState.KnockbackMomentumAcceleration;
                }

                if (IceSkater.IsSkating)
                {
                    return TheState.MomentumAcceleration.CalculateValue(
                        TheState.MomentumAcceleration.BaseValue + DataConfig.Battle.IceFloorCharacterSkateMomentumAccelerationOffset);
                }

                return TheState.MomentumAcceleration.CalculateValue();
            }
        }

        /// <summary>
        ///     获取角色运动模式。
        /// </summary>
        public CharacterMotionMode MotionMode
        {
            get
            {
                // Knockback forces MomentumKnockback whatever mode modifiers are stored, so Follow
                // and the other stored modes have no effect until it ends.
                if (IsKnockingBack)
                {
                    return CharacterMotionMode.MomentumKnockback;
                }

                return (CharacterMotionMode)TheState.MotionMode.CalculateValue();
            }
        }

        /// <summary>
        ///     角色输入朝向。
        /// </summary>
        public Vector2D InputDirection => TheState.InputDirection;

        /// <summary>
        ///     角色输入大小。
        /// </summary>
        public float InputMagnitude => TheState.InputMagnitude;

        /// <summary>
        ///     角色碰撞求解类型。
        /// </summary>
        private CollisionSolver.SolveType SolveType => (CollisionSolver.SolveType)TheState.SolveType.CalculateValue();

        /// <summary>
        ///     反弹速度系数。
        /// </summary>
        private float BounceVelocityCoefficient => TheState.BounceVelocityCoefficient.CalculateValue();

        /// <summary>
        ///     反弹最大速度。
        /// </summary>
        private float BounceMaxSpeed
        {
            get
            {
                // On ice, the bounce cap is the ice bounce base run through the MaxSpeed modifier
                // stack rather than through BounceMaxSpeed's own modifiers.
                if (IceSkater.IsSkating)
                {
                    return TheState.MaxSpeed.CalculateValue(DataConfig.Battle.IceFloorCharacterBounceMaxSpeed);
                }

                return TheState.BounceMaxSpeed.CalculateValue();
            }
        }

        /// <summary>
        ///     角色是否正在击退。
        /// </summary>
        public bool IsKnockingBack => TheState.KnockbackStopTime > Simulator.Time;

        #endregion
    }
}
