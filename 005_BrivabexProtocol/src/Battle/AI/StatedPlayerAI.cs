/*
 * A player AI whose state machine always starts at PlayerConnectState.
 */
namespace Brivabex.Protocol.Battle.AI
{
    public class StatedPlayerAI : StatedAI
    {
        internal override StateMachine CreateStateMachine()
        {
            return new StateMachine(this, new PlayerConnectState());
        }
    }
}
