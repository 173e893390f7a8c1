namespace Brivabex.Physics
{
    /// <summary>
    /// A collision shape. Center is the shape's offset from its actor's position; the actor's
    /// transform rotates and moves it.
    /// </summary>
    public abstract class Shape
    {
        private Vector2D m_center;

        protected Shape(Vector2D center)
        {
            m_center = center;
        }
        /// <summary>
        /// Changing the center leaves actors' stored AABBs as they are until each actor's
        /// ComputeAABB runs.
        /// </summary>
        public Vector2D Center
        {
            get { return m_center; }
            set { m_center = value; }
        }
        internal abstract AABB ComputeAABB(Transform2D transform);
        internal abstract bool Overlap(Transform2D transform, Shape shape1, Transform2D transform1, out CollisionManifold manifold);
        internal abstract bool Raycast(Transform2D transform, RaycastInput input, out RaycastOutput output);
    }
}
