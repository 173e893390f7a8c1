/*
 * Shows one cloned widget per character. Unlockable and owned characters fill the Owned section,
 * unlockable ones first, and locked characters fill Unowned. The separator and the Unowned section
 * are hidden when there are no locked characters. Unlock replaces a character's widget with an
 * owned one placed by configuration order. Each click is passed on through OnClickCharacter and
 * clears the per-user red point of an unlockable widget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
    internal class CharacterListWindow : PopupWindow
    {
        /// <summary>
        /// An inactive widget template found by Initialize; Unlock and CreateCharacterWidget depend
        /// on Initialize having run first.
        /// </summary>
        private CharacterWidgetLockable m_characterWidgetPrefab;

        public event Action<CharacterWidget> OnClickCharacter;

        public void Initialize(IEnumerable<CharacterTemplate> unloackableCharacters, IEnumerable<CharacterTemplate> ownedCharacters, 
                IEnumerable<CharacterTemplate> unownedCharacters)
        {
            m_characterWidgetPrefab = transform.Find("ScrollView/CharacterWidgetTemplate").GetComponent<CharacterWidgetLockable>();

            var ownedCharactersRoot = transform.Find("ScrollView/Viewport/Content");
            var unownedCharactersRoot = ownedCharactersRoot.Find("Unowned");

            // Unlockable characters are added before owned ones, so they come first in the Owned
            // section.
            FillSection(ownedCharactersRoot.Find("Owned"), unloackableCharacters, false, true);
            FillSection(ownedCharactersRoot.Find("Owned"), ownedCharacters, false, false);
            FillSection(unownedCharactersRoot, unownedCharacters, true, false);
            // The separator and the Unowned section are both hidden when there are no locked
            // characters.
            ownedCharactersRoot.Find("Separator").gameObject.SetActive(unownedCharacters.Any());
            unownedCharactersRoot.gameObject.SetActive(unownedCharacters.Any());
        }

        private void FillSection(Transform sectionRoot, IEnumerable<CharacterTemplate> characters, bool unowned, bool unlockable)
        {
            foreach (var character in characters)
            {
                CreateCharacterWidget(sectionRoot, character, unowned, unlockable);
            }
        }

        /// <summary>
        /// Inserts the new owned widget before the first non-unlockable widget whose template comes
        /// later in configuration order, or last if there is none. Example: order A,B,C,D with
        /// owned widgets B and D, unlocking C (index 2): B (1) is skipped and D (3) gives its
        /// sibling index, so C lands before D.
        /// </summary>
        public void Unlock(IEnumerable<CharacterTemplate> allCharacterTemplates, ICharacter character)
        {
            var allCharacterTemplatesArray = allCharacterTemplates.ToArray();
            var ownedCharactersRoot = transform.Find("ScrollView/Viewport/Content/Owned");
            // Object.Destroy takes effect later in the frame, so the old widget is still a child
            // during the loop below.
            Destroy(ownedCharactersRoot.Find(character.Template.Id).gameObject);
            var unlockCharacterTemplateIndex = Array.FindIndex(allCharacterTemplatesArray, x => x == character.Template);
            var nextCharacterIndex = -1;
            // Only widgets not flagged Unlockable take part, so the position is chosen among owned
            // widgets.
            foreach (var characterWidget in ownedCharactersRoot.Cast<Transform>().Select(t => new { t, cw=t.GetComponent<CharacterWidgetLockable>() }).
                Where(a => !a.cw.Unlockable).Select(a => a.cw))
            {
                var index = Array.FindIndex(allCharacterTemplatesArray, x => x.Id == characterWidget.CharacterId);
                if (index > unlockCharacterTemplateIndex)
                {
                    nextCharacterIndex = characterWidget.transform.GetSiblingIndex();
                    break;
                }
            }

            var unlockCharacterWidget = CreateCharacterWidget(ownedCharactersRoot, character.Template, false, false);
            if (nextCharacterIndex < 0)
            {
                unlockCharacterWidget.transform.SetAsLastSibling();
            }
            else
            {
                unlockCharacterWidget.transform.SetSiblingIndex(nextCharacterIndex);
            }
        }

        /// <summary>
        /// The clone is named by template id, which Unlock uses to find it again. The red point
        /// shows only for unlockable widgets this user has not clicked yet, and the unlock level is
        /// set only for locked ones.
        /// </summary>
        private CharacterWidgetLockable CreateCharacterWidget(Transform sectionRoot, CharacterTemplate template, 
                bool unowned, bool unlockable)
        {
            var characterWidgetLockable = Instantiate(m_characterWidgetPrefab, sectionRoot);
            characterWidgetLockable.gameObject.SetActive(true);
            characterWidgetLockable.name = template.Id;
            characterWidgetLockable.Initialize(template.Id, template.Role == CharacterRole.Lead);
            characterWidgetLockable.Unowned = unowned;
            characterWidgetLockable.Unlockable = unlockable;
            if (unlockable && !AppRuntime.Preferences.PerUser.CharacterRedPoint.HasClicked(characterWidgetLockable.CharacterId))
            {
                characterWidgetLockable.ShowRedPoint(true);
            }

            if (!unlockable && unowned)
            {
                characterWidgetLockable.UnlockLevel = template.UnlockLevel;
            }

            characterWidgetLockable.OnClickWidget += OnClickCharacterHandler;
            return characterWidgetLockable;
        }

        /// <summary>
        /// The listener runs before the red point is cleared; the cast depends on every widget
        /// having come from CreateCharacterWidget.
        /// </summary>
        private void OnClickCharacterHandler(CharacterWidget cw)
        {
            if (OnClickCharacter != null)
                OnClickCharacter(cw);

            var characterWidget = (CharacterWidgetLockable)cw;
            if (characterWidget.Unlockable && !AppRuntime.Preferences.PerUser.CharacterRedPoint.HasClicked(characterWidget.CharacterId))
            {
                characterWidget.ShowRedPoint(false);
                AppRuntime.Preferences.PerUser.CharacterRedPoint.SetClicked(characterWidget.CharacterId);
            }
        }
    }
}
