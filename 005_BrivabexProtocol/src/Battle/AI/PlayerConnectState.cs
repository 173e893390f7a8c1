/*
 * The first player state: AI players send a connect command on entry. Updates wait while
 * connections are pending, return null if the game is over, and otherwise move on to character
 * selection.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class PlayerConnectState : PlayerState
    {
        protected internal override void OnEnter()
        {
            base.OnEnter();

            if (Player.IsAI)
                Owner.Simulator.DispatchCommand(Player.ConnectionManager, new PlayerConnectCommand());
        }

        protected internal override StateMachine.State OnUpdate()
        {
            if (Player.GameManager.ProcessController.IsWaitingPlayerConnections)
                return base.OnUpdate();

            if (Player.GameManager.ProcessController.IsGameOver)
                return null;

            return new ChooseCharacterState();
        }
    }
}
