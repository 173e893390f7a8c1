namespace Brivabex.Physics
{
    /// <summary>
    /// Two actors whose shapes touch, and where their contact stands.
    /// </summary>
    public sealed class ContactPair : DoublyLinkedNode<ContactPair>
    {
        public enum ContactState
        {
            /// <summary>
            /// The shapes began to touch in this step.
            /// </summary>
            Start,
            /// <summary>
            /// The shapes touched in the step before and still do.
            /// </summary>
            Stay,
            /// <summary>
            /// The shapes no longer touch; the pair is dropped at the next step.
            /// </summary>
            Stop,
        }

        public readonly Actor Actor0;
        public readonly Actor Actor1;
        public ContactState State;

        internal ContactPair(Actor actor0, Actor actor1)
        {
            Actor0 = actor0;
            Actor1 = actor1;
            State = ContactState.Start;
        }
    }
}
