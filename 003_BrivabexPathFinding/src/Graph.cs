/*
 * Builds the navigation graph from mesh data. Each polygon becomes a PolyNode indexed in a
 * DynamicTree, and each of its segments is matched against the still-unmatched segments of earlier
 * polygons. A match joins two nodes and gets directional link costs from the NavMesh context.
 * Matched sides end up in Links and unmatched ones in OneWayEdges, which form the mesh boundary.
 * Point lookups and nearest-boundary searches run through tree callbacks that read and write
 * instance fields, so each graph serves one query at a time.
 */
using System.Linq;
using System.Collections.Generic;
using Brivabex.Physics;
using System;

namespace Brivabex.PathFinding
{
    public class Graph
    {
        public DynamicTree Tree { get; private set; } = new DynamicTree();
        public PolyNode[] Nodes { get; private set; }
        public Edge[] Links { get; private set; }
        public Edge[] OneWayEdges { get; private set; }
        public AABB Bounds { get; private set; }

        private PolyNode m_queryNode;
        private Vector2D m_queryPoint;

        public Graph(NavMesh navMesh, NavMeshData data)
        {
            this.Nodes = new PolyNode[data.Polygons.Length];
            // Starts from the stored bounds and is widened by every polygon's box below, so it
            // also covers geometry lying outside the stored bounds.
            this.Bounds = new AABB(data.Bounds.Min, data.Bounds.Max);

            LinkedList<Edge> linkList = new LinkedList<Edge>();
            LinkedList<Edge> edgeList = new LinkedList<Edge>();

            for (int i = 0; i < data.Polygons.Length; i++)
            {
                var polygon = data.Polygons[i];
                PolyNode node = new PolyNode(polygon.Area, polygon.Vertices);
                var dynamicTreeNode = this.Tree.AddProxy(node.Bounds, node);

                foreach (var edge in node.Edges)
                {
                    // Only segments still waiting for a partner are searched, and a match is
                    // removed below. A third polygon on the same side therefore becomes a boundary
                    // segment here rather than overfilling SetNode.
                    var commonEdgeNode = FindCommonEdge(edgeList, edge);
                    if (commonEdgeNode != null)
                    {
                        // The new segment's Node1 is its own polygon, so this makes the earlier
                        // polygon its Node2. The earlier segment gets this polygon as Node2, so
                        // both segments link the same pair in opposite order.
                        edge.SetNode(commonEdgeNode.Value.Node1);
                        commonEdgeNode.Value.SetNode(node);

                        float cost1 = navMesh.Context.CalculateLinkCost(edge, edge.Node1, edge.Node2);
                        float cost2 = navMesh.Context.CalculateLinkCost(edge, edge.Node2, edge.Node1);

                        edge.SetCosts(cost1, cost2);
                        // The costs are swapped for the earlier segment because its Node1 and
                        // Node2 are the reverse of the new segment's.
                        commonEdgeNode.Value.SetCosts(cost2, cost1);

                        // Only the newer of the two matched segments goes into Links, so each
                        // shared side appears once.
                        linkList.AddLast(edge);
                        edgeList.Remove(commonEdgeNode);
                    }
                    else
                    {
                        edgeList.AddLast(edge);
                    }
                }

                this.Nodes[i] = node;
                this.Bounds = this.Bounds.Combine(node.Bounds);
            }

            this.Links = linkList.ToArray();
            this.OneWayEdges = edgeList.ToArray();

            // The delegates are created once, so each tree query reuses them instead of creating a
            // new one per call.
            this.m_onTreeContains = this.OnTreeContains;
            this.m_onTreeOverlap = this.OnTreeOverlap;
        }

        private static LinkedListNode<Edge> FindCommonEdge(LinkedList<Edge> edges, Edge edge)
        {
            for (var node = edges.First; node != null; node = node.Next)
            {
                if (node.Value.IsCommonEdge(edge)) return node;
            }
            return null;
        }

        public PolyNode FindNode(Vector2D point)
        {
            this.m_queryPoint = point;
            this.m_queryNode = null;

            // The tree invokes the callback for candidate polygons. The callback stores a match
            // and returns false to stop the walk, so the first containing polygon wins, and null
            // remains when none contains the point.
            this.Tree.Contains(point, this.m_onTreeContains);
            return m_queryNode;
        }

        private readonly Func<DynamicTreeNode, bool> m_onTreeContains;
        private bool OnTreeContains(DynamicTreeNode proxy)
        {
            var node = (PolyNode)proxy.Context;
            if (node.IsInnerPoint(this.m_queryPoint))
            {
                this.m_queryNode = node;
                return false;
            }
            return true;
        }

        private NearestPointContext m_nearestPointContext;
        private readonly Func<DynamicTreeNode, bool> m_onTreeOverlap;

        public Vector2D FindNearestPoint(Vector2D point, out PolyNode nearestNode)
        {
            this.m_nearestPointContext = new NearestPointContext(point);

            // Searches boxes that grow from a tenth of the graph's extents to the full extents
            // around the point, and stops once any boundary segment has been measured. For extents
            // (50, 20), the first box spans point ± (5, 2) and the tenth spans point ± (50, 20).
            // If all ten fail, the node is null and the query point itself is returned.
            for (int i = 1; i <= 10; ++i)
            {
                Vector2D range = (this.Bounds.Extents / 10) * i;
                var aabb = new AABB(point - range, point + range);

                this.Tree.Overlap(aabb, this.m_onTreeOverlap);

                if (this.m_nearestPointContext.NearestNode != null)
                {
                    break;
                }
            }

            nearestNode = this.m_nearestPointContext.NearestNode;

            return this.m_nearestPointContext.NearestPoint;
        }

        private struct NearestPointContext
        {
            public Vector2D QueryPoint;
            public PolyNode NearestNode;
            public Vector2D NearestPoint;
            public float MinDistance;

            public NearestPointContext(Vector2D point)
            {
                QueryPoint = point;
                NearestNode = null;
                NearestPoint = point;
                MinDistance = float.MaxValue;
            }
        }

        /// <summary>
        /// Measures only boundary segments, whose GetAnotherNode is null, and for these Node1 is
        /// the owning polygon. Returning true keeps the tree visiting every overlapping polygon, so
        /// the result is the closest over all of them.
        /// </summary>
        private bool OnTreeOverlap(DynamicTreeNode proxy)
        {
            var node = (PolyNode)proxy.Context;
            for (int i = 0; i < node.Edges.Length; i++)
            {
                var edge = node.Edges[i];
                if (edge.GetAnotherNode(node) != null)
                    continue;

                Vector2D point;
                float distance;

                point = MathUtils.NearestPointFromLine(edge.Point1, edge.Point2, m_nearestPointContext.QueryPoint, out distance);

                if (distance < m_nearestPointContext.MinDistance)
                {
                    m_nearestPointContext.NearestPoint = point;
                    m_nearestPointContext.NearestNode = edge.Node1;
                    m_nearestPointContext.MinDistance = distance;
                }
            }

            return true; // Continue
        }

        /// <summary>
        /// Uses only the first index in the list. An empty list gives null, and an index outside
        /// Nodes throws.
        /// </summary>
        public PolyNode GetNode(List<int> indexList)
        {
            if (indexList.Count == 0) return null;

            return GetNode(indexList, this.Nodes, 0);
        }

        public bool IsInnerPoint(Vector2D point) => FindNode(point) != null;

        private PolyNode GetNode(List<int> indexList, PolyNode[] nodeList, int i)
        {
            return nodeList[indexList[i]];
        }
    }
}
