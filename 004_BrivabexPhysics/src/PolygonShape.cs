using System;
namespace Brivabex.Physics
{
    /// <summary>
    /// A convex polygon. The vertices are kept counter-clockwise and relative to Center, each with
    /// the outward normal of the edge that starts at it.
    /// </summary>
    public sealed class PolygonShape : Shape
    {
        private Vector2D[] m_vertices;
        private Vector2D[] m_normals;

        private PolygonShape(Vector2D center, Vector2D[] vertices) : base(center)
        {
            m_vertices = vertices;
            m_normals = new Vector2D[vertices.Length];
            for (int i = 0; i < vertices.Length; ++i)
            {
                var edge = vertices[(i + 1) % vertices.Length] - vertices[i];
                m_normals[i] = Vector2D.Normalize(Vector2D.Cross(edge, 1f));
            }
        }
        /// <summary>
        /// size is the whole width and height, so (2, 4) spans -1..1 by -2..2 around center.
        /// </summary>
        public static PolygonShape CreateBoxShape(Vector2D center, Vector2D size)
        {
            var h = size * 0.5f;
            return new PolygonShape(center, new Vector2D[]
            {
                new Vector2D(-h.X, -h.Y), new Vector2D(h.X, -h.Y), new Vector2D(h.X, h.Y), new Vector2D(-h.X, h.Y)
            });
        }
        private Vector2D GetVertex(Transform2D transform, int index)
        {
            return transform.Transform(this.Center + m_vertices[index % m_vertices.Length]);
        }
        private Vector2D GetNormal(Transform2D transform, int index)
        {
            return transform.Q.Rotate(m_normals[index]);
        }
        internal override AABB ComputeAABB(Transform2D transform)
        {
            var lower = GetVertex(transform, 0);
            var upper = lower;
            for (int i = 1; i < m_vertices.Length; ++i)
            {
                var v = GetVertex(transform, i);
                lower = Vector2D.Min(lower, v);
                upper = Vector2D.Max(upper, v);
            }
            return new AABB(lower, upper);
        }
        internal override bool Overlap(Transform2D transform, Shape shape1, Transform2D transform1, out CollisionManifold manifold)
        {
            switch (shape1)
            {
                case CircleShape circle1:
                    return Overlap(this, transform, circle1, transform1, out manifold);
                case PolygonShape polygon1:
                    return Overlap(this, transform, polygon1, transform1, out manifold);
            }
            throw new NotSupportedException(shape1.ToString());
        }
        /// <summary>
        /// Touching counts as overlapping. LocalPoint is the polygon's point nearest the circle's
        /// center, relative to the polygon's position; LocalNormal points from the polygon toward
        /// the circle.
        /// </summary>
        internal static bool Overlap(PolygonShape polygon, Transform2D transform, CircleShape circle, Transform2D circleTransform, out CollisionManifold manifold)
        {
            manifold = new CollisionManifold();
            var center = circleTransform.Transform(circle.Center);
            var radius = circle.Radius;
            // The face the center lies farthest outside of; a circle beyond any face misses.
            int face = 0;
            float separation = float.MinValue;
            for (int i = 0; i < polygon.m_vertices.Length; ++i)
            {
                var s = Vector2D.Dot(polygon.GetNormal(transform, i), center - polygon.GetVertex(transform, i));
                if (s > radius) return false;
                if (s > separation)
                {
                    separation = s;
                    face = i;
                }
            }
            Vector2D point, normal;
            if (separation <= 0f)
            {
                // The center is inside: the nearest point lies on that face.
                normal = polygon.GetNormal(transform, face);
                point = center - normal * separation;
            }
            else
            {
                var v1 = polygon.GetVertex(transform, face);
                var edge = polygon.GetVertex(transform, face + 1) - v1;
                var t = Math.Max(0f, Math.Min(1f, Vector2D.Dot(center - v1, edge) / edge.LengthSquared()));
                point = v1 + edge * t;
                if (Vector2D.DistanceSquared(center, point) > radius * radius) return false;
                normal = Vector2D.Normalize(center - point);
            }
            manifold.LocalPoint = point - transform.P;
            manifold.LocalNormal = normal;
            manifold.ContactPoint0 = circle.Center;
            return true;
        }
        /// <summary>
        /// Separating axis test over the faces of both polygons; touching counts as overlapping.
        /// LocalNormal points from polygon1 toward polygon2, LocalPoint is the deepest vertex
        /// relative to polygon1's position and ContactPoint0 the same point relative to
        /// polygon2's.
        /// </summary>
        internal static bool Overlap(PolygonShape polygon1, Transform2D transform1, PolygonShape polygon2, Transform2D transform2, out CollisionManifold manifold)
        {
            manifold = new CollisionManifold();
            int face1, face2;
            var separation1 = FindMaxSeparation(polygon1, transform1, polygon2, transform2, out face1);
            if (separation1 > 0f) return false;
            var separation2 = FindMaxSeparation(polygon2, transform2, polygon1, transform1, out face2);
            if (separation2 > 0f) return false;

            Vector2D normal, point;
            if (separation1 >= separation2)
            {
                normal = polygon1.GetNormal(transform1, face1);
                point = FindDeepestVertex(polygon2, transform2, normal);
            }
            else
            {
                normal = -polygon2.GetNormal(transform2, face2);
                point = FindDeepestVertex(polygon1, transform1, -normal);
            }
            manifold.LocalPoint = point - transform1.P;
            manifold.LocalNormal = normal;
            manifold.ContactPoint0 = point - transform2.P;
            return true;
        }
        /// <summary>
        /// The largest distance by which b lies outside one of a's faces; face is that face.
        /// </summary>
        private static float FindMaxSeparation(PolygonShape a, Transform2D transformA, PolygonShape b, Transform2D transformB, out int face)
        {
            face = 0;
            float maxSeparation = float.MinValue;
            for (int i = 0; i < a.m_vertices.Length; ++i)
            {
                var n = a.GetNormal(transformA, i);
                var v = a.GetVertex(transformA, i);
                float separation = float.MaxValue;
                for (int j = 0; j < b.m_vertices.Length; ++j)
                    separation = Math.Min(separation, Vector2D.Dot(n, b.GetVertex(transformB, j) - v));
                if (separation > maxSeparation)
                {
                    maxSeparation = separation;
                    face = i;
                }
            }
            return maxSeparation;
        }
        private static Vector2D FindDeepestVertex(PolygonShape polygon, Transform2D transform, Vector2D normal)
        {
            var deepest = polygon.GetVertex(transform, 0);
            for (int i = 1; i < polygon.m_vertices.Length; ++i)
            {
                var v = polygon.GetVertex(transform, i);
                if (Vector2D.Dot(normal, v) < Vector2D.Dot(normal, deepest)) deepest = v;
            }
            return deepest;
        }
        /// <summary>
        /// Clips the ray against every face. As with CircleShape, an origin inside the polygon is a
        /// hit at fraction 0 with no normal.
        /// </summary>
        internal override bool Raycast(Transform2D transform, RaycastInput input, out RaycastOutput output)
        {
            output = new RaycastOutput();
            float lower = 0f, upper = 1f;
            int index = -1;
            for (int i = 0; i < m_vertices.Length; ++i)
            {
                var n = GetNormal(transform, i);
                // The ray enters the face's inner half-plane where denominator < 0 and leaves it
                // where denominator > 0.
                var numerator = Vector2D.Dot(n, GetVertex(transform, i) - input.Origin);
                var denominator = Vector2D.Dot(n, input.Direction);
                if (denominator == 0f)
                {
                    if (numerator < 0f) return false;
                }
                else if (denominator < 0f && numerator < lower * denominator)
                {
                    lower = numerator / denominator;
                    index = i;
                }
                else if (denominator > 0f && numerator < upper * denominator)
                {
                    upper = numerator / denominator;
                }
                if (upper < lower) return false;
            }
            output.Fraction = lower;
            if (index >= 0) output.Normal = GetNormal(transform, index);
            return true;
        }
    }
}
