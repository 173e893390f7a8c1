namespace Brivabex.Physics
{
    /// <summary>
    /// Keeps the actor pairs whose shapes touch. Step brings the known pairs up to date; the
    /// broad phase then adds the pairs it finds among the actors that moved.
    /// </summary>
    internal class ContactManager
    {
        private DoublyLinkedList<ContactPair> m_pairs = new DoublyLinkedList<ContactPair>();

        public DoublyLinkedList<ContactPair> Pairs
        {
            get { return m_pairs; }
        }
        /// <summary>
        /// Drops the pairs that stopped in the last step and those of actors removed from the
        /// world, then tests the rest again: Stay while they touch, Stop once they do not.
        /// </summary>
        public void Step()
        {
            ContactPair next;
            for (ContactPair pair = m_pairs.Head; pair != null; pair = next)
            {
                next = pair.Next;
                if (pair.State == ContactPair.ContactState.Stop || IsRemoved(pair.Actor0) || IsRemoved(pair.Actor1))
                {
                    m_pairs.Remove(pair);
                    continue;
                }
                CollisionManifold manifold;
                pair.State = pair.Actor0.Shape.Overlap(pair.Actor0.Transform, pair.Actor1.Shape, pair.Actor1.Transform, out manifold)
                    ? ContactPair.ContactState.Stay : ContactPair.ContactState.Stop;
            }
        }
        /// <summary>
        /// Adds the pair as Start unless it is already known, in either order.
        /// </summary>
        public void AddContactPair(Actor actor0, Actor actor1)
        {
            for (ContactPair pair = m_pairs.Head; pair != null; pair = pair.Next)
            {
                if ((pair.Actor0 == actor0 && pair.Actor1 == actor1) || (pair.Actor0 == actor1 && pair.Actor1 == actor0))
                    return;
            }
            m_pairs.Add(new ContactPair(actor0, actor1));
        }
        /// <summary>
        /// World.RemoveActor frees the actor's tree node, and AddActor gives it a new one.
        /// </summary>
        private static bool IsRemoved(Actor actor)
        {
            return actor.BroadPhaseProxy.Node.IsFree;
        }
    }
}
