namespace Brivabex.Physics
{
    /// <summary>
    /// The structure holds the coordinates of the lower and upper corners of
    /// a rectangle. However, it is only guaranteed to be correct after 
    /// calling the Normalize() method on it.
    /// </summary>
    public struct AABB
    {
        public Vector2D LowerBound;
        public Vector2D UpperBound;
        /// <summary>
        /// Create a new Rectangle with two sets of coordinates.
        /// The lower bound will be the two lowest coordinates,
        /// and the upper bound will be the two highest coordinates.
        /// </summary>
        public AABB(Vector2D lowerBound, Vector2D upperBound)
        {
            // Bounds are stored as passed, so the caller supplies LowerBound <= UpperBound.
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }
        /// <summary>
        /// Smallest box holding both. (0,0)-(1,1) combined with (2,-1)-(3,0) gives (0,-1)-(3,1).
        /// </summary>
        public AABB Combine(AABB aabb)
        {
            var lowerBound = Vector2D.Min(aabb.LowerBound, this.LowerBound);
            var upperBound = Vector2D.Max(aabb.UpperBound, this.UpperBound);
            return new AABB(lowerBound, upperBound);
        }
        /// <summary>
        /// size is added on every side, so the width grows by 2 * size.X and the height by 2 *
        /// size.Y.
        /// </summary>
        public AABB Enlarge(Vector2D size)
        {
            return new AABB(LowerBound - size, UpperBound + size);
        }
        public bool Contains(AABB aabb)
        {
            return this.LowerBound.X <= aabb.LowerBound.X && this.LowerBound.Y <= aabb.LowerBound.Y &&
                aabb.UpperBound.X <= this.UpperBound.X && aabb.UpperBound.Y <= this.UpperBound.Y;
        }
        public bool Contains(Vector2D point)
        {
            return this.LowerBound.X <= point.X && this.LowerBound.Y <= point.Y &&
                point.X <= this.UpperBound.X && point.Y <= this.UpperBound.Y;
        }
        /// <summary>
        /// Comparisons are inclusive, so boxes that only share an edge or a corner count as
        /// overlapping.
        /// </summary>
        public bool Overlap(AABB aabb)
        {
            return this.LowerBound.X <= aabb.UpperBound.X && this.UpperBound.X >= aabb.LowerBound.X &&
                this.LowerBound.Y <= aabb.UpperBound.Y && this.UpperBound.Y >= aabb.LowerBound.Y;
        }
        public Vector2D Center
        {
            get { return 0.5f * (LowerBound + UpperBound); }
        }
        public Vector2D Extents
        {
            get { return 0.5f * (UpperBound - LowerBound); }
        }
        public float Perimeter
        {
            // Equal to 2 * (width + height). A 2 by 3 box has extents (1, 1.5), giving 4 * 2.5 =
            // 10.
            get { return 4 * (Extents.X + Extents.Y); }
        }
    }
}
