/*
 * Represents a straight segment between two points that can be owned by up to two polygons and
 * carries a traversal cost for each direction. Polygons register themselves through SetNode. The
 * graph builder matches shared segments with IsCommonEdge and stores the two directional costs.
 * Raycasting and nearest-point searches rely on GetAnotherNode, which yields null on a boundary
 * segment, and on the intersection tests.
 */
using Brivabex.Physics;
using System;

namespace Brivabex.PathFinding
{
    public class Edge
    {
        public Vector2D Point1 { get; private set; }
        public Vector2D Point2 { get; private set; }
        public AABB Bounds { get; private set; }
        /// <summary>
        /// Both costs stay -1 until SetCosts runs, which the graph builder does only for segments
        /// shared by two polygons. Cost1 comes from CalculateLinkCost with Node1 first, and Cost2
        /// with Node2 first.
        /// </summary>
        public float Cost1 { get; private set; } = -1f;
        public float Cost2 { get; private set; } = -1f;
        public PolyNode Node1 { get; private set; }
        public PolyNode Node2 { get; private set; }

        public Edge(Vector2D point1, Vector2D point2)
        {
            this.Point1 = point1;
            this.Point2 = point2;
            this.Bounds = new AABB(Vector2D.Min(Point1, Point2), Vector2D.Max(Point1, Point2));
        }

        public bool IsCommonEdge(Edge edge)
        {
            // Endpoints match within a squared distance of 1e-8, which is a distance of 1e-4, in
            // either the same or reversed order, so two polygons listing a shared side in opposite
            // directions still match.
            if (Vector2D.DistanceSquared(this.Point1, edge.Point1) < 1e-08f && Vector2D.DistanceSquared(this.Point2, edge.Point2) < 1e-08f)
                return true;
            else if (Vector2D.DistanceSquared(this.Point1, edge.Point2) < 1e-08f && Vector2D.DistanceSquared(this.Point2, edge.Point1) < 1e-08f)
                return true;

            return false;
        }

        /// <summary>
        /// The first call fills Node1, the second fills Node2, and a third throws. PolyNode
        /// registers itself at construction, so Node1 is the owning polygon and Node2 is the
        /// neighbour.
        /// </summary>
        public void SetNode(PolyNode node)
        {
            if (Node1 == null)
            {
                Node1 = node;
            }
            else if (Node2 == null)
            {
                Node2 = node;
            }
            else
                throw new InvalidOperationException();
        }

        public void SetCosts(float cost1, float cost2)
        {
            Cost1 = cost1;
            Cost2 = cost2;
        }

        public Vector2D GetAnotherPoint(Vector2D point)
        {
            return Point1 == point ? Point2 : Point1;
        }

        public PolyNode GetAnotherNode(PolyNode node)
        {
            // Passing Node1 returns Node2, which is null on a boundary segment; any other argument
            // returns Node1.
            return (Node1 == node) ? Node2 : Node1;
        }

        public bool Cross(Edge edge)
        {
            float cross1, cross2;

            if (!this.Bounds.Overlap(edge.Bounds)) return false;

            // The other segment's endpoints must not lie strictly on the same side of this line. A
            // zero product means an endpoint touches the line, and that still counts as crossing.
            cross1 = Vector2D.Cross(edge.Point1 - Point1, Point2 - Point1);
            cross2 = Vector2D.Cross(edge.Point2 - Point1, Point2 - Point1);
            if (cross1 * cross2 > 0f) return false;

            cross1 = Vector2D.Cross(Point1 - edge.Point1, edge.Point2 - edge.Point1);
            cross2 = Vector2D.Cross(Point2 - edge.Point1, edge.Point2 - edge.Point1);

            if (cross1 * cross2 > 0f) return false;

            return true;
        }

        private bool CrossPointOnEdge(Edge edge, Vector2D point)
        {
            var v1 = Vector2D.Normalize(point - edge.Point1);
            var v2 = Vector2D.Normalize(this.Point2 - edge.Point1);
            return Vector2D.Dot(v1, v2) > 0.999999f;
        }

        public bool Cross(Edge edge, out Vector2D crossPoint)
        {
            if (!Cross(edge))
            {
                crossPoint = Vector2D.Zero;
                return false;
            }
            float a1 = this.Point2.Y - this.Point1.Y;
            float b1 = this.Point1.X - this.Point2.X;
            float c1 = a1 * Point1.X + b1 * Point1.Y;

            float a2 = edge.Point2.Y - edge.Point1.Y;
            float b2 = edge.Point1.X - edge.Point2.X;
            float c2 = a2 * edge.Point1.X + b2 * edge.Point1.Y;

            // Cross already confirmed contact, so a zero determinant here means collinear
            // overlapping or zero-length segments, which throw instead of yielding a point.
            float det = a1 * b2 - a2 * b1;
            if (det == 0)
                throw new InvalidOperationException($"Paraellel lines {Point1} -> {Point2}, {edge.Point1} -> {edge.Point2}");

            crossPoint = new Vector2D((b2 * c1 - b1 * c2) / det, (a1 * c2 - a2 * c1) / det);
            return true;
        }

        public Vector2D Midpoint => (Point1 + Point2) / 2f;
    }
}
