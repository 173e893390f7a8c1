/*
 * Drives a vehicle's momentum movement. Move commands become MoveInputChangedEvent, and the
 * momentum state stores their input. Each update, the client of a local driver or the server for
 * an AI driver turns that input into acceleration, resolves collisions and applies moved and
 * velocity events to the Transform. Predictor.IComponent reruns the same step on cloned predictive
 * snapshots. When the vehicle goes idle, ApplyIdleEvent zeroes its velocity and pushes it clear of
 * nearby blockers.
 */
using System;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle {
	/// <summary>
	/// 载具运动控制器。
	/// </summary>
	public sealed class VehicleMotionController : SceneElementComponent, Predictor.IComponent {
		public delegate void VehicleEventHandler(VehicleMotionController sender);

		public event VehicleEventHandler OnMoveStarted;
		public event VehicleEventHandler OnMoveStopped;

		/// <summary>
		/// s_layerMask is what the vehicle collides with while moving; the two other masks are used
		/// only when placing it at idle.
		/// </summary>
		private static readonly int s_layerMask = CollisionLayerUtils.GetBlockableElementMask();
		private static readonly int s_vehicleBlockLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.Cheese) | CollisionLayerUtils.GetCharacterMask();
		private static readonly int s_vehicleGetOffBlockLayerMask = CollisionLayerUtils.GetBlockableElementMask() | s_vehicleBlockLayerMask;

		protected override void OnInitialize() {
			base.OnInitialize();
			State = new VehicleIdleMotionSnapshot();
			IsUpdateEnabled = true;
			IsLateUpdateEnabled = true;
		}

		protected override void OnCommandReceived(Command.IArgs args) {
			base.OnCommandReceived(args);
			switch (args) {
				case MoveVehicleCommand cmd: OnMoveVehicleCommand(cmd); break;
				case SyncTransformCommand cmd: OnSyncTransformCommand(cmd); break;
			}
		}

		private void OnMoveVehicleCommand(MoveVehicleCommand cmd) {
			// Input is accepted on the server, or on the client whose local character drives, and
			// only while CanMove holds; other clients drop it.
			if ((IsServer || (Vehicle.Driver != null && Vehicle.Driver.IsLocalCharacter)) && CanMove()) {
				ApplyEvent(new MoveInputChangedEvent {
					Direction = cmd.Direction,
					Magnitude = cmd.Magnitude,
					IsClient = IsClient
				});
			}
		}

		private void OnSyncTransformCommand(SyncTransformCommand cmd) {
			// Only the server takes position reports. When CanSyncTransform refuses one, the
			// server's own transform is sent back as a reset event.
			if (IsServer && CanMove()) {
				if (CanSyncTransform(cmd)) {
					Transform.ApplyEvent(
							new TransformSyncedEvent {
								Position = cmd.Position,
								RotationAngle = cmd.RotationAngle,
								Velocity = cmd.Velocity
							}
					);
				}
				else {
					Transform.ApplyEvent(
							new TransformSyncResetEvent {
								Position = Transform.Position,
								RotationAngle = Transform.RotationAngle,
								Velocity = Transform.Velocity
							}
					);
				}
			}
		}

		protected override void OnUpdate() {
			base.OnUpdate();

			if (!CanMove()) {
				return;
			}

			// Only one side simulates a given vehicle: the client of a local human driver, or the
			// server when the driver's AI is enabled.
			if ((IsClient && Vehicle.Driver != null && Vehicle.Driver.IsLocalCharacter) || (IsServer && Vehicle.Driver != null && Vehicle.Driver.AI.IsAIEnabled)) {
				switch (State) {
					case VehicleMomentumMotionSnapshot s:
						// The step only builds events, which keeps the routine usable by Predict,
						// where the events go to the transform predictor instead.
						OnUpdate_MomentumMotion(Simulator.DeltaTime, s, Transform.Position, Transform.RotationAngle, Transform.Velocity, out TransformMovedEvent movedEvent, out TransformVelocityChangedEvent velocityChangedEvent);
						if (movedEvent != null)
							Transform.ApplyEvent(movedEvent);
						if (velocityChangedEvent != null)
							Transform.ApplyEvent(velocityChangedEvent);
						break;
				}
			}
		}

		protected override void OnEventApplied(Event.IArgs args) {
			base.OnEventApplied(args);
			switch (State) {
				case VehicleIdleMotionSnapshot s:
					switch (args) {
						case VehicleMomentumMotionStartedEvent _:
							State = new VehicleMomentumMotionSnapshot();
							break;
					}
					break;

				case VehicleMomentumMotionSnapshot s:
					switch (args) {
						case MoveInputChangedEvent e:
							// On the client, events not made by the client are ignored for the
							// local driver, so input it already applied is not overwritten by the
							// server's copy.
							if (Simulator is ClientSimulator && !e.IsClient && Vehicle.Driver != null && Vehicle.Driver.IsLocalCharacter) {
								return;
							}
							var oldInputMagnitude = s.InputMagnitude;
							s.InputDirection = e.Direction;
							s.InputMagnitude = e.Magnitude;
							// The callbacks fire only when the magnitude crosses 0.001: going from
							// 0 to 0.5 fires started, while going from 0.5 to 0.3 fires nothing.
							if (oldInputMagnitude < 0.001f && s.InputMagnitude > 0.001f) {
								OnMoveStarted?.Invoke(this);
							}
							else if (oldInputMagnitude > 0.001f && s.InputMagnitude < 0.001f) {
								OnMoveStopped?.Invoke(this);
							}
							break;

						case VehicleIdleMotionStartedEvent _:
							State = new VehicleIdleMotionSnapshot();
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Computes one movement step from the given position, angle and velocity without changing
		/// any state; an event stays null when nothing changed.
		/// </summary>
		private void OnUpdate_MomentumMotion(uint deltaTime, VehicleMomentumMotionSnapshot s, Vector2D oldPosition, float oldRotationAngle, Vector2D oldVelocity, out TransformMovedEvent movedEvent, out TransformVelocityChangedEvent velocityChangedEvent) {
			velocityChangedEvent = null;
			movedEvent = null;

			Vector2D velocity, acceleration;
			var direction = Vector2D.Normalize(s.InputDirection);

			// 计算速度
			if (s.InputMagnitude < 0.001f) { // 若玩家没有输入方向，则让载具减速
				var oldVelocityMagnitude = oldVelocity.Length();
				if (oldVelocityMagnitude > 0.001f) {
					// Decelerates against the current velocity, capped at its length so the
					// vehicle stops rather than reverses. For example, speed 5, acceleration 20
					// and 100 ms give a step of min(5, 2) = 2, leaving speed 3.
					acceleration = -1 * Vector2D.Normalize(oldVelocity) * Math.Min(oldVelocityMagnitude, MomentumAcceleration * (float)Simulator.DeltaTime / 1000);
					velocity = oldVelocity + acceleration;
					direction = Vector2D.Normalize(velocity);
				}
				else {
					velocity = Vector2D.Zero;
					acceleration = Vector2D.Zero;
				}
			}
			else {
				var maxSpeed = MaxSpeed;
				acceleration = direction * MomentumAcceleration * (float)Simulator.DeltaTime / 1000;
				velocity = oldVelocity + acceleration;
				// Clamps to MaxSpeed and recomputes the acceleration actually used. For example,
				// (5,0) plus (2,0) gives (7,0); with a maximum of 6 it becomes (6,0), and the
				// acceleration becomes (1,0).
				if (velocity.Length() > maxSpeed) {
					velocity = Vector2D.Normalize(velocity) * maxSpeed;
					acceleration = velocity - oldVelocity;
				}
				direction = Vector2D.Normalize(velocity);
			}

			if (velocity.LengthSquared() > float.Epsilon) {
				var collisionResultType = Vehicle.Driver.IceSkater.IsSkating
						? CollisionSolver.SolveType.Bounce
						: CollisionSolver.SolveType.Slide;
				var p = CollisionSolver.Solve(Vehicle.Driver.Collider, deltaTime, oldPosition, collisionResultType, ref velocity, s_layerMask, out var isBounced, out var blockedOneWayPassage, true);
				if (isBounced) {
					// A bounce adds IceBounceVelocityCoefficient times extra speed, then the
					// result is clamped to MaxSpeed again.
					velocity *= 1 + DataConfig.Battle.IceBounceVelocityCoefficient;
					var maxSpeed = MaxSpeed;
					if (velocity.LengthSquared() > maxSpeed * maxSpeed) {
						velocity = Vector2D.Normalize(velocity) * maxSpeed;
					}
				}
				if (IsClient && blockedOneWayPassage != null) {
					blockedOneWayPassage.OnOneWayPassageBlockStarted?.Invoke(blockedOneWayPassage, Vehicle.Driver.Entity.Id.Value);
				}
				if (Vector2D.DistanceSquared(p, oldPosition) > 0) {
					if (velocity.LengthSquared() > float.Epsilon) {
						movedEvent = new TransformMovedEvent {
							Position = p,
							RotationAngle = MathUtils.GetRotationAngle(velocity)
						};
					}
					else {
						movedEvent = new TransformMovedEvent {
							Position = p,
							RotationAngle = MathUtils.GetRotationAngle(direction)
						};
					}
				}
				else if (CanMove() && s.InputMagnitude > 0.0001f) {
					var a = MathUtils.GetRotationAngle(direction);
					if (Math.Abs(a - oldRotationAngle) > 0.0001f) {
						movedEvent = new TransformMovedEvent {
							Position = oldPosition,
							RotationAngle = a
						};
					}
				}
			}

			// A velocity event is emitted whenever the velocity changed by more than 0.001, even
			// if the position did not change.
			if (!MathUtils.IsApproximate(oldVelocity, velocity, 0.001f)) {
				velocityChangedEvent = new TransformVelocityChangedEvent {
					Velocity = velocity
				};
			}
		}

		/// <summary>
		/// Switches to idle and zeroes the velocity. If the vehicle circle overlaps a blocker other
		/// than the last driver, it tries to move the vehicle to a free spot beside that blocker.
		/// Every hit's Context must be a CircleCollider, or the casts throw.
		/// </summary>
		internal void ApplyIdleEvent(uint lastDriverEntityId) {
			ApplyEvent(new VehicleIdleMotionStartedEvent());

			Transform.ApplyEvent(new TransformVelocityChangedEvent {
				Velocity = Vector2D.Zero
			});
			var p = Transform.Position;
			if (Scene.Physics.OverlapCircleAll(out ICollider[] hits, Transform.Position + CircleCollider.Center, CircleCollider.Radius, s_vehicleBlockLayerMask)) {
				var blockCollider = hits.Select(h => new {
						Collider = h,
						Target = new {
							Transform = ((CircleCollider)h.Context).Entity.FindComponent<Transform>(),
							Collider = (CircleCollider)h.Context
						}
					})
					.Where(a => a.Target.Collider.Entity.Id.Value != lastDriverEntityId).Select(a => new {
						a,
						dis = Vector2D.DistanceSquared(a.Target.Transform.Position + a.Target.Collider.Center, Transform.Position + Collider.Center)
					}).OrderByDescending(a => a.dis).Select(a => a.a.Target).FirstOrDefault();
				if (blockCollider != null) {
					// Candidate spots sit 10 percent beyond touching distance: radii of 0.5 and
					// 0.7 give 1.32.
					var detachDistance = (blockCollider.Collider.Radius + CircleCollider.Radius) * 1.1f;
					var blockDirection = Vector2D.Normalize(Transform.Position - blockCollider.Transform.Position);
					// When the two positions coincide the direction has no usable length, so the
					// search starts along (1, 0).
					if (MathUtils.IsApproximate(blockDirection.Length(), 0, 0.001f))
						blockDirection = new Vector2D(1, 0);
					var angle = MathUtils.GetRotationAngle(blockDirection);
					var driverCharacter = Scene.FindEntity<Character>(lastDriverEntityId);
					// Tries 20 angles 18 degrees apart, a full turn starting on the side facing
					// the vehicle. It keeps the first spot where neither the vehicle circle nor a
					// driver-sized circle overlaps anything blocking.
					for (var i = 0; i < 10 * 2; i++) {
						var pos = blockCollider.Transform.Position + blockCollider.Collider.Center + MathUtils.GetRotationDirection(angle + 18f * i) * detachDistance
								- CircleCollider.Center;
						if (!Scene.Physics.OverlapCircle(pos + CircleCollider.Center, CircleCollider.Radius, s_vehicleGetOffBlockLayerMask)
							&& !Scene.Physics.OverlapCircle(pos + driverCharacter.Collider.Center, DataConfig.Battle.MaxVehicleDriverColliderRadius, CharacterMotionController.NormalBlockLayerMask)) {
							p = pos;
							break;
						}
					}
				}
			}
			// Applied even when no spot was found, in which case it re-sends the current position
			// and angle.
			Transform.ApplyEvent(new TransformMovedEvent {
				Position = p,
				RotationAngle = Transform.RotationAngle
			});
		}

		/// <summary>
		/// Needs a started, unfinished game, the momentum state and a driver that can still drive.
		/// </summary>
		public bool CanMove() {
			return GameManager.ProcessController.IsGameStarted
					&& !GameManager.ProcessController.IsGameOver
					&& IsMomentum
					&& Vehicle.IsBeingDriven
					&& Vehicle.Driver.VehicleDriver.CanDriveVehicle()
					;
		}

		/// <summary>
		/// Zeroes the input magnitude but keeps the direction, which fires OnMoveStopped if the
		/// vehicle was moving; it does nothing while idle.
		/// </summary>
		public void ApplyResetVehicleInputEvent() {
			if (State is VehicleMomentumMotionSnapshot s) {
				ApplyEvent(new MoveInputChangedEvent {
					Direction = s.InputDirection,
					Magnitude = 0
				});
			}
		}

		private bool CanSyncTransform(SyncTransformCommand cmd) {
			return true;
		}

		#region 预测相关实现
		/// <summary>
		/// An idle state is cloned as a zero-input predictive snapshot, so prediction can start
		/// before momentum begins.
		/// </summary>
		Timepoint.ISnapshotArgs Predictor.IComponent.CloneState(ComponentSnapshot.IArgs state) {
			switch (state) {
				case VehicleIdleMotionSnapshot s:
					return new VehicleMomentumMotionPredictiveSnapshot {
						InputDirection = Vector2D.Zero,
						InputMagnitude = 0,
					};

				case VehicleMomentumMotionSnapshot s:
					return new VehicleMomentumMotionPredictiveSnapshot {
						InputDirection = s.InputDirection,
						InputMagnitude = s.InputMagnitude,
					};
			}
			return null;
		}

		Timepoint.ISnapshotArgs Predictor.IComponent.ApplyEvent(Timepoint.ISnapshotArgs state, Event.IArgs args) {
			switch (args) {
				case MoveInputChangedEvent e:
					// Works on a clone so the snapshot passed in stays unchanged; the move
					// callbacks fire here as well.
					var s = (VehicleMomentumMotionPredictiveSnapshot)state.Clone();
					var oldInputMagnitude = s.InputMagnitude;
					s.InputDirection = e.Direction;
					s.InputMagnitude = e.Magnitude;
					if (oldInputMagnitude < 0.001f && s.InputMagnitude > 0.001f) {
						OnMoveStarted?.Invoke(this);
					}
					else if (oldInputMagnitude > 0.001f && s.InputMagnitude < 0.001f) {
						OnMoveStopped?.Invoke(this);
					}
					return s;
			}
			return null;
		}

		Timepoint.ISnapshotArgs Predictor.IComponent.ReceiveCommand(Timepoint.ISnapshotArgs state, Command.IArgs command) {
			switch (command) {
				case MoveVehicleCommand cmd: {
					var s = (VehicleMomentumMotionPredictiveSnapshot)state.Clone();
					s.InputDirection = cmd.Direction;
					s.InputMagnitude = cmd.Magnitude;
					return s;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs the OnUpdate step on the predicted transform at the given time and sends the
		/// resulting events to the transform predictor.
		/// </summary>
		Timepoint.ISnapshotArgs Predictor.IComponent.Predict(Timepoint.ISnapshotArgs state, uint time, uint deltaTime) {
			var s = (VehicleMomentumMotionPredictiveSnapshot)state.Clone();
			var currTransform = (TransformSnapshot)Transform.Predictor.GetPredictiveState(time);
			OnUpdate_MomentumMotion(deltaTime, s, currTransform.Position, currTransform.RotationAngle, currTransform.Velocity, out var movedEvent, out var velocityChangedEvent);
			if (movedEvent != null)
				Transform.Predictor.ApplyPredictiveEvent(time, deltaTime, movedEvent);
			if (velocityChangedEvent != null)
				Transform.Predictor.ApplyPredictiveEvent(time, deltaTime, velocityChangedEvent);
			return null;
		}
		#endregion 预测相关实现

		public bool IsIdle => State is VehicleIdleMotionSnapshot;
		public bool IsMomentum => State is VehicleMomentumMotionSnapshot;
		/// <summary>
		/// Adds an offset to the driver's base max speed: the ice offset first, then the speed-area
		/// offset, otherwise the template offset. In the normal case the upper limit passed is that
		/// sum itself.
		/// </summary>
		public float MaxSpeed {
			get {
				if (Vehicle.Driver.IceSkater.IsSkating) {
					return Vehicle.Driver.Motion.CalculateMaxSpeed(Vehicle.Driver.CharacterTemplate.MaxSpeed + DataConfig.Battle.IceFloorVehicleMaxSpeedOffset,
							Vehicle.Template.MinSpeed, Vehicle.Template.MaxSpeed);
				} else if (!Vehicle.Driver.SpeedChangeableAreaWalker.IsNormal) {
					return Vehicle.Driver.Motion.CalculateMaxSpeed(Vehicle.Driver.CharacterTemplate.MaxSpeed + Vehicle.Driver.SpeedChangeableAreaWalker.VehicleMaxSpeedOffset,
							Vehicle.Template.MinSpeed, Vehicle.Template.MaxSpeed);
				} else {
					return Vehicle.Driver.Motion.CalculateMaxSpeed(Vehicle.Driver.CharacterTemplate.MaxSpeed + Vehicle.Template.MaxSpeedOffset,
							Vehicle.Template.MinSpeed, Vehicle.Driver.CharacterTemplate.MaxSpeed + Vehicle.Template.MaxSpeedOffset);
				}
			}
		}
		public float MomentumAcceleration => Vehicle.Driver.IceSkater.IsSkating
								? Vehicle.Driver.Motion.CalculateMomentumAcceleration(Vehicle.Template.MomentumAcceleration + DataConfig.Battle.IceFloorVehicleMomentumAccelerationOffset,
								Vehicle.Template.MinMomentumAcceleration, Vehicle.Template.MaxMomentumAcceleration)
								: Vehicle.Driver.Motion.CalculateMomentumAcceleration(Vehicle.Template.MomentumAcceleration, Vehicle.Template.MinMomentumAcceleration, Vehicle.Template.MaxMomentumAcceleration);
		public Vector2D? InputDirection => (State as VehicleMomentumMotionSnapshot)?.InputDirection;
		public float? InputMagnitude => (State as VehicleMomentumMotionSnapshot)?.InputMagnitude;
	}
}
