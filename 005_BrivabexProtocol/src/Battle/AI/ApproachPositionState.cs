/*
 * A plain path-following state that stops the character when its path completes.
 */
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachPositionState : MoveCharacterState
    {
        public ApproachPositionState(EscapePathFinder.Path path) : base(path)
        {
        }
    }
}
