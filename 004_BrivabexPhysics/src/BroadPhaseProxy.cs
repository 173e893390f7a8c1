namespace Brivabex.Physics
{
    /// <summary>
    /// Links an actor to its tree leaf, so tree callbacks can reach the actor through the node's
    /// Context.
    /// </summary>
    internal class BroadPhaseProxy
    {
        public BroadPhase BroadPhase;
        public Actor Actor;
        public DynamicTreeNode Node;
        public Vector2D LastPosition;
        public bool ActorMoved;
        public BroadPhaseProxy(BroadPhase broadPhase, Actor actor, DynamicTreeNode node)
        {
            this.BroadPhase = broadPhase;
            this.Actor = actor;
            this.Node = node;
            this.LastPosition = actor.Position;
            this.ActorMoved = false;
            this.Actor.BroadPhaseProxy = this;
            this.Node.Context = this;
        }
        public void Update()
        {
            // Only the direction of the move is passed on; its length is discarded.
            var displacement = Vector2D.Normalize(Actor.Position - LastPosition);
            // Updated before MoveProxy, so the next update measures from this position.
            LastPosition = Actor.Position;
            BroadPhase.MoveProxy(Actor, displacement);
        }
    }
}
