/*
 * Pairs an overlapping actor with its collision manifold in a value type, exposing the actor and
 * the manifold's local point, local normal and first contact point read-only.
 */
namespace Brivabex.Physics
{
    public struct OverlapHit {
        Actor   m_actor;
        CollisionManifold   m_manifold;

        /// <summary>
        /// Internal, so only code in this assembly can build a hit.
        /// </summary>
        internal OverlapHit(Actor actor, CollisionManifold manifold) {
            m_actor = actor;
            m_manifold = manifold;
        }

        public Actor Actor { get { return m_actor; } }
        public Vector2D LocalPoint { get { return m_manifold.LocalPoint; } }
        public Vector2D LocalNormal { get { return m_manifold.LocalNormal; } }
        public Vector2D ContactPoint0 { get { return m_manifold.ContactPoint0; } }
    }
}
