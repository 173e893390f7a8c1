/*
 * On entry, sends an abort-aim command to the trampolinist only when CanJump() is true. Each
 * update returns null once IsAiming is false and otherwise defers to the base update.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class AbortTrampolineAimState : CharacterState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();

            if (Character.Trampolinist.CanJump())
                Character.Simulator.DispatchCommand(Character.Trampolinist, new AbortTrampolineAimCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (!Character.Trampolinist.IsAiming)
                return null;

            return base.OnUpdate();
        }
    }
}
