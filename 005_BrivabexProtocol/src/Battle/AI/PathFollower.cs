using Brivabex.PathFinding;
using Brivabex.Physics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Tracks progress along a polyline. The index only moves forward, and the list must hold at
    /// least one point.
    /// </summary>
    public class PathFollower
    {
        private const float FollowPathDistanceErrorThreshold = 1;
        public const float DefaultLookAheadTime = 0.05f;

        private IList<Vector2D> m_path;
        private int m_pathIndex;

        public PathFollower(IList<Vector2D> path)
        {
            m_path = path;
        }

        /// <summary>
        /// Returns false if getting error path and actually stopped at the error position.
        /// </summary>
        public bool FindNextPoint(Vector2D position, float lookAheadDistance, out Vector2D nextPoint)
        {
            // Already at the last point of the path.
            if (m_pathIndex == m_path.Count - 1)
            {
                nextPoint = m_path[m_pathIndex];
                return true;
            }

            // Advance along the path and project the position onto the current segment.
            var nextPos = m_path[m_pathIndex];
            while (m_pathIndex < m_path.Count - 1)
            {
                var p0 = m_path[m_pathIndex];
                var p1 = m_path[m_pathIndex + 1];

                // dot <= 0 means the position is level with or past p1, so that segment is done
                // and the next one is tested.
                var dir = Vector2D.Normalize(p0 - p1);
                var dot = Vector2D.Dot(position - p1, dir);
                if (dot <= 0)
                {
                    nextPos = p1;
                    m_pathIndex++;
                }
                else
                {
                    var dir1 = -dir;
                    var pointProj = Vector2D.Dot(position - p0, dir1);
                    // Projects onto the current segment, clamped to p0 when the position is behind
                    // it.
                    if (pointProj >= 0)
                        nextPos = p0 + pointProj * dir1;
                    else
                        nextPos = p0;

                    break;
                }
            }

            if (m_pathIndex == m_path.Count - 1)
            {
                nextPoint = m_path[m_pathIndex];
                return true;
            }

            // When runner departs from the path, stay at the current position.
            if (Vector2D.DistanceSquared(position, nextPos) > FollowPathDistanceErrorThreshold)
            {
                nextPoint = position;
                return false;
            }

            // Example: projection (10,0), next point (50,0) and look-ahead 20 give (30,0).
            var dir2 = Vector2D.Normalize(m_path[m_pathIndex + 1] - nextPos);
            nextPoint = nextPos + dir2 * lookAheadDistance;

            return true;
        }

        public IList<Vector2D> Path => m_path;
    }
}
