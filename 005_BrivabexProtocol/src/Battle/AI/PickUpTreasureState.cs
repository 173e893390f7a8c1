/*
 * An item approach for a treasure whose update adds nothing. Like ApproachItemState, it ends when
 * the treasure's item is destroyed or the path ends.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class PickUpTreasureState : ApproachItemState
    {
        private Treasure m_target;

        public PickUpTreasureState(Treasure target, EscapePathFinder.Path path) : base(target.Item, path)
        {
            m_target = target;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            return base.OnUpdate();
        }
    }
}
