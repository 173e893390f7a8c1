/*
 * Physics-world contract: colliders are added and removed, the world is stepped with Step, and
 * queries test rays, circles, swept circles and boxes against an int layerMask. Most queries
 * return bool for whether anything was hit and give details through out parameters, while
 * OverlapAABBAll takes its list by ref instead. BroadPhaseFilter holds a delegate that answers per
 * collider, and debug queries can be recorded and fetched.
 */
using System.Collections.Generic;

using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics {
/// <summary>
/// Answers true or false for one collider; this is the type of the world's BroadPhaseFilter.
/// </summary>
public delegate bool BroadPhaseQueryFilter(ICollider collider);

public interface IPhysicsWorld
{
    void Step();

    void AddCollider(ICollider collider);

    void RemoveCollider(ICollider collider);

    ICollisionLayerMask LayerMask
    {
        get;
    }

    BroadPhaseQueryFilter BroadPhaseFilter
    {
        get;
        set;
    }

    bool Raycast(Vector2D origin, Vector2D direction, float maxDistance, int layerMask);

    bool Raycast(out RaycastHitResult hit, Vector2D origin, Vector2D direction, float maxDistance, int layerMask);

    bool RaycastAll(out RaycastHitResult[] hits, Vector2D origin, Vector2D direction, float maxDistance, int layerMask);

    bool OverlapCircle(Vector2D point, float radius, int layerMask);

    bool OverlapCircle(out ICollider collider, Vector2D point, float radius, int layerMask);

    bool OverlapCircle(out OverlapHitResult hit, Vector2D point, float radius, int layerMask);

    bool OverlapCircleAll(out ICollider[] colliders, Vector2D point, float radius, int layerMask);

    bool OverlapCircleAll(out OverlapHitResult[] hits, Vector2D point, float radius, int layerMask);

    bool OverlapAABBAll(ref List<ICollider> colliders, AABB aabb, int layerMask);

    bool CircleCast(out RaycastHitResult hit, Vector2D origin, float radius, Vector2D direction, float maxDistance, int layerMask);

    bool SaveDebugQueries { get; set; }
    IEnumerable<PhysicsDebugQuery> FetchDebugQueries();
}
}
