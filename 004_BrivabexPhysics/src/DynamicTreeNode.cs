namespace Brivabex.Physics
{
    /// <summary>
    /// A node of a DynamicTree. A leaf's Context holds its BroadPhaseProxy.
    /// </summary>
    public class DynamicTreeNode
    {
        /// <summary>
        /// The fat node which surrounds the actor, just a little
        /// bigger than the actor itself so updates can be ignored.
        /// </summary>
        internal AABB AABB;
        /// <summary>
        /// User's data for the node.
        /// </summary>
        public object Context;
        /// <summary>
        /// Leaf = 0, free nodes = -1.
        /// </summary>
        internal int Depth;
        internal DynamicTreeNode Parent;
        internal DynamicTreeNode LeftChild;
        internal DynamicTreeNode RightChild;

        internal void Initialize(AABB aabb, object context, int depth)
        {
            this.AABB = aabb;
            this.Context = context;
            this.Depth = depth;
        }
        internal void Free()
        {
            // Resets the node so IsFree becomes true and it holds no references to other nodes or
            // data.
            this.AABB = new AABB();
            Context = null;
            Depth = -1;
            Parent = LeftChild = RightChild = null;
        }
        internal bool IsLeaf
        {
            // Only LeftChild is consulted; RightChild is not checked.
            get { return LeftChild == null; }
        }
        internal bool IsRoot
        {
            get { return Parent == null; }
        }
        internal bool IsFree
        {
            // Free nodes are marked by the Depth of -1 that Free() sets.
            get { return Depth < 0; }
        }
    }
}
