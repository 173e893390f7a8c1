/*
 * Stops the character on entry and holds until the cheese eater stops eating, then returns null.
 * ApproachCheeseToEatState switches into it.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class EatCheeseState : CharacterState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();
            StopCharacter();
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (!Character.CheeseEater.IsEating)
                return null;

            return base.OnUpdate();
        }
    }
}
