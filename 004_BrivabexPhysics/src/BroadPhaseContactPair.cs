using System;
namespace Brivabex.Physics
{
    internal struct BroadPhaseContactPair : IComparable<BroadPhaseContactPair>
    {
        public readonly Actor Actor1;
        public readonly Actor Actor2;
        public readonly int Key;
        public BroadPhaseContactPair(Actor actor1, Actor actor2)
        {
            Actor1 = actor1;
            Actor2 = actor2;
            // XOR gives the same key for (a, b) and (b, a), so Step reports that pair once.
            Key = actor1.GetHashCode() ^ actor2.GetHashCode();
        }
        public int CompareTo(BroadPhaseContactPair other)
        {
            // Only the key is compared, so sorting puts equal keys next to each other.
            return Key.CompareTo(other.Key);
        }
    }
}
