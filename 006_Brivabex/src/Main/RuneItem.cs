/*
 * Displays one rune entry in the rune list. Initialize must run before Reset because it caches the
 * child objects by path. Reset(id) picks one of three states: an owned rune from the user's rune
 * data, a known but unowned template, or a hidden item when neither is found. An owned rune shows
 * its level, or a max-level tag in place of the upgrade button. An unowned rune shows either its
 * unlock level or an unlock button, which carries a red point until first clicked. Event_OnSelect
 * reads which of these objects are visible to choose between a tip and OnSelecet.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using Brivabex.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RuneItem : BaseRuneItem
    {
        [SerializeField]
        private Sprite m_catAvailable;

        [SerializeField]
        private Sprite m_mouseAvailable;

        private Image m_icon;
        private Text m_name;
        private Text m_brief;
        private Text m_level;

        private GameObject m_selectedTag;

        private Text m_unlockLevel;
        private GameObject m_unlockButton;
        private GameObject m_redPoint;

        private GameObject m_upgradeButton;

        private GameObject m_maxLevelTag;

        private Image m_availableTag;

        /// <summary>
        /// Receives the item's Id, and only when the rune is usable and not already selected.
        /// </summary>
        public Action<string> OnSelecet;

        public Action<string> OnClickUnlock;

        public Action<string> OnClickUpgrade;

        public void Initialize()
        {
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_name = transform.Find("Name").GetComponent<Text>();
            m_brief = transform.Find("Brief").GetComponent<Text>();
            m_level = transform.Find("Level/Text").GetComponent<Text>();

            m_selectedTag = transform.Find("Selected").gameObject;

            m_unlockLevel = transform.Find("UnlockLevel/Text").GetComponent<Text>();
            m_unlockButton = transform.Find("Unlock").gameObject;
            m_redPoint = m_unlockButton.transform.Find("RedPoint").gameObject;

            m_upgradeButton = transform.Find("Upgrade").gameObject;

            m_maxLevelTag = transform.Find("MaxLevel").gameObject;

            m_availableTag = transform.Find("AvailableTag").GetComponent<Image>();

        }

        public void SetSelected(bool selected)
        {
            m_selectedTag.SetActive(selected);
        }

        public void Reset(string id)
        {
            Id = id;
            // Owned rune data takes priority over the template list; the config lookup runs only
            // when the user does not own the rune.
            RuneSnapshot.Rune rune = AppRuntime.User.Entity.Rune.FindRune(id);
            if (rune != null)
            {
                ResetOwnRune(rune);
            }
            else
            {
                RuneTemplate template = DataConfig.User.Runes.RuneList.FindElement(id);
                if (template != null)
                {
                    ResetUnownRune(template);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }


        private void ResetOwnRune(RuneSnapshot.Rune rune)
        {
            gameObject.SetActive(true);
            m_icon.sprite = GetRuneIcon(rune.TemplateId);
            m_name.text = AppRuntime.StringTable["Runes.Name:" + rune.TemplateId];
            UIHelpers.WrapNewLine(m_brief, GetRuneBrief(rune.Template, rune.Level));

            m_unlockLevel.transform.parent.gameObject.SetActive(false);
            m_unlockButton.SetActive(false);

            m_level.transform.parent.gameObject.SetActive(true);
            // At or above MaxLevel no upgrade is offered. With a max of 5, level 5 shows the
            // LevelMax text and level 3 shows "3" with the upgrade button.
            if (rune.Level >= rune.Template.MaxLevel)
            {
                m_level.text = AppRuntime.StringTable["RuneListWindow.LevelMax"];
                m_maxLevelTag.SetActive(true);
                m_upgradeButton.SetActive(false);
            }
            else
            {
                m_level.text = rune.Level.ToString();
                m_maxLevelTag.SetActive(false);
                m_upgradeButton.SetActive(true);
            }

            SetAvailableTag(rune.Template);
        }

        private void ResetUnownRune(RuneTemplate rune)
        {
            gameObject.SetActive(true);
            m_icon.sprite = GetRuneIcon(rune.Id);
            m_name.text = AppRuntime.StringTable["Runes.Name:" + rune.Id];
            // An unowned rune's description is built at level 1.
            UIHelpers.WrapNewLine(m_brief, GetRuneBrief(rune, 1));

            m_level.transform.parent.gameObject.SetActive(false);
            m_upgradeButton.SetActive(false);
            m_maxLevelTag.SetActive(false);
            // With player level 8 and UnlockLevel 10, the requirement text shows and the unlock
            // button is hidden. At level 10 or above the unlock button shows instead.
            if (AppRuntime.User.Entity.Player.Level < rune.UnlockLevel)
            {
                m_unlockLevel.text = string.Format(AppRuntime.StringTable["RuneListWindow.UnlockLevel"], rune.UnlockLevel);
                m_unlockLevel.transform.parent.gameObject.SetActive(true);
                m_unlockButton.SetActive(false);
            }
            else
            {
                m_unlockLevel.transform.parent.gameObject.SetActive(false);
                m_unlockButton.SetActive(true);
                // The red point stays on until the per-user preference records a click for this
                // rune id.
                m_redPoint.SetActive(!AppRuntime.Preferences.PerUser.RuneRedPoint.HasClicked(rune.Id));
            }

            SetAvailableTag(rune);
        }

        private void SetAvailableTag(RuneTemplate template)
        {
            // A rune for both roles, or no template, gets no tag. Otherwise the cat sprite is used
            // only for exactly Cat, and any other role gets the mouse sprite.
            if (template == null || template.Role == (CharacterFlags.Cat | CharacterFlags.Mouse))
            {
                m_availableTag.gameObject.SetActive(false);
            }
            else
            {
                m_availableTag.sprite = template.Role == CharacterFlags.Cat ? m_catAvailable : m_mouseAvailable;
                m_availableTag.gameObject.SetActive(true);
            }
        }

        public void Event_OnSelect()
        {
            // Nothing happens with no subscriber or when the item is already selected. Otherwise
            // the visible objects set by Reset decide the outcome.
            if (OnSelecet != null && !m_selectedTag.activeSelf)
            {
                if (m_unlockButton.activeSelf)
                {
                    TipsBox.Show(AppRuntime.StringTable["RuneListWindow.UnlockRune"]);
                }
                else if (m_unlockLevel.transform.parent.gameObject.activeSelf)
                {
                    // m_unlockLevel.text already holds the formatted requirement from
                    // ResetUnownRune, and it is inserted into the second message.
                    TipsBox.Show(string.Format(AppRuntime.StringTable["RuneListWindow.UnlockRuneNeedLevel"], m_unlockLevel.text));
                }
                else
                {
                    OnSelecet(Id);
                }
            }
        }

        public void Event_OnClickUnlock()
        {
            // The click is recorded only once per id, but OnClickUnlock fires on every click.
            if (!AppRuntime.Preferences.PerUser.RuneRedPoint.HasClicked(Id))
            {
                m_redPoint.SetActive(false);
                AppRuntime.Preferences.PerUser.RuneRedPoint.SetClicked(Id);
            }

            if (OnClickUnlock != null) { OnClickUnlock(Id); }
        }

        public void Event_OnClickUpgrade()
        {
            if (OnClickUpgrade != null) { OnClickUpgrade(Id); }
        }
    }
}
