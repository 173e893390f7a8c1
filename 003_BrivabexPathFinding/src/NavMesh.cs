/*
 * Wraps a Graph built from mesh data, together with a caller-supplied context for link costs and
 * logging, and answers path, line-of-sight and point queries against it. FindPath drives a single
 * reused NavMeshQuery step by step and maps its final status to a result code. Raycast walks from
 * polygon to polygon through shared sides along a segment. The random and nearest-point helpers
 * move points that fall outside the mesh onto its boundary.
 */
using Brivabex.Physics;
using System;
using System.Collections.Generic;
using static Brivabex.PathFinding.NavMeshQuery;

namespace Brivabex.PathFinding
{
    public class NavMeshException : Exception
    {
        public NavMeshException(string message) : base(message) { }
        public NavMeshException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// メッシュを管理するクラス
    /// </summary>
    public sealed class NavMesh
    {
        /// <summary>
        /// CalculateLinkCost is called twice for every shared side, once per direction, while the
        /// graph is built.
        /// </summary>
        public interface IContext
        {
            float CalculateLinkCost(Edge edge, PolyNode node1, PolyNode node2);
            void LogDebug(string msg, params object[] args);
        }

        public IContext Context { get; private set; }

        private Graph m_graph;
        public Graph Graph { get => this.m_graph; }

        /// <summary>
        /// NavMesh を作成します。
        /// </summary>
        public NavMesh(NavMeshData data, IContext context)
        {
            // Context must be set before the Graph is built, because the Graph constructor calls
            // Context.CalculateLinkCost.
            this.Context = context;

            m_graph = new Graph(this, data);
            m_query = new NavMeshQuery(this);
        }

        private NavMeshQuery m_query;

        /// <summary>
        /// Every call resets and returns the same query instance, so a previously returned query is
        /// overwritten by the next call.
        /// </summary>
        public NavMeshQuery CreateNavMeshQuery(Vector2D startPoint, Vector2D endPoint, NavMeshQuery.IPathFilter filter = null)
        {
            m_query.Query(startPoint, endPoint, filter);

            return m_query;
        }

        public FindPathResult FindPath(Vector2D startPoint, Vector2D endPoint, out IList<Vector2D> path, NavMeshQuery.IPathFilter filter = null, int maxSteps = 1000)
        {
            var query = CreateNavMeshQuery(startPoint, endPoint, filter);

            // Stepping stops when Step returns true or after maxSteps calls. The waypoints are
            // copied in whatever state the query reached.
            for (int i = 0; i < maxSteps; i++)
            {
                if (query.Step()) break;
            }

            path = new List<Vector2D>(query.Waypoints);

            switch (query.Status)
            {
                case QueryStatus.SameNodeSuccess:
                case QueryStatus.RaycastSuccess:
                case QueryStatus.AStarSuccess:
                case QueryStatus.WaypointSuccess:
                    return FindPathResult.Success;

                case QueryStatus.AStarFailure:
                    return FindPathResult.AStartError;

                case QueryStatus.WaypointFailure:
                    return FindPathResult.WayPointError;

                default:
                    return FindPathResult.NodeError;
            }
        }

        /// <summary>
        /// Returns true when the segment leaves the mesh, crosses a side the filter rejects, or has
        /// an end lying on a crossed side's line. It returns false when the segment reaches the end
        /// polygon or crosses no side. Both ends must lie inside a polygon. A walk through more
        /// than 100 polygons raises a NavMeshException, which is rethrown here with both positions.
        /// </summary>
        public bool Raycast(Vector2D startPos, Vector2D endPos, NavMeshQuery.IPathFilter filter = null)
        {
            PolyNode startNode = this.m_graph.FindNode(startPos);
            if (startNode == null)
                throw new InvalidOperationException("Start position must be in the NavMesh");

            PolyNode endNode = this.m_graph.FindNode(endPos);
            if (endNode == null)
                throw new InvalidOperationException("End position must be in the NavMesh");

            try
            {
                uint steps = 100;
                return Raycast(startPos, endPos, startNode, endNode, ref steps, filter);
            }
            catch (NavMeshException ex)
            {
                throw new NavMeshException($"Raycast Error. StartPos: {startPos}, EndPos: {endPos}", ex);
            }
        }

        /// <summary>
        /// Each call spends one unit of the shared steps budget and checks which sides of startNode
        /// the segment crosses. It then continues into the neighbour across that side, passing the
        /// side as ignoredEdge so the walk does not cross back through it.
        /// </summary>
        internal bool Raycast(Vector2D startPos, Vector2D endPos, PolyNode startNode, PolyNode endNode, ref uint steps, NavMeshQuery.IPathFilter filter = null, Edge ignoredEdge = null)
        {
            if (steps == 0) throw new NavMeshException("Raycast Count == 0.");
            steps -= 1;

            Edge edge = new Edge(startPos, endPos);

            bool hitEdge = false;

            foreach (var e in startNode.Edges)
            {
                if (ignoredEdge != null && ignoredEdge.IsCommonEdge(e))
                {
                    // 無視
                    continue;
                }

                if (e.Cross(edge))
                {
                    hitEdge = true;

                    // An exact zero cross product means the endpoint lies on the line through this
                    // side, and that is treated as a hit; the same check follows for endPos.
                    if (Vector2D.Cross(startPos - e.Point2, e.Point1 - e.Point2) == 0)
                    {
                        return true;
                    }

                    if (Vector2D.Cross(endPos - e.Point2, e.Point1 - e.Point2) == 0)
                    {
                        return true;
                    }

                    if (filter != null && !filter.FilterEdge(e))
                    {
                        return true;
                    }

                    PolyNode nextNode = e.GetAnotherNode(startNode);
                    if (nextNode == null)
                    {
                        return true; // 外に出た
                    }

                    if (nextNode == endNode)
                    {
                        // ゴール発見
                        return false;
                    }

                    // 次のノードに移行
                    if (Raycast(startPos, endPos, nextNode, endNode, ref steps, filter, ignoredEdge: e))
                    {
                        return true;
                    }
                }
            }

            // No crossed side produced a hit. For example, two points inside one convex polygon
            // cross no side at all.
            return false;
        }

        public Vector2D GetRandomPointInRange(Vector2D center, float range, Random random, bool needCorrect = true)
        {
            return GetRandomPointInRange(center, 0f, range, random, needCorrect);
        }

        /// <summary>
        /// MathUtils.RandomPointInCircle picks a point between minRange and maxRange from center.
        /// With needCorrect the point is moved onto the mesh; without it the point may lie outside.
        /// </summary>
        public Vector2D GetRandomPointInRange(Vector2D center, float minRange, float maxRange, Random random, bool needCorrect = true)
        {
            Vector2D targetPoint = MathUtils.RandomPointInCircle(center, minRange, maxRange, random);

            return needCorrect ? this.FindNearestPoint(targetPoint) : targetPoint;
        }

        /// <summary>
        /// A point inside a polygon is returned unchanged. Otherwise the result is the closest
        /// boundary point found by the graph's widening search, or the point itself if that search
        /// finds nothing.
        /// </summary>
        public Vector2D FindNearestPoint(Vector2D point)
        {
            PolyNode node = this.Graph.FindNode(point);
            if (node != null) return point;

            return this.Graph.FindNearestPoint(point, out var _);
        }

        public bool IsInnerPoint(Vector2D point) => this.m_graph.IsInnerPoint(point);
    }
}
