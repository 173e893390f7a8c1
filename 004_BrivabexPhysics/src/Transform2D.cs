namespace Brivabex.Physics
{
    /// <summary>
    /// A position P and a rotation Q.
    /// </summary>
    public struct Transform2D
    {
        public Vector2D P;
        public Rotation2D Q;

        public Transform2D(Vector2D p, Rotation2D q)
        {
            P = p;
            Q = q;
        }
        /// <summary>
        /// Rotates v by Q, then moves it by P.
        /// </summary>
        public Vector2D Transform(Vector2D v)
        {
            return Q.Rotate(v) + P;
        }
    }
}
