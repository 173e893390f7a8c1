/*
 * Lists every configured character. Start sorts the templates into owned, unlockable and locked
 * groups, passes them to the window and forwards widget clicks to OnClickCharacter. A click can
 * wait on CharactersLoadedPredicate, then pushes a CharacterDirector for the chosen character and
 * moves the widget within the list when that character is bought.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
    internal class CharacterListDirector : CoroutineDirector
    {
        /// <summary>
        /// When set, a click yields on a WaitingWindow coroutine driven by this predicate before
        /// the character screen opens.
        /// </summary>
        public Func<bool> CharactersLoadedPredicate { get; set; }

        private void Start()
        {
            var unlockableCharacters = new List<CharacterTemplate>();
            var ownedCharacters = new List<CharacterTemplate>();
            var unOwnedCharacters = new List<CharacterTemplate>();
            var entity = AppRuntime.User.Entity;
            // One request object is reused for every template; only its id changes.
            var buyRequest = new BuyCharacter();
            foreach (var character in DataConfig.Characters.Characters)
            {
                // Ownership here is matched by template reference, not by id.
                if (entity.Characters.AllCharacters.Any(x => x.Template == character))
                {
                    ownedCharacters.Add(character);
                    continue;
                }

                buyRequest.CharacterTemplateId = character.Id;
                var result = entity.Characters.BuyCharacter(buyRequest);
                // Any result other than NotUnlockable, currency shortages included, lists the
                // character as unlockable.
                if (result.R != CharacterBoughtEvent.Result.NotUnlockable)
                    unlockableCharacters.Add(character);
                else
                    unOwnedCharacters.Add(character);
            }

            // Only the locked group is reordered, ascending by UnlockLevel; the other two keep
            // configuration order.
            unOwnedCharacters.Sort((a, b) => a.UnlockLevel.CompareTo(b.UnlockLevel));

            var window = (CharacterListWindow)Window;
            window.Initialize(unlockableCharacters, ownedCharacters, unOwnedCharacters);
            window.OnClickCharacter += widget => { CreateCoroutine(OnClickCharacter(widget)); };
            window.OnDisposing += End;
        }

        private IEnumerator OnClickCharacter(CharacterWidget current)
        {
            if (CharactersLoadedPredicate != null)
            {
                yield return CreateCoroutine(WaitingWindow.CreateCoroutine(0.5f, CharactersLoadedPredicate));
            }

            var cd = GameDirector.Create<CharacterDirector>();
            PushDirector = cd;
            // Ownership is matched by template id here, and it selects which lookup Initialize
            // uses.
            var owned = AppRuntime.User.Entity.Characters.AllCharacters.Any(character => current.CharacterId == character.Template.Id);
            cd.Initialize(current.CharacterId, owned);
            // The full configuration order is passed so that the list can place the newly owned
            // widget.
            cd.OnCharacterUnlocked += template => { ((CharacterListWindow)Window).Unlock(DataConfig.Characters.Characters, template); };
        }
    }
}
