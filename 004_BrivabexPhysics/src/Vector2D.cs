using System;
namespace Brivabex.Physics
{
    /// <summary>
    /// A 2-D vector. X and Y are public fields, so callers may take them by ref.
    /// </summary>
    public struct Vector2D : IEquatable<Vector2D>
    {
        public static readonly Vector2D Zero = new Vector2D(0f, 0f);

        public float X;
        public float Y;

        public Vector2D(float x, float y)
        {
            X = x;
            Y = y;
        }
        /// <summary>
        /// Both components take the same value, so (2) gives (2, 2).
        /// </summary>
        public Vector2D(float value)
        {
            X = value;
            Y = value;
        }
        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }
        public float LengthSquared()
        {
            return X * X + Y * Y;
        }
        /// <summary>
        /// Scales this vector to unit length. A zero vector becomes NaN, as with the static form.
        /// </summary>
        public void Normalize()
        {
            this = Normalize(this);
        }
        public static Vector2D Normalize(Vector2D v)
        {
            return v / v.Length();
        }
        public static float Dot(Vector2D a, Vector2D b)
        {
            return a.X * b.X + a.Y * b.Y;
        }
        /// <summary>
        /// The z of the 3-D cross product; positive when b lies counter-clockwise of a.
        /// </summary>
        public static float Cross(Vector2D a, Vector2D b)
        {
            return a.X * b.Y - a.Y * b.X;
        }
        /// <summary>
        /// a turned a quarter clockwise and scaled by s: (1,0) x 1 gives (0,-1).
        /// </summary>
        public static Vector2D Cross(Vector2D a, float s)
        {
            return new Vector2D(s * a.Y, -s * a.X);
        }
        public static float Distance(Vector2D a, Vector2D b)
        {
            return (a - b).Length();
        }
        public static float DistanceSquared(Vector2D a, Vector2D b)
        {
            return (a - b).LengthSquared();
        }
        public static Vector2D Min(Vector2D a, Vector2D b)
        {
            return new Vector2D(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y));
        }
        public static Vector2D Max(Vector2D a, Vector2D b)
        {
            return new Vector2D(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }
        public static Vector2D operator +(Vector2D a, Vector2D b)
        {
            return new Vector2D(a.X + b.X, a.Y + b.Y);
        }
        public static Vector2D operator -(Vector2D a, Vector2D b)
        {
            return new Vector2D(a.X - b.X, a.Y - b.Y);
        }
        public static Vector2D operator -(Vector2D v)
        {
            return new Vector2D(-v.X, -v.Y);
        }
        public static Vector2D operator *(Vector2D v, float s)
        {
            return new Vector2D(v.X * s, v.Y * s);
        }
        public static Vector2D operator *(float s, Vector2D v)
        {
            return new Vector2D(v.X * s, v.Y * s);
        }
        public static Vector2D operator /(Vector2D v, float s)
        {
            return new Vector2D(v.X / s, v.Y / s);
        }
        /// <summary>
        /// Exact comparison of both components.
        /// </summary>
        public static bool operator ==(Vector2D a, Vector2D b)
        {
            return a.X == b.X && a.Y == b.Y;
        }
        public static bool operator !=(Vector2D a, Vector2D b)
        {
            return !(a == b);
        }
        public bool Equals(Vector2D other)
        {
            return this == other;
        }
        public override bool Equals(object obj)
        {
            return obj is Vector2D && this == (Vector2D)obj;
        }
        public override int GetHashCode()
        {
            return X.GetHashCode() * 397 ^ Y.GetHashCode();
        }
        public override string ToString()
        {
            return String.Format("({0}, {1})", X, Y);
        }
    }
}
