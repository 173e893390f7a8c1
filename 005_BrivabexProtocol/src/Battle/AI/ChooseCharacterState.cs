/*
 * Player-level state that handles character selection and then hands off to waiting for game over.
 * AI players hold back until every human player has a current character, then submit a default
 * choice and stay in this state. Once the selection phase is over and a character exists, an AI
 * player's character AI is started when the scene settings enable it.
 */
using System.Linq;

namespace Brivabex.Protocol.Battle.AI
{
    internal class ChooseCharacterState : PlayerState
    {
        protected internal override StateMachine.State OnUpdate()
        {
            if (Owner.GameManager.ProcessController.IsGameOver)
                return null;

            // Returning this repeats the check on each update, so AI picks wait for human picks.
            if (Player.IsAI && Owner.Scene.Players.Any(p => !p.IsAI && p.CharacterManager.CurrentCharacter == null))
                return this;

            // If it's an AI then it chooses character now.
            if (Player.IsAI && Player.CharacterManager.ChooseDefaultCharacter(out var dynamicTemplateId, out var dynamicSkinId))
            {
                // IsSubmit is true, so the choice is submitted in the same command that selects
                // it.
                Owner.Simulator.DispatchCommand(Player.CharacterManager, new ChooseCharacterCommand
                {
                    CharacterTemplateId = dynamicTemplateId,
                    SkinTemplateId = dynamicSkinId,
                    IsSubmit = true,
                });

                return this;
            }

            // Waiting for all players to choose characters.
            if (Owner.GameManager.ProcessController.IsChoosingCharacters || Player.CharacterManager.CurrentCharacter == null)
                return this;

            // Human players reach WaitForGameOverState without starting any character AI.
            if (Player.IsAI && Owner.Scene.Settings.EnableCharacterAI)
                Player.CharacterManager.CurrentCharacter.AI.StartAI();

            return new WaitForGameOverState();
        }
    }
}
