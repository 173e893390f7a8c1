/*
 * Wraps a physics-engine collider as an entity component. On initialize it asks the subclass to
 * build an ICollider from the component's Settings, registers it with the scene's physics world,
 * and keeps its position in step with the entity's Transform through the Transform's moved,
 * teleported and recovered events. Contact callbacks from the ICollider are raised again as one of
 * two event sets: the Collider events when the other side's Context is a started Collider
 * component, and the static events otherwise. Applied events can move the collider's center or
 * restore it from Settings, and OnDestroy undoes the subscriptions and the registration.
 */
namespace Brivabex.Protocol.Battle.Physics
{
    public abstract class Collider : Component
    {
        public CollisionEventHandler OnCollisionEnter;
        public CollisionEventHandler OnCollisionStay;
        public CollisionEventHandler OnCollisionExit;
        public StaticCollisionEventHandler OnStaticCollisionEnter;
        public StaticCollisionEventHandler OnStaticCollisionStay;
        public StaticCollisionEventHandler OnStaticCollisionExit;

        /// <summary>
        /// Created once in OnInitialize and used by every later member, so no property or handler
        /// may run before initialization.
        /// </summary>
        private ICollider m_collider;
        private Transform m_transform;

        protected abstract ICollider CreateCollider(ColliderSettings settings);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Setting Context to this component is what lets the other side's CollisionEnter,
            // CollisionStay and CollisionExit recognize this collider as a Collider component
            // rather than a static one.
            m_collider = CreateCollider((ColliderSettings)this.Settings);
            m_collider.Context = this;

            m_collider.OnCollisionEnter += CollisionEnter;
            m_collider.OnCollisionStay += CollisionStay;
            m_collider.OnCollisionExit += CollisionExit;

            this.Scene.Physics.AddCollider(m_collider);

            // The Transform is optional; without one, nothing here changes the position that
            // CreateCollider gave the collider.
            m_transform = this.Entity.FindComponent<Transform>();
            if (m_transform != null)
            {
                m_transform.OnRecovered += OnPositionChanged;
                m_transform.OnMoved += OnPositionChanged;
                m_transform.OnTeleported += OnPositionChanged;
            }
        }

        /// <summary>
        /// Copies only the Transform's current position; the previous position and angle passed by
        /// the event are not needed for that.
        /// </summary>
        private void OnPositionChanged(Transform sender, Brivabex.Physics.Vector2D lastPosition, float lastRotationAngle)
        {
            m_collider.Position = m_transform.Position;
        }

        /// <summary>
        /// Tears down in the reverse order of OnInitialize and calls base.OnDestroy last, so
        /// m_collider is still valid while it is being detached.
        /// </summary>
        protected override void OnDestroy()
        {
            if (m_transform != null)
            {
                m_transform.OnRecovered -= OnPositionChanged;
                m_transform.OnMoved -= OnPositionChanged;
                m_transform.OnTeleported -= OnPositionChanged;
            }

            m_collider.OnCollisionEnter -= CollisionEnter;
            m_collider.OnCollisionStay -= CollisionStay;
            m_collider.OnCollisionExit -= CollisionExit;

            this.Scene.Physics.RemoveCollider(m_collider);

            base.OnDestroy();
        }

        /// <summary>
        /// A contact with a Collider component that is not yet started raises no event at all,
        /// neither the Collider event nor the static one. A Context that is not a Collider,
        /// including null, goes to the static event with the raw ICollider. CollisionStay and
        /// CollisionExit follow the same rule.
        /// </summary>
        private void CollisionEnter(ICollider other)
        {
            var otherComponent = other.Context as Collider;
            if (otherComponent != null)
            {
                if (otherComponent.IsStarted)
                    OnCollisionEnter?.Invoke(otherComponent);
            }
            else
            {
                OnStaticCollisionEnter?.Invoke(other);
            }
        }

        private void CollisionStay(ICollider other)
        {
            var otherComponent = other.Context as Collider;
            if (otherComponent != null)
            {
                if (otherComponent.IsStarted)
                    OnCollisionStay?.Invoke(otherComponent);
            }
            else
            {
                OnStaticCollisionStay?.Invoke(other);
            }
        }

        private void CollisionExit(ICollider other)
        {
            var otherComponent = other.Context as Collider;
            if (otherComponent != null)
            {
                if (otherComponent.IsStarted)
                    OnCollisionExit?.Invoke(otherComponent);
            }
            else
            {
                OnStaticCollisionExit?.Invoke(other);
            }
        }

        /// <summary>
        /// A cancel event restores the center from Settings.Center and so undoes an earlier
        /// ColliderCenterChangedEvent; other event types are handled only by the base.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case ColliderCenterChangedEvent value:
                    m_collider.Center = value.Center;
                    break;

                case ColliderCenterCancelChangedEvent value:
                    m_collider.Center = ((ColliderSettings)this.Settings).Center;
                    break;
            }
        }

        public ICollider TheCollider => m_collider;

        public Brivabex.Physics.Vector2D Center => m_collider.Center;

        public Brivabex.Physics.Vector2D Position => m_collider.Position;

        public float RotationAngle => m_collider.RotationAngle;

        public CollisionLayer LayerId => (CollisionLayer)m_collider.LayerId;

        /// <summary>
        /// Hides the base Scene with a cast, so a Collider must belong to a PhysicsScene or this
        /// throws InvalidCastException.
        /// </summary>
        public new PhysicsScene Scene => (PhysicsScene)base.Scene;

        public IPhysicsWorld Physics => this.Scene.Physics;

        public Transform Transform => m_transform;

        public delegate void CollisionEventHandler(Collider collider);

        public delegate void StaticCollisionEventHandler(ICollider collider);
    }
}
