/*
 * Read-only records of physics debug queries. Each holds the layer mask it ran with, its shape
 * parameters and the hits or colliders it found, all set once in constructors through readonly
 * fields. Raycast, overlap circle and overlap AABB queries derive from PhysicsDebugQuery, and the
 * circle cast extends the raycast with a radius.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    public abstract class PhysicsDebugQuery
    {
        public readonly int LayerMask;

        protected PhysicsDebugQuery(int layerMask)
        {
            this.LayerMask = layerMask;
        }
    }

    public class RaycastDebugQuery : PhysicsDebugQuery
    {
        public readonly Vector2D Origin;
        public readonly Vector2D Direction;
        public readonly float MaxDistance;
        /// <summary>
        /// The array is stored by reference, not copied, so later changes the caller makes to it
        /// show through this record.
        /// </summary>
        public readonly Physics.RaycastHitResult[] Hits;

        public RaycastDebugQuery(Vector2D origin, Vector2D direction, float maxDistance, int layerMask, Physics.RaycastHitResult[] hits) : base(layerMask)
        {
            this.Origin = origin;
            this.Direction = direction;
            this.MaxDistance = maxDistance;
            this.Hits = hits;
        }
    }

    public class OverlayCircleDebugQuery : PhysicsDebugQuery
    {
        public readonly Vector2D Point;
        public readonly float Radius;
        public readonly Physics.ICollider[] Colliders;

        public OverlayCircleDebugQuery(Vector2D point, float radius, int layerMask, Physics.ICollider[] colliders) : base(layerMask)
        {
            this.Point = point;
            this.Radius = radius;
            this.Colliders = colliders;
        }
    }

    public class OverlayAABBDebugQuery : PhysicsDebugQuery
    {
        public readonly AABB AABB;
        /// <summary>
        /// Unlike the circle query, this takes an IList, and whatever list the caller passes is
        /// kept as given.
        /// </summary>
        public readonly IList<Physics.ICollider> Colliders;

        public OverlayAABBDebugQuery(AABB aabb, int layerMask, IList<Physics.ICollider> colliders) : base(layerMask)
        {
            this.AABB = aabb;
            this.Colliders = colliders;
        }
    }

    public class CircleCastDebugQuery : RaycastDebugQuery
    {
        public readonly float Radius;

        /// <summary>
        /// Radius comes second, between origin and direction, unlike the base constructor's order,
        /// so positional callers must follow this signature.
        /// </summary>
        public CircleCastDebugQuery(Vector2D origin, float radius, Vector2D direction, float maxDistance, int layerMask, Physics.RaycastHitResult[] hits) : base(origin, direction, maxDistance, layerMask, hits)
        {
            this.Radius = radius;
        }
    }
}
