/*
 * On each update, an AI player that the process controller is still waiting on gets a
 * PlayerReadyCommand dispatched. The base update then runs as usual.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class WaitForGameOverState : PlayerState
    {
        protected internal override StateMachine.State OnUpdate()
        {
            if (Player.IsAI && Owner.GameManager.ProcessController.IsWaitingPlayerReady && !Owner.GameManager.ProcessController.IsPlayerReady(Player.UserId))
                Owner.Simulator.DispatchCommand(Player.CharacterManager, new PlayerReadyCommand());

            return base.OnUpdate();
        }
    }
}
