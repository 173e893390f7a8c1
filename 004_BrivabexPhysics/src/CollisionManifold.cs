namespace Brivabex.Physics
{
    /// <summary>
    /// 碰撞结果
    /// </summary>
    internal struct CollisionManifold
    {
        /// <summary>
        /// 相交点
        /// </summary>
        public Vector2D LocalPoint;

        /// <summary>
        /// 法线
        /// </summary>
        public Vector2D LocalNormal;

        /// <summary>
        /// 碰撞点, 可能是第几个碰撞点
        /// </summary>
        public Vector2D ContactPoint0;
    }
}
