/*
 * Popup for world rankings, with primary tabs (Ladder, MVP) and secondary time tabs (Daily,
 * Weekly, Total). The two OnValueChanged handlers take the toggle that changed, track the selected
 * toggles and raise OnChange with the names of their parent objects. A listener answers with
 * Reset, which builds the list view on first use and refreshes it with the current RankType.
 * OnClickItem forwards to that view, so it works only after the first Reset.
 */
using System;
using System.Collections.Generic;
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class RankingListWindow : UI.PopupWindow
    {
        public enum RankType
        {
            Tier = 0,
            Score = 1,
            TodayMvp = 2
        }
        [SerializeField]
        RankingListView m_rankingListViewPrefab;

        RankingListView m_rankingListView;
        Transform m_rankingListViewHolder;
        Toggle m_dailySecondaryToggle;
        Toggle m_weeklySecondaryToggle;
        Toggle m_totalSecondaryToggle;
        Toggle m_primaryType;
        Toggle m_secondaryType;
        Text m_updateTime;
        /// <summary>
        /// Set by the primary tab (Ladder gives Tier, MVP gives Score) and passed to the view on
        /// each Reset.
        /// </summary>
        RankType m_rankingListType;
        GameObject m_secondaryTabs;

        public event Action<string, string> OnChange;

        public void Initialize()
        {
            m_updateTime = transform.Find("UpdateTime").GetComponent<Text>();
            m_rankingListViewHolder = transform.Find("RankingListViewHolder");

            m_secondaryTabs = transform.Find("SecondaryTabs").gameObject;
            m_dailySecondaryToggle = m_secondaryTabs.transform.Find("Daily/Inactive").GetComponent<Toggle>();
            m_weeklySecondaryToggle = m_secondaryTabs.transform.Find("Weekly/Inactive").GetComponent<Toggle>();
            m_totalSecondaryToggle = m_secondaryTabs.transform.Find("Total/Inactive").GetComponent<Toggle>();

            // Selects the Ladder tab as the starting view.
            transform.Find("PrimaryTabs/Ladder/Inactive").GetComponent<Toggle>().isOn = true;
        }

        public void Reset(IEnumerable<PlayerRankingData> playerRankings, PlayerRankingData self, DateTime? updateTime)
        {
            // The view is created once, on the first Reset, and reused afterwards.
            if (m_rankingListViewHolder.childCount <= 0)
                m_rankingListView = Instantiate(m_rankingListViewPrefab, m_rankingListViewHolder);

            m_rankingListView.Reset(playerRankings, self, m_rankingListType);

            if (updateTime.HasValue)
                m_updateTime.text = string.Format(AppRuntime.StringTable["RankingListWindow.UpdateTime"], updateTime.Value);
            else
                m_updateTime.text = AppRuntime.StringTable["RankingListWindow.NoRankingList"];
        }

        private bool SecondaryTabsActive
        {
            get
            {
                return m_secondaryTabs.activeSelf;
            }
            set
            {
                m_secondaryTabs.SetActive(value);
            }
        }

        public void OnValueChanged_Primary(UnityEngine.UI.Toggle toggle)
        {
            // Toggles also report being switched off; only the toggle being turned on is handled,
            // and selecting the current tab again raises nothing.
            if (!toggle.isOn)
                return;
            if (toggle != m_primaryType)
            {
                m_primaryType = toggle;
                switch (m_primaryType.transform.parent.name)
                {
                    case "Ladder":
                        // Ladder has only a total ranking, so the secondary choice is fixed to
                        // Total and the time tabs are hidden.
                        m_secondaryType = m_totalSecondaryToggle;
                        SecondaryTabsActive = false;
                        m_rankingListType = RankType.Tier;
                        break;
                    case "MVP":
                        // m_secondaryType is set to Daily before the toggles change, so a
                        // secondary handler run for Daily sees no change, and only the single
                        // OnChange below is raised.
                        m_secondaryType = m_dailySecondaryToggle;
                        m_totalSecondaryToggle.isOn = false;
                        m_weeklySecondaryToggle.isOn = false;
                        m_dailySecondaryToggle.isOn = true;
                        SecondaryTabsActive = true;
                        m_rankingListType = RankType.Score;
                        break;
                    default:
                        throw new ArgumentException(string.Format("Unknonw primary type '{0}'", m_primaryType.name), "primaryType");
                }
                if (OnChange != null)
                    OnChange(m_primaryType.transform.parent.name, m_secondaryType.transform.parent.name);
            }
        }

        public void OnValueChanged_Secondary(UnityEngine.UI.Toggle toggle)
        {
            // While the time tabs are hidden (Ladder), secondary changes are ignored.
            if (!toggle.isOn || !SecondaryTabsActive)
                    return;
            if (toggle != m_secondaryType)
            {
                m_secondaryType = toggle;
                if (OnChange != null)
                    OnChange(m_primaryType.transform.parent.name, m_secondaryType.transform.parent.name);
            }
        }

        /// <summary>
        /// m_rankingListView is null until the first Reset, so handlers can only be added after it.
        /// </summary>
        public event Action<ulong> OnClickItem 
        {
            add
            {
                m_rankingListView.OnClickItem += value;
            }
            remove
            {
                m_rankingListView.OnClickItem -= value;
            }
        }
    }

}
