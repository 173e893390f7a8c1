/*
 * Shows the list of pickable items with icons, lock state and red-point markers, plus a detail
 * panel for the selected item. Awake caches the detail widgets and starts the Initialize
 * coroutine. That coroutine loads the battle sprite atlas if it is not already preloaded, builds
 * one row per item by cloning a template row, and turns on the first row's toggle. Toggle clicks
 * update the detail panel, clear the item's red point and save that the item was seen. Icon asset
 * references collected while building rows are released in OnDispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Transform = UnityEngine.Transform;
using UnityEngine.U2D;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.DataAdapters;
using static Brivabex.Protocol.DataConfig;
using Brivabex.UI;
using Dvm;

namespace Brivabex.Main
{
    class ItemListWindow : PopupWindow
    {
        void Awake()
        {
            m_scrollRect = transform.Find("ItemList");
            m_selectedCat = transform.Find("SelectedItemName/Cat").gameObject;
            m_selectedMouse = transform.Find("SelectedItemName/Mouse").gameObject;
            m_selectedItemNameText = transform.Find("SelectedItemName/Text").GetComponent<Text>();
            m_introduction = transform.Find("Introduction/Text").GetComponent<Text>();

            StartCoroutine(Initialize());
        }

        IEnumerator Initialize()
        {
            // Sorted by unlock level, then picker role, then id, so earlier unlocks come first and
            // ties get a fixed order.
            var pickableItems = Items.PickableItems.OrderBy(item => item.UnlockLevel)
                .ThenBy(item => item.PickerRole).ThenBy(item => item.Id);
            var content = transform.Find("ItemList/Viewport/Content");
            var itemPrefab = content.Find("ItemPrefab");
            // When the atlas has to be loaded, the coroutine waits one frame before it builds the
            // rows.
            if (!GameApp.Instance.AppDirector.ContainsPreloadedAtlas("Battle"))
            {
                var battleAtlas = AppRuntime.AssetDepot.Load<SpriteAtlas>("SpriteAtlases/Battle.spriteatlas");
                GameApp.Instance.AppDirector.AddPreloadedAtlas(battleAtlas);
                yield return null;
            }
            foreach (var item in pickableItems)
            {
                // ItemWedget renames each clone to the item id, which lets the toggle handler and
                // the first-row lookup find rows by name. The template row itself stays in the
                // list.
                var widget = Instantiate(itemPrefab, content);
                var itemWedget = new ItemWedget(widget, item.Id, item.UnlockLevel,
                    BgColor(item.PickerRole), LoadIconSprite(item.Id), item.PickerRole);
                // A locked item shows its unlock level and never a red point. An unlocked item
                // above level 1 shows a red point until it has been clicked once. Example: at
                // player level 5, an item with unlock level 8 is locked; one with unlock level 3
                // shows a red point if unseen; one with unlock level 1 shows neither.
                if (item.UnlockLevel > AppRuntime.User.Entity.Player.Level)
                {
                    itemWedget.EnableUnlockLevel = true;
                }
                else if (item.UnlockLevel > 1 && !AppRuntime.Preferences.PerUser.ItemsRedPoint.HasClicked(item.Id))
                {
                    itemWedget.EnableRedPoint = true;
                }

                m_itemWedgets.Add(itemWedget);
            }

            // Turning on the first row's toggle makes the first sorted item the initial selection;
            // with no pickable items, nothing is selected.
            if (m_itemWedgets.Count > 0)
            {
                var widget = content.Find($"{m_itemWedgets[0].Name}/Item");
                var toggle = widget.GetComponent<CmToggle>();
                toggle.isOn = true;
            }
        }

        public void Event_ClickItemToggle(CmToggle toggle)
        {
            // A toggle turning off for the item that is already selected is ignored, so
            // deselection leaves the detail panel as it was.
            if (!toggle.isOn && m_selectedItem == toggle.transform.parent.name)
            {
                return;
            }
            // Scrolls the list so the row whose toggle is on is in view.
            UIHelpers.EnsureScrollViewPosition(m_scrollRect, 0.2f,  widget => widget.GetComponent<CmToggle>().isOn);
            m_selectedItem = toggle.transform.parent.name;
            // First throws if no row has this name; rows are named after item ids.
            var itemWedget =
                m_itemWedgets.First(widget => widget.Name == m_selectedItem);
            if (itemWedget.EnableRedPoint)
            {
                itemWedget.EnableRedPoint = false;
                AppRuntime.Preferences.PerUser.ItemsRedPoint.SetClicked(m_selectedItem);
            }

            // Items picked by both roles match neither comparison, so they show neither the cat
            // nor the mouse marker.
            m_selectedCat.SetActive(itemWedget.PickerRole == CharacterFlags.Cat);
            m_selectedMouse.SetActive(itemWedget.PickerRole == CharacterFlags.Mouse);
            m_selectedItemNameText.text = AppRuntime.StringTable[$"Item.Name:{m_selectedItem}"];
            UIHelpers.WrapNewLine(m_introduction, AppRuntime.StringTable[$"Item.Introduction:{m_selectedItem}"]);
        }

        [SerializeField]
        Color m_catBgColor = Color.black;
        [SerializeField]
        Color m_mouseBgColor = Color.black;
        [SerializeField]
        Color m_commonBgColor = Color.black;

        /// <summary>
        /// Format string for icon paths; {0} is replaced by the item id.
        /// </summary>
        [SerializeField]
        String m_iconPath = "Sprites/Items/{0}.png";

        /// <summary>
        /// Wraps one cloned row. It sets the row's name, colour, icon and level text once, then
        /// exposes switches for the lock overlay and the red point.
        /// </summary>
        private class ItemWedget
        {
            public readonly string Name;
            public readonly CharacterFlags PickerRole;

            public ItemWedget(Transform transform, string name, uint unlockLevel,
                Color bgColor, Sprite icon, CharacterFlags pickerRole)
            {
                transform.gameObject.SetActive(true);
                transform.name = Name = name;
                transform.Find("Item").GetComponent<Image>().color = bgColor;
                transform.Find("Item/Name").GetComponent<Text>().text = AppRuntime.StringTable[$"Item.Name:{name}"];
                transform.Find("Item/Icon").GetComponent<Image>().sprite = icon;
                m_unlockLevel = transform.Find("Item/UnlockLevel").gameObject;
                m_unlockLevel.transform.Find("Level").GetComponent<Text>().text =
                    string.Format(AppRuntime.StringTable["ItemListWindow.Level"], unlockLevel);
                m_redPoint = transform.Find("Item/RedPoint").gameObject;
                PickerRole = pickerRole;
            }

            /// <summary>
            /// Write-only; shows or hides the unlock-level overlay.
            /// </summary>
            public bool EnableUnlockLevel
            {
                set { m_unlockLevel.SetActive(value); }
            }

            public bool EnableRedPoint
            {
                // The red point's active state is the only record of whether it is showing, and
                // the toggle handler reads it back.
                get { return m_redPoint.activeSelf; }
                set { m_redPoint.SetActive(value); }
            }

            private GameObject m_unlockLevel;
            private GameObject m_redPoint;
        }
        private List<ItemWedget> m_itemWedgets = new List<ItemWedget>();
        private List<AssetRef<Sprite>> m_iconAssetRefs = new List<AssetRef<Sprite>>();
        private Transform m_scrollRect;
        private GameObject m_selectedCat;
        private GameObject m_selectedMouse;
        private Text m_selectedItemNameText;
        private Text m_introduction;
        private string m_selectedItem;

        /// <summary>
        /// Releases every icon reference loaded for the rows before the base dispose runs.
        /// </summary>
        protected override void OnDispose()
        {
            m_iconAssetRefs.SafeDispose();
            base.OnDispose();
        }

        /// <summary>
        /// Cat|Mouse maps to the common colour. Any other combination, including no flags, throws,
        /// which ends the Initialize coroutine partway through the list.
        /// </summary>
        private Color BgColor(CharacterFlags pickerRole)
        {
            switch (pickerRole)
            {
                case CharacterFlags.Cat | CharacterFlags.Mouse:
                    return m_commonBgColor;
                case CharacterFlags.Cat:
                    return m_catBgColor;
                case CharacterFlags.Mouse:
                    return m_mouseBgColor;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Keeps each asset reference so OnDispose can release it, then returns the loaded sprite.
        /// </summary>
        private Sprite LoadIconSprite(string iconName)
        {
            var path = String.Format(m_iconPath, iconName);
            var assetRef = AppRuntime.AssetDepot.Load<Sprite>(path);
            m_iconAssetRefs.Add(assetRef);
            return assetRef.Asset;
        }
    }
}
