/*
 * Declares the read-only results that physics queries and contacts return. PhysicsWorldWrapper
 * fills RaycastHitResult and OverlapHitResult from engine hits and uses a default value with a
 * null Collider to mean no hit. CollisionInfo pairs a collider with its contact points.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    public sealed class CollisionInfo
    {
        public readonly ICollider Collider;
        public readonly ContactPointInfo[] ContactPoints;

        public CollisionInfo(ICollider collider, ContactPointInfo[] contactPoints)
        {
            Collider = collider;
            ContactPoints = contactPoints;
        }
    }

    public sealed class ContactPointInfo
    {
        public readonly ICollider ThisCollider;
        public readonly ICollider OtherCollider;
        public readonly Vector2D Normal;
        public readonly Vector2D Point;

        public ContactPointInfo(ICollider thisCollider, ICollider otherCollider, Vector2D normal, Vector2D point)
        {
            ThisCollider = thisCollider;
            OtherCollider = otherCollider;
            Normal = normal;
            Point = point;
        }
    }

    /// <summary>
    /// Because this is a struct, an unset result is the default value with a null Collider and
    /// zeroed fields; callers test Collider for null to detect a miss.
    /// </summary>
    public struct RaycastHitResult
    {
        public readonly ICollider Collider;
        public readonly Vector2D Point;
        public readonly Vector2D Normal;
        public readonly float Distance;

        public RaycastHitResult(ICollider collider, Vector2D point, Vector2D normal, float distance)
        {
            Collider = collider;
            Point = point;
            Normal = normal;
            Distance = distance;
        }
    }

    /// <summary>
    /// Filled from the engine OverlapHit's LocalPoint, LocalNormal and ContactPoint0, with Collider
    /// null when the Actor carries no ICollider.
    /// </summary>
    public struct OverlapHitResult
    {
        public readonly ICollider Collider;
        public readonly Vector2D LocalPoint;
        public readonly Vector2D LocalNormal;
        public readonly Vector2D ConatactPoint0;


        public OverlapHitResult(ICollider collider, Vector2D localPoint, Vector2D localNormal, Vector2D contactPoint0)
        {
            Collider = collider;
            LocalPoint = localPoint;
            LocalNormal = localNormal;
            ConatactPoint0 = contactPoint0;
        }
    }
}
