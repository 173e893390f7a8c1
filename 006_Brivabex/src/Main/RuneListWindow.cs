/*
 * Keeps a scrolling list of rune entries, each cloned from a template row that sits under the
 * list's content node. AddRune clones the template, starts the clone's RuneItem and stores it,
 * while ResetRune and SetRuneSelected look an entry up by its id. The three public events pass
 * handlers on to every stored RuneItem. They therefore reach only entries that exist when the
 * handler is added or removed, so all runes must be added before anyone subscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using DG.Tweening;
using UnityEngine;
using Transform = UnityEngine.Transform;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class RuneListWindow : PopupWindow
    {
        /// <summary>
        /// Parent of every cloned row; the template row is found under it and each clone is placed
        /// back under it.
        /// </summary>
        Transform m_runeItemRoot;
        Transform m_runeItemPrefab;
        List<RuneItem> m_runeItems = new List<RuneItem>();

        void Awake()
        {
            m_runeItemRoot = transform.Find("ScrollView/Viewport/Content");
            m_runeItemPrefab = m_runeItemRoot.Find("PlaceHolder");
        }

        public void AddRune(string id)
        {
            // Cloned with worldPositionStays false, so the row follows the content layout instead
            // of keeping the template's world position; the clone is then switched on explicitly.
            Transform newRune = Instantiate(m_runeItemPrefab, m_runeItemRoot, false);
            newRune.gameObject.SetActive(true);
            RuneItem item  = newRune.Find("Item").GetComponent<RuneItem>();
            item.Initialize();
            item.Reset(id);
            m_runeItems.Add(item);
        }

        public void ResetRune(string id)
        {
            // First throws when no stored entry has this id, so the rune must have been added
            // earlier; with duplicate ids the earliest entry is the one reset.
            RuneItem item = m_runeItems.First(r => r.Id == id);
            item.Reset(id);
        }

        public void SetRuneSelected(string id, bool selected)
        {
            // Same lookup rule as ResetRune: an unknown id throws and duplicates resolve to the
            // first entry.
            RuneItem item = m_runeItems.First(r => r.Id == id);
            item.SetSelected(selected);
        }

        public event Action<string> OnSelect
        {
            add
            {
                // Iterates the current list only, so entries added after a subscription never get
                // this handler.
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnSelecet += value;
                }
            }
            remove
            {
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnSelecet -= value;
                }
            }
        }

        public event Action<string> OnClickUnlock
        {
            add
            {
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnClickUnlock += value;
                }
            }
            remove
            {
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnClickUnlock -= value;
                }
            }
        }

        public event Action<string> OnClickUpgrade
        {
            add
            {
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnClickUpgrade += value;
                }
            }
            remove
            {
                foreach (RuneItem item in m_runeItems)
                {
                    item.OnClickUpgrade -= value;
                }
            }
        }
    }
}
