/*
 * Turns one polygon's vertices into a node. It computes the vertex average and bounding box,
 * reorders the vertices by descending angle around that average, and builds one segment per
 * consecutive pair, each registering this node as its first owner. Because the input order is
 * discarded, the inside test and the merge convexity check assume convex polygons. MergePolyNodes
 * combines two same-area nodes that share a side into a new node when the result stays convex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;

namespace Brivabex.PathFinding
{
    public class PolyNode
    {
        public int Area { get; private set; }
        public Vector2D[] Vertices { get; private set; }
        public Edge[] Edges { get; private set; }
        /// <summary>
        /// This is the plain average of the vertices, not an area centroid, and it serves as the
        /// pivot for the angle sort.
        /// </summary>
        public Vector2D CorePoint { get; private set; }
        public AABB Bounds { get; private set; }

        public PolyNode(int area, Vector2D[] vertices)
        {
            this.Area = area;

            // Must run first, because the vertex sort measures angles around CorePoint.
            InitializeCorePointAndBounds(vertices);
            InitializeVertices(vertices);
            InitializeEdges();
        }

        private void InitializeCorePointAndBounds(Vector2D[] vertices)
        {
            Vector2D min = vertices[0];
            Vector2D max = vertices[0];
            for (int i = 0; i < vertices.Length; i++)
            {
                this.CorePoint += vertices[i];
                min = Vector2D.Min(min, vertices[i]);
                max = Vector2D.Max(max, vertices[i]);
            }
            this.CorePoint /= vertices.Length;
            this.Bounds = new AABB(min, max);
        }

        private void InitializeVertices(Vector2D[] vertices)
        {
            // Sorting by descending Atan2 puts the vertices in one rotational order around
            // CorePoint; the anonymous wrapper only pairs each vertex with its angle.
            this.Vertices = vertices
                .Select(v => new
                {
                    v,
                    vi = new
                    {
                        Vertex = v,
                        Radian = Math.Atan2((v - this.CorePoint).Y, (v - this.CorePoint).X)
                    }
                })
                .OrderByDescending(a => a.vi.Radian)
                .Select(a => a.vi.Vertex)
                .ToArray();
        }

        private void InitializeEdges()
        {
            this.Edges = new Edge[this.Vertices.Length];
            for (int i = 0; i < this.Vertices.Length; i++)
            {
                Vector2D pt1 = this.Vertices[i];
                // The last vertex connects back to the first, so Edges and Vertices have equal
                // length.
                Vector2D pt2 = this.Vertices[(i + 1) < this.Vertices.Length ? (i + 1) : 0];

                this.Edges[i] = new Edge(pt1, pt2);
                this.Edges[i].SetNode(this);
            }
        }

        /// <summary>
        /// After the box test, the point is outside as soon as it lies on the negative side of any
        /// side. A zero cross product, meaning a point on a side, still counts as inside.
        /// </summary>
        public bool IsInnerPoint(Vector2D point)
        {
            if (!this.Bounds.Contains(point)) return false;

            for (int i = 0; i < this.Vertices.Length; i++)
            {
                Vector2D pt1 = this.Vertices[i];
                Vector2D pt2 = this.Vertices[(i + 1) < this.Vertices.Length ? (i + 1) : 0];

                if (Vector2D.Cross(point - pt1, pt2 - pt1) < 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps any index into range. With four vertices, -1 gives loopCount 0 and index 3, -5
        /// gives loopCount 1 and index -5 + 8 = 3, and 6 gives 6 % 4 = 2.
        /// </summary>
        public Vector2D GetVerticeLoop(int index)
        {
            if (index < 0)
            {
                int loopCount = (-1 * (index + 1)) / this.Vertices.Length;
                index += this.Vertices.Length * (loopCount + 1);
                return this.Vertices[index];
            }
            else
            {
                return this.Vertices[index % this.Vertices.Length];
            }
        }

        /// <summary>
        /// Wraps the index the same way as GetVerticeLoop; since Edges and Vertices are equal in
        /// length, using Vertices.Length gives the same result.
        /// </summary>
        public Edge GetEdgeLoop(int index)
        {
            if (index < 0)
            {
                int loopCount = (-1 * (index + 1)) / this.Edges.Length;
                index += this.Vertices.Length * (loopCount + 1);
                return this.Edges[index];
            }
            else
            {
                return this.Edges[index % this.Edges.Length];
            }
        }

        /// <summary>
        /// Returns false for different areas, for no shared side, or when the combined polygon
        /// isn't convex; target is assigned only on success.
        /// </summary>
        public static bool MergePolyNodes(PolyNode p1, PolyNode p2, ref PolyNode target)
        {
            if (p1.Area != p2.Area) { return false; }

            List<Edge> edges = new List<Edge>(p1.Edges);

            bool hitAnotherPolyNode = false;
            int count = edges.Count;
            // Until the first shared side is found, each p2 side is compared with p1's sides. On a
            // match, the p1 side is removed and the p2 side is skipped. After that, the remaining
            // p2 sides are added without comparison, so only one shared side is dropped.
            for (int i = 0; i < p2.Edges.Length; i++)
            {
                if (hitAnotherPolyNode)
                {
                    edges.Add(p2.Edges[i]);
                    continue;
                }

                for (int j = 0; j < count; j++)
                {
                    if (p2.Edges[i].IsCommonEdge(edges[j]))
                    {
                        hitAnotherPolyNode = true;
                        edges.RemoveAt(j);
                        break;
                    }
                }

                if (!hitAnotherPolyNode)
                {
                    edges.Add(p2.Edges[i]);
                }
            }

            if (!hitAnotherPolyNode)
            {
                return false;
            }

            // Union keeps p1's vertices followed by those of p2 not already present. The new
            // PolyNode re-sorts them by angle anyway.
            var vertices = MergeVertices(p1.Vertices.ToList(), p2.Vertices.ToList());

            // 凸包検査
            if (ConvexCheck(vertices, edges))
            {
                target = new PolyNode(p1.Area, vertices.ToArray());
                return true;
            }

            return false;
        }

        private static List<Vector2D> MergeVertices(List<Vector2D> vlist1, List<Vector2D> vlist2)
        {
            return vlist1.Union(vlist2).ToList();
        }

        /// <summary>
        /// For every side, all vertices must lie on one side of its line. The first nonzero cross
        /// product sets the sign, and any opposite sign fails. Zeros, such as the side's own
        /// endpoints, are ignored.
        /// </summary>
        private static bool ConvexCheck(List<Vector2D> vertices, List<Edge> edges)
        {
            for (int i = 0; i < edges.Count; i++)
            {
                float side = 0;

                for (int k = 0; k < vertices.Count; k++)
                {
                    var outerProduct = (edges[i].Point1.X - vertices[k].X) * (edges[i].Point2.Y - vertices[k].Y)
                                        - (edges[i].Point1.Y - vertices[k].Y) * (edges[i].Point2.X - vertices[k].X);

                    if (side == 0)
                    {
                        side = outerProduct;
                    }
                    else if ((side > 0 && outerProduct < 0) || (side < 0 && outerProduct > 0))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
