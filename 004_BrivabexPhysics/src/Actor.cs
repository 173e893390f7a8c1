using System;
namespace Brivabex.Physics
{
    public sealed class Actor : DoublyLinkedNode<Actor>
    {
        /// <summary>
        /// Physics layer.
        /// </summary>
        public readonly int LayerId;
        /// <summary>
        /// Associated shape.
        /// </summary>
        public readonly Shape Shape;
        /// <summary>
        /// Associated transform.
        /// </summary>
        internal Transform2D Transform;
        /// <summary>
        /// Los datos del programador.
        /// </summary>
        public object Context;

        public AABB AABB;
        internal BroadPhaseProxy BroadPhaseProxy;
        /// <summary>
        /// Initializes a new instance of the Actor class.
        /// </summary>
        public Actor(Shape shape, int layerId, Vector2D position, float rotationAngle, object context = null)
        {
            // The id indexes the per-layer tree array and the bits of a layer mask, so it must lie
            // in 0..MaxLayers-1.
            if (layerId < 0 || layerId >= CollisionLayerMask.MaxLayers) throw new ArgumentOutOfRangeException("layerId");
            this.LayerId = layerId;
            this.Shape = shape;
            this.Transform.P = position;
            this.Transform.Q.Radian = rotationAngle;
            // The AABB is computed directly here because BroadPhaseProxy stays null until a
            // proxy's constructor attaches itself, and ComputeAABB() would call it.
            this.AABB = this.Shape.ComputeAABB(Transform);
            this.Context = context;
        }
        /// <summary>
        /// Refreshes the box and reports the move to the broad phase, so a proxy must already be
        /// attached.
        /// </summary>
        public void ComputeAABB()
        {
            this.AABB = Shape.ComputeAABB(Transform);
            BroadPhaseProxy.Update();
        }
        public Vector2D Position
        {
            get { return Transform.P; }
            set { Transform.P = value; ComputeAABB(); }
        }
        public float RotationAngle
        {
            get { return Transform.Q.Radian; }
            set { Transform.Q.Radian = value; ComputeAABB(); }
        }
    }
}
