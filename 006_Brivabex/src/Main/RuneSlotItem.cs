/*
 * Shows one rune slot, which is either empty or holds a rune the user owns. Initialize must run
 * first: it stores the slot index and caches the child widgets that Reset later switches on and
 * off. Reset looks the id up in the user's runes and either fills in the icon, level, name, brief
 * and role tag or falls back to the empty-slot look. A click is passed on through OnClick with the
 * slot index.
 */
using System;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Brivabex.Main
{
    internal class RuneSlotItem : BaseRuneItem
    {
        [SerializeField] RuneType m_runeType;
        [SerializeField] Sprite m_catAvailable;
        [SerializeField] Sprite m_mouseAvailable;

        GameObject m_slot;
        Image m_icon;
        Text m_name;
        Text m_brief;
        Text m_level;
        Image m_availableTag;

        /// <summary>
        /// Null until Initialize runs; Event_OnClick reads Value, so a click before Initialize
        /// throws.
        /// </summary>
        public uint? Index { get; private set; }
        public RuneType Type
        {
            get { return m_runeType; }
        }

        public Action<uint> OnClick;

        public void Initialize(uint index)
        {
            Index = index;
            // Renames the GameObject to the index, e.g. slot 3 becomes "3".
            name = index.ToString();
            m_slot = transform.Find("Slot").gameObject;
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_name = transform.Find("Name/Text").GetComponent<Text>();
            m_brief = transform.Find("Brief/Text").GetComponent<Text>();
            m_level = transform.Find("Level/Text").GetComponent<Text>();
            m_availableTag = transform.Find("AvailableTag").GetComponent<Image>();
        }

        public void Reset(string id)
        {
            Id = id;
            var rune = AppRuntime.User.Entity.Rune.FindRune(id);
            if (rune != null)
            {
                m_slot.gameObject.SetActive(false);
                m_icon.gameObject.SetActive(true);
                m_icon.sprite = GetRuneIcon(id);
                // Shows the numeric level until it reaches the template's MaxLevel, then the
                // localized max text instead; e.g. level 4 of 5 shows "4", and level 5 of 5 shows
                // the string table entry.
                m_level.text = rune.Level < rune.Template.MaxLevel ? rune.Level.ToString() : AppRuntime.StringTable["RuneListWindow.LevelMax"];
                m_level.transform.parent.gameObject.SetActive(true);
                m_name.text = AppRuntime.StringTable["Runes.Name:" + id];
                m_name.transform.parent.gameObject.SetActive(true);
                m_brief.text = GetRuneBrief(rune.Template, rune.Level);
                m_brief.transform.parent.gameObject.SetActive(true);
                // Runes usable by all roles get no tag; a Cat rune gets the cat sprite, and any
                // other role value falls through to the mouse sprite.
                if (rune.Template.Role == CharacterFlags.All)
                {
                    m_availableTag.gameObject.SetActive(false);
                }
                else
                {
                    m_availableTag.sprite = rune.Template.Role == CharacterFlags.Cat ? m_catAvailable : m_mouseAvailable;
                    m_availableTag.gameObject.SetActive(true);
                }
            }
            else
            {
                // No owned rune with this id, including an unknown id: show only the bare slot and
                // hide the icon, level, name, brief and role tag.
                m_slot.gameObject.SetActive(true);
                m_icon.gameObject.SetActive(false);
                m_level.transform.parent.gameObject.SetActive(false);
                m_name.transform.parent.gameObject.SetActive(false);
                m_brief.transform.parent.gameObject.SetActive(false);
                m_availableTag.gameObject.SetActive(false);
            }
        }

        public void Event_OnClick()
        {
            if (OnClick != null)
            {
                OnClick(Index.Value);
            }
        }
    }
}
