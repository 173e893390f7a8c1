/*
 * Shows one rune page as a popup. It holds the serialized slot items and builds one toggle per
 * page from the "Page" template under "PageList". The "NewPage" entry is kept last in that list
 * and shown only while the page count is below the configured maximum. Awake resolves child
 * objects, then sets up the slot items and the pages. Page toggles go through Event_OnToggle,
 * which updates PageIndex and redraws that page's slots from the user's rune data. Button handlers
 * raise plain events for the director. OnClickRune stores no handler itself; it passes each one on
 * to every slot item.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RuneConfigWindow : PopupWindow
    {
        [SerializeField]
        private RuneSlotItem[] m_runeItems;

        private Transform m_pageRoot;
        private Transform m_pagePrefab;
        private Transform m_newPage;

        private GameObject m_redPoint;

        private Animator m_animator;

        /// <summary>
        /// Holds -1 only briefly while page 0 is created. Otherwise it is the index of the page
        /// whose toggle is on.
        /// </summary>
        public int PageIndex { get; private set; }

        public bool EffectEnable { set { m_animator.gameObject.SetActive(value); } }


        public event Action OnClickNewPage;
        public event Action OnClickRuneManage;
        public event Action OnClickRules;
        /// <summary>
        /// Add and remove go straight to each RuneSlotItem.OnClick, so a single subscription here
        /// receives clicks from every slot.
        /// </summary>
        public event Action<uint> OnClickRune
        {
            add
            {
                foreach (RuneSlotItem item in m_runeItems)
                {
                    item.OnClick += value;
                }
            }
            remove
            {
                foreach (RuneSlotItem item in m_runeItems)
                {
                    item.OnClick -= value;
                }
            }
        }

        private void Awake()
        {
            m_redPoint = transform.Find("ManageButton/RedPoint").gameObject;
            m_animator = transform.Find("RuneFX").GetComponent<Animator>();
            InitializeRuneItems();
            InitializePages();
        }

        private void InitializeRuneItems()
        {
            // Each slot index is bound to the first serialized item of that slot's rune type whose
            // Index is still null. First throws InvalidOperationException when no item matches.
            for (uint index = 0; index < DataConfig.User.Runes.RunePage.MaxSlotCount; ++index)
            {
                RunePageConfig.Slot slot = DataConfig.User.Runes.RunePage.FindSlot(index);
                RuneSlotItem item = m_runeItems.First(t => t.Type == slot.RuneType && t.Index == null);
                item.Initialize(index);
            }
        }

        private void InitializePages()
        {
            m_pageRoot = transform.Find("PageList");
            m_pagePrefab = m_pageRoot.Find("Page");
            for (uint i = 0; i < AppRuntime.User.Entity.Rune.RunePagesCount; ++i)
            {
                NewRunePage(i);
            }
        }

        public void NewRunePage(uint index)
        {
            // Passing false keeps the template's local layout under the new parent instead of its
            // world position.
            Transform page = Instantiate(m_pagePrefab, m_pageRoot, false);
            page.gameObject.SetActive(true);
            page.Find("Text").GetComponent<Text>().text = (index + 1).ToString();
            // The object name stores the page index. Event_OnToggle parses it back with int.Parse,
            // so the two must stay in step.
            page.name = index.ToString();
            if (index == 0)
            {
                // Setting -1 first means the toggle turning on for page 0 is not skipped by the
                // index != PageIndex check in Event_OnToggle.
                PageIndex = -1;
                page.GetComponent<Toggle>().isOn = true;
            }

            // Unity's bool conversion of an object catches null, so the lookup runs only once.
            if (!m_newPage) { m_newPage = m_pageRoot.Find("NewPage"); }
            m_newPage.SetAsLastSibling();
            // Visibility reads the user's current page count: with 3 pages and a maximum of 3, the
            // entry is hidden.
            m_newPage.gameObject.SetActive(AppRuntime.User.Entity.Rune.RunePagesCount < DataConfig.User.Runes.RunePage.MaxRunePageCount);
        }

        public void ResetPage()
        {
            // PageIndex must be a valid page index here, or ElementAt throws.
            List<RuneSnapshot.RunePageSlot> slots = AppRuntime.User.Entity.Rune.RunePages.ElementAt(PageIndex).RunePageSlots;
            for (int i = 0; i < DataConfig.User.Runes.RunePage.MaxSlotCount; i++)
            {
                RuneSlotItem item = m_runeItems.First(t => t.Index == i);
                RuneSnapshot.RunePageSlot slot = slots.FirstOrDefault(s => s.Index == item.Index);
                // A slot with no entry on this page is reset with an empty id.
                if (slot != null) { item.Reset(slot.RuneTemplateId); }
                else { item.Reset(string.Empty); }
            }
        }

        public void ResetRune(RuneSnapshot.RunePageSlot slot)
        {
            RuneSlotItem item = m_runeItems.First(i => i.Index == slot.Index);
            item.Reset(slot.RuneTemplateId);
        }

        public void ResetRedPoint(bool active)
        {
            m_redPoint.SetActive(active);
        }

        public void ShowRunePageEffect()
        {
            m_animator.SetTrigger("Change");
        }

        public void Event_OnToggle(Toggle toggle)
        {
            if (toggle.isOn)
            {
                int index = int.Parse(toggle.name);
                // Reselecting the page that is already shown plays no animation and does not
                // redraw.
                if (index != PageIndex)
                {
                    PageIndex = index;
                    m_animator.SetTrigger("Switch");
                    ResetPage();
                }
            }
        }

        public void Event_OnClickNewPage()
        {
            if (OnClickNewPage != null) { OnClickNewPage(); }
        }

        public void Event_OnClickRules()
        {
            if (OnClickRules != null) { OnClickRules(); }
        }

        public void Event_OnClickRuneManage()
        {
            if (OnClickRuneManage != null) { OnClickRuneManage(); }
        }
    }
}
