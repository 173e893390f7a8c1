/*
 * Displays one daily mission slot. A non-refresh Reset fills it at once from DailyMission data. A
 * refresh Reset plays a swap animation instead: a "ZoomOut" tween runs, and its completion handler
 * either hides the slot when no mission follows or repopulates it and plays "ZoomIn". The ZoomIn
 * completion handler then removes the mask. Button clicks are turned into events that carry the
 * mission snapshot or the display data. Sprites are loaded once into a name-keyed cache that is
 * released on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using DG.Tweening;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    public class DailyMissionWidget : CmBehaviour
    {
        [Serializable]
        private class SlotColor
        {
            public MissionDifficulty MissionDifficulty;
            public Color BgColor = Color.black;
            public Color NameOutlineColor = Color.black;
        }

        public event Action<DailyMissionDirector.DailyMission> OnClickShowRewards;
        public event Action<MissionSnapshot.Mission> OnClickGetRewards;
        public event Action<MissionSnapshot.Mission, bool> OnRefreshMission;

        [SerializeField]
        private SlotColor[] m_slotColors;

        /// <summary>
        /// Formatted with the mission type name; a type named X resolves to
        /// UI/DailyMissionWindow/Icons/X.png.
        /// </summary>
        [SerializeField]
        private string m_missionIconPath = "UI/DailyMissionWindow/Icons/{0}.png";

        private uint m_progress;
        private uint m_maxPropress;
        private Image m_backgroundImage;
        private Text m_nameText;
        private Text m_descriptionText;
        private Text m_progressText;
        private DailyMissionDirector.DailyMission m_mission;
        private Image m_icon;
        private GameObject m_mask;
        private GameObject m_border;
        private GameObject m_refreshButton;

        /// <summary>
        /// One cache for both currency sprites and mission icons, keyed by the name string. Each
        /// asset is loaded once and released in OnDispose.
        /// </summary>
        private SortedList<string, Bundles.AssetRef<Sprite>> m_rewardsAssetRefs = new SortedList<string, Bundles.AssetRef<Sprite>>();

        private Outline m_nameOutline;
        private DOTweenAnimation m_scaleAnimation;
        private GameObject m_effectRoot;

        public void Initialize(uint slot)
        {
            m_backgroundImage = transform.Find("Bg/Bg3").GetComponent<Image>();
            m_nameText = transform.Find("Name").GetComponent<Text>();
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_descriptionText = transform.Find("Description/DescriptionText").GetComponent<Text>();
            m_progressText = transform.Find("Description/ProgressText").GetComponent<Text>();
            m_scaleAnimation = GetComponents<DOTweenAnimation>().First(a => a.id == "ZoomOut");
            m_mask = transform.Find("Mask").gameObject;
            m_border = transform.Find("Border").gameObject;
            m_refreshButton = transform.Find("Close").gameObject;
            m_nameOutline = m_nameText.GetComponent<Outline>();
            m_effectRoot = transform.Find("Effect").gameObject;

            // The slot number is encoded in the GameObject name, so each slot widget is named
            // uniquely.
            name = "Slot" + slot;
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(m_rewardsAssetRefs.Values);
            base.OnDispose();
        }

        public void Reset(DailyMissionDirector.DailyMission mission)
        {
            m_mission = mission;
            // A null mission hides the slot and skips all the data below.
            gameObject.SetActive(m_mission != null);
            if (m_mission == null)
                return;

            // During a refresh the mask covers the slot while it animates. The data is swapped in
            // Event_OnZoomOutTweenComplete, not here.
            if (m_mission.Refresh)
            {
                m_mask.SetActive(true);
                m_scaleAnimation.DORestartById("ZoomOut");
                if (m_mission.Mission == null)
                {
                    var element = GetComponent<LayoutElement>();
                    // With no replacement mission, the slot's layout width shrinks to zero over
                    // the ZoomOut duration so its neighbours close the gap.
                    DOTween.To(
                        () => element.preferredWidth,
                        x => element.preferredWidth = x,
                        0, m_scaleAnimation.duration);
                }
            }
            else
            {
                ResetMission();
            }
        }

        private void ResetMission()
        {
            var color = m_slotColors.First(c => c.MissionDifficulty == m_mission.Difficulty);
            m_backgroundImage.color = color.BgColor;
            m_nameOutline.effectColor = color.NameOutlineColor;

            m_nameText.text = m_mission.Name;
            m_icon.sprite = LoadIconSprite(m_mission.Type.ToString());
            m_icon.SetNativeSize();
            m_descriptionText.text = m_mission.Description;
            m_progress = m_mission.Progress;
            m_maxPropress = m_mission.MaxProgress;

            m_progressText.text = string.Format("{0}/{1}", m_progress, m_maxPropress);

            // Progress at or above the target, for example 5/5, counts as complete. That shows the
            // border, hides the refresh button and replaces the counter with the "click to get
            // rewards" text.
            var colmplete = m_progress >= m_maxPropress;
            m_border.SetActive(colmplete);
            m_refreshButton.SetActive(!colmplete);
            if (colmplete)
            {
                m_progressText.text = AppRuntime.StringTable["DailyMission.ClickGetRewards"];
            }
        }

        public float ZoomOutTweenDuration
        {
            get
            {
                return m_scaleAnimation.duration;
            }
        }

        public void Event_OnClickGetRewardButton()
        {
            // The claim event is raised only when the mission is complete. Otherwise, or with no
            // claim subscriber, the click shows the rewards instead.
            if (OnClickGetRewards != null && m_progress >= m_maxPropress)
            {
                OnClickGetRewards(m_mission.Mission);
            }
            else if (OnClickShowRewards != null)
            {
                OnClickShowRewards(m_mission);
            }
        }

        public void Event_OnClickCloseButton()
        {
            if (OnRefreshMission != null)
            {
                // The flag tells listeners whether the mission has any progress (progress != 0)
                // when the refresh is requested.
                OnRefreshMission(m_mission.Mission, m_progress != 0);
            }
        }

        public void Event_OnZoomInTweenComplete()
        {
            m_mask.SetActive(false);
        }

        public void Event_OnZoomOutTweenComplete()
        {
            // Reached after a refresh that had no replacement mission. The width tween started in
            // Reset has collapsed the slot, so it is just hidden.
            if (m_mission.Mission == null)
            {
                gameObject.SetActive(false);
                return;
            }
            ResetMission();
            m_scaleAnimation.DORestartById("ZoomIn");
        }

        private Sprite LoadCurrencySprite(CurrencyType currencyType)
        {
            Brivabex.Bundles.AssetRef<Sprite> sprite;
            // The currency name is the cache key, so later calls reuse the same asset reference.
            if (!m_rewardsAssetRefs.TryGetValue(currencyType.ToString(), out sprite))
            {
                sprite = AppRuntime.ClientConfig.LoadCurrencySprite(currencyType.ToString());
                m_rewardsAssetRefs.Add(currencyType.ToString(),sprite);
            }
            return sprite.Asset;
        }
        private Sprite LoadIconSprite(string iconName)
        {
            string path = string.Format(m_missionIconPath, iconName);
            Bundles.AssetRef<Sprite> sprite;
            // The cache key is the bare icon name, not the formatted path.
            if (!m_rewardsAssetRefs.TryGetValue(iconName, out sprite))
            {
                sprite = AppRuntime.AssetDepot.Load<Sprite>(path);
                m_rewardsAssetRefs.Add(iconName, sprite);
            }
            return sprite.Asset;
        }

        /// <summary>
        /// Turns the slot's "Effect" child on or off.
        /// </summary>
        public bool EffectEnable
        {
            set
            {
                m_effectRoot.SetActive(value);
            }
        }
    }
}
