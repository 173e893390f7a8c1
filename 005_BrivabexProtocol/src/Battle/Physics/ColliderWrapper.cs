/*
 * Adapts the Brivabex.Physics engine to the protocol's ICollider, IPhysicsWorld and IPhysics
 * interfaces. PhysicsWrapper builds an engine Actor with a circle or box shape and wraps it, and
 * the wrapper stores itself in the Actor's Context. PhysicsWorldWrapper adds those Actors to an
 * engine World and, when the World reports a contact or a query finds a hit, reads that Context
 * back to hand out ICollider objects. While SaveDebugQueries is on, queries also record a debug
 * entry, and FetchDebugQueries hands the recorded list over and starts a new one.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// Holds the state that circle and box wrappers share: the engine Actor and a copy of the shape
    /// center, which the Center setter keeps in step.
    /// </summary>
    public abstract class ColliderWrapper : ICollider
    {
        private Brivabex.Physics.Actor m_actor;
        private Vector2D m_center;

        protected ColliderWrapper(Brivabex.Physics.Actor actor, Vector2D center)
        {
            m_actor = actor;
            m_center = center;
            // Actor.Context links the engine object back to this wrapper. PhysicsWorldWrapper
            // relies on it in OnContactPairChanged, in the broad-phase filter and in the queries
            // to turn Actors into colliders. The wrapper's own Context property is separate and is
            // left for the owner to set.
            m_actor.Context = this;
        }

        public Actor Actor => m_actor;

        public Brivabex.Physics.Vector2D Center
        {
            get { return m_center; }
            // Moving the center changes the shape, so the AABB is recomputed here; otherwise
            // broad-phase tests would keep using the old bounds.
            set
            {
                m_center = value;
                m_actor.Shape.Center = value;
                m_actor.ComputeAABB();
            }
        }

        public int LayerId => m_actor.LayerId;

        public CollisionEventHandler OnCollisionEnter { get; set; }

        public CollisionEventHandler OnCollisionStay { get; set; }

        public CollisionEventHandler OnCollisionExit { get; set; }

        public Brivabex.Physics.Vector2D Position
        {
            get { return m_actor.Position; }
            set { m_actor.Position = value; }
        }

        /// <summary>
        /// The Actor holds the angle in the form MathUtils.GetRadian returns, and this property
        /// converts both ways, so callers use the same unit as the rotationAngle passed to
        /// PhysicsWrapper.
        /// </summary>
        public float RotationAngle
        {
            get { return MathUtils.GetAngle(m_actor.RotationAngle); }
            set { m_actor.RotationAngle = MathUtils.GetRadian(value); }
        }

        /// <summary>
        /// Not tied to Actor.Context; the Collider component sets this to itself so its contact
        /// handlers can tell component colliders from static ones.
        /// </summary>
        public object Context { get; set; }

        public AABB AABB => m_actor.AABB;
    }

    public class CircleColliderWrapper : ColliderWrapper, ICircleCollider
    {
        private Brivabex.Physics.CircleShape m_shape;

        /// <summary>
        /// The center comes from the circle shape that PhysicsWrapper already built, and the cast
        /// requires the Actor's shape to be a CircleShape.
        /// </summary>
        internal CircleColliderWrapper(Actor actor) : base(actor, actor.Shape.Center)
        {
            m_shape = (Brivabex.Physics.CircleShape) actor.Shape;
        }

        public float Radius
        {
            get { return m_shape.Radius; }
            // Changing the radius grows or shrinks the shape, so the AABB is recomputed, as the
            // Center setter does.
            set
            {
                m_shape.Radius = value;
                Actor.ComputeAABB();
            }
        }
    }

    public class BoxColliderWrapper : ColliderWrapper, IBoxCollider
    {
        private Brivabex.Physics.PolygonShape m_shape;
        private Brivabex.Physics.Vector2D m_size;

        internal BoxColliderWrapper(Actor actor, Brivabex.Physics.Vector2D center, Vector2D size) : base(actor, center)
        {
            m_shape = (Brivabex.Physics.PolygonShape) actor.Shape;
            m_size = size;
        }

        /// <summary>
        /// Returns the size given at creation; there is no setter, so it stays equal to the size
        /// CreateBoxShape was built with.
        /// </summary>
        public Vector2D Size => m_size;
    }

    public sealed class CollisionLayerMaskWrapper : ICollisionLayerMask
    {
        private Brivabex.Physics.CollisionLayerMask m_layerMask;

        public CollisionLayerMaskWrapper(Brivabex.Physics.CollisionLayerMask layerMask)
        {
            m_layerMask = layerMask;
        }

        /// <summary>
        /// Both mask methods only cast the enum values to the engine's int layer indices and
        /// forward the call.
        /// </summary>
        public bool GetMask(CollisionLayer layer0, CollisionLayer layer1)
        {
            return m_layerMask.GetMask((int)layer0, (int)layer1);
        }

        public void SetMask(CollisionLayer layer0, CollisionLayer layer1, bool value)
        {
            m_layerMask.SetMask((int)layer0, (int)layer1, value);
        }
    }

    /// <summary>
    /// Owns one engine World and turns its Actor-based callbacks and query results into ICollider
    /// results.
    /// </summary>
    public class PhysicsWorldWrapper : IPhysicsWorld
    {
        private Brivabex.Physics.World m_world;
        private CollisionLayerMaskWrapper m_layerMask;
        private List<PhysicsDebugQuery> m_debugQueries;
        /// <summary>
        /// Reused buffer for OverlapAABBAll when the caller passes no list; it is cleared at the
        /// start of every call to that method.
        /// </summary>
        private List<ICollider> m_colliders = new List<ICollider>();
        private BroadPhaseQueryFilter m_queryFilter;

        public PhysicsWorldWrapper()
        {
            m_world = new Brivabex.Physics.World();
            m_world.OnContactPairChanged += OnContactPairChanged;
            m_layerMask = new CollisionLayerMaskWrapper(m_world.LayerMask);
        }

        /// <summary>
        /// Each side of a contact gets its own event with the other side as the argument, collider0
        /// first. The pair is ignored if either Actor's Context is not an ICollider, and an unknown
        /// state throws NotSupportedException.
        /// </summary>
        private void OnContactPairChanged(Actor actor0, Actor actor1, ContactPair.ContactState state)
        {
            var collider0 = actor0.Context as ICollider;
            var collider1 = actor1.Context as ICollider;
            if (collider0 != null && collider1 != null)
            {
                switch (state)
                {
                    case ContactPair.ContactState.Start:
                        collider0.OnCollisionEnter?.Invoke(collider1);
                        collider1.OnCollisionEnter?.Invoke(collider0);
                        break;
                    case ContactPair.ContactState.Stay:
                        collider0.OnCollisionStay?.Invoke(collider1);
                        collider1.OnCollisionStay?.Invoke(collider0);
                        break;
                    case ContactPair.ContactState.Stop:
                        collider0.OnCollisionExit?.Invoke(collider1);
                        collider1.OnCollisionExit?.Invoke(collider0);
                        break;
                    default:
                        throw new System.NotSupportedException();
                }
            }
        }

        public void Step()
        {
            m_world.Step();
        }

        /// <summary>
        /// Only ColliderWrapper instances are accepted; the cast throws InvalidCastException for
        /// any other ICollider.
        /// </summary>
        public void AddCollider(ICollider collider)
        {
            var wrapper = (ColliderWrapper)collider;
            m_world.AddActor(wrapper.Actor);
        }

        public void RemoveCollider(ICollider collider)
        {
            var wrapper = (ColliderWrapper)collider;
            m_world.RemoveActor(wrapper.Actor);
        }

        public ICollisionLayerMask LayerMask => m_layerMask;

        /// <summary>
        /// The World gets the private WorldBroadPhaseFilter method rather than the delegate itself,
        /// because the engine filter takes an Actor and the protocol filter takes an ICollider.
        /// Setting null removes the engine filter.
        /// </summary>
        public BroadPhaseQueryFilter BroadPhaseFilter
        {
            get
            {
                return m_queryFilter;
            }
            set
            {
                m_queryFilter = value;
                if (m_queryFilter != null)
                    m_world.BroadPhaseFilter = WorldBroadPhaseFilter;
                else
                    m_world.BroadPhaseFilter = null;
            }
        }

        /// <summary>
        /// The cast requires every Actor that the engine passes to carry an ICollider Context, as
        /// Actors made through PhysicsWrapper do.
        /// </summary>
        private bool WorldBroadPhaseFilter(Actor actor)
        {
            if (m_queryFilter != null)
                return m_queryFilter((ICollider)actor.Context);
            else
                return true;
        }

        /// <summary>
        /// The direction is scaled to length maxDistance, the form the engine Raycast takes. For
        /// example, direction (3, 4) with maxDistance 10 has length 5 and becomes (6, 8). With
        /// debug recording on, the call goes through the out overload so that a debug entry is
        /// made, and scaling the already scaled vector again there gives the same vector.
        /// </summary>
        public bool Raycast(Brivabex.Physics.Vector2D origin, Brivabex.Physics.Vector2D direction, float maxDistance, int layerMask)
        {
            direction = direction / direction.Length() * maxDistance;
            if (m_debugQueries == null)
                return m_world.Raycast(origin, direction, layerMask);
            else
            {
                RaycastHitResult hit;
                return Raycast(out hit, origin, direction, maxDistance, layerMask);
            }
        }

        /// <summary>
        /// A default RaycastHitResult has a null Collider, and the return value and the debug entry
        /// use that null to tell a miss from a hit.
        /// </summary>
        public bool Raycast(out RaycastHitResult hit, Brivabex.Physics.Vector2D origin, Brivabex.Physics.Vector2D direction, float maxDistance, int layerMask)
        {
            direction = direction / direction.Length() * maxDistance;
            RaycastHit raycastHit;
            if (m_world.Raycast(out raycastHit, origin, direction, layerMask))
            {
                hit = CreateRaycastHitResult(raycastHit, origin);
            }
            else
            {
                hit = default(RaycastHitResult);
            }

            if (m_debugQueries != null)
                m_debugQueries.Add(new RaycastDebugQuery(origin, direction, maxDistance, layerMask, hit.Collider != null ? new RaycastHitResult[] { hit } : null));
            return hit.Collider != null;
        }

        public bool RaycastAll(out RaycastHitResult[] hits, Brivabex.Physics.Vector2D origin, Brivabex.Physics.Vector2D direction, float maxDistance, int layerMask)
        {
            direction = direction / direction.Length() * maxDistance;
            RaycastHit[] raycastHits;
            m_world.RaycastAll(out raycastHits, origin, direction, layerMask);

            // The engine's hits are converted in the order the engine gives them, and the return
            // value is whether any came back.
            hits = raycastHits.Select(o => CreateRaycastHitResult(o, origin)).ToArray();

            if (m_debugQueries != null)
                m_debugQueries.Add(new RaycastDebugQuery(origin, direction, maxDistance, layerMask, hits));
            return hits.Length > 0;
        }

        private static RaycastHitResult CreateRaycastHitResult(RaycastHit raycastHit, Vector2D origin)
        {
            return new RaycastHitResult((ColliderWrapper)raycastHit.Actor.Context, raycastHit.Point, raycastHit.Normal, raycastHit.Distance);
        }

        /// <summary>
        /// The engine takes the radius before the point, the reverse of this method's parameters.
        /// As in Raycast, the out overload is used only while debug entries are being saved.
        /// </summary>
        public bool OverlapCircle(Brivabex.Physics.Vector2D point, float radius, int layerMask)
        {
            if (m_debugQueries == null)
                return m_world.OverlapCircle(radius, point, layerMask);
            else
            {
                ICollider hit;
                return OverlapCircle(out hit, point, radius, layerMask);
            }
        }

        /// <summary>
        /// A hit whose Actor Context is not an ICollider is reported as a miss.
        /// </summary>
        public bool OverlapCircle(out ICollider collider, Brivabex.Physics.Vector2D point, float radius, int layerMask)
        {
            collider = null;
            Actor actor;
            if (m_world.OverlapCircle(out actor, radius, point, layerMask))
                collider = actor.Context as ICollider;

            if (m_debugQueries != null)
                m_debugQueries.Add(new OverlayCircleDebugQuery(point, radius, layerMask, collider != null ? new ICollider[] { collider } : null));
            return collider != null;
        }

        public bool OverlapCircle(out OverlapHitResult hit, Brivabex.Physics.Vector2D point, float radius, int layerMask)
        {
            OverlapHit overlapHit;
            if (m_world.OverlapCircle(out overlapHit, radius, point, layerMask))
            {
                hit = CreateOverlapHitResult(overlapHit);
            }
            else
            {
                hit = default(OverlapHitResult);
            }

            if (m_debugQueries != null)
                m_debugQueries.Add(new OverlayCircleDebugQuery(point, radius, layerMask, hit.Collider != null ? new ICollider[] { hit.Collider } : null));
            return hit.Collider != null;
        }

        /// <summary>
        /// Actors whose Context is not an ICollider are dropped, so the result can be empty, and
        /// the return value false, even when the engine found Actors.
        /// </summary>
        public bool OverlapCircleAll(out ICollider[] colliders, Brivabex.Physics.Vector2D point, float radius, int layerMask)
        {
            Actor[] actors;
            if (m_world.OverlapCircleAll(out actors, radius, point, layerMask))
            {
                colliders = actors
                    .Select(a => new { actor = a, collider = a.Context as ICollider })
                    .Where(a => a.collider != null)
                    .Select(a => a.collider)
                    .ToArray();
            }
            else
            {
                colliders = new ICollider[0];
            }

            if (m_debugQueries != null)
                m_debugQueries.Add(new OverlayCircleDebugQuery(point, radius, layerMask, colliders));
            return colliders.Length > 0;
        }

        /// <summary>
        /// Unlike the ICollider overload, this keeps every engine hit; a hit whose Actor Context is
        /// not an ICollider has a null Collider, and that null also goes into the debug entry.
        /// </summary>
        public bool OverlapCircleAll(out OverlapHitResult[] hits, Brivabex.Physics.Vector2D point, float radius, int layerMask)
        {
            OverlapHit[] overlapHits;
            if (m_world.OverlapCircleAll(out overlapHits, radius, point, layerMask))
                hits = System.Array.ConvertAll(overlapHits, CreateOverlapHitResult);
            else
                hits = new OverlapHitResult[0];

            if (m_debugQueries != null)
                m_debugQueries.Add(new OverlayCircleDebugQuery(point, radius, layerMask, System.Array.ConvertAll(hits, h => h.Collider)));
            return hits.Length > 0;
        }

        private OverlapHitResult CreateOverlapHitResult(OverlapHit input)
        {
            return new OverlapHitResult(input.Actor.Context as ICollider, input.LocalPoint, input.LocalNormal, input.ContactPoint0);
        }

        /// <summary>
        /// When the caller passes null, colliders is set to the shared m_colliders buffer, whose
        /// contents the next call replaces. A list passed in is appended to, not cleared, so the
        /// return value and its Count include any entries it already held.
        /// </summary>
        public bool OverlapAABBAll(ref List<ICollider> colliders, AABB aabb, int layerMask)
        {
            m_colliders.Clear();
            colliders = colliders ?? m_colliders;
            List<Actor> actors = null;
            if (m_world.OverlapAABBAll(ref actors, aabb, layerMask))
            {
                foreach (var actor in actors)
                {
                    var collider = actor.Context as ICollider;
                    if (collider != null)
                        colliders.Add(collider);
                }
            }

            if (m_debugQueries != null)
                m_debugQueries.Add(new OverlayAABBDebugQuery(aabb, layerMask, colliders));
            return colliders.Count > 0;
        }

        /// <summary>
        /// hit is set to default first so that a miss leaves a null Collider, which the return
        /// value and the debug entry test as Raycast does.
        /// </summary>
        public bool CircleCast(out RaycastHitResult hit, Brivabex.Physics.Vector2D origin, float radius, Brivabex.Physics.Vector2D direction, float maxDistance, int layerMask)
        {
            hit = default(RaycastHitResult);

            direction = direction / direction.Length() * maxDistance;
            RaycastHit raycastHit;
            if (m_world.CircleCast(out raycastHit, radius, origin, direction, layerMask))
                hit = CreateRaycastHitResult(raycastHit, origin);

            if (m_debugQueries != null)
                m_debugQueries.Add(new CircleCastDebugQuery(origin, radius, direction, maxDistance, layerMask, hit.Collider != null ? new RaycastHitResult[] { hit } : null));
            return hit.Collider != null;
        }

        /// <summary>
        /// Returns null while recording is off. Otherwise it hands over the recorded list and
        /// starts a new empty one, so each entry is fetched only once.
        /// </summary>
        public IEnumerable<PhysicsDebugQuery> FetchDebugQueries()
        {
            if (m_debugQueries == null)
                return null;
            else
            {
                var queries = m_debugQueries;
                m_debugQueries = new List<PhysicsDebugQuery>();
                return queries;
            }
        }

        public bool SaveDebugQueries
        {
            get
            {
                return m_debugQueries != null;
            }
            // Turning recording on keeps a list that already exists; turning it off drops any
            // entries not yet fetched.
            set
            {
                if (value)
                {
                    if (m_debugQueries == null)
                        m_debugQueries = new List<PhysicsDebugQuery>();
                }
                else
                    m_debugQueries = null;
            }
        }
    }

    /// <summary>
    /// Builds engine shapes and Actors and returns them wrapped; each Actor gets its Context from
    /// the wrapper's constructor.
    /// </summary>
    public class PhysicsWrapper : IPhysics
    {
        public IPhysicsWorld CreateWorld()
        {
            return new PhysicsWorldWrapper();
        }

        public ICircleCollider CreateCircleCollider(float radius, Brivabex.Physics.Vector2D center, int layerId, Brivabex.Physics.Vector2D position, float rotationAngle)
        {
            var shape = new Brivabex.Physics.CircleShape(center, radius);
            var actor = new Brivabex.Physics.Actor(shape, layerId, position, MathUtils.GetRadian(rotationAngle), null);
            return new CircleColliderWrapper(actor);
        }

        public IBoxCollider CreateBoxCollider(Vector2D size, Vector2D center, int layerId, Vector2D position, float rotationAngle)
        {
            // The box wrapper is given center and size separately because it reports Size from
            // them, not from the polygon shape.
            var shape = Brivabex.Physics.PolygonShape.CreateBoxShape(center, size);
            // rotationAngle is converted with GetRadian before it goes to the Actor, as the
            // RotationAngle setter does.
            var actor = new Brivabex.Physics.Actor(shape, layerId, position, MathUtils.GetRadian(rotationAngle), null);
            return new BoxColliderWrapper(actor, center, size);
        }
    }
}
