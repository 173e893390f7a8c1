/*
 * Builds a box-shaped physics body for its entity and exposes the body's size. CreateCollider
 * creates the body from BoxColliderSettings at the entity's Transform position, so Size works only
 * after CreateCollider has run.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 方形碰撞体组件。
    /// </summary>
    public sealed class BoxCollider : Collider
    {
        private IBoxCollider m_boxCollider;

        protected override ICollider CreateCollider(ColliderSettings settings)
        {
            // Any other settings type throws InvalidCastException here.
            var boxSettings = (BoxColliderSettings)settings;
            var transform = Entity.FindComponent<Transform>();
            var physics = (IPhysics)Simulator.Context;
            m_boxCollider = physics.CreateBoxCollider(boxSettings.Size, boxSettings.Center, boxSettings.LayerId, transform.Position, 0.0f);
            return m_boxCollider;
        }

        /// <summary>
        /// 碰撞体大小。
        /// </summary>
        public Vector2D Size
        {
            get { return m_boxCollider.Size; }
        }
    }
}
