/*
 * Shows one treasure chest slot and keeps its visuals in step with a SlotState derived from the
 * server snapshot. Initialize caches the child objects and must run first; IntializeSlot then
 * fills name, colours, icon, tips and time, while UpdateSlot refreshes the completion texts or the
 * countdown, clock frame and diamond cost. Every state change goes through the State setter, which
 * switches the border, glow, diamond button, clock and unlock time, and on completion loads the
 * outline sprite through the owning window's LoadSprite. A click reports the slot index and
 * current state to the window.
 */
using Brivabex.Main;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal class TreasureChestSlotWidget : CmBehaviour
    {
        [Serializable]
        private class TreasureNameColor
        {
            public string TreasureName = string.Empty;
            public Color BgColor = Color.black;
            public Color OutlineColor = Color.black;
        }

        [SerializeField]
        private Sprite[] m_clockSprite;
        [SerializeField]
        private TreasureNameColor[] m_nameColors;

        /// <summary>
        /// The numeric order matters: the State setter shows the border from Opening up and the
        /// glow from OpenComplete up, so reordering the values changes what is shown.
        /// </summary>
        public enum SlotState
        {
            None=0,
            NotOpen=1,
            Opening=2,
            OpenComplete=3,
        }

        public event Action<uint, SlotState> OnClickSlot;

        private uint m_index;
        private GameObject m_item;
        private GameObject m_useDiamonds;
        private Text m_name;
        private Image m_nameBgLeft;
        private Image m_nameBgRight;
        private Outline m_nameOutline;
        private Image m_treasureOutline;
        private Image m_icon;
        private Text m_tips;
        private Image m_clock;
        private Text m_unlockTime;
        private Text m_unlockingTime;
        private Text m_useDiamondsNumber;
        private GameObject m_border;
        private GameObject m_treasureGlow;

        private RectTransform m_rectTransform;

        /// <summary>
        /// Next clock frame to show, cycling 0 to 3 across UpdateSlot calls.
        /// </summary>
        private uint m_clockSpriteIndex;
        private CmTween m_clockTween;

        public Sprite Icon { get { return m_icon.sprite; } }
        public RectTransform RectTransform { get { return m_rectTransform; } }
        /// <summary>
        /// Template id of the shown chest, used to build the outline sprite name when the slot
        /// completes.
        /// </summary>
        private string m_treasureName;
        private Main.TreasureChestWindow m_treasureChestWindow;

        public void Initialize(TreasureChestWindow window, uint index)
        {
            m_item = transform.Find("Item").gameObject;
            m_useDiamonds = transform.Find("Item/UseDiamonds").gameObject;
            m_name = transform.Find("Item/Name/Text").GetComponent<Text>();
            m_nameBgLeft = transform.Find("Item/Name/BgLeft").GetComponent<Image>();
            m_nameBgRight = transform.Find("Item/Name/BgRight").GetComponent<Image>();
            m_nameOutline = m_name.GetComponent<Outline>();
            m_icon = transform.Find("Item/Icon").GetComponent<Image>();
            m_tips = transform.Find("Item/Tips").GetComponent<Text>();
            m_clock = transform.Find("Item/Time/Clock/Icon").GetComponent<Image>();
            m_unlockTime = transform.Find("Item/Time/UnlockTime").GetComponent<Text>();
            m_unlockingTime = transform.Find("Item/Time/Clock/UnlockingTime").GetComponent<Text>();
            m_useDiamondsNumber = transform.Find("Item/UseDiamonds/Number").GetComponent<Text>();
            m_border = transform.Find("Border").gameObject;
            m_treasureGlow = transform.Find("Item/TreasureGlow").gameObject;
            m_treasureOutline = transform.Find("Item/Outline").GetComponent<Image>();
            m_rectTransform = transform.GetComponent<RectTransform>();
            m_treasureChestWindow = window;

            // The slot stays hidden until IntializeSlot gives it content.
            m_item.SetActive(false);

            m_index = index;
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(ref m_clockTween);
            base.OnDispose();
        }

        public void IntializeSlot(Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot slot,Sprite sprite)
        {
            string tips = string.Empty;
            string time = string.Empty;
            SlotState state = SlotState.None;

            // Completed is checked before started, so a slot flagged both ways shows as
            // OpenComplete.
            if (slot.IsOpenCompleted)
            {
                tips = Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Tips.OpenComplete"];
                state = SlotState.OpenComplete;
                time = Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Time.ClickOpen"];
            }
            else if(slot.IsOpenStarted)
            {
                tips = Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Tips.OpenStarted"];
                state = SlotState.Opening;
                // Remaining time is the completion timestamp minus the server clock in
                // milliseconds; days fold into the hour field and the hour part is dropped below
                // one hour, so 90061000 ms shows "25:01:01" and 125000 ms shows "02:05".
                var timeSpan = TimeSpan.FromMilliseconds(slot.CompleteOpenTime.Value - ServerTimeHelper.TimestampNow);
                m_unlockingTime.text = string.Format("{0}{1}{2}"
                    , (timeSpan.Hours > 0 || timeSpan.Days > 0) ? (timeSpan.Hours + timeSpan.Days * 24).ToString("D2") + ":" : string.Empty
                    , timeSpan.Minutes.ToString("D2") + ":"
                    , timeSpan.Seconds.ToString("D2"));
            }
            else
            {
                tips = Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Tips.Locked"];
                state = SlotState.NotOpen;
                // OpenMinutes splits into days, hours and minutes, and zero parts are left out:
                // 1500 gives 1 day, 1 hour and 0 minutes, so only the day and hour parts appear,
                // and 0 gives an empty string.
                var openDays = slot.TreasureTemplate.OpenMinutes / 1440;
                var openHours = slot.TreasureTemplate.OpenMinutes / 60 % 24;
                var openMinutes = slot.TreasureTemplate.OpenMinutes % 60;
                time = string.Format("{0}{1}{2}"
                    , openDays > 0 ? openDays.ToString() + Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Time.Days"] : string.Empty
                    , openHours > 0 ? openHours.ToString() + Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Time.Hours"] : string.Empty
                    , openMinutes > 0 ? openMinutes.ToString() + Brivabex.App.AppRuntime.StringTable["TreasureTemplate.Time.Minnutes"] : string.Empty);
            }
            //根据宝箱设置名字背景和字体边框的颜色
            var nameColor = m_nameColors.First(c => c.TreasureName == slot.TreasureTemplateId);
            // First throws when no colour entry matches the template id, so m_nameColors needs an
            // entry for every template the slot can show.
            m_nameBgLeft.color
                = m_nameBgRight.color = nameColor.BgColor;
            m_nameOutline.effectColor = nameColor.OutlineColor;
            // The display name comes from the string table key "TreasureTemplate.Name:" followed
            // by the template id.
            var name = Brivabex.App.AppRuntime.StringTable[string.Format("TreasureTemplate.Name:{0}", slot.TreasureTemplateId)];

            m_name.text = name;
            m_treasureName = slot.TreasureTemplateId;
            m_icon.sprite = sprite;
            m_icon.SetNativeSize();
            m_tips.text = tips;
            m_unlockTime.text = time;

            // Set after m_treasureName because the setter builds the outline sprite name from it
            // when the state is OpenComplete.
            State = state;

            if (!m_item.activeSelf)
            {
                m_item.SetActive(true);
            }
        }

        /// <summary>
        /// Going back to None also clears the outline sprite, so the next completion in this slot
        /// loads the outline again and repeats the one-time setup.
        /// </summary>
        public void Reset()
        {
            if (m_item.activeSelf)
            {
                m_item.SetActive(false);
            }
            State = SlotState.None;
        }

        public void Event_OnClickSlot()
        {
            if (OnClickSlot != null)
            {
                // Reports the stored state, which is whatever the last IntializeSlot, UpdateSlot
                // or Reset set.
                OnClickSlot(m_index, State);
            }
        }

        public void UpdateSlot(Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot slot, uint index, uint diamonds)
        {
            // A null snapshot only sets None; unlike Reset it leaves m_item's active state as it
            // is.
            if(slot == null)
            {
                State = SlotState.None;
                return;
            }
            if (slot.IsOpenCompleted)//如果宝箱已经打开
            {
                //打开状态设置为打开完成
                State = SlotState.OpenComplete;
                
                m_tips.text = App.AppRuntime.StringTable["TreasureTemplate.Tips.OpenComplete"];
                m_unlockTime.text = App.AppRuntime.StringTable["TreasureTemplate.Time.ClickOpen"];
            }
            else//如果宝箱未打开
            {
                // Any slot that is not completed is handled as counting down and reads
                // CompleteOpenTime, so callers pass slots that have started opening; State is not
                // changed on this path.
                var timeSpan = TimeSpan.FromMilliseconds(slot.CompleteOpenTime.Value - ServerTimeHelper.TimestampNow);

                //显示解锁时间
                string time = string.Format("{0}{1}{2}"
                    ,(timeSpan.Hours>0||timeSpan.Days>0)? (timeSpan.Hours+timeSpan.Days*24).ToString("D2") + ":" : string.Empty
                    , timeSpan.Minutes.ToString("D2") + ":"
                    , timeSpan.Seconds.ToString("D2"));

                m_unlockingTime.text = time;
                PlayClockAnimation();
                //设置“立即开启”按钮消耗钻石数量
                m_useDiamondsNumber.text = string.Format( App.AppRuntime.StringTable["TreasureTemplate.OpenRightnow"], diamonds.ToString());
                m_useDiamondsNumber.rectTransform.sizeDelta = new Vector2(m_useDiamondsNumber.preferredWidth, m_useDiamondsNumber.preferredHeight);
            }
        }

        private void PlayClockAnimation()
        {
            // Shows the current frame, then advances; after frame 3 the index returns to 0.
            m_clock.sprite = m_clockSprite[m_clockSpriteIndex++];
            if(m_clockSpriteIndex >= 4)
            {
                m_clockSpriteIndex = 0;
            }

            // Shakes the clock scale for 0.2 seconds with strength 1, vibrato 10, randomness 90
            // and fade-out; the new tween replaces the one held in m_clockTween.
            m_clockTween = m_clock.rectTransform.DOShakeScale(0.2f, 1f, 10, 90, true);
        }

        private SlotState m_state;
        /// <summary>
        /// Every assignment reruns the switches below, even when the value is unchanged.
        /// </summary>
        public SlotState State {
            get { return m_state; }
            set
            {
                m_state = value;
                switch (m_state)
                {
                    case SlotState.None:
                        m_treasureOutline.sprite = null;
                        m_treasureOutline.gameObject.SetActive(false);
                        break;
                    case SlotState.NotOpen: break;
                    case SlotState.Opening: break;
                    case SlotState.OpenComplete:
                        {
                            // A set outline sprite marks that this runs once per chest: the border
                            // tween is rewound and removed the first time a chest completes.
                            if(m_treasureOutline.sprite == null)
                            {
                                m_treasureOutline.sprite = m_treasureChestWindow.LoadSprite(m_treasureName + "Outline");
                                m_treasureOutline.SetNativeSize();
                                m_treasureOutline.gameObject.SetActive(true);
                                var borderAnim = m_border.GetComponent<DOTweenAnimation>();
                                if (borderAnim != null)
                                {
                                    borderAnim.DORewind();
                                    GameObject.Destroy(borderAnim);
                                }
                            }
                            break;
                        }
                    default: break;
                }
                // Border for Opening and OpenComplete, glow only for OpenComplete, diamond button
                // and clock only for Opening, and the unlock time for every state but Opening; for
                // NotOpen only the unlock time of these is shown.
                m_border.SetActive(m_state >= SlotState.Opening);
                m_treasureGlow.SetActive(m_state >= SlotState.OpenComplete);
                m_useDiamonds.SetActive(m_state == SlotState.Opening);
                m_clock.transform.parent.gameObject.SetActive(m_state == SlotState.Opening);
                m_unlockTime.gameObject.SetActive(!(m_state == SlotState.Opening));
            }
        }
    }
}
