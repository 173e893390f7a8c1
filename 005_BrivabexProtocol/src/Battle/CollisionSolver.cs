/*
 * Moves a circle collider through the scene physics and resolves its contacts. Solve turns a
 * velocity and time step into a displacement, then repeats CircleCast and a response chosen by
 * SolveType (stop, slide, reflect or leave along the normal) until the distance is used up or
 * MaxCollisionSolveSteps is reached. SolvePosition instead pushes an already overlapping circle
 * out of its nearest contact until no overlap remains. Raycast, CircleCast and OverlapCircle query
 * boundary blockers, blockers, doors, one-way passages and characters one group at a time,
 * counting doors only when closed and one-way passages only when approached against their
 * direction. The filter structs install a BroadPhaseFilter on the scene physics until disposed.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public static class CollisionSolver
    {
        /// <summary>
        /// Returns the position reached this frame and replaces velocity with the velocity after
        /// the last response. isBounce is set once a Bounce reflection is taken. oneWayPassage is
        /// set by any cast that meets a one-way passage approached against its direction, even if a
        /// nearer character hit then wins that cast. Passing checkSlideAngle as false lets Slide
        /// glide along any surface, even one hit head-on.
        /// </summary>
        public static Vector2D Solve(CircleCollider collider, uint deltaTime, Vector2D position, SolveType solveType, ref Vector2D velocity, int layerMask, out bool isBounce, out OneWayPassage oneWayPassage, bool checkSlideAngle = true)
        {
            isBounce = false;
            oneWayPassage = null;
            // Despite its name this is the frame's displacement, because velocity is per 1000
            // units of deltaTime: (3, 0) with deltaTime 500 moves (1.5, 0).
            var speed = velocity * deltaTime / 1000f;
            // None ignores every collider and moves the full displacement.
            if (solveType == SolveType.None)
                return position + speed;

            // distance is what remains to travel, and every advance below subtracts from it.
            var distance = speed.Length();
            var direction = Vector2D.Normalize(speed);
            var newVelocity = velocity;
            var newPosition = position;
            // Stops once less than 0.0001 remains; if the step limit runs out first, the remaining
            // distance is simply not travelled.
            for (int i = 0; i < DataConfig.Battle.MaxCollisionSolveSteps && distance > 0.0001f; ++i)
            {
                // The radius is padded by 0.002, so the circle halts about that far short of the
                // surface it hits.
                var result = CircleCast(collider, newPosition + collider.Center, collider.Radius + 0.002f, direction, distance, layerMask, ref oneWayPassage);
                // Nothing in the way: take the whole remaining distance along the original
                // direction and keep the input velocity.
                if (result.Collider == null)
                {
                    newPosition += direction * distance;
                    newVelocity = velocity;
                    break;
                }

                // Hits closer than 0.0001 count as already touching, so there is no advance and
                // control goes straight to the response below.
                if (result.Distance > 0.0001f)
                {
                    newPosition += direction * result.Distance;
                    distance -= result.Distance;
                    newVelocity = velocity;
                }

                if (solveType == SolveType.Slide && checkSlideAngle)
                {
                    // The angle is 0 when moving head-on into the surface and 90 when moving along
                    // it; direction (1, 0) against normal (-1, 0) gives 0, so the slide is
                    // refused.
                    var angle = MathUtils.GetAngleBetween(direction, -1 * result.Normal);
                    if (angle < DataConfig.Battle.CharacterMinSlideMovingAngle)//人物移动方向和碰撞面法线夹角小于最小夹角,则不能滑动
                    {
                        newVelocity = Vector2D.Zero;
                        break;
                    }
                }
                else if (solveType == SolveType.Stop)
                {
                    // Stop ends with the circle at the contact point and the velocity already
                    // chosen, which is the input velocity.
                    break;
                }

                Vector2D newDirection;
                switch (solveType)
                {
                    case SolveType.Slide:
                        // Removes the normal component and leaves the tangent: direction (0.6,
                        // -0.8) with normal (0, 1) has dot -0.8, giving (0.6, 0), which normalizes
                        // to (1, 0).
                        newDirection = Vector2D.Normalize(direction - Vector2D.Dot(direction, result.Normal) * result.Normal);

                        //方向与法线相反,取切线方向
                        if (newDirection.LengthSquared() == 0)
                            newDirection = new Vector2D(result.Normal.Y, -result.Normal.X);
                        break;
                    case SolveType.Bounce:
                        // Mirror reflection d - 2(n·d)n: direction (0.707, -0.707) off normal (0,
                        // 1) becomes (0.707, 0.707).
                        newDirection = -2 * Vector2D.Dot(result.Normal, direction) * result.Normal + direction;
                        isBounce = true;
                        break;
                    case SolveType.Bounce_Normal:
                        // Leaves straight along the normal whatever the incoming direction;
                        // isBounce stays false for this type.
                        newDirection = result.Normal;
                        break;
                    default:
                        throw new NotSupportedException(solveType.ToString());
                }

                // The whole remaining distance is tried in the new direction; newVelocity keeps
                // the input speed and takes the new direction.
                var newSpeed = distance;
                result = CircleCast(collider, newPosition + collider.Center, collider.Radius + 0.002f, newDirection, newSpeed, layerMask, ref oneWayPassage);
                if (result.Collider == null)
                {
                    newPosition += newDirection * newSpeed;
                    distance -= newSpeed;
                    newVelocity = newDirection * velocity.Length();
                }
                else if (result.Distance > 0.0001f)
                {
                    newPosition += newDirection * result.Distance;
                    distance -= result.Distance;
                    newVelocity = newDirection * velocity.Length();
                }
                else
                {
                    // The redirected path is blocked at once, so the circle is nudged 0.001 along
                    // that hit's normal, the velocity is zeroed and the rest of the move is
                    // dropped.
                    newPosition += result.Normal * 0.001f;
                    newVelocity = Vector2D.Zero;
                    break;
                }
            }

            // The input velocity, a redirected velocity of the same length, or zero, depending on
            // how the loop ended.
            velocity = newVelocity;
            return newPosition;
        }

        /// <summary>
        /// Resolves at the collider's current Position.
        /// </summary>
        public static Vector2D SolvePosition(CircleCollider collider, int layerMask, out bool isNewPostion, out bool isSolveSuccess)
        {
            return SolvePosition(collider, collider.Position, layerMask, out isNewPostion, out isSolveSuccess);
        }

        /// <summary>
        /// Uses the collider's own Radius.
        /// </summary>
        public static Vector2D SolvePosition(CircleCollider collider, Vector2D position, int layerMask, out bool isNewPostion, out bool isSolveSuccess)
        {
            return SolvePosition(collider, position, collider.Radius, layerMask, out isNewPostion, out isSolveSuccess);
        }

        /// <summary>
        /// Works on the circle's center, position plus collider.Center. isNewPostion becomes true
        /// after any push, and isSolveSuccess only when a query finds no overlap within
        /// MaxCollisionSolveSteps, so false means overlaps may remain. OverlapCircleAll gets the
        /// raw layerMask rather than the per-group rules below, so doors and one-way passages in
        /// the mask push whatever their state or direction.
        /// </summary>
        public static Vector2D SolvePosition(CircleCollider collider, Vector2D position, float radius, int layerMask, out bool isNewPostion, out bool isSolveSuccess)
        {
            var origin = position + collider.Center;
            isNewPostion = false;
            isSolveSuccess = false;

            for (int i = 0; i < DataConfig.Battle.MaxCollisionSolveSteps; ++i)
            {
                OverlapHitResult[] results;
                // Each step resolves only the single nearest overlap, then queries again from the
                // moved origin.
                if (!collider.Physics.OverlapCircleAll(out results, origin, radius, layerMask))
                {
                    isSolveSuccess = true;
                    break;
                }

                var closestResult = results[0];
                // Nearness is measured from the circle center to each hit's Collider.Position plus
                // LocalPoint.
                var minOverlapDistance = (closestResult.Collider.Position + closestResult.LocalPoint - origin).Length();
                for (int j = 1; j < results.Length; ++j)
                {
                    var item = results[j];
                    var overlapDistance = (item.Collider.Position + item.LocalPoint - origin).Length();
                    if (overlapDistance < minOverlapDistance)
                    {
                        closestResult = item;
                        minOverlapDistance = overlapDistance;
                    }
                }

                var circleCollider = closestResult.Collider as ICircleCollider;
                if (circleCollider != null)
                {
                    // Circle hit: push along LocalNormal by both radii minus the measured
                    // distance, e.g. 0.5 + 0.5 - 0.7 = 0.3; the 0.01 floor makes every step move.
                    origin += closestResult.LocalNormal * Math.Max(0.01f, radius + circleCollider.Radius - minOverlapDistance);
                }
                else
                {
                    var boxCollider = closestResult.Collider as IBoxCollider;
                    if (boxCollider != null)
                    {
                        // Box hit: push by radius minus how far the center already lies along the
                        // normal from the contact point, e.g. radius 0.5 with the center 0.2 out
                        // gives 0.3, again at least 0.01.
                        origin += closestResult.LocalNormal * Math.Max(0.01f, radius - Vector2D.Dot(origin - closestResult.Collider.Position - closestResult.LocalPoint, closestResult.LocalNormal));
                    }
                    else
                    {
                        // Any other collider shape aborts the solve with an exception.
                        throw new NotSupportedException(closestResult.Collider.ToString());
                    }
                }

                isNewPostion = true;
            }

            // Converts the center back to a collider position.
            return origin - collider.Center;
        }

        /// <summary>
        /// 比较固定的碰撞检测方法,参数较多,主要是配合场景中其他数据使用
        /// </summary>
        /// <returns>碰撞检测结果</returns>
        public static RaycastHitResult Raycast(CircleCollider collider, Vector2D origin, Vector2D direction, float distance, int layerMask, ref OneWayPassage oneWayPassage)
        {
            // Starts with no Collider, so the first group with a hit wins; later groups replace it
            // only when strictly nearer, so ties keep the group queried earlier in this order.
            RaycastHitResult result = new RaycastHitResult();
            var boundaryblockablMask = layerMask & s_boundaryblockableLayerMask;
            if (boundaryblockablMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.Raycast(out ray, origin, direction, distance, boundaryblockablMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            var blockableMask = layerMask & s_blockableLayerMask;
            if (blockableMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.Raycast(out ray, origin, direction, distance, blockableMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            var doorMask = layerMask & s_doorLayerMask;
            if (doorMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.Raycast(out ray, origin, direction, distance, doorMask);
                // Door hits count only for a SceneElement whose Door exists and is closed; an open
                // door is passed through.
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance) &&
                    ray.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.Door != null && !element.Door.IsOpen)
                {
                    result = ray;
                }
            }

            var oneWayPassageMask = layerMask & s_oneWayPassageLayerMask;
            if (oneWayPassageMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.Raycast(out ray, origin, direction, distance, oneWayPassageMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance) &&
                    ray.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.OneWayPassage != null)
                {
                    // GetAngleBetween returns 0 to 180, so only movement more than 90 degrees from
                    // the passage Direction blocks: moving exactly against it gives 180 and
                    // blocks, moving with it gives 0 and passes.
                    var angle = MathUtils.GetAngleBetween(direction, element.OneWayPassage.Direction);
                    if (angle > 90)
                    {
                        oneWayPassage = element.OneWayPassage;
                        result = ray;
                    }
                }
            }

            var characterMask = layerMask & s_characterLayerMask;
            if (characterMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.Raycast(out ray, origin, direction, distance, characterMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            return result;
        }

        /// <summary>
        /// Same query for callers that have no use for the one-way passage.
        /// </summary>
        public static RaycastHitResult Raycast(CircleCollider collider, Vector2D origin, Vector2D direction, float distance, int layerMask)
        {
            OneWayPassage tmp = null;
            return Raycast(collider, origin, direction, distance, layerMask, ref tmp);
        }

        /// <summary>
        /// Returns true at the first group, in this order, with a blocking overlap. direction is
        /// only used to judge one-way passages, by the same over-90-degree rule as Raycast. For
        /// doors and one-way passages only the single hit the query reports is examined.
        /// </summary>
        public static bool OverlapCircle(CircleCollider collider, Vector2D position, float radius, Vector2D direction, int layerMask, ref OneWayPassage oneWayPassage)
        {
            var boundaryblockablMask = layerMask & s_boundaryblockableLayerMask;
            if (boundaryblockablMask != 0)
            {
                if (collider.Physics.OverlapCircle(position, radius, boundaryblockablMask))
                    return true;
            }

            var blockableMask = layerMask & s_blockableLayerMask;
            if (blockableMask != 0)
            {
                if (collider.Physics.OverlapCircle(position, radius, blockableMask))
                    return true;
            }

            var doorMask = layerMask & s_doorLayerMask;
            if (doorMask != 0)
            {
                OverlapHitResult result;
                if (collider.Physics.OverlapCircle(out result, position, radius, doorMask) && result.Collider != null &&
                    result.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.Door != null && !element.Door.IsOpen)
                {
                    return true;
                }
            }

            var oneWayPassageMask = layerMask & s_oneWayPassageLayerMask;
            if (oneWayPassageMask != 0)
            {
                OverlapHitResult result;
                if (collider.Physics.OverlapCircle(out result, position, radius, oneWayPassageMask) && result.Collider != null &&
                    result.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.OneWayPassage != null)
                {
                    var angle = MathUtils.GetAngleBetween(direction, element.OneWayPassage.Direction);
                    if (angle > 90)
                    {
                        oneWayPassage = element.OneWayPassage;
                        return true;
                    }
                }
            }

            var characterMask = layerMask & s_characterLayerMask;
            if (characterMask != 0)
            {
                if (collider.Physics.OverlapCircle(position, radius, characterMask))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Swept-circle version of Raycast with the same group order, nearest-hit rule and door and
        /// one-way passage checks; Solve calls it for every step.
        /// </summary>
        public static RaycastHitResult CircleCast(CircleCollider collider, Vector2D origin, float radius, Vector2D direction, float distance, int layerMask, ref OneWayPassage oneWayPassage)
        {
            RaycastHitResult result = new RaycastHitResult();
            var boundaryblockablMask = layerMask & s_boundaryblockableLayerMask;
            if (boundaryblockablMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.CircleCast(out ray, origin, radius, direction, distance, boundaryblockablMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            var blockableMask = layerMask & s_blockableLayerMask;
            if (blockableMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.CircleCast(out ray, origin, radius, direction, distance, blockableMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            var doorMask = layerMask & s_doorLayerMask;
            if (doorMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.CircleCast(out ray, origin, radius, direction, distance, doorMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance) &&
                    ray.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.Door != null && !element.Door.IsOpen)
                {
                    result = ray;
                }
            }


            var oneWayPassageMask = layerMask & s_oneWayPassageLayerMask;
            if (oneWayPassageMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.CircleCast(out ray, origin, radius, direction, distance, oneWayPassageMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance) &&
                    ray.Collider.Context is BoxCollider boxCollider &&
                    boxCollider.Entity is SceneElement element && element.OneWayPassage != null)
                {
                    var angle = MathUtils.GetAngleBetween(direction, element.OneWayPassage.Direction);
                    if (angle > 90)
                    {
                        oneWayPassage = element.OneWayPassage;
                        result = ray;
                    }
                }
            }

            var characterMask = layerMask & s_characterLayerMask;
            if (characterMask != 0)
            {
                RaycastHitResult ray;
                collider.Physics.CircleCast(out ray, origin, radius, direction, distance, characterMask);
                if (ray.Collider != null && (result.Collider == null || ray.Distance < result.Distance))
                {
                    result = ray;
                }
            }

            return result;
        }

        /// <summary>
        /// The returned struct installs its filter at once; dispose it, for example with using, to
        /// clear it.
        /// </summary>
        public static CharacterFilter CreateCharacterFilter(Character querier, Predicate<Character> filter)
        {
            return new CharacterFilter(querier, filter);
        }

        public static EntityFilter CreateEntityFilter(Character querier, Predicate<Entity> filter)
        {
            return new EntityFilter(querier, filter);
        }

        public static ColliderFilter CreateColliderFilter(Character querier, Predicate<ICollider> filter)
        {
            return new ColliderFilter(querier, filter);
        }

        /// <summary>
        /// Built once; Raycast, CircleCast and OverlapCircle intersect the caller's mask with each
        /// of these to query one layer group at a time.
        /// </summary>
        private static readonly int s_boundaryblockableLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.BoundaryBlocker);
        private static readonly int s_blockableLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.StaticBlocker, CollisionLayer.Wall, CollisionLayer.Blocker, CollisionLayer.ClimbBlocker);
        private static readonly int s_doorLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.Door);
        private static readonly int s_oneWayPassageLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.OneWayPassage);
        private static readonly int s_characterLayerMask = CollisionLayerUtils.GetCharacterMask();

        /// <summary>
        /// Scopes a BroadPhaseFilter that admits only character colliders approved by the
        /// predicate. The constructor sets the physics-wide filter and Dispose sets it to null, so
        /// filters do not nest: disposing one clears whatever filter is installed at that moment.
        /// </summary>
        public struct CharacterFilter : IDisposable
        {
            private Character m_querier;
            private Predicate<Character> m_filter;

            public CharacterFilter(Character querier, Predicate<Character> filter)
            {
                m_querier = querier;
                m_filter = filter;
                m_querier.Scene.Physics.BroadPhaseFilter = QueryFilterCallback;
            }

            public void Dispose()
            {
                m_querier.Scene.Physics.BroadPhaseFilter = null;
            }

            /// <summary>
            /// Returns true only when Context is a CircleCollider that IsCharacterCollider maps to
            /// a character the predicate approves; every other collider is rejected.
            /// </summary>
            private bool QueryFilterCallback(ICollider collider)
            {
                var entity = collider.Context as CircleCollider;
                if (entity != null && entity.IsCharacterCollider(out var character) && m_filter(character))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Like CharacterFilter, but the predicate sees the Entity of any collider whose Context is
        /// a Collider component; other colliders are rejected.
        /// </summary>
        public struct EntityFilter : IDisposable
        {
            private Character m_querier;
            private Predicate<Entity> m_filter;

            public EntityFilter(Character querier,  Predicate<Entity> filter)
            {
                m_querier = querier;
                m_filter = filter;
                m_querier.Scene.Physics.BroadPhaseFilter = QueryFilterCallback;
            }

            public void Dispose()
            {
                m_querier.Scene.Physics.BroadPhaseFilter = null;
            }

            private bool QueryFilterCallback(ICollider collider)
            {
                var component = collider.Context as Collider;
                if (component != null && m_filter(component.Entity))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Like CharacterFilter, but the predicate receives each ICollider directly, with no
        /// lookup.
        /// </summary>
        public struct ColliderFilter : IDisposable
        {
            private Character m_querier;
            private Predicate<ICollider> m_filter;

            public ColliderFilter(Character querier, Predicate<ICollider> filter)
            {
                m_querier = querier;
                m_filter = filter;
                m_querier.Scene.Physics.BroadPhaseFilter = QueryFilterCallback;
            }

            public void Dispose()
            {
                m_querier.Scene.Physics.BroadPhaseFilter = null;
            }

            private bool QueryFilterCallback(ICollider collider)
            {
                if (m_filter(collider))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// How Solve responds to a hit: Slide follows the surface, Bounce reflects, Bounce_Normal
        /// leaves along the normal, Stop halts at the contact, and None skips collision entirely.
        /// </summary>
        public enum SolveType
        {
            Slide,
            Bounce,
            Bounce_Normal,
            Stop,
            None,
        }
    }
}
