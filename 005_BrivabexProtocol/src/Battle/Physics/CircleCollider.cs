/*
 * Builds a circle-shaped physics body for its entity and exposes its radius. CreateCollider makes
 * the body from CircleColliderSettings at the entity's Transform position through the simulator's
 * physics context, and keeps it so Radius can read it.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 圆形碰撞体组件。
    /// </summary>
    public sealed class CircleCollider : Collider
    {
        private ICircleCollider m_circleCollider;

        protected override ICollider CreateCollider(ColliderSettings settings)
        {
            var circleSettings = (CircleColliderSettings)settings;
            var transform = Entity.FindComponent<Transform>();
            var physics = (IPhysics)Simulator.Context;
            m_circleCollider = physics.CreateCircleCollider(circleSettings.Radius, circleSettings.Center, circleSettings.LayerId, transform.Position, 0.0f);
            return m_circleCollider;
        }

        /// <summary>
        /// 碰撞体半径。
        /// </summary>
        public float Radius
        {
            get { return m_circleCollider.Radius; }
        }
    }
}
