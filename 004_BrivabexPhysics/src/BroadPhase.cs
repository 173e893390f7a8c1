using System;
using System.Collections.Generic;
namespace Brivabex.Physics
{
    /// <summary>
    /// Keeps one DynamicTree per layer, created when the first actor on that layer arrives. Moved
    /// proxies wait in a buffer until Step.
    /// </summary>
    internal class BroadPhase
    {
        private CollisionLayerMask m_layerMask;
        private BroadPhaseProxy m_queryProxy;

        private Func<DynamicTreeNode, bool> m_onTreeOverlap;
        private Func<DynamicTreeNode, bool> m_onOverlap;
        private Func<float, DynamicTreeNode, float> m_onRaycast;
        private Func<Actor, bool> m_onOverlapCallback;
        private Func<float, Actor, float> m_onRaycastCallback;
        private DynamicTree[] m_trees = new DynamicTree[CollisionLayerMask.MaxLayers];
        private List<BroadPhaseProxy> m_moveBuffer = new List<BroadPhaseProxy>();
        private List<BroadPhaseContactPair> m_pairBuffer = new List<BroadPhaseContactPair>();

        public BroadPhase(CollisionLayerMask layerMask)
        {
            m_layerMask = layerMask;
            // The delegates are created once here, so queries and Step allocate no new delegate
            // per call.
            m_onTreeOverlap = OnTreeOverlap;
            m_onOverlap = OnOverlap;
            m_onRaycast = OnRaycast;
        }
        public void AddProxy(Actor actor)
        {
            var tree = m_trees[actor.LayerId];
            if (tree == null)
            {
                tree = new DynamicTree();
                m_trees[actor.LayerId] = tree;
            }
            var node = tree.AddProxy(actor.AABB, null);
            var proxy = new BroadPhaseProxy(this, actor, node);
            // A new proxy is buffered so its contacts are found on the next Step.
            BufferMove(proxy);
        }
        public void RemoveProxy(Actor actor)
        {
            var tree = m_trees[actor.LayerId];
            if (tree == null) return;
            tree.RemoveProxy(actor.BroadPhaseProxy.Node);
            // Buffer entries are set to null rather than removed, so Step skips them and the
            // buffer's order is kept.
            UnbufferMove(actor.BroadPhaseProxy);
        }
        public void MoveProxy(Actor actor, Vector2D displacement)
        {
            var tree = m_trees[actor.LayerId];
            // A missing tree means no actor on this layer was ever added, so there is nothing to
            // move.
            if (tree == null) return;
            var proxy = actor.BroadPhaseProxy;
            tree.MoveProxy(proxy.Node, actor.AABB, displacement);
            BufferMove(proxy);
        }
        private void BufferMove(BroadPhaseProxy proxy)
        {
            proxy.ActorMoved = true;
            // A proxy moved several times before Step appears several times. The repeated pairs
            // are dropped later by key.
            m_moveBuffer.Add(proxy);
        }
        private void UnbufferMove(BroadPhaseProxy proxy)
        {
            proxy.ActorMoved = false;
            for (int i = 0; i < m_moveBuffer.Count; ++i)
            {
                if (m_moveBuffer[i] != null && m_moveBuffer[i].Actor == proxy.Actor)
                    m_moveBuffer[i] = null;
            }
        }
        /// <summary>
        /// Fires `onContact` events.
        /// </summary>
        public void Step(Action<Actor, Actor> onContact)
        {
            // Pairs are gathered for every buffered proxy before any onContact fires. m_queryProxy
            // must be set before each tree query because OnTreeOverlap reads it.
            m_pairBuffer.Clear();

            for (int i = 0; i < m_moveBuffer.Count; ++i)
            {
                m_queryProxy = m_moveBuffer[i];
                if (m_queryProxy == null) continue;
                // Tree1 = query tree = moving actors tree
                // Tree2 = the rest of the trees
                for (int j = 0; j < m_trees.Length; ++j)
                {
                    if (m_trees[j] == null) continue;
                    // Skips whole trees whose layer cannot collide with the moving actor's layer.
                    if (m_layerMask.GetMask(j, m_queryProxy.Actor.LayerId) == false) continue;
                    m_trees[j].Overlap(m_queryProxy.Actor.AABB, m_onTreeOverlap);
                }
                m_queryProxy.ActorMoved = false;
            }
            // Cleared, so the next Step only sees moves made after this one.
            m_moveBuffer.Clear();

            // Sorted container of actor pairs to remove duplicates.
            m_pairBuffer.Sort();
            // Starts as null, so the first pair is always reported. If A and B both moved and
            // touch, (A,B) and (B,A) share a key and are reported once.
            int? lastKey = null;
            for (int i = 0; i < m_pairBuffer.Count; ++i)
            {
                var pair = m_pairBuffer[i];
                if (lastKey == pair.Key && IsRepeatedPair(i)) continue;
                onContact(pair.Actor1, pair.Actor2);
                lastKey = pair.Key;
            }
        }
        private bool IsRepeatedPair(int index)
        {
            var pair = m_pairBuffer[index];
            for (int k = index - 1; k >= 0 && m_pairBuffer[k].Key == pair.Key; --k)
            {
                var other = m_pairBuffer[k];
                if ((other.Actor1 == pair.Actor1 && other.Actor2 == pair.Actor2) ||
                    (other.Actor1 == pair.Actor2 && other.Actor2 == pair.Actor1))
                    return true;
            }
            return false;
        }
        private bool OnTreeOverlap(DynamicTreeNode node)
        {
            BroadPhaseProxy proxy = (BroadPhaseProxy)node.Context;
            if (m_queryProxy.Actor == proxy.Actor) return true;
            if (m_layerMask.GetMask(m_queryProxy.Actor.LayerId, proxy.Actor.LayerId) == false) return true;
            // The tree reports nodes by their stored bounds, so the actors' own AABBs are tested
            // again here.
            if (m_queryProxy.Actor.AABB.Overlap(proxy.Actor.AABB))
                m_pairBuffer.Add(new BroadPhaseContactPair(m_queryProxy.Actor, proxy.Actor));
            // Returning true lets the tree continue through the remaining nodes.
            return true;
        }
        /// <summary>
        /// layerMask selects layers by bit. For example, ToMasks(0, 2) = 5 queries layers 0 and 2.
        /// The callback is held in a field only for the length of the call.
        /// </summary>
        public void Overlap(AABB aabb, int layerMask, Func<Actor, bool> onOverlap)
        {
            m_onOverlapCallback = onOverlap;
            for (int i = 0; i < m_trees.Length; ++i)
            {
                if ((m_trees[i] != null) && ((1 << i) & layerMask) != 0)
                    m_trees[i].Overlap(aabb, m_onOverlap);
            }
            m_onOverlapCallback = null;
        }
        private bool OnOverlap(DynamicTreeNode node)
        {
            BroadPhaseProxy proxy = (BroadPhaseProxy)node.Context;
            // The callback's result is returned to the tree unchanged.
            return m_onOverlapCallback(proxy.Actor);
        }
        /// <summary>
        /// Same pattern as Overlap: each tree's callback value is the user callback's return for
        /// that actor.
        /// </summary>
        public void Raycast(Vector2D origin, Vector2D direction, int layerMask, Func<float, Actor, float> onRaycast)
        {
            m_onRaycastCallback = onRaycast;
            for (int i = 0; i < m_trees.Length; ++i)
            {
                if ((m_trees[i] != null) && ((1 << i) & layerMask) != 0)
                    m_trees[i].Raycast(origin, direction, m_onRaycast);
            }
            m_onRaycastCallback = null;
        }
        private float OnRaycast(float fraction, DynamicTreeNode node)
        {
            BroadPhaseProxy proxy = (BroadPhaseProxy)node.Context;
            return m_onRaycastCallback(fraction, proxy.Actor);
        }
    }
}
