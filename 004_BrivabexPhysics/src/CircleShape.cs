using System;
namespace Brivabex.Physics
{
    public sealed class CircleShape : Shape
    {
        private float m_radius;
        public CircleShape(Vector2D center, float radius) : base(center)
        {
            this.m_radius = radius;
        }
        internal override AABB ComputeAABB(Transform2D transform)
        {
            // Rotation does not change a circle's extent. Center (1,2) with radius 0.5 gives
            // (0.5,1.5)-(1.5,2.5).
            var center = transform.Transform(this.Center);
            var aabb = new AABB(new Vector2D(center.X - m_radius, center.Y - m_radius),
                new Vector2D(center.X + m_radius, center.Y + m_radius));
            return aabb;
        }
        internal override bool Overlap(Transform2D transform, Shape shape1, Transform2D transform1, out CollisionManifold manifold)
        {
            switch (shape1)
            {
                case CircleShape circle1:
                    return Overlap(this, transform, circle1, transform1, out manifold);
                case PolygonShape polygon1:
                    // The circle-polygon test takes the polygon first, so the arguments are passed
                    // in swapped order.
                    return PolygonShape.Overlap(polygon1, transform1, this, transform, out manifold);
            }
            // Any shape type other than circle or polygon throws.
            throw new NotSupportedException(shape1.ToString());
        }
        internal static bool Overlap(CircleShape circle1, Transform2D transform1, CircleShape circle2, Transform2D transform2, out CollisionManifold manifold)
        {
            var p1 = transform1.Transform(circle1.Center);
            var p2 = transform2.Transform(circle2.Center);
            var rr = circle1.Radius + circle2.Radius;
            // Squared distances are compared, so no square root is taken; circles that exactly
            // touch count as overlapping.
            if (Vector2D.DistanceSquared(p1, p2) > rr * rr)
            {
                manifold = new CollisionManifold();
                return false;
            }
            else
            {
                // The manifold points are taken from the shapes' untransformed centers; the normal
                // points from circle2's world position toward circle1's, as the polygon tests point
                // it from the other shape toward the circle queried.
                manifold = new CollisionManifold()
                {
                    LocalPoint = circle1.Center,
                    LocalNormal = Vector2D.Normalize(p1 - p2),
                    ContactPoint0 = circle2.Center,
                };
                return true;
            }
        }
        internal override bool Raycast(Transform2D transform, RaycastInput input, out RaycastOutput output)
        {
            var center = transform.Transform(this.Center);
            var dp = input.Origin - center;
            var dd = Vector2D.Dot(dp, dp) - m_radius * m_radius;
            // A negative value means the origin is inside the circle; this counts as a hit at
            // fraction 0 with no normal.
            if (dd < 0f)
            {
                output = new RaycastOutput() { Fraction = 0f };
                return true;
            }
            var d = input.Direction;
            var b = Vector2D.Dot(dp, d);
            var aa = Vector2D.Dot(d, d);
            // Solves |dp + t*d|^2 = r^2. A negative discriminant means the ray misses; aa near
            // zero means a zero-length direction.
            var disc = b * b - aa * dd;
            if (disc < 0f || aa < float.Epsilon)
            {
                output = new RaycastOutput();
                return false;
            }
            // This is the nearer root multiplied by aa, so the range check needs no division.
            // Origin (-2,0), center (0,0), r = 1, direction (4,0) gives t = 4, aa = 16 and
            // fraction 0.25, which is the point (-1,0).
            var t = -(b + (float)Math.Sqrt(disc));
            if (0f <= t && t <= 1f * aa)
            {
                t = t / aa;
                output = new RaycastOutput()
                {
                    Fraction = t,
                    Normal = Vector2D.Normalize(dp + t * d)
                };
                return true;
            }
            else
            {
                output = new RaycastOutput();
                return false;
            }
        }
        public float Radius
        {
            get { return m_radius; }
            // Changing the radius leaves actors' stored AABBs as they are until each actor's
            // ComputeAABB runs.
            set{ m_radius = value; }
        }
    }
}
