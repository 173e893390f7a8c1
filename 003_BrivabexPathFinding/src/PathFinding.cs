/*
 * Finds a walking route across a navigation mesh of polygon nodes, as a query that moves through
 * fixed stages. It first locates the start and end polygons, moving points that lie outside the
 * mesh onto it. It then tries three things in turn: both points in one polygon, an unobstructed
 * straight raycast, and an A* search over polygon edges. For an A* result, a funnel pass across
 * the shared edges turns the polygon chain into corner waypoints. NavMeshQuery keeps all state
 * between stages in Status, its lists and its points, and each stage checks the Status left by the
 * one before, so the stages must run in order after Query, called directly or through repeated
 * Step calls. AStarUtils and WayPointUtils hold no state and work on the lists the query passes
 * in.
 */
using System;
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.PathFinding
{
    /// <summary>
    /// An instance can be reused, because Query calls Reset and clears the lists and points from
    /// the previous run before storing the new inputs.
    /// </summary>
    public class NavMeshQuery
    {
        /// <summary>
        /// Step treats NodeFailure, SameNodeSuccess, RaycastSuccess, AStarFailure, WaypointSuccess
        /// and WaypointFailure as final states; the others lead to a further stage.
        /// </summary>
        public enum QueryStatus
        {
            Initial,
            NodeFound,
            NodeFailure,
            SameNodeFailure,
            SameNodeSuccess,
            RaycastSuccess,
            RaycastFailure,
            AStarProcessing,
            AStarSuccess,
            AStarFailure,
            WaypointProcessing,
            WaypointSuccess,
            WaypointFailure,
        }

        /// <summary>
        /// When FilterEdge returns false, A* skips the neighbour across that edge; the same filter
        /// is also passed to the raycast.
        /// </summary>
        public interface IPathFilter
        {
            bool FilterEdge(Edge edge);
        }

        public QueryStatus Status { get; private set; }
        /// <summary>
        /// Nodes that have been found but not yet expanded; each iteration scans them all for the
        /// lowest F.
        /// </summary>
        public List<AStarNode> AStarOpenList { get; } = new List<AStarNode>();
        /// <summary>
        /// Expanded nodes; a node moves back to the open list if a cheaper G to it is found later.
        /// </summary>
        public List<AStarNode> AStarCloseList { get; } = new List<AStarNode>();
        /// <summary>
        /// Polygon chain from StartNode to EndNode, filled only on A* success and read by the
        /// funnel pass.
        /// </summary>
        public List<PolyNode> AStarPathNodes { get; } = new List<PolyNode>();
        /// <summary>
        /// Final route; it begins with ExternalStartPoint and ends with ExternalEndPoint only when
        /// those points were set.
        /// </summary>
        public List<Vector2D> Waypoints { get; } = new List<Vector2D>();

        public Vector2D StartPoint { get; private set; }
        /// <summary>
        /// Holds the caller's start point when no node contained it; StartPoint is then replaced by
        /// the nearest point on the mesh.
        /// </summary>
        public Vector2D? ExternalStartPoint { get; private set; }
        public PolyNode StartNode { get; private set; }

        public Vector2D EndPoint { get; private set; }        
        public Vector2D? ExternalEndPoint { get; private set; }
        public PolyNode EndNode { get; private set; }

        /// <summary>
        /// Position in AStarPathNodes where the next funnel search starts; it is updated after each
        /// added waypoint.
        /// </summary>
        public int WaypointNodeIndex { get; private set; } = 0;
        
        private NavMesh m_navMesh;
        private IPathFilter m_filter;

        public NavMeshQuery(NavMesh navMesh)
        {
            m_navMesh = navMesh;
        }

        /// <summary>
        /// Only stores the inputs; no search work happens until FindNodes or Step runs.
        /// </summary>
        public void Query(Vector2D startPoint, Vector2D endPoint, IPathFilter filter = null)
        {
            Reset();

            StartPoint = startPoint;
            EndPoint = endPoint;
            m_filter = filter;
        }

        /// <summary>
        /// A point outside every node is moved onto the mesh. If FindNearestPoint also yields no
        /// node, the result is NodeFailure.
        /// </summary>
        public void FindNodes()
        {
            AssertStatus(QueryStatus.Initial);

            StartNode = m_navMesh.Graph.FindNode(StartPoint);
            if (StartNode == null)
            {
                ExternalStartPoint = StartPoint;
                StartPoint = m_navMesh.Graph.FindNearestPoint(StartPoint, out var node);
                StartNode = node;
            }
            else
            {
                ExternalStartPoint = null;
            }

            EndNode = m_navMesh.Graph.FindNode(EndPoint);
            if (EndNode == null)
            {
                ExternalEndPoint = EndPoint;
                EndPoint = m_navMesh.Graph.FindNearestPoint(EndPoint, out var node);
                EndNode = node;
            }
            else
            {
                ExternalEndPoint = null;
            }

            Status = (StartNode != null && EndNode != null) ? QueryStatus.NodeFound : QueryStatus.NodeFailure;
        }

        public void CheckSameNode()
        {
            AssertStatus(QueryStatus.NodeFound);

            // Both points lie in the same polygon, so the straight segment is the route, with the
            // optional outside points placed around it.
            if (StartNode == EndNode)
            {
                AddWaypoint(ExternalStartPoint);
                AddWaypoint(StartPoint);
                AddWaypoint(EndPoint);
                AddWaypoint(ExternalEndPoint);

                Status = QueryStatus.SameNodeSuccess;
            }
            else
            {
                Status = QueryStatus.SameNodeFailure;
            }
        }

        public void CheckRaycast()
        {
            AssertStatus(QueryStatus.SameNodeFailure);

            try
            {
                uint count = 100;
                // A false result from Raycast counts as an unobstructed line, so the route is just
                // the two points plus any outside points.
                if (StartNode != null && EndNode != null &&
                    m_navMesh.Raycast(StartPoint, EndPoint, StartNode, EndNode, ref count, m_filter, null) == false)
                {
                    AddWaypoint(ExternalStartPoint);
                    AddWaypoint(StartPoint);
                    AddWaypoint(EndPoint);
                    AddWaypoint(ExternalEndPoint);
                    Status = QueryStatus.RaycastSuccess;
                }
                else
                {
                    Status = QueryStatus.RaycastFailure;
                }
            }
            catch (NavMeshException ex)
            {
                // Wraps the failure with both points so the query that failed can be identified.
                throw new NavMeshException($"CheckRaycast Error. StartPos: {this.StartPoint}, EndPos: {EndPoint}", ex);
            }
        }

        /// <summary>
        /// steps limits loop iterations, and zero or less runs to completion. Step passes 1, so
        /// each call expands one node, and progress is kept in the open and closed lists between
        /// calls.
        /// </summary>
        public void FindAStarNodes(int steps = 0)
        {
            if (Status == QueryStatus.RaycastFailure)
            {
                // The seed node keeps G at 0 and takes H as the distance through the end node's
                // core point to EndPoint, the same estimate its neighbours get.
                var startNode = new AStarNode(StartNode);
                startNode.H = AStarUtils.CalculateDistance(StartNode.CorePoint, EndNode.CorePoint) +
                              AStarUtils.CalculateDistance(EndNode.CorePoint, EndPoint);
                AStarOpenList.Add(startNode);

                Status = QueryStatus.AStarProcessing;
            }

            AssertStatus(QueryStatus.AStarProcessing);

            var foundPath = false;
            for (int i = 0; steps <= 0 || i < steps; i++)
            {
                // Exit: Find the end node or can not find path
                if (AStarOpenList.Count == 0 ||
                    AStarCloseList.Exists(n => n.Node == EndNode))
                {
                    m_navMesh.Context?.LogDebug("FindAStarNodes #1. OpenList: {0}, CloseList: {1}", AStarOpenList.Count, AStarCloseList.Count);
                    // foundPath is set both when EndNode is closed and when the open list runs
                    // empty; the Find below tells success from failure.
                    foundPath = true;
                    break;
                }

                // Takes the open node with the lowest G + H, which is the standard A* expansion
                // order.
                var currentNode = AStarUtils.GetMinFFromOpenList(AStarOpenList);
                AStarOpenList.Remove(currentNode);

                AStarCloseList.Add(currentNode);
                AStarUtils.CheckNeighborNodes(m_navMesh, currentNode, StartPoint, StartNode, EndPoint, EndNode, AStarOpenList, AStarCloseList, m_filter);

                m_navMesh.Context?.LogDebug("FindAStarNodes #2. OpenList: {0}, CloseList: {1}", AStarOpenList.Count, AStarCloseList.Count);
            }

            // If the step budget runs out first, foundPath stays false and Status stays
            // AStarProcessing, so the next call resumes.
            if (foundPath)
            {
                // Follows PreviousNode links back from the end node to the seed, whose
                // PreviousNode is null, collecting the path in reverse.
                var astarNode = AStarCloseList.Find(n => n.Node == EndNode);
                if (astarNode != null)
                {
                    AStarPathNodes.Add(astarNode.Node);
                    while (astarNode.PreviousNode != null)
                    {
                        astarNode = astarNode.PreviousNode;
                        AStarPathNodes.Add(astarNode.Node);
                    }
                    // Puts the chain in start-to-end order, which the funnel search needs.
                    AStarPathNodes.Reverse();
                    Status = QueryStatus.AStarSuccess;
                }
                else
                {
                    Status = QueryStatus.AStarFailure;
                }
            }
        }

        /// <summary>
        /// The first call from AStarSuccess seeds the start points and switches to
        /// WaypointProcessing; each iteration then adds one funnel corner, and steps limits
        /// iterations the same way as in FindAStarNodes.
        /// </summary>
        public void GenerateWaypoints(int steps = 0)
        {
            if (Status == QueryStatus.AStarSuccess)
            {
                AddWaypoint(ExternalStartPoint);
                AddWaypoint(StartPoint);
                Status = QueryStatus.WaypointProcessing;
            }

            AssertStatus(QueryStatus.WaypointProcessing);

            var generatePath = false;
            for (int i = 0; steps <= 0 || i < steps; i++)
            {
                var prev = Waypoints[Waypoints.Count - 1];
                // Exact equality works here because SearchNextPoint returns EndPoint itself once
                // the end is visible.
                if (prev == EndPoint)
                {
                    Status = QueryStatus.WaypointSuccess;
                    generatePath = true;
                    break;
                }
                else
                {
                    WayPointUtils.SearchNextPoint(m_navMesh, prev, EndPoint, AStarPathNodes, this.WaypointNodeIndex, out var nextWaypoint, out var nextWaypointIndex);
                    AddWaypoint(nextWaypoint);

                    this.WaypointNodeIndex = nextWaypointIndex;
                }
            }

            // The outside end point is appended only once, after the route reaches EndPoint.
            if (generatePath && Status == QueryStatus.WaypointSuccess)
            {
                AddWaypoint(ExternalEndPoint);
            }
        }

        /// <summary>
        /// Runs one stage, or one A* or waypoint iteration, and returns true when a final status is
        /// reached. Success and failure both return true, so the caller must read Status
        /// afterwards.
        /// </summary>
        public bool Step()
        {
            switch (Status)
            {
                case QueryStatus.Initial: FindNodes(); return false;
                case QueryStatus.NodeFound: CheckSameNode(); return false;
                case QueryStatus.SameNodeFailure: CheckRaycast(); return false;
                case QueryStatus.RaycastFailure:
                case QueryStatus.AStarProcessing: FindAStarNodes(1); return false;
                case QueryStatus.AStarSuccess:
                case QueryStatus.WaypointProcessing: GenerateWaypoints(1); return false;
                case QueryStatus.NodeFailure:
                case QueryStatus.SameNodeSuccess:
                case QueryStatus.RaycastSuccess:
				case QueryStatus.AStarFailure:
				case QueryStatus.WaypointSuccess:
				case QueryStatus.WaypointFailure: return true;
				default: throw new NotSupportedException(Status.ToString());
            }
        }

        /// <summary>
        /// Makes stage methods called out of order fail with the current status as the message.
        /// </summary>
        private void AssertStatus(QueryStatus status)
        {
            if (Status != status)
            {
                throw new InvalidOperationException(Status.ToString());
            }
        }

        /// <summary>
        /// StartPoint, EndPoint and the filter are left in place; Query overwrites them.
        /// </summary>
        public void Reset()
        {
            Status = QueryStatus.Initial;
            ExternalEndPoint = ExternalStartPoint = null;
            StartNode = EndNode = null;

            AStarOpenList.Clear();
            AStarCloseList.Clear();
            AStarPathNodes.Clear();
            Waypoints.Clear();
            WaypointNodeIndex = 0;
        }

        /// <summary>
        /// Absent outside points are skipped, so the waypoint list has no placeholder entries.
        /// </summary>
        private void AddWaypoint(Vector2D? point)
        {
            if (point.HasValue) Waypoints.Add(point.Value);
        }

        private void AddWaypoint(Vector2D point)
        {
            Waypoints.Add(point);
        }
    }

    /// <summary>
    /// G is the cost so far from the start point, H the estimate to the end point, and PreviousNode
    /// links back toward the seed to rebuild the path.
    /// </summary>
    public class AStarNode
    {
        public readonly PolyNode Node;
        public float G;
        public float H;
        public AStarNode PreviousNode;

        public AStarNode(PolyNode node)
        {
            this.Node = node;
        }

        public float GetFValue()
        {
            return G + H;
        }
    }

    static class AStarUtils
    {
        /// <summary>
        /// Expands one node. Neighbours across allowed edges are added to the open list with G and
        /// H, or, if already known, are relinked when this route is cheaper.
        /// </summary>
        public static void CheckNeighborNodes(NavMesh navMesh, AStarNode node, Vector2D startPoint, PolyNode startNode, Vector2D endPoint, PolyNode endNode, List<AStarNode> openList, List<AStarNode> closeList, NavMeshQuery.IPathFilter filter = null)
        {
            foreach (var edge in node.Node.Edges)
            {
                // Check is neighbor
                var neighborNode = edge.GetAnotherNode(node.Node);
                if (neighborNode == null)
                {
                    continue;
                }

                // Check forbidden
                if (edge.Cost1 < 0 || (filter != null && !filter.FilterEdge(edge)))
                {
                    continue;
                }

                var astarNode = closeList.Find(n => n.Node == neighborNode);
                var isClosed = astarNode != null;
                if (astarNode == null)
                    astarNode = openList.Find(n => n.Node == neighborNode);

                if (astarNode != null)
                {
                    // The neighbour's G via this node is node.G plus the core-to-core distance. A
                    // closed neighbour that gets cheaper is reopened so its own neighbours can be
                    // updated in turn.
                    var g = node.G + CalculateDistance(astarNode.Node.CorePoint, node.Node.CorePoint);
                    if (g < astarNode.G)
                    {
                        astarNode.G = g;
                        astarNode.PreviousNode = node;
                        if (isClosed)
                        {
                            closeList.Remove(astarNode);
                            openList.Add(astarNode);
                        }
                    }
                }
                else
                {
                    astarNode = new AStarNode(neighborNode);
                    astarNode.PreviousNode = node;
                    // astarNode.PreviousNode is the current node, so G = node.G + core distance;
                    // for example, node.G 5 and distance 3 give 8. Below this line, when the
                    // current node is the seed, G runs from the start point through the start
                    // node's core point instead.
                    if (node.PreviousNode != null)
                        astarNode.G = astarNode.PreviousNode.G + CalculateDistance(node.Node.CorePoint, neighborNode.CorePoint);
                    else
                        astarNode.G = CalculateDistance(neighborNode.CorePoint, startNode.CorePoint) +
                            CalculateDistance(startNode.CorePoint, startPoint);

                    // Same estimate as the seed: through the end node's core point, then on to
                    // EndPoint.
                    astarNode.H = CalculateDistance(neighborNode.CorePoint, endNode.CorePoint) + CalculateDistance(endNode.CorePoint, endPoint);
                    openList.Add(astarNode);
                }
            }
        }

        public static float CalculateDistance(Vector2D a, Vector2D b)
        {
            return Vector2D.Distance(a, b);
        }

        /// <summary>
        /// The strict &lt; keeps the earliest entry on ties. An empty list returns null, which the
        /// caller avoids by checking Count first.
        /// </summary>
        public static AStarNode GetMinFFromOpenList(List<AStarNode> openList)
        {
            AStarNode minNode = null;
            foreach (var astarNode in openList)
            {
                if (minNode == null || astarNode.GetFValue() < minNode.GetFValue())
                    minNode = astarNode;
            }
            return minNode;
        }
    }

    static class MathUtils
    {
        /// <summary>
        /// Finds the nearest point on segment p1-p2 to p0 and returns the squared distance. Example
        /// with p1 (0,0), p2 (10,0) and p0 (4,3): scalar1 is 4, scalar2 is 6, distance is 45 - 36 =
        /// 9, and the point is (4,0).
        /// </summary>
        public static Vector2D NearestPointFromLine(Vector2D p1, Vector2D p2, Vector2D p0, out float distance)
        {
            Vector2D l0 = Vector2D.Normalize(p2 - p1);
            float scalar1 = Vector2D.Dot(p0 - p1, l0);
            if (scalar1 <= 0)
            {
                distance = Vector2D.DistanceSquared(p0, p1);
                return p1;
            }

            Vector2D l1 = -l0;
            float scalar2 = Vector2D.Dot(p0 - p2, l1);
            if (scalar2 <= 0)
            {
                distance = Vector2D.DistanceSquared(p0, p2);
                return p2;
            }

            distance = Vector2D.DistanceSquared(p0, p2) - scalar2 * scalar2;
            return p2 + l1 * scalar2;
        }

        /// <summary>
        /// Picks a random angle and a radius uniform between minRange and maxRange; the radius is
        /// not weighted by area, so points gather toward the inner edge.
        /// </summary>
        public static Vector2D RandomPointInCircle(Vector2D center, float minRange, float maxRange, Random rand)
        {
            double theta = 2 * Math.PI * rand.NextDouble();
            double range = rand.NextDouble() * (maxRange - minRange) + minRange;
            float x = (float)(range * Math.Cos(theta));
            float y = (float)(range * Math.Sin(theta));
            return new Vector2D(x + center.X, y + center.Y);
        }
    }

    public enum FindPathResult
    {
        None, Success, NodeError, AStartError, WayPointError,
    }

    static class WayPointUtils
    {
        /// <summary>
        /// Each pass adds one funnel corner. More waypoints than nodes + 1 means the search is not
        /// progressing, and the method throws.
        /// </summary>
        public static List<Vector2D> GenerateWayPoints(List<PolyNode> pathNodes, Vector2D startPoint, Vector2D endPoint)
        {
            List<Vector2D> wayPoints = new List<Vector2D>();
            Vector2D currentPoint = startPoint;
            int currentNode = 0;

            wayPoints.Add(startPoint);
            while (currentPoint != endPoint)
            {
                currentPoint = SearchNextPoint(currentPoint, endPoint, pathNodes, ref currentNode);
                wayPoints.Add(currentPoint);

                if (wayPoints.Count > pathNodes.Count + 1)
                    throw new InvalidOperationException("Too many waypoints");
            }

            return wayPoints;
        }

        /// <summary>
        /// Opens a funnel from startPoint through the shared edge after nodes[currentNode], then
        /// narrows it with each later edge. When an edge passes fully outside one ray, that ray's
        /// tip is the next waypoint and currentNode moves to the node after that edge. At the last
        /// node, endPoint is returned if it lies inside the funnel.
        /// </summary>
        public static Vector2D SearchNextPoint(Vector2D startPoint, Vector2D endPoint, List<PolyNode> nodes, ref int currentNode)
        {
            Vector2D leftRay = Vector2D.Zero;
            Vector2D rightRay = Vector2D.Zero;

            var leftNode = 0;
            var rightNode = 0;
            for (int i = currentNode; i < nodes.Count; i++)
            {
                if (i == nodes.Count - 1)
                {
                    // No funnel was formed, because startPoint is already in the last node or
                    // every edge touched it, so the end is reached directly.
                    if (leftRay == Vector2D.Zero || rightRay == Vector2D.Zero)
                    {
                        return endPoint;
                    }

                    Vector2D direction = endPoint - startPoint;

                    // With the rays ordered so that Cross(left, right) <= 0, these signs test
                    // whether the direction to the end lies between them.
                    bool to_left = Vector2D.Cross(direction, leftRay) >= 0;
                    bool to_right = Vector2D.Cross(direction, rightRay) <= 0;

                    if (to_left && to_right)
                    {
                        return endPoint;
                    }

                    if (!to_left)
                    {
                        currentNode = leftNode;
                        return leftRay + startPoint;
                    }

                    if (!to_right)
                    {
                        currentNode = rightNode;
                        return rightRay + startPoint;
                    }
                }
                else if (i < nodes.Count - 1)
                {
                    // Consecutive path nodes are linked by the edge they share, and that edge acts
                    // as the portal.
                    var link = GetLink(nodes[i], nodes[i + 1]);
                    if (i == currentNode)
                    {
                        leftRay = link.Point1 - startPoint;
                        rightRay = link.Point2 - startPoint;
                        // If startPoint sits on a portal end, that portal gives no opening, so the
                        // next portal is used as the opening instead.
                        if (leftRay == Vector2D.Zero || rightRay == Vector2D.Zero)
                            currentNode = currentNode + 1;
                        else
                        {
                            RayClockWise(ref leftRay, ref rightRay);
                            leftNode = i + 1;
                            rightNode = i + 1;
                        }
                        continue;
                    }

                    var newLeftRay = link.Point1 - startPoint;
                    var newRightRay = link.Point2 - startPoint;
                    // New portal rays are ordered the same way before they are compared with the
                    // funnel.
                    RayClockWise(ref newLeftRay, ref newRightRay);

                    // The whole new portal lies past the right ray, so the funnel cannot narrow
                    // and the right tip becomes the corner.
                    bool to_right = Vector2D.Cross(newLeftRay, rightRay) <= 0;
                    if (!to_right)
                    {
                        currentNode = rightNode;
                        return rightRay + startPoint;
                    }

                    bool to_left = Vector2D.Cross(newRightRay, leftRay) >= 0;
                    if (!to_left)
                    {
                        currentNode = leftNode;
                        return leftRay + startPoint;
                    }

                    // Each side is tightened only if the new ray points inward and the opposite
                    // side is not crossed.
                    bool funnel_left = Vector2D.Cross(newLeftRay, leftRay) >= 0;
                    if (funnel_left && to_right)
                    {
                        leftRay = newLeftRay;
                        leftNode = i + 1;
                    }

                    bool funnel_right = Vector2D.Cross(newRightRay, rightRay) <= 0;
                    if (to_left && funnel_right)
                    {
                        rightRay = newRightRay;
                        rightNode = i + 1;
                    }
                }
            }

            // Reached only when currentNode is past the end of the node list.
            return Vector2D.Zero;
        }

        static Edge GetLink(PolyNode node1, PolyNode node2)
        {
            for (int i = 0; i < node1.Edges.Length; i++)
            {
                if (node1.Edges[i].Node1 == node2 || node1.Edges[i].Node2 == node2)
                {
                    return node1.Edges[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Swaps the rays so that Cross(ray1, ray2) &lt;= 0, giving every portal the same
        /// left-right order; for example, (1,0) and (0,1) have cross 1 and are swapped.
        /// </summary>
        static void RayClockWise(ref Vector2D ray1, ref Vector2D ray2)
        {
            if (Vector2D.Cross(ray1, ray2) > 0)
            {
                Vector2D temp = ray1;
                ray1 = ray2;
                ray2 = temp;
            }
        }

        /// <summary>
        /// Wraps the ref version so the query gets the updated node index as an out value.
        /// </summary>
        public static void SearchNextPoint(NavMesh navMesh, Vector2D startPoint, Vector2D endPoint, List<PolyNode> nodes, int startNodeIndex, out Vector2D nextPoint, out int nextNodeIndex)
        {
            nextPoint = SearchNextPoint(startPoint, endPoint, nodes, ref startNodeIndex);
            nextNodeIndex = startNodeIndex;
        }
    }
}
