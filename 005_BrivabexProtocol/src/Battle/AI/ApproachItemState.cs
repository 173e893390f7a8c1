/*
 * A path-following approach to an item that returns null as soon as the item is destroyed. The
 * cheese and treasure approaches inherit that exit, and the default flag stops the character when
 * the path completes.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachItemState : MoveCharacterState
    {
        private Item m_item;

        public ApproachItemState(Item item, EscapePathFinder.Path path) : base(path)
        {
            m_item = item;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (m_item.IsDestroyed)
                return null;

            return base.OnUpdate();
        }
    }
}
