namespace Brivabex.Physics
{
    /// <summary>
    /// Origin plus Direction is the end of the ray, so the ray's length comes from Direction.
    /// </summary>
    internal struct RaycastInput
    {
        /// <summary>
        /// 原点
        /// </summary>
        public Vector2D Origin;

        /// <summary>
        /// 方向
        /// </summary>
        public Vector2D Direction;
    }

    /// <summary>
    /// Fraction is the distance along Direction to the hit, where 0 is the origin and 1 is origin
    /// plus Direction.
    /// </summary>
    internal struct RaycastOutput
    {
        /// <summary>
        /// 比例
        /// </summary>
        public float Fraction;

        /// <summary>
        /// 法线方向
        /// </summary>
        public Vector2D Normal;
    }
}
