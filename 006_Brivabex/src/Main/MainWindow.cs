/*
 * Runs the main menu screen. Awake collects the children of "Pages" and "Backgrounds" and passes
 * them to EntryWidget, which pairs each page with the same-named button under "EntryBar" and
 * switches between them with tweened highlight animations. StatusWidget shows level, experience
 * and currencies, and RedPointWidget turns named badge objects on or off. BlockLock keeps a
 * reference count on a full-screen mask, so overlapping callers keep input blocked until the last
 * handle is disposed. Button handlers either switch pages or raise C# events for the window's
 * owner, and Start selects "Battle", which needs the entry list that Awake builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Chat;
using Brivabex.Platforms;
using Brivabex.Protocol;
using Brivabex.Protocol.Users;
using Brivabex.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    /// <summary>
    /// Serialized widget fields are wired in the scene, while page, share button and mask
    /// references are found by child path in Awake.
    /// </summary>
    internal class MainWindow : Window
    {
        [SerializeField]
        private EntryWidget m_entries;
        [SerializeField]
        private StatusWidget m_status;
        [SerializeField]
        private RedPointWidget m_redPoint;
        [SerializeField]
        private ChatButtonWidget m_chatButtonWidgetPrefab;

        /// <summary>
        /// Instantiated from m_chatButtonWidgetPrefab in Awake and parented to this window.
        /// </summary>
        private ChatButtonWidget m_chatButton;

        /// <summary>
        /// Found among the "Pages" children by GameObject name; it stays null if no child has that
        /// name.
        /// </summary>
        private BattlePage m_battlePage;
        private HomePage m_homePage;
        private CyclopediaPage m_cyclopediaPage;

        private Transform m_shareButton;

        /// <summary>
        /// m_pages, m_entryBar and their original positions are assigned only on notched devices,
        /// where the orientation callback is also registered.
        /// </summary>
        private RectTransform m_pages;
        private Vector2 m_pagesOriginalPosition;

        private RectTransform m_entryBar;
        private Vector2 m_entryBarOriginalPosition;

        public event Action OnClickGuide;
        public event Action OnClickSettings;
        public event Action OnClickShare;
        public event Action OnClickScan;
        public event Action<string> OnClickEntry;

        private void Awake()
        {
            // Original positions are captured before any shift, so OnDeviceOrientationChange can
            // always return to them instead of adding the offset twice.
            if (UIRoot.GetInstance(true).HasNotch)
            {
                m_pages = transform.Find("Pages").GetComponent<RectTransform>();
                m_pagesOriginalPosition = m_pages.anchoredPosition;
                m_entryBar = transform.Find("EntryBar").GetComponent<RectTransform>();
                m_entryBarOriginalPosition = m_entryBar.anchoredPosition;
                UIHelpers.CheckDeviceOrientation(this, OnDeviceOrientationChange);
            }
            // Enumerating a Transform yields its direct children in hierarchy order; the Select
            // passes each one through unchanged.
            var pages = transform.Find("Pages").Cast<Transform>().Select(p => p).ToArray();
            var pageBackgrounds = transform.Find("Backgrounds").Cast<Transform>().Select(b => b.gameObject).ToArray();
            // This has to run before Start, because Start calls m_entries.Switch on the list built
            // here.
            m_entries.Initialize(transform.Find("EntryBar"), pages, pageBackgrounds);
            foreach (var p in pages)
            {
                switch (p.name)
                {
                    case "Battle":
                        m_battlePage = p.GetComponent<BattlePage>();
                        break;
                    case "Home":
                        m_homePage = p.GetComponent<HomePage>();
                        break;
                    case "Cyclopedia":
                        m_cyclopediaPage = p.GetComponent<CyclopediaPage>();
                        break;
                }
            }

            m_chatButton = Instantiate(m_chatButtonWidgetPrefab, transform);
            m_shareButton = transform.Find("Status/Share");
            m_blockMask = transform.Find("BlockMask").gameObject;
            // The Community entry is switched on only when the client config has a non-empty
            // community URL; otherwise it keeps its authored active state.
            if (!string.IsNullOrEmpty(AppRuntime.ClientConfig.CommunityUrl))
            {
                transform.Find("EntryBar/Community").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// At max level, exp and required exp are both passed as 0, which StatusWidget shows as the
        /// max-level text with a full bar. Below max level it passes, for example, Exp 40 and a
        /// requirement of 100, which gives "40/100".
        /// </summary>
        public void InitializePlayerStatus(PlayerContext player)
        {
            var validExpDisplay = player.Level < Brivabex.Protocol.DataConfig.User.LevelUpExps.MaxLevel;
            m_status.InitialSet(player.Level, validExpDisplay ? player.Exp : 0, validExpDisplay ? Brivabex.Protocol.DataConfig.User.LevelUpExps.GetRequiredExp(player.Level) : 0);
        }

        /// <summary>
        /// "Battle" must match both a page and an entry button name, or GetButton throws; the
        /// curtain window opens after the first page has been selected.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            m_entries.Switch(m_entries.GetButton("Battle"));
            BlackCurtainWindow.Open();
        }

        public EntryWidget Entries { get { return m_entries; } }

        public StatusWidget Status { get { return m_status; } }

        public BattlePage BattlePage { get { return m_battlePage; } }

        public HomePage HomePage { get { return m_homePage; } }

        public CyclopediaPage CyclopediaPage { get { return m_cyclopediaPage; } }

        public RedPointWidget RedPoint { get { return m_redPoint; } }

        public ChatButtonWidget ChatButton { get { return m_chatButton; } }

        public Transform ShareButton { get { return m_shareButton; } }

        /// <summary>
        /// Each call returns a new handle that increments the block count, and the mask stays
        /// visible while any handle is undisposed, so use it with a using block.
        /// </summary>
        public IDisposable Block()
        {
            return new BlockLock(this);
        }

        /// <summary>
        /// Only the two landscape orientations are handled. LandscapeRight restores the captured
        /// positions, LandscapeLeft shifts both rects by NotchOffset, and any other orientation
        /// leaves them as they are.
        /// </summary>
        private void OnDeviceOrientationChange(ScreenOrientation orientation)
        {
            if (orientation == ScreenOrientation.LandscapeRight)
            {
                m_pages.anchoredPosition = m_pagesOriginalPosition;
                m_entryBar.anchoredPosition = m_entryBarOriginalPosition;
            }
            else if (orientation == ScreenOrientation.LandscapeLeft)
            {
                m_pages.anchoredPosition = m_pagesOriginalPosition + NotchOffset;
                m_entryBar.anchoredPosition = m_entryBarOriginalPosition + NotchOffset;
            }
        }

        /// <summary>
        /// The page switches before the event is raised, so listeners already see the new page
        /// active. The name passed is the button's GameObject name, which equals the page name
        /// because EntryWidget looked the button up by page name.
        /// </summary>
        public void Event_OnClickEntryButton(Button button)
        {
            m_entries.Switch(button);
            if (OnClickEntry != null)
            {
                OnClickEntry(button.name);
            }
        }

        /// <summary>
        /// These handlers only forward the click, and with no subscriber the click does nothing.
        /// </summary>
        public void Event_OnClickGuideButton()
        {
            if (OnClickGuide != null)
            {
                OnClickGuide();
            }
        }

        public void Event_OnClickSettingsButton()
        {
            if (OnClickSettings != null)
            {
                OnClickSettings();
            }
        }

        public void Event_OnClickShareButton()
        {
            if (OnClickShare != null)
            {
                OnClickShare();
            }
        }

        public void Event_OnClickScanButton()
        {
            if (OnClickScan != null)
            {
                OnClickScan();
            }
        }

        /// <summary>
        /// Casts the platform's channel to a concrete channel type and opens its web view for the
        /// Community entry.
        /// </summary>
        public void Event_OnClickCommunityButton()
        {
            var channel = (TencentChannel)AppRuntime.Platform.Channel;
            channel.OpenWebView();
        }

        /// <summary>
        /// Holds the entry buttons and the inspector-tuned target values that an active button
        /// animates toward.
        /// </summary>
        [Serializable]
        public class EntryWidget
        {
            /// <summary>
            /// Captures each button's default layout size, colors, positions and sizes at
            /// construction so that deactivation can tween back to them. The button needs a
            /// LayoutElement and children named "Bg", "Icon" and "Title".
            /// </summary>
            public class EntryButton
            {
                private GameObject m_switchTarget;
                private GameObject m_switchTargetBackground;

                private EntryWidget m_entries;

                private LayoutElement m_layout;
                private Vector2 m_buttonDefaultSize;

                private Image m_background;
                private Color m_backgroundDefaultColor;
                private Vector2 m_backgroundDefaultPosition;
                private Vector2 m_backgroundDefaultSize;

                private RectTransform m_icon;
                private Vector2 m_iconDefaultPosition;
                private Vector2 m_iconDefaultSize;

                private Text m_title;
                private Color m_titleDefaultColor;
                private Vector2 m_titleDefaultPosition;

                public EntryButton(Transform t, GameObject switchTarget, GameObject switchTargetBackground, EntryWidget entries)
                {

                    Button = t.GetComponent<Button>();
                    m_switchTarget = switchTarget;
                    m_switchTargetBackground = switchTargetBackground;

                    m_entries = entries;
                    m_layout = t.GetComponent<LayoutElement>();
                    m_buttonDefaultSize = t.GetComponent<RectTransform>().sizeDelta;

                    m_background = t.Find("Bg").GetComponent<Image>();
                    m_backgroundDefaultColor = m_background.color;
                    m_backgroundDefaultPosition = m_background.rectTransform.anchoredPosition;
                    m_backgroundDefaultSize = m_background.rectTransform.sizeDelta;

                    m_icon = t.Find("Icon").GetComponent<RectTransform>();
                    m_iconDefaultPosition = m_icon.anchoredPosition;
                    m_iconDefaultSize = m_icon.sizeDelta;

                    m_title = t.Find("Title").GetComponent<Text>();
                    m_titleDefaultColor = m_title.color;
                    m_titleDefaultPosition = m_title.rectTransform.anchoredPosition;
                }

                public Button Button { get; private set; }

                private bool m_active;
                /// <summary>
                /// Setting the current value again does nothing. Activation sets the colors at once
                /// and tweens v from 0 to 1 over m_switchDuration, lerping each captured default
                /// toward the widget's active values. Deactivation restores the colors and tweens v
                /// from 1 to 0 through the same lerps. The page and its background are toggled at
                /// once, not when the tween ends.
                /// </summary>
                public bool Active
                {
                    set
                    {
                        if (m_active == value)
                        {
                            return;
                        }
                        if (value)
                        {
                            m_background.color = m_entries.m_activeColor;
                            m_title.color = m_entries.m_activeColor;
                            // The getter returns a constant, so each activation tween starts from
                            // the default state, wherever an earlier tween stopped.
                            DOTween.To(() => 0.0f, v =>
                            {
                                m_layout.preferredWidth = Mathf.Lerp(m_buttonDefaultSize.x, m_entries.m_activeButtonSize.x, v);
                                m_layout.preferredHeight = Mathf.Lerp(m_buttonDefaultSize.y, m_entries.m_activeButtonSize.y, v);

                                m_background.rectTransform.anchoredPosition = Vector2.Lerp(m_backgroundDefaultPosition, m_entries.m_activeBgPosition, v);
                                m_background.rectTransform.sizeDelta = Vector2.Lerp(m_backgroundDefaultSize, m_entries.m_activeBgSize, v);

                                m_icon.anchoredPosition = Vector2.Lerp(m_iconDefaultPosition, m_entries.m_activeIconPosition, v);
                                // The icon is scaled rather than resized: with a 64x64 default and
                                // a 96x96 active size, the scale reaches 1.5 on both axes at v =
                                // 1.
                                m_icon.localScale = Vector2.Lerp(Vector2.one, new Vector2(
                                    m_entries.m_activeIconSize.x / m_iconDefaultSize.x,
                                    m_entries.m_activeIconSize.y / m_iconDefaultSize.y), v);

                                m_title.rectTransform.anchoredPosition = Vector2.Lerp(m_titleDefaultPosition, m_entries.m_activeTitlePosition, v);

                            }, 1.0f, m_entries.m_switchDuration);
                        }
                        else
                        {
                            m_background.color = m_backgroundDefaultColor;
                            m_title.color = m_titleDefaultColor;
                            // The mirror of activation: it starts fully at the active values and
                            // lerps back to the captured defaults at v = 0.
                            DOTween.To(() => 1.0f, v =>
                            {
                                m_layout.preferredWidth = Mathf.Lerp(m_buttonDefaultSize.x, m_entries.m_activeButtonSize.x, v);
                                m_layout.preferredHeight = Mathf.Lerp(m_buttonDefaultSize.y, m_entries.m_activeButtonSize.y, v);

                                m_background.rectTransform.anchoredPosition = Vector2.Lerp(m_backgroundDefaultPosition, m_entries.m_activeBgPosition, v);
                                m_background.rectTransform.sizeDelta = Vector2.Lerp(m_backgroundDefaultSize, m_entries.m_activeBgSize, v);

                                m_icon.anchoredPosition = Vector2.Lerp(m_iconDefaultPosition, m_entries.m_activeIconPosition, v);
                                m_icon.localScale = Vector2.Lerp(Vector2.one, new Vector2(
                                    m_entries.m_activeIconSize.x / m_iconDefaultSize.x,
                                    m_entries.m_activeIconSize.y / m_iconDefaultSize.y), v);

                                m_title.rectTransform.anchoredPosition = Vector2.Lerp(m_titleDefaultPosition, m_entries.m_activeTitlePosition, v);
                            }, 0.0f, m_entries.m_switchDuration);
                        }
                        m_switchTarget.SetActive(value);
                        m_switchTargetBackground.SetActive(value);
                        m_active = value;
                    }
                    get { return m_active; }
                }
            }

            /// <summary>
            /// Tuned in the inspector; the zero defaults would shrink an active button toward zero
            /// size.
            /// </summary>
            [SerializeField]
            private float m_switchDuration = 0.2f;

            [SerializeField]
            private Color m_activeColor = Color.white;
            [SerializeField]
            private Vector2 m_activeButtonSize = Vector2.zero;

            [SerializeField]
            private Vector2 m_activeBgPosition = Vector2.zero;
            [SerializeField]
            private Vector2 m_activeBgSize = Vector2.zero;
            [SerializeField]
            private Vector2 m_activeIconPosition = Vector2.zero;
            [SerializeField]
            private Vector2 m_activeIconSize = Vector2.zero;
            [SerializeField]
            private Vector2 m_activeTitlePosition = Vector2.zero;

            /// <summary>
            /// Built in Initialize, with one entry for each page that has a same-named child under
            /// the entry bar.
            /// </summary>
            private EntryButton[] m_entryButtons;

            /// <summary>
            /// The currently active entry, which is null until the first Switch.
            /// </summary>
            private EntryButton m_lastClickedButton;

            private Animator m_animator;

            /// <summary>
            /// Pages without a matching bar button are skipped. Each matched page needs a
            /// background with the same name, or First throws InvalidOperationException. The
            /// Animator on the entry bar receives the switch triggers.
            /// </summary>
            public void Initialize(Transform entryBar, IEnumerable<Transform> pages, IEnumerable<GameObject> pacgeBackgrounds)
            {
                m_animator = entryBar.GetComponent<Animator>();
                m_entryButtons = pages.Select(page => new { page, t = entryBar.Find(page.name) }).Where(a => a.t != null).Select(a => new EntryButton(a.t, a.page.gameObject, pacgeBackgrounds.First(b => b.name == a.page.name), this)).ToArray();
            }

            /// <summary>
            /// First throws InvalidOperationException when no entry button has that name.
            /// </summary>
            public Button GetButton(string entryButtonName)
            {
                return m_entryButtons.First(b => b.Button.name == entryButtonName).Button;
            }

            /// <summary>
            /// An unknown button throws ArgumentException, and the current button returns early, so
            /// the animator trigger never fires twice. Otherwise the previous entry is deactivated,
            /// the new one is activated and a trigger named after the button fires. For example,
            /// with Battle active, a click on Home deactivates Battle, activates Home and sets
            /// trigger "Home".
            /// </summary>
            public void Switch(Button entryButton)
            {
                var entry = m_entryButtons.FirstOrDefault(b => b.Button == entryButton);
                if (entry == null)
                {
                    throw new ArgumentException(string.Format("Unknown clicked button '{0}'", entryButton), "button");
                }
                if (entry == m_lastClickedButton)
                {
                    return;
                }
                if (m_lastClickedButton != null)
                {
                    m_lastClickedButton.Active = false;
                }
                entry.Active = true;
                m_animator.SetTrigger(entryButton.name);
                m_lastClickedButton = entry;
            }
        }

        /// <summary>
        /// A maxExp of 0 marks max level: the text comes from the string table and the bar shows
        /// full. Otherwise the text reads "exp/maxExp" and progress is their ratio, so 30 and 120
        /// give "30/120" and 0.25.
        /// </summary>
        [Serializable]
        public class StatusWidget
        {
            private uint m_level;
            private uint m_exp;
            private uint m_maxExp;

            [SerializeField]
            private Text m_levelText;
            [SerializeField]
            private Text m_expText;
            [SerializeField]
            private CmProgressBar m_expProgress;
            [SerializeField]
            private CurrencyWidget m_currency;
            [SerializeField]
            private Transform m_diamonds;
            [SerializeField]
            private Transform m_gold;

            /// <summary>
            /// Writes the texts directly without animation and creates one currency display each
            /// for diamonds and gold from the m_currency template. Later changes go through SetText
            /// and replay the text animation.
            /// </summary>
            public void InitialSet(uint level, uint exp, uint maxExp)
            {
                m_level = level;
                m_exp = exp;
                m_maxExp = maxExp;
                m_levelText.text = level.ToString();
                m_expText.text = maxExp == 0 ? AppRuntime.StringTable["PlayerInfoWindow.MaxLevel"] : string.Format("{0}/{1}", exp, maxExp);
                CurrencyWidget.Create(m_currency, m_diamonds, CurrencyType.Diamond);
                CurrencyWidget.Create(m_currency, m_gold, CurrencyType.Gold);
                m_expProgress.Progress = maxExp > 0 ? (float)exp / maxExp : 1.0f;
            }

            /// <summary>
            /// The text object must carry a DOTweenAnimation, which is restarted on every change.
            /// </summary>
            private void SetText(Text text, string content)
            {
                text.text = content;
                text.GetComponent<DOTweenAnimation>().DORestart(false);
            }

            /// <summary>
            /// Setting the same level returns early, so the text animation plays only on a real
            /// change.
            /// </summary>
            public uint Level
            {
                get { return m_level; }
                set
                {
                    if (value == m_level)
                    {
                        return;
                    }
                    SetText(m_levelText, value.ToString());
                    m_level = value;
                }
            }

            public uint Exp { get { return m_exp; } }

            /// <summary>
            /// Returns early only when both values are unchanged; a change in either one updates
            /// the text, the stored values and the bar.
            /// </summary>
            public void SetExp(uint exp, uint maxExp)
            {
                if (exp == m_exp && maxExp == m_maxExp)
                {
                    return;
                }
                SetText(m_expText, maxExp == 0 ? AppRuntime.StringTable["PlayerInfoWindow.MaxLevel"] : string.Format("{0}/{1}", exp, maxExp));
                m_exp = exp;
                m_maxExp = maxExp;
                m_expProgress.Progress = maxExp > 0 ? (float)exp / maxExp : 1.0f;
            }
        }

        /// <summary>
        /// Looks up badges by Name. An unknown key is ignored, and with duplicate names only the
        /// first match is toggled.
        /// </summary>
        [Serializable]
        public class RedPointWidget
        {
            [Serializable]
            private class RedPoint
            {
                public GameObject Point;
                public string Name = string.Empty;
            }

            [SerializeField]
            private RedPoint[] m_redPoints;

            public void RedPointChange(string key, bool value)
            {
                var point = m_redPoints.FirstOrDefault(p => p.Name == key);
                if (point != null)
                {
                    point.Point.SetActive(value);
                }
            }
        }

        /// <summary>
        /// The mask is found in Awake, and the count tracks live BlockLock handles.
        /// </summary>
        private GameObject m_blockMask;
        private int m_blockRefCount;

        /// <summary>
        /// The mask turns on when the count goes from 0 to 1 and off when it returns to 0.
        /// Disposing while the count is already 0 throws InvalidOperationException.
        /// </summary>
        private class BlockLock : IDisposable
        {
            private MainWindow m_window;

            public BlockLock(MainWindow window)
            {
                m_window = window;
                if (m_window.m_blockRefCount == 0)
                {
                    m_window.m_blockMask.SetActive(true);
                }
                m_window.m_blockRefCount++;
            }

            public void Dispose()
            {
                if (m_window.m_blockRefCount <= 0)
                {
                    throw new InvalidOperationException("m_blockRefCount <= 0");
                }
                m_window.m_blockRefCount--;
                if (m_window.m_blockRefCount == 0)
                {
                    m_window.m_blockMask.SetActive(false);
                }
            }
        }
    }
}
