/*
 * Follows a path to a scene element and returns null once the element's vehicle is being driven.
 * An element without a vehicle falls back to false and never takes that exit.
 */
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ApproachSceneElementState : MoveCharacterState
    {
        private SceneElement m_element;

        public ApproachSceneElementState(SceneElement element, EscapePathFinder.Path path) : base(path)
        {
            m_element = element;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (m_element.Vehicle?.IsBeingDriven ?? false)
                return null;

            return base.OnUpdate();
        }
    }
}
