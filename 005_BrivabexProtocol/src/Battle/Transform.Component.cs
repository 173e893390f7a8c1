/*
 * Keeps an entity's 2D pose (position, rotation angle, velocity) in a TransformSnapshot and
 * changes it only through applied events, raising OnMoved or OnTeleported with the pose it had
 * before. While the snapshot names an entity to follow, the public pose properties read that
 * entity's Transform instead, and this component re-raises its moves and teleports as its own. The
 * follow subscription is dropped and re-added whenever the followed entity can change: on
 * follow-change events, snapshot recovery and destruction. A second, side-effect-free path serves
 * the predictor: it applies the same events to a cloned snapshot and never touches live state.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Transform component, component for entities which need to change their positions or rotation angles.
    /// </summary>
    public sealed class Transform : BattleComponent, Predictor.IComponent
    {
        /// <summary>
        /// The arrow callbacks are plain delegate fields rather than events, so any holder can
        /// assign or invoke them; nothing in this class raises them.
        /// </summary>
        public delegate void OnArrowEventHandler(Transform sender);
        /// <summary>
        /// Called When shows an arrow which points to this entity.
        /// </summary>
        public OnArrowEventHandler OnShowArrow;

        /// <summary>
        /// Called when hides an arrow which points to this entity.
        /// </summary>
        public OnArrowEventHandler OnHideArrow;

        /// <summary>
        /// Handlers receive the pose held before the change; the new pose is read from the sender's
        /// properties.
        /// </summary>
        public delegate void OnMovedEventHandler(Transform sender, Vector2D lastPosition, float lastRotationAngle);
        
        /// <summary>
        /// Called when is moved to another pose in simulation, this method is triggered after fixed time step
        /// rather than physics engine's moving.
        /// </summary>
        public event OnMovedEventHandler OnMoved;

        /// <summary>
        /// Raised for teleport events and forwarded from a followed transform; when a predictor
        /// exists this component also listens to it itself, to drop predictions.
        /// </summary>
        public event OnMovedEventHandler OnTeleported;

        /// <summary>
        /// Unlike the other two events, the arguments here are the pose after the snapshot was
        /// restored, not the previous one.
        /// </summary>
        public event OnMovedEventHandler OnRecovered;

        /// <summary>
        /// Caches the Transform of the entity named by FollowEntityId, so pose reads do not search
        /// the scene each time.
        /// </summary>
        private CachedProperty<Transform> m_followTransform;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The first delegate tests a cached value against the current id: a null id matches
            // only null, otherwise the value's entity id must equal it. The second looks the
            // entity up in the scene.
            m_followTransform = new CachedProperty<Transform>(
                v => ((TheState.FollowEntityId == null) ? 
                    v == null :
                    v != null && v.Entity.Id == TheState.FollowEntityId),
                () =>
                {
                    var followEntity = TheState.FollowEntityId != null ?
                        Scene.FindEntity(TheState.FollowEntityId.Value) : null;
                    // Yields null when no id is set or the scene has no such entity.
                    return followEntity != null ? followEntity.FindComponent<Transform>() : null;
                });
            var setting = (TransformSettings)Settings;
            // Velocity and follow id start at the snapshot's defaults; only position and angle
            // come from settings.
            State = new TransformSnapshot { Position = setting.Position, RotationAngle = setting.RotationAngle };
        }

        /// <summary>
        /// Restoring a snapshot can change FollowEntityId, so handlers come off the old followed
        /// transform before the base replaces state and go onto the new one afterwards. Otherwise a
        /// stale entity's moves would keep being forwarded.
        /// </summary>
        internal override void RecoverSnapshot(uint time, ComponentSnapshot snapshot)
        {
            var oldFollowTransform = FollowTransform;
            if (oldFollowTransform != null)
            {
                oldFollowTransform.OnMoved -= FollowTransform_OnMoved;
                oldFollowTransform.OnTeleported -= FollowTransform_OnTeleported;
            }
            base.RecoverSnapshot(time, snapshot);
            if (FollowTransform != null)
            {
                FollowTransform.OnMoved += FollowTransform_OnMoved;
                FollowTransform.OnTeleported += FollowTransform_OnTeleported;
            }
            if (OnRecovered != null)
                OnRecovered(this, Position, RotationAngle);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Subscribes only if a predictor is present at start; OnDestroy mirrors the same check
            // when unsubscribing.
            if (Predictor != null)
                OnTeleported += Transform_OnTeleported;
        }

        protected override void OnDestroy()
        {
            if (Predictor != null)
                OnTeleported -= Transform_OnTeleported;
            if (FollowTransform != null)
            {
                FollowTransform.OnMoved -= FollowTransform_OnMoved;
                FollowTransform.OnTeleported -= FollowTransform_OnTeleported;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// A teleport replaces the pose outright, so predicted states built from the old pose are
        /// cleared.
        /// </summary>
        private void Transform_OnTeleported(Transform sender, Vector2D lastPosition, float lastRotationAngle)
        {
            if (Predictor == null)
                return;
            Predictor.ClearPrediction();
        }

        /// <summary>
        /// Dispatches on the event's runtime type, and the first match returns. Moved and
        /// teleported differ only in the IsTeleported flag and in which event is raised.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            var moved = args as TransformMovedEvent;
            if (moved != null)
            {
                Vector2D lastPosition;
                float lastRotationAngle;
                // Writes the stored pose even while following; the public Position still reports
                // the followed entity until the follow is cleared.
                ChangePosition(moved.Position, moved.RotationAngle, false, out lastPosition, out lastRotationAngle);
                if (OnMoved != null)
                    OnMoved(this, lastPosition, lastRotationAngle);
                return;
            }
            var teleported = args as TransformTeleportedEvent;
            if (teleported != null)
            {
                Vector2D lastPosition;
                float lastRotationAngle;
                ChangePosition(teleported.Position, teleported.RotationAngle, true, out lastPosition, out lastRotationAngle);
                if (OnTeleported != null)
                    OnTeleported(this, lastPosition, lastRotationAngle);
                return;
            }
            var velocityChanged = args as TransformVelocityChangedEvent;
            if (velocityChanged != null)
            {
                TheState.Velocity = velocityChanged.Velocity;
                return;
            }
            var followChanged = args as TransformFollowEntityChangedEvent;
            if (followChanged != null)
            {
                var oldFollowTransform = FollowTransform;
                // 取消之前跟随的钩子
                if (oldFollowTransform != null)
                {
                    // FollowEntityId has not changed yet, so FollowTransform here is still the old
                    // followed transform.
                    FollowTransform.OnMoved -= FollowTransform_OnMoved;
                    FollowTransform.OnTeleported -= FollowTransform_OnTeleported;
                }

                TheState.FollowEntityId = followChanged.FollowEntityId;
                // When following stops, the followed entity's current pose is copied into the
                // stored state so the entity stays where it appeared. For example, following
                // something at (5,3) while the stored pose is (0,0) leaves the stored pose at
                // (5,3) rather than jumping back to (0,0).
                if (followChanged.FollowEntityId == null && oldFollowTransform != null)
                {
                    TheState.Position = oldFollowTransform.Position;
                    TheState.RotationAngle = oldFollowTransform.RotationAngle;
                }
                
                // 注册新跟随的实体
                if (FollowTransform != null)
                {
                    // FollowTransform is read after the id change, so this attaches to the newly
                    // followed entity, if any.
                    FollowTransform.OnMoved += FollowTransform_OnMoved;
                    FollowTransform.OnTeleported += FollowTransform_OnTeleported;
                }
                return;
            }

            var synced = args as TransformSyncedEvent;
            if (synced != null)
            {
                var character = Simulator is ClientSimulator ? Entity as Character : null;
                var sceneElement = Simulator is ClientSimulator ? Entity as SceneElement : null;
                // On the client, synced poses are ignored for the local character and for a
                // vehicle driven by it, and the velocity is left untouched as well. Every other
                // entity, and any non-client simulator, takes the server pose.
                if (Simulator is ClientSimulator &&
                    ((character != null && character.IsLocalCharacter) ||
                     (sceneElement != null && sceneElement.Vehicle != null && sceneElement.Vehicle.IsBeingDriven &&
                      sceneElement.Vehicle.Driver.IsLocalCharacter)))
                {
                    // 只有自己暂时不能同步
                    return;
                }

                Vector2D lastPosition;
                float lastRotationAngle;
                ChangePosition(synced.Position, synced.RotationAngle, false, out lastPosition, out lastRotationAngle);
                if (OnMoved != null)
                    OnMoved(this, lastPosition, lastRotationAngle);
                TheState.Velocity = synced.Velocity;
                return;
            }

            var resetSync = args as TransformSyncResetEvent;
            // The reset is applied only on a client and only to the local character, the case the
            // synced branch skips. Any other entity ignores it.
            if (Simulator is ClientSimulator && resetSync != null && Entity is Character &&
                ((Character)Entity).IsLocalCharacter)
            {
                Vector2D lastPosition;
                float lastRotationAngle;
                ChangePosition(resetSync.Position, resetSync.RotationAngle, false, out lastPosition, out lastRotationAngle);
                if (OnMoved != null)
                    OnMoved(this, lastPosition, lastRotationAngle);
                TheState.Velocity = resetSync.Velocity;
            }
        }

        /// <summary>
        /// Forwards a followed entity's movement with this component as sender; the previous pose
        /// passed on is the followed entity's.
        /// </summary>
        private void FollowTransform_OnMoved(Transform sender, Vector2D lastPosition, float lastRotationAngle)
        {
            if (OnMoved != null)
                OnMoved(this, lastPosition, lastRotationAngle);
        }

        private void FollowTransform_OnTeleported(Transform sender, Vector2D lastPosition, float lastRotationAngle)
        {
            if (OnTeleported != null)
                OnTeleported(this, lastPosition, lastRotationAngle);
        }

        /// <summary>
        /// Overwrites the stored pose and hands back the old one through the out parameters, so
        /// callers can report it in OnMoved or OnTeleported.
        /// </summary>
        private void ChangePosition(Vector2D position, float rotationAngle, bool isTeleported, out Vector2D lastPosition, out float lastRotationAngle)
        {
            lastPosition = TheState.Position;
            lastRotationAngle = TheState.RotationAngle;
            TheState.Position = position;
            TheState.RotationAngle = rotationAngle;
            TheState.IsTeleported = isTeleported;
        }

        internal void ApplyTransformRotatedEvent(float rotationAngle)
        {
            // Changes within 0.001 are dropped without an event; for example, 1.0005 against a
            // current 1.0 does nothing.
            if (MathUtils.IsApproximate(rotationAngle, RotationAngle, 0.001f))
                return;

            // Position here is the public property, so while following it stores the followed
            // entity's position.
            var moved = new TransformMovedEvent
            {
                Position = Position,
                RotationAngle = rotationAngle
            };
            ApplyEvent(moved);
        }

        internal void ApplyTransformMovedEvent(Vector2D position, float rotationAngle)
        {
            var moved = new TransformMovedEvent { Position = position, RotationAngle = rotationAngle };
            ApplyEvent(moved);
        }

        public void ApplyTransformTeleportedEvent(Vector2D position, float rotationAngle)
        {
            var teleported = new TransformTeleportedEvent { Position = position, RotationAngle = rotationAngle};
            ApplyEvent(teleported);
        }

        internal void ApplyTransformVelocityResetEvent()
        {
            // Same event type as a velocity change, with the velocity set to zero.
            ApplyEvent(new TransformVelocityChangedEvent { Velocity = Vector2D.Zero });
        }

        internal void ApplyTransformVelocityChangedEvent(Vector2D velocity)
        {
            ApplyEvent(new TransformVelocityChangedEvent { Velocity = velocity });
        }

        #region Predictor.IComponent

        Timepoint.ISnapshotArgs Predictor.IComponent.CloneState(ComponentSnapshot.IArgs state)
        {
            // The predictor keeps its own copies, so every state it holds is cloned rather than
            // shared with the live snapshot.
            return ((Timepoint.ISnapshotArgs)state).Clone();
        }

        Timepoint.ISnapshotArgs Predictor.IComponent.ApplyEvent(Timepoint.ISnapshotArgs state, Event.IArgs args)
        {
            return OnEventApplied((TransformSnapshot)state, args);
        }

        /// <summary>
        /// Clones the input first, so the caller's state is never mutated. Any other event type,
        /// including synced and sync-reset events, yields null.
        /// </summary>
        private TransformSnapshot OnEventApplied(TransformSnapshot state, Event.IArgs args)
        {
            var newState = state.Clone();
            var moved = args as TransformMovedEvent;
            if (moved != null)
            {
                newState.Position = moved.Position;
                newState.RotationAngle = moved.RotationAngle;
                newState.IsTeleported = false;
                return newState;
            }
            var teleported = args as TransformTeleportedEvent;
            if (teleported != null)
            {
                newState.Position = teleported.Position;
                newState.RotationAngle = teleported.RotationAngle;
                newState.IsTeleported = true;
                return newState;
            }
            var velocityChanged = args as TransformVelocityChangedEvent;
            if (velocityChanged != null)
            {
                newState.Velocity = velocityChanged.Velocity;
                return newState;
            }
            var followChanged = args as TransformFollowEntityChangedEvent;
            if (followChanged != null)
            {
                var oldFollowEntityId = newState.FollowEntityId;
                newState.FollowEntityId = followChanged.FollowEntityId;
                // 没有被跟随实体，特殊处理
                if (followChanged.FollowEntityId == null && oldFollowEntityId != null)
                {
                    // Reads the followed entity's live Position from the scene, not a predicted
                    // one, when the follow is cleared.
                    var followTransform = Scene.FindEntity(oldFollowEntityId.Value).FindComponent<Transform>();
                    newState.Position = followTransform.Position;
                    newState.RotationAngle = followTransform.RotationAngle;
                }
                return newState;
            }
            return null;
        }

        /// <summary>
        /// No command changes this component's predicted state; it always answers null.
        /// </summary>
        Timepoint.ISnapshotArgs Predictor.IComponent.ReceiveCommand(Timepoint.ISnapshotArgs state, Command.IArgs command)
        {
            return null;
        }

        /// <summary>
        /// Always null; this component adds no per-step prediction of its own.
        /// </summary>
        Timepoint.ISnapshotArgs Predictor.IComponent.Predict(Timepoint.ISnapshotArgs state, uint time, uint deltaTime)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Gets the predictive position.
        /// </summary>
        public Vector2D GetPredictivePosition()
        {
            if (Predictor == null)
                return Position;
            // Uses the predicted state at the current simulation time. A predicted follow id
            // defers to the followed entity's own prediction, recursively along a follow chain. If
            // that entity is not found, the stored position is returned instead.
            var state = (TransformSnapshot)Predictor.GetPredictiveState(Simulator.Time);
            if (state.FollowEntityId != null)
            {
                var followEntity = Scene.FindEntity(state.FollowEntityId.Value);
                if (followEntity != null)
                    return followEntity.FindComponent<Transform>().GetPredictivePosition();
            }
            return state.Position;
        }

        /// <summary>
        /// Gets the predictive rotation angle.
        /// </summary>
        public float GetPredictiveRotationAngle()
        {
            if (Predictor == null)
                return RotationAngle;
            // Same resolution as GetPredictivePosition, applied to the rotation angle.
            var state = (TransformSnapshot)Predictor.GetPredictiveState(Simulator.Time);
            if (state.FollowEntityId != null)
            {
                var followEntity = Scene.FindEntity(state.FollowEntityId.Value);
                if (followEntity != null)
                    return followEntity.FindComponent<Transform>().GetPredictiveRotationAngle();
            }
            return state.RotationAngle;
        }

        private TransformSnapshot TheState
        {
            get { return (TransformSnapshot)State; }
        }

        /// <summary>
        /// These three properties all defer to the followed transform when there is one, so through
        /// a chain of follows they resolve to the last entity in it.
        /// </summary>
        public Vector2D Position { get { return FollowTransform != null ? FollowTransform.Position : TheState.Position; } }

        public float RotationAngle { get { return FollowTransform != null ? FollowTransform.RotationAngle : TheState.RotationAngle; } }

        public Vector2D Velocity { get { return FollowTransform != null ? FollowTransform.Velocity : TheState.Velocity; } }

        /// <summary>
        /// Read from settings, not the snapshot, so events cannot change it.
        /// </summary>
        public bool IsStatic { get { return ((TransformSettings)Settings).IsStatic; } }

        private Transform FollowTransform
        {
            get { return m_followTransform.GetValue(); }
        }
    }
}
