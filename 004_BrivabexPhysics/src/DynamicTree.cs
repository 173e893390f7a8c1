using System;
using System.Collections.Generic;
namespace Brivabex.Physics
{
    /// <summary>
    /// A bounding volume tree: every leaf holds a proxy's box, enlarged a little, and every inner
    /// node the box around its two children. Depth is 0 for a leaf, one more than the deeper child
    /// for an inner node, and -1 for a freed node.
    /// </summary>
    public class DynamicTree
    {
        /// <summary>
        /// Added on every side of a leaf's box, so small moves leave the tree unchanged.
        /// </summary>
        private const float AABBMargin = 0.1f;
        /// <summary>
        /// How far a moved leaf's box reaches ahead in the direction of the move.
        /// </summary>
        private const float AABBDisplacement = 0.2f;

        private DynamicTreeNode m_root;
        private Stack<DynamicTreeNode> m_stack = new Stack<DynamicTreeNode>();

        public DynamicTreeNode AddProxy(AABB aabb, object context)
        {
            var node = new DynamicTreeNode();
            node.Initialize(aabb.Enlarge(new Vector2D(AABBMargin)), context, 0);
            InsertLeaf(node);
            return node;
        }
        public void RemoveProxy(DynamicTreeNode node)
        {
            RemoveLeaf(node);
            node.Free();
        }
        /// <summary>
        /// Returns false when the leaf's box still holds aabb or the node was removed. Otherwise the
        /// leaf is reinserted with a box reaching ahead along displacement; a zero or NaN
        /// displacement reaches nowhere.
        /// </summary>
        public bool MoveProxy(DynamicTreeNode node, AABB aabb, Vector2D displacement)
        {
            if (node.IsFree || node.AABB.Contains(aabb)) return false;
            RemoveLeaf(node);
            var fat = aabb.Enlarge(new Vector2D(AABBMargin));
            var d = displacement * AABBDisplacement;
            // Comparisons with NaN are false, so a NaN component leaves the box as it is.
            if (d.X < 0f) fat.LowerBound.X += d.X;
            else if (d.X > 0f) fat.UpperBound.X += d.X;
            if (d.Y < 0f) fat.LowerBound.Y += d.Y;
            else if (d.Y > 0f) fat.UpperBound.Y += d.Y;
            node.AABB = fat;
            InsertLeaf(node);
            return true;
        }
        /// <summary>
        /// Calls callback for every leaf whose box overlaps aabb; a false return ends the walk.
        /// </summary>
        public void Overlap(AABB aabb, Func<DynamicTreeNode, bool> callback)
        {
            if (m_root == null) return;
            m_stack.Clear();
            m_stack.Push(m_root);
            while (m_stack.Count > 0)
            {
                var node = m_stack.Pop();
                if (!node.AABB.Overlap(aabb)) continue;
                if (node.IsLeaf)
                {
                    if (!callback(node)) return;
                }
                else
                {
                    m_stack.Push(node.LeftChild);
                    m_stack.Push(node.RightChild);
                }
            }
        }
        /// <summary>
        /// Calls callback for every leaf whose box holds point; a false return ends the walk.
        /// </summary>
        public void Contains(Vector2D point, Func<DynamicTreeNode, bool> callback)
        {
            if (m_root == null) return;
            m_stack.Clear();
            m_stack.Push(m_root);
            while (m_stack.Count > 0)
            {
                var node = m_stack.Pop();
                if (!node.AABB.Contains(point)) continue;
                if (node.IsLeaf)
                {
                    if (!callback(node)) return;
                }
                else
                {
                    m_stack.Push(node.LeftChild);
                    m_stack.Push(node.RightChild);
                }
            }
        }
        /// <summary>
        /// Walks the leaves whose boxes the segment from origin to origin + direction crosses. The
        /// callback gets the fraction searched so far and returns the new one: 0 ends the walk, a
        /// smaller value shortens the segment and the same value keeps it.
        /// </summary>
        public void Raycast(Vector2D origin, Vector2D direction, Func<float, DynamicTreeNode, float> callback)
        {
            if (m_root == null) return;
            float maxFraction = 1f;
            m_stack.Clear();
            m_stack.Push(m_root);
            while (m_stack.Count > 0)
            {
                var node = m_stack.Pop();
                if (!SegmentOverlap(node.AABB, origin, direction, maxFraction)) continue;
                if (node.IsLeaf)
                {
                    var value = callback(maxFraction, node);
                    if (value == 0f) return;
                    if (value > 0f && value < maxFraction) maxFraction = value;
                }
                else
                {
                    m_stack.Push(node.LeftChild);
                    m_stack.Push(node.RightChild);
                }
            }
        }
        /// <summary>
        /// Slab test of origin + t * direction, 0 &lt;= t &lt;= maxFraction, against the box.
        /// </summary>
        private static bool SegmentOverlap(AABB aabb, Vector2D origin, Vector2D direction, float maxFraction)
        {
            float lower = 0f, upper = maxFraction;
            return ClipSlab(origin.X, direction.X, aabb.LowerBound.X, aabb.UpperBound.X, ref lower, ref upper) &&
                ClipSlab(origin.Y, direction.Y, aabb.LowerBound.Y, aabb.UpperBound.Y, ref lower, ref upper);
        }
        private static bool ClipSlab(float origin, float direction, float min, float max, ref float lower, ref float upper)
        {
            if (direction == 0f) return min <= origin && origin <= max;
            var t1 = (min - origin) / direction;
            var t2 = (max - origin) / direction;
            lower = Math.Max(lower, Math.Min(t1, t2));
            upper = Math.Min(upper, Math.Max(t1, t2));
            return lower <= upper;
        }
        /// <summary>
        /// Walks down to the sibling whose box grows least, then puts a new parent above both.
        /// </summary>
        private void InsertLeaf(DynamicTreeNode leaf)
        {
            if (m_root == null)
            {
                m_root = leaf;
                leaf.Parent = null;
                return;
            }
            var sibling = m_root;
            while (!sibling.IsLeaf)
            {
                var left = sibling.LeftChild;
                var right = sibling.RightChild;
                var costLeft = left.AABB.Combine(leaf.AABB).Perimeter - left.AABB.Perimeter;
                var costRight = right.AABB.Combine(leaf.AABB).Perimeter - right.AABB.Perimeter;
                sibling = costLeft <= costRight ? left : right;
            }
            var oldParent = sibling.Parent;
            var parent = new DynamicTreeNode();
            parent.Parent = oldParent;
            parent.LeftChild = sibling;
            parent.RightChild = leaf;
            sibling.Parent = parent;
            leaf.Parent = parent;
            if (oldParent == null) m_root = parent;
            else if (oldParent.LeftChild == sibling) oldParent.LeftChild = parent;
            else oldParent.RightChild = parent;
            Refit(parent);
        }
        /// <summary>
        /// Takes the leaf out and puts its sibling in the place of their parent.
        /// </summary>
        private void RemoveLeaf(DynamicTreeNode leaf)
        {
            if (leaf == m_root)
            {
                m_root = null;
                return;
            }
            var parent = leaf.Parent;
            var sibling = parent.LeftChild == leaf ? parent.RightChild : parent.LeftChild;
            var grandParent = parent.Parent;
            sibling.Parent = grandParent;
            if (grandParent == null) m_root = sibling;
            else if (grandParent.LeftChild == parent) grandParent.LeftChild = sibling;
            else grandParent.RightChild = sibling;
            leaf.Parent = null;
            Refit(grandParent);
        }
        /// <summary>
        /// Recomputes the boxes and depths from node up to the root.
        /// </summary>
        private static void Refit(DynamicTreeNode node)
        {
            for (; node != null; node = node.Parent)
            {
                node.AABB = node.LeftChild.AABB.Combine(node.RightChild.AABB);
                node.Depth = 1 + Math.Max(node.LeftChild.Depth, node.RightChild.Depth);
            }
        }
    }
}
