/*
 * Shows a ladder tier's icon, its localized name and cup progress. Reset resolves the tier with
 * ResetTier and passes it to the child TierIconWidget. When showCups is set, Reset picks one of
 * two progress displays from the tier template's cup count. The choice is a fill bar scaled to
 * MaxCups, or an "x" counter for tiers that need more than MaxCups cups.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Users;
using UnityEngine.UI;
using UnityEngine;

namespace Brivabex.Main
{
    public class TierWidget : CmBehaviour
    {
        /// <summary>
        /// Tiers whose template needs at most this many cups use the fill bar; larger ones use the
        /// counter.
        /// </summary>
        const int MaxCups = 5;

        TierIconWidget m_tierIconWidget;
        Text m_tierName;
        GameObject m_tierProgressNormal;
        Image m_tierProgressBg;
        Image m_tierProgress;
        GameObject m_tierProgressSpecial;
        Text m_tierProgressText;

        void Awake()
        {
            m_tierIconWidget = transform.Find("Icon").GetComponent<TierIconWidget>();
            m_tierName = transform.Find("Text").GetComponent<Text>();
            m_tierProgressNormal = transform.Find("Normal").gameObject;
            m_tierProgressBg = m_tierProgressNormal.transform.Find("Progress").GetComponent<Image>();
            m_tierProgress = m_tierProgressBg.transform.Find("Value").GetComponent<Image>();
            m_tierProgressSpecial = transform.Find("Special").gameObject;
            m_tierProgressText = m_tierProgressSpecial.transform.Find("Text").GetComponent<Text>();
        }

        public void Reset(LadderTier? ladderTier, uint? ladderTierCups, bool showCups = true)
        {
            var tier = ladderTier.ResetTier();
            m_tierIconWidget.SetTierSprite(tier);
            m_tierName.text = AppRuntime.StringTable["Tiers.Name:" + tier];

            // With showCups false, neither progress object is touched, so both keep their previous
            // state.
            if (showCups)
            {
                // A missing cup count counts as zero.
                var cups = ladderTierCups ?? 0;
                var tierTempldate = DataConfig.User.LadderTournament.Tiers.FindElement(tier);
                if (tierTempldate.Cups > MaxCups)
                {
                    m_tierProgressNormal.SetActive(false);
                    m_tierProgressSpecial.gameObject.SetActive(true);
                    m_tierProgressText.text = "x" + cups;
                }
                else
                {
                    m_tierProgressNormal.SetActive(true);
                    m_tierProgressSpecial.SetActive(false);
                    // The background shows the cups the tier needs and the foreground the cups
                    // earned, both out of MaxCups. For example, a tier needing 3 cups with 2
                    // earned gives fills of 0.6 and 0.4.
                    m_tierProgressBg.fillAmount = (float)tierTempldate.Cups / MaxCups;
                    m_tierProgress.fillAmount = (float)cups / MaxCups;
                }
            }
        }
    }
}
