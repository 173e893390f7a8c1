
/*
 * Abstract base for player AI states; it exposes the owning StatedPlayerAI's entity cast to
 * Player.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class PlayerState : StateMachine.State
    {
        #region Properties
        protected Player Player => (Player)((StatedPlayerAI)Owner).Entity;
        #endregion
    }
}
