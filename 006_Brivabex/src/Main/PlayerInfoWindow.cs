/*
 * Popup that shows a player's info view and record view as two pages. Initialize caches both views
 * and hides the tab bar when no record page is wanted. The tab handler shows the page named after
 * the chosen toggle's parent.
 */
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.Main
{
    internal class PlayerInfoWindow : PopupWindow
    {
        private PlayerInfoView m_playerInfoView;
        private PlayerRecordView m_playerRecordView;
        private CmToggle m_selectedToggle;
        
        public void Initialize(bool withRecord)
        {
            m_playerInfoView = transform.Find("PlayerInfoView").GetComponent<PlayerInfoView>();
            m_playerRecordView = transform.Find("PlayerRecordView").GetComponent<PlayerRecordView>();
            if (!withRecord)
            {
                transform.Find("Tab").gameObject.SetActive(false);
            }
        }

        public void Event_OnValueChanged_Tab(CmToggle toggle)
        {
            // Ignores the toggle already selected and toggles turning off, so each switch runs
            // once. A parent named neither "PlayerInfo" nor "PlayerRecord" hides both pages.
            if (m_selectedToggle == toggle || !toggle.isOn)
            {
                return;
            }
            m_selectedToggle = toggle;
            var pageType = toggle.transform.parent.name;
            m_playerInfoView.gameObject.SetActive(pageType == "PlayerInfo");
            m_playerRecordView.gameObject.SetActive(pageType == "PlayerRecord");
        }

        public PlayerInfoView PlayerInfoView
        {
            get { return m_playerInfoView; }
        }

        public PlayerRecordView PlayerRecordView
        {
            get { return m_playerRecordView; }
        }
    }
}
