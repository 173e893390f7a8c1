/*
 * Runs the treasure chest popup: it binds each slot widget under Content to its child index, fills
 * or clears those widgets from server slot snapshots, and turns slot clicks into tips or the
 * unlock events. The last clicked slot is kept in m_index, and the diamond prompt, the open
 * window, the tips position and the diamond button all act on that slot. Initialize must run first
 * because it caches the child objects every other method reads. Icon sprites are loaded once per
 * name and released on dispose.
 */
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Dvm;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class TreasureChestWindow : Brivabex.UI.PopupWindow
    {
        [SerializeField]
        private Brivabex.UI.CurrencyWidget m_currencyWidgetPrefab;
        /// <summary>
        /// Template used by LoadSprite, where {0} takes the sprite name, so a name "A" loads
        /// "UI/TreasureChestIcons/A.png".
        /// </summary>
        [SerializeField]
        private string m_treasureTemplatePath = "UI/TreasureChestIcons/{0}.png";

        public event Action<uint> OnStartUnlockTreasure;
        public event Action<uint,bool> OnUnlockCompleteTreasure;
        public event Action<uint> OnUnlockIncompleteTreasure;

        private Brivabex.UI.TreasureChestSlotWidget[] m_treasureChestSlots;
        /// <summary>
        /// Loaded icons keyed by sprite name, kept until OnDispose releases them all.
        /// </summary>
        private SortedList<string, AssetRef<Sprite>> m_treasureIconAssetRef = new SortedList<string, AssetRef<Sprite>>();
        /// <summary>
        /// Index of the most recently clicked slot, set before any click handling and read by later
        /// prompts and callbacks.
        /// </summary>
        private uint m_index;

        private GameObject m_tipsWindow;
        private GameObject m_tipsWindowUseDiamondsButton;
        private RectTransform m_tipsWindowRectTransform;
        private Text m_tipsWindowText;
        private Text m_tipsWindowUseDiamondsButtonText;

        public void Initialize(IEnumerable<PackageSnapshot.TreasureSlot> slots,uint diamonds)
        {
            var parent =transform.Find("Diamonds");
            UI.CurrencyWidget.Create(m_currencyWidgetPrefab, parent, CurrencyType.Diamond);

            // Hierarchy order of the widgets defines the slot indexes, which must match the Index
            // values in the server snapshots.
            m_treasureChestSlots = transform.Find("Content").GetComponentsInChildren<Brivabex.UI.TreasureChestSlotWidget>();
            m_tipsWindow = transform.Find("TipsWindow").gameObject;
            m_tipsWindowText = transform.Find("TipsWindow/Grid/Tips").GetComponent<Text>();
            m_tipsWindowUseDiamondsButton = transform.Find("TipsWindow/Grid/UseDiamondsButton").gameObject;
            m_tipsWindowUseDiamondsButtonText = transform.Find("TipsWindow/Grid/UseDiamondsButton/Text").GetComponent<Text>();
            m_tipsWindowRectTransform = m_tipsWindow.GetComponent<RectTransform>();

            for (int i = 0; i < m_treasureChestSlots.Length; i++)
            {
                m_treasureChestSlots[i].Initialize(this, (uint)i);
                m_treasureChestSlots[i].OnClickSlot += Event_OnClickSlot;
            }

            RefreshUI(slots);
        }

        protected override void OnDispose()
        {
            m_treasureIconAssetRef.Values.SafeDispose();
            base.OnDispose();
        }

        public void RefreshUI(IEnumerable<PackageSnapshot.TreasureSlot> slots)
        {
            for(int i = 0; i < m_treasureChestSlots.Length; ++i)
            {
                // Each widget index is looked up among the snapshots: with four widgets and
                // snapshots at indexes 0 and 2, widgets 1 and 3 are reset, and a snapshot whose
                // index has no widget is ignored.
                var slot = slots.FirstOrDefault(s => s.Index == i);
                if (slot == null)
                {
                    m_treasureChestSlots[i].Reset();
                }
                else
                    m_treasureChestSlots[slot.Index].IntializeSlot(slot, LoadSprite(slot.TreasureTemplateId));
            }
        }

        public void ShowUseDiamondsPanel(uint diamonds)
        {
            // Only a result of 0 raises OnUnlockCompleteTreasure, passing true here against the
            // false passed by a completed-slot click in Event_OnClickSlot.
            UI.MessageBox.ShowOkCancel(string.Format(Brivabex.App.AppRuntime.StringTable["TreasureTemplate.UseDiamonds"], diamonds), index =>
            {
                if (index == 0 && OnUnlockCompleteTreasure != null)
                {
                    OnUnlockCompleteTreasure(m_index, true);
                }
            }, null, false);
        }

        public void UpdateSlot(PackageSnapshot.TreasureSlot slot, uint index, uint diamonds)
        {
            // index goes straight into the array, so it must be below the number of slot widgets.
            m_treasureChestSlots[index].UpdateSlot(slot, index, diamonds);
        }

        public void OpenTreasureWindow(IEnumerable<Brivabex.Protocol.Messages.ItemIncreasedEvent> itemIncreasedEvents)
        {
            // The open sprite name is the current icon's sprite name plus "Open", so an icon named
            // "A" loads "UI/TreasureChestIcons/AOpen.png".
            var icon = LoadSprite(m_treasureChestSlots[m_index].Icon.name + "Open");
            var slot = m_treasureChestSlots[m_index];
            TreasureChestOpenWindow.Create(itemIncreasedEvents, icon, slot.Icon);
        }

        private void Event_OnClickSlot(uint index, UI.TreasureChestSlotWidget.SlotState state)
        {
            m_index = index;
            switch (state)
            {
                case UI.TreasureChestSlotWidget.SlotState.None:
                    ShowTipsWindow( Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Tips.EmptySlot"],false);
                    break;
                case UI.TreasureChestSlotWidget.SlotState.NotOpen:
                    // If another slot is already opening the unlock starts at once; otherwise the
                    // player must confirm, and only a result of 0 goes on.
                    var anyIsOpening = m_treasureChestSlots.Any(i => i.State == UI.TreasureChestSlotWidget.SlotState.Opening);
                    if (anyIsOpening)
                    {
                        StartUnlockTreasure();
                    }
                    else
                    {
                        Brivabex.UI.MessageBox.ShowOkCancel(Brivabex.App.AppRuntime.StringTable["TreasureTemplate.ConfirmStartUnlock"],
                            id =>
                            {
                                if (id == 0)
                                {
                                    StartUnlockTreasure();
                                }
                            }, null, false);
                    }
                    break;
                case UI.TreasureChestSlotWidget.SlotState.Opening:
                    if(OnUnlockIncompleteTreasure != null)
                    {
                        OnUnlockIncompleteTreasure(m_index);
                    }
                    break;
                case UI.TreasureChestSlotWidget.SlotState.OpenComplete:
                    if(OnUnlockCompleteTreasure != null)
                    {
                        OnUnlockCompleteTreasure(m_index, false);
                    }
                    break;
            }
        }

        private void StartUnlockTreasure()
        {
            if(OnStartUnlockTreasure != null)
            {
                OnStartUnlockTreasure(m_index);
            }
        }

        public void Event_OnClickCloseButton()
        {
            // Disposing runs OnDispose, which releases every cached icon sprite.
            this.Dispose();
        }

        public void Event_OnUseDiamondsOpenOtherTreasureButton()
        {
            if(OnUnlockIncompleteTreasure != null)
            {
                OnUnlockIncompleteTreasure(m_index);
            }
            CloseTipsWindow();
        }

        /// <summary>
        /// diamonds is only formatted into the button text when showUseDiamondsButton is true.
        /// </summary>
        public void ShowTipsWindow(string message, bool showUseDiamondsButton,string diamonds = null)
        {
            m_tipsWindowText.text = message;
            m_tipsWindowUseDiamondsButton.SetActive(showUseDiamondsButton);
            if (showUseDiamondsButton)
            {
                string text = string.Format(Brivabex.App.AppRuntime.StringTable["TreasureTemplate.OpenOtherTreasure.OpenRightnow"], diamonds);
                m_tipsWindowUseDiamondsButtonText.text = text;
                // Sizes the label box to the preferred width and height of the new text.
                m_tipsWindowUseDiamondsButtonText.rectTransform.sizeDelta = new Vector2(m_tipsWindowUseDiamondsButtonText.preferredWidth, m_tipsWindowUseDiamondsButtonText.preferredHeight);
            }
            // Only x comes from the clicked slot, so the tips window keeps its own height and
            // moves sideways over that slot.
            m_tipsWindowRectTransform.position = new Vector3(m_treasureChestSlots[m_index].RectTransform.position.x, m_tipsWindowRectTransform.position.y, m_tipsWindowRectTransform.position.z);
          
            m_tipsWindow.SetActive(true);
            // Cancelling a pending close restarts the two-second timer, so repeated calls keep the
            // window open until two seconds after the last one; Invoke finds the method by its
            // string name, so renaming CloseTipsWindow breaks this.
            if (IsInvoking("CloseTipsWindow"))
            {
                CancelInvoke("CloseTipsWindow");
            }
            Invoke("CloseTipsWindow", 2);
        }

        private void CloseTipsWindow()
        {
            m_tipsWindow.SetActive(false);
        }

        private void SetText(Text text,string content)
        {
            text.text = content;
            // Expects a DOTweenAnimation on the same object as the text and replays it from the
            // start with the new content.
            text.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart(false);
        }

        public Sprite LoadSprite(string name)
        {
            AssetRef<Sprite> sprite;
            // A name is loaded at most once; later requests return the cached asset, and checking
            // TryGetValue before Add keeps duplicate keys out of the list.
            if(!m_treasureIconAssetRef.TryGetValue(name, out sprite))
            {
                var path = string.Format(m_treasureTemplatePath, name);
                sprite = App.AppRuntime.AssetDepot.Load<Sprite>(path);
                m_treasureIconAssetRef.Add(name, sprite);
            }
            return sprite.Asset;
        }
    }
}
