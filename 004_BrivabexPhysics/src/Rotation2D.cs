using System;
namespace Brivabex.Physics
{
    /// <summary>
    /// An angle in radians, counter-clockwise, with its sine and cosine kept beside it.
    /// </summary>
    public struct Rotation2D
    {
        private float m_radian;
        private float m_sin;
        private float m_cos;

        public Rotation2D(float radian)
        {
            m_radian = radian;
            m_sin = (float)Math.Sin(radian);
            m_cos = (float)Math.Cos(radian);
        }
        /// <summary>
        /// Setting the angle recomputes the sine and cosine.
        /// </summary>
        public float Radian
        {
            get { return m_radian; }
            set { this = new Rotation2D(value); }
        }
        /// <summary>
        /// Turns v by the angle: (1,0) rotated by PI/2 gives (0,1).
        /// </summary>
        public Vector2D Rotate(Vector2D v)
        {
            return new Vector2D(m_cos * v.X - m_sin * v.Y, m_sin * v.X + m_cos * v.Y);
        }
    }
}
