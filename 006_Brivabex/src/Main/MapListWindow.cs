/*
 * Shows the maps as a scrollable list of toggles, sorted by unlock level and then by localized
 * name, and previews the selected map's intro image. Initialize must run first: it clones the
 * "MapPrefab" template under the list content once per shown scene, sets each clone's lock label
 * or red point, and then turns one toggle on. Event_OnClickMapToggle loads and caches the intro
 * sprite, resizes the preview and stores the chosen name. The introduction panel and the Continue
 * button both read that stored name. Disposal releases every cached sprite reference.
 */
namespace Brivabex.Main
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using Dvm;
    using Brivabex.App;
    using Brivabex.Bundles;
    using static Brivabex.Protocol.Users.UserConfig;
    using Brivabex.UI;

    /// <summary>
    /// 地图列表窗口
    /// </summary>
    class MapListWindow : PopupWindow
    {
        /// <summary>
        /// Wraps one cloned map entry. The clone is renamed to the map name so that the list can
        /// find it with content.Find("name/Map") and the toggle handler can match it through the
        /// toggle's parent name.
        /// </summary>
        private class MapWidget
        {
            public readonly string Name;
            GameObject m_unlockLevel;
            GameObject m_redPoint;

            public MapWidget(Transform transform, string mapName, uint unlockLevel)
            {
                transform.gameObject.SetActive(true);
                // The renaming is what the lookups by name in Initialize and
                // Event_OnClickMapToggle rely on, so two scenes with the same name would make
                // those lookups ambiguous.
                transform.name = Name = mapName;
                var name = transform.Find("Map/Name").GetComponent<Text>();
                name.text = AppRuntime.StringTable[$"MapListWindow.Name:{mapName}"];
                m_unlockLevel = transform.Find("Map/UnlockLevel").gameObject;
                var level = m_unlockLevel.transform.Find("Level").GetComponent<Text>();
                level.text = string.Format(AppRuntime.StringTable["MapListWindow.Level"], unlockLevel);
                m_redPoint = transform.Find("Map/RedPoint").gameObject;
            }

            public bool EnableUnlockLevel { set { m_unlockLevel.SetActive(value); } }

            public bool EnableRedPoint
            {
                get { return m_redPoint.activeSelf; }
                set { m_redPoint.SetActive(value); }
            }
        }

        public event Action<string> OnClickContinueButton;

        [SerializeField]
        string m_mapsPath = "Maps/Scenes/{0}Intro.png";
        [SerializeField]
        float m_maxMapHeight = 276f;

        GameObject m_introductionPanel;
        Transform m_mapsScrollRect;
        Text m_introduction;
        Image m_mapImage;

        /// <summary>
        /// Null until the first selection; the toggle handler compares against it to ignore
        /// reselecting the same map.
        /// </summary>
        string m_selectedMap;
        bool m_isSelectable;
        /// <summary>
        /// The preview's design size, captured once in Initialize and used as the base for every
        /// later resize.
        /// </summary>
        Vector2 m_mapImageSize;
        /// <summary>
        /// True only until the first selection, so the first scroll to the selected entry happens
        /// without animation.
        /// </summary>
        bool m_isInitialize = true;

        List<MapWidget> m_mapWidgets = new List<MapWidget>();
        /// <summary>
        /// Sprites loaded so far, keyed by map name, so that each intro image is loaded at most
        /// once per window.
        /// </summary>
        Dictionary<string, AssetRef<Sprite>> m_mapAssetRefs = new Dictionary<string, AssetRef<Sprite>>();

        /// <summary>
        /// At least one map must end up listed, because the default selection reads
        /// m_mapWidgets[0].
        /// </summary>
        public void Initialize(bool isSelectable, IEnumerable<SceneUnlockConfig> scenes)
        {
            m_isSelectable = isSelectable;
            m_introductionPanel = transform.Find("Introduction").gameObject;
            m_mapsScrollRect = transform.Find("MapsList");
            m_introduction = m_introductionPanel.transform.Find("Text").GetComponent<Text>();
            m_mapImage = transform.Find("MapImage").GetComponent<Image>();
            m_mapImageSize = m_mapImage.rectTransform.sizeDelta;

            Transform title = transform.Find("WindowBg/Title");
            title.GetComponent<Text>().text = AppRuntime.StringTable[$"MapListWindow.Title.{(m_isSelectable ? "SelectMap" : "MapList")}"];

            // Example: scenes at levels 3, 1 and 1 list the two level-1 maps first, in order of
            // their localized names, and the level-3 map last.
            var sceneUnlockConfigs = from scene in scenes
                                     let name = AppRuntime.StringTable[$"MapListWindow.Name:{scene.Name}"]
                                     orderby scene.UnlockLevel, name
                                     select scene;

            uint playerLevel = AppRuntime.User.Entity.Player.Level;

            Transform content = m_mapsScrollRect.Find("Viewport/Content");
            Transform mapTransform = content.Find("MapPrefab");

            foreach (var config in sceneUnlockConfigs)
            {
                // 训练模式的地图需要根据解锁条件显示
                if (m_isSelectable && config.UnlockLevel > playerLevel)
                {
                    continue;
                }

                var mapWidget = new MapWidget(Instantiate(mapTransform, content), config.Name, config.UnlockLevel);

                // A map is either locked and labelled, or unlocked; only unlocked maps above level
                // 1 that were never clicked get a red point.
                if (config.UnlockLevel > playerLevel)
                {
                    mapWidget.EnableUnlockLevel = true;
                }
                //unlock level >=2的map才有红点，一级地图是默认解锁
                else if (config.UnlockLevel > 1 && !AppRuntime.Preferences.PerUser.MapsRedPoint.HasClicked(mapWidget.Name))
                {
                    mapWidget.EnableRedPoint = true;
                }

                m_mapWidgets.Add(mapWidget);
            }
            
            // The default selection is the first listed map, which has the lowest unlock level;
            // its "Map" child carries the CmToggle.
            string selectTransfrom = m_mapWidgets[0].Name + "/Map";
            if (m_isSelectable)
            {
                //训练模式需要手动点继续
                transform.Find("Buttons/Continue").gameObject.SetActive(true);

                //训练模式上次地图存在且能找到
                if (!string.IsNullOrEmpty(AppRuntime.Preferences.PerUser.TrainingSelectedMap) && content.Find(AppRuntime.Preferences.PerUser.TrainingSelectedMap + "/Map"))
                {
                    // The saved map is used only if a widget with that name was created, because
                    // it may have been filtered out by level or may be missing from scenes.
                    selectTransfrom = AppRuntime.Preferences.PerUser.TrainingSelectedMap + "/Map";
                }
            }

            //手动重排一次content，计算正确的content高度
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());

            //选中默认按钮
            content.Find(selectTransfrom).GetComponent<CmToggle>().isOn = true;
        }

        protected override void OnDispose()
        {
            // Releases the cached sprite references before the base class disposes the window.
            DisposableObject.SafeDispose(m_mapAssetRefs.Values);
            base.OnDispose();
        }

        public void Event_OnClickMapToggle(CmToggle toggle)
        {
            if (!toggle.isOn || toggle.transform.parent.name == m_selectedMap)
            {
                // Ignores toggles being switched off and a repeated click on the map that is
                // already selected.
                return;
            }

            //只有第一次为0s动画
            UIHelpers.EnsureScrollViewPosition(m_mapsScrollRect, m_isInitialize ? 0f : 0.2f, child => child.GetComponent<CmToggle>().isOn);
            if (m_isInitialize)
            {
                m_isInitialize = false;
            }

            // Throws if no widget matches, which the renaming in MapWidget rules out for toggles
            // inside the list.
            var mapWidget = m_mapWidgets.First(m => m.Name == toggle.transform.parent.name);

            if (mapWidget.EnableRedPoint)
            {
                mapWidget.EnableRedPoint = false;
                // Persists the click so the red point stays hidden in later windows.
                AppRuntime.Preferences.PerUser.MapsRedPoint.SetClicked(mapWidget.Name);
            }

            AssetRef<Sprite> assetRef;
            if (!m_mapAssetRefs.TryGetValue(mapWidget.Name, out assetRef))
            {
                var path = string.Format(m_mapsPath, mapWidget.Name);
                assetRef = AppRuntime.AssetDepot.Load<Sprite>(path);
                m_mapAssetRefs.Add(mapWidget.Name, assetRef);
            }
            m_mapImage.sprite = assetRef.Asset;

            // Sizing example with a design size of 400x300 and the threshold of 276: a 600x552
            // texture overflows, so the height stays 300 and the width becomes 300*600/552, about
            // 326. A 200x138 texture does not overflow: the size first becomes 400x300 * (138/276)
            // = 200x150, and then the width is 150*200/138, about 217.
            var overflowScaleHeight = assetRef.Asset.texture.height > m_maxMapHeight;
            if (!overflowScaleHeight)
            {
                // Only the y value of this scaled size survives, because the next line recomputes
                // the width from the aspect ratio.
                m_mapImage.rectTransform.sizeDelta = m_mapImageSize * (assetRef.Asset.texture.height / m_maxMapHeight);
            }
            m_mapImage.rectTransform.sizeDelta = new Vector2((overflowScaleHeight ? m_mapImageSize.y : m_mapImage.rectTransform.sizeDelta.y) * assetRef.Asset.texture.width / assetRef.Asset.texture.height, overflowScaleHeight ? m_mapImageSize.y : m_mapImage.rectTransform.sizeDelta.y);

            m_selectedMap = mapWidget.Name;

            if (m_isSelectable)
            {
                // Remembered per user and restored by Initialize the next time the window opens in
                // selectable mode.
                AppRuntime.Preferences.PerUser.TrainingSelectedMap.Value = m_selectedMap;
            }
        }

        public void Event_OnOpenIntroducePanel()
        {
            m_introductionPanel.SetActive(true);

            // The introduction text is looked up by the selected map's name.
            UIHelpers.WrapNewLine(m_introduction, AppRuntime.StringTable[$"MapListWindow.Introduction:{m_selectedMap}"]);
        }

        public void Even_OnCloseIntroducePanel()
        {
            m_introductionPanel.SetActive(false);
        }

        public void Event_OnClickContinueButton()
        {
            // Reports the selection to listeners and then closes the window.
            OnClickContinueButton?.Invoke(m_selectedMap);
            Dispose();
        }
    }
}
