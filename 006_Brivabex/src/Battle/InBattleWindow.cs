/*
 * Drives the in-battle heads-up display. Awake applies a saved or default button layout,
 * instantiates prefab widgets into named holders and binds nested widget classes to child
 * transforms found by path. Game logic pushes state through public hook methods that each forward
 * to one widget, while LateUpdate advances the barrage, perception arrows, minimap, character bars
 * and QTE bar after world objects have moved. Widgets share the window's canvas for world-to-UI
 * projection and its sprite cache; their coroutines run on the window, and their tweens are
 * released in OnDispose. PreloadSprite must precede LoadPortraitSprite, and the item-effect,
 * map-icon and perception-arrow initializers must precede their updates.
 */
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Bundles;
using Brivabex.Main;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using static Brivabex.Protocol.DataConfig;
using Brivabex.UI;
using DG.Tweening;
using Dvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CP = Brivabex.Protocol.Battle;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    /// <summary>
    /// The window holds two kinds of widget. Serializable nested classes get their tuning from the
    /// inspector and are bound to transforms in Awake. Plain nested classes are constructed in
    /// Awake from transforms alone.
    /// </summary>
    internal class InBattleWindow : Window
    {
        #region Enums
        /// <summary>
        /// These names double as child object names under CustomLayout, because
        /// GetButtonRectTransform looks up "CustomLayout/{type}". Renaming a member without
        /// renaming the matching object breaks that lookup. ButtonHintWidget also keys its hint
        /// bubbles by this value and picks the refusal sound from it.
        /// </summary>
        public enum ButtonType
        {
            Run,
            Skill,
            Item,
            Qte
        }

        /// <summary>
        /// Chooses both the icon source in PerceptionArrowWidget.UpdateItems and the placement rule
        /// in UpdateArrow. Character always uses the ring around the screen centre. Cheese and
        /// CheeseLamp switch to a pointing arrow once the target is on screen.
        /// </summary>
        public enum PerceptionArrowType
        {
            Character, 
            Cheese, 
            CheeseLamp
        }

        /// <summary>
        /// Decides how a minimap Icon is built. Character uses the player template, with camp,
        /// frame, carried-cheese and dead markers. Every other value uses the element template,
        /// with bulb, cheese-window and special-cheese markers.
        /// </summary>
        public enum UIMapIconType
        {
            Character, 
            Cheese, 
            CheeseStorageSpot, 
            Lamp
        }

        public enum GameOverReason
        {
            TimeOutCatWin,
            TimeOutMouseWin,
            TimeOutDraw,
            CatGetMaxScore,
            MouseGetMaxScore,
            MouseAllDead
        }

        /// <summary>
        /// In SkillWidget.SetQteButtonStatus, Invalid hides the QTE button and any other value
        /// shows it. The icon gets the disabled material unless the value is Available.
        /// </summary>
        public enum QteButtonStatus
        {
            Invalid,
            Available,
            Unavailable
        }

        /// <summary>
        /// In SetRunButtonStatus, Invalid hides the run button and Unavailable greys it. Abortable
        /// swaps the run icon for the abort icon, and Availiable simply shows the button.
        /// </summary>
        public enum RunButtonStatus
        {
            Invalid,
            Availiable,
            Unavailable,
            Abortable
        }

        /// <summary>
        /// Each value maps to one case of SkillWidget.SetItemButtonStatus, and any other value
        /// throws ArgumentException there. CanAbortable and CantAbortable both show the abort icon;
        /// they differ only in whether it is greyed.
        /// </summary>
        public enum ItemButtonStatus
        {
            Invalid,
            None,
            Availiable,
            Unavailable,
            CanAbortable,
            CantAbortable
        }

        /// <summary>
        /// Read by SkillItem.SetSkillStatus. Hammer replaces the skill icon with the hammer sprite,
        /// CD greys the icon and fills the cooldown mask, and SecondTrigger shows the trigger
        /// marker over the current icon.
        /// </summary>
        public enum SkillButtonStatus
        {
            Invalid,
            Hammer,
            CD,
            Available,
            Unavailable,
            Abortable,
            SecondTrigger
        }

        /// <summary>
        /// The member name becomes the folder in PreloadSprite's path
        /// "UI/Packing/Icons/{type}/{icon}.png". Portraits must therefore match the folder that
        /// LoadPortraitSprite reads without loading.
        /// </summary>
        public enum SpriteType
        {
            Skills,
            Portraits,
            Items
        }

        /// <summary>
        /// Chooses the suffix that TrimName appends. None adds nothing, while Offline appends the
        /// localized offline text and reserves room for it in the width budget.
        /// </summary>
        private enum CharacterNamePostfix
        {
            None,
            Offline
        }
        #endregion

        #region Inspector

        /// <summary>
        /// Name colour used while a player's ConnectionManager reports them as disconnected.
        /// Reconnecting restores the team's name colour from the character widget's TeamConfig.
        /// </summary>
        [SerializeField] private Color m_offlineColor = Color.gray;

        #region Preload
        /// <summary>
        /// Fraction of the eat-cheese progress treated as a lead-in.
        /// InitializeEatCheeseAnnulusAnimation passes it to the annulus, which remaps progress so
        /// the ring only starts filling after this fraction has passed.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float m_eatDelayProgress = 0.3f;
        #endregion

        #region Widgets
        /// <summary>
        /// These instances already carry their inspector values. Awake only binds them to their
        /// child transforms by calling their Initialize methods.
        /// </summary>
        [SerializeField] private BarrageWidget m_barrageWidget;
        [SerializeField] private UIMapWidget m_mapWidget;
        [SerializeField] private EnemyWarningWidget m_enemyWarningWidget;
        [SerializeField] private PerceptionArrowWidget m_perceptionArrowWidget;
        [SerializeField] private PingWidget m_pingWidget;
        [SerializeField] private CharacterInfoWidget m_characterInfoWidget;
        [SerializeField] private SkillWidget m_skillWidget;
        [SerializeField] private ButtonHintWidget m_buttonHintWidget;
        [SerializeField] private StageSwitchHintWidget m_stageSwitchHintWidget;

        /// <summary>
        /// Prefabs instantiated once in Awake into their holder objects. The copies are kept in the
        /// fields below and exposed through the read-only properties.
        /// </summary>
        [SerializeField] private GameStatusWidget m_gameStatusWidgetPrefab;
        [SerializeField] private PersonalScoreDetailWidget m_personalScoreDetailWidgetPrefab;
        [SerializeField] private FastMessageSendWidget m_fastMessageSendWidgetPrefab;
        [SerializeField] private FastMessageViewWidget m_fastMessageViewWidgetPrefab;

        private GameStatusWidget m_gameStatusWidget;
        private PersonalScoreDetailWidget m_personalScoreDetailWidget;
        private FastMessageSendWidget m_fastMessageSendWidget;
        private FastMessageViewWidget m_fastMessageViewWidget;

        private AnnulusWidget m_annulusWidget;
        private CountDownHintWidget m_countDownHintWidget;
        private StatisticsWidget m_statisticsWidget;
        private QteWidget m_qteWidget;
        private EnergyWidget m_energyWidget;
        private FlyScoreWidget m_flyScoreWidget;
        #endregion

        /// <summary>
        /// When true, Awake moves and rescales the CustomLayout children from a stored layout JSON
        /// before any widget reads their positions.
        /// </summary>
        [SerializeField] private bool m_enableCustomLayout = true;
        #endregion


        #region Events
        /// <summary>
        /// Raised only when the player confirms the exit dialog with button index 0.
        /// </summary>
        public event Action OnExit;
        /// <summary>
        /// Raised after the statistics panel has been switched on from the settings window.
        /// </summary>
        public event Action OnOpenStatistics;
        /// <summary>
        /// The argument is true when the voice button's disable overlay has just been hidden, which
        /// means voice is now switched on.
        /// </summary>
        public event Action<bool> OnClickGVoiceButton;
        #endregion


        #region Fields
        /// <summary>
        /// Supplies item sprites to LoadItemSprite. It must be set through
        /// InitializeItemEffectsConfig before the item button receives a non-null item.
        /// </summary>
        private ItemEffectsConfig m_itemEffectsConfig;
        private UIRoot m_root;
        private SfxPlayer m_audio;
        /// <summary>
        /// Rect of the root UI object. Its size converts viewport coordinates into anchored
        /// positions for the arrows, name bars and QTE bar, and into the canvas units used for
        /// arrow distances.
        /// </summary>
        private RectTransform m_canvas;
        private GameObject m_lastMouseHint;
        /// <summary>
        /// At most one message box is kept. The exit, result and permission paths each dispose the
        /// previous box before showing a new one.
        /// </summary>
        private MessageBox m_messageBox;
        private InBattleSettingsWindow m_settingsPanel;
        private GameObject m_mouseGhostEffect;
        private GameObject m_gVoiceDisable;

        /// <summary>
        /// The localized offline suffix is measured once in Awake, so TrimName does not measure it
        /// again on every name refresh.
        /// </summary>
        private string m_offlinePostfix;
        private float m_offlinePostfixLength;

        /// <summary>
        /// Sprite cache keyed by full asset path. Every entry stays loaded until OnDispose releases
        /// them all together.
        /// </summary>
        private Dictionary<string, AssetRef<Sprite>> m_assetRefs;
        /// <summary>
        /// Set only by SetSingleMode. While single mode is on and Time.timeScale is 0, the settings
        /// window cannot open. The flag is also passed to that window.
        /// </summary>
        private bool m_isSingleMode;
        private bool m_canExit;
        #endregion


        #region Properties
        public GameStatusWidget GameStatusWidget { get { return m_gameStatusWidget; } }
        public PersonalScoreDetailWidget PersonalScoreDetailWidget { get { return m_personalScoreDetailWidget; } }
        public FastMessageSendWidget FastMessageSendWidget { get { return m_fastMessageSendWidget; } }
        public FastMessageViewWidget FastMessageViewWidget { get { return m_fastMessageViewWidget; } }
        /// <summary>
        /// Exposes the ping widget's inspector flag to callers. The window itself never reads it.
        /// </summary>
        public bool UsePing { get { return m_pingWidget.UsePing; } }
        #endregion


        #region MonoCallbacks
        /// <summary>
        /// The layout must be applied before the widgets below initialise. SkillWidget.Initialize
        /// copies the Skill button's anchored position and scale onto SkillCooldown, and hint
        /// bubbles are later placed at the buttons' positions, so both need the final layout.
        /// </summary>
        private void Awake()
        {
            if (m_enableCustomLayout)
            {
                // Prefers the user's stored battle layout. It falls back to the client default
                // when no user is present or the stored string is null or empty.
                LoadLayout((AppRuntime.User != null) && !string.IsNullOrEmpty(AppRuntime.User.Entity.Battle.BattleLayout)
                    ? AppRuntime.User.Entity.Battle.BattleLayout
                    : AppRuntime.ClientConfig.DefaultBattleLayoutJson);
            }

            m_root = UIRoot.GetInstance();

            // On notched screens, elements are moved by the negated NotchOffset. The minimap below
            // receives the opposite sign and so moves the other way.
            Vector2 notchOffset = UIRoot.GetInstance().HasNotch ? -NotchOffset : Vector2.zero;

            m_audio = GetComponent<SfxPlayer>();
            // Created before anything can call PreloadSprite, and relied on by OnDispose to
            // release all loaded sprites.
            m_assetRefs = new Dictionary<string, AssetRef<Sprite>>();

            // GameStatus
            m_gameStatusWidget = Instantiate(m_gameStatusWidgetPrefab, transform.Find("GameStatusHolder"));
            m_gameStatusWidget.name = "GameStatusWidget";
            m_gameStatusWidget.Initialize();
            // Pressing the detail area shows the personal score list and releasing it hides the
            // list again. The option button opens the in-battle settings window.
            m_gameStatusWidget.OnPointerDownDetail += OnPointerDownDetail;
            m_gameStatusWidget.OnPointerUpDetail += OnPointerUpDetail;
            m_gameStatusWidget.OnClickOptionButton += OnOpenSettingWindow;

            // ScoreDetail
            m_personalScoreDetailWidget =
                Instantiate(m_personalScoreDetailWidgetPrefab, transform.Find("PersonalScoreDetailHolder"));

            // FastMessageSend
            m_fastMessageSendWidget =
                Instantiate(m_fastMessageSendWidgetPrefab, transform.Find("FastMessageSendHolder"));
            m_fastMessageSendWidget.InitializeAudio(m_audio);

            // FastMessageView
            m_fastMessageViewWidget =
                Instantiate(m_fastMessageViewWidgetPrefab, transform.Find("FastMessageViewHolder"));

            // These widgets are plain classes built directly from their transforms. The QTE and
            // fly-score widgets also keep the window, for projecting to the canvas and for
            // reaching the status widget.
            m_annulusWidget = new AnnulusWidget(transform.Find("TimerAnnulus"));
            m_countDownHintWidget = new CountDownHintWidget(transform.Find("CountDownHint"));
            m_statisticsWidget = new StatisticsWidget(transform.Find("DebugInfo"), notchOffset);

            m_qteWidget = new QteWidget(this, transform.Find("QteBar"));
            m_energyWidget = new EnergyWidget(transform.Find("StageProgress"));
            m_flyScoreWidget = new FlyScoreWidget(this, transform.Find("FlyScoreHint"));

            m_barrageWidget.Initialize(transform.Find("Barrage"));
            m_enemyWarningWidget.Initialize(transform.Find("LomoMask"));
            // notchOffset is already negated, so -notchOffset shifts the minimap by +NotchOffset,
            // the opposite way to the statistics panel.
            m_mapWidget.InitializeMap(transform.Find("MiniMap"), this, -notchOffset);
            m_pingWidget.Initialize(transform.Find("Ping"));
            m_characterInfoWidget.Initialize(this, transform.Find("CharacterBars"));
            m_skillWidget.Initialize(transform.Find("CustomLayout"), this);
            m_buttonHintWidget.Initialize(transform.Find("ButtonInputHints"), this);
            m_stageSwitchHintWidget.Initialize(transform.Find("StageSwitchHint"));

            m_canvas = UIRoot.GetInstance().GetComponent<RectTransform>();
            m_lastMouseHint = transform.Find("LastMouseHint").gameObject;
            m_mouseGhostEffect = transform.Find("MouseGhostEffect").gameObject;
            m_gVoiceDisable = transform.Find("GVoiceButton/Disable").gameObject;
            // The disable overlay starts visible, so voice begins switched off and the first
            // permitted click turns it on.
            m_gVoiceDisable.SetActive(true);

            m_offlinePostfix = AppRuntime.StringTable["InBattleWindow.Offline"];
            // TrimName reserves this value, which is one unit less than the suffix's measured
            // width, whenever an offline name is trimmed.
            m_offlinePostfixLength = GetStringLength(m_offlinePostfix) - 1;

            // When the ring fills completely, the annulus raises its finish event, and this
            // handler resets it through StopAnnulusAnimation. OnDispose detaches the handler
            // again.
            m_annulusWidget.OnAnnulusAnimationFinish += StopAnnulusAnimation;
            m_buttonHintWidget.InitializeAudio(m_audio);

            // The voice button and the quick-message holder get the same notch shift that the
            // statistics panel received in its constructor.
            transform.Find("GVoiceButton").GetComponent<RectTransform>().anchoredPosition += notchOffset;
            transform.Find("FastMessageSendHolder").GetComponent<RectTransform>().anchoredPosition += notchOffset;
        }

        protected override void Start()
        {
            base.Start();
            // Becoming the first sibling makes this window render beneath later siblings under the
            // same parent, such as dialogs opened over the battle.
            transform.SetAsFirstSibling();
        }

        protected override void OnDispose()
        {
            m_annulusWidget.OnAnnulusAnimationFinish -= StopAnnulusAnimation;
            // Releases every sprite reference loaded through PreloadSprite, including the
            // portraits that the minimap and perception arrows read from the cache.
            DisposableObject.SafeDispose(m_assetRefs.Values);
            m_enemyWarningWidget.Dispose();
            m_characterInfoWidget.Dispose();
            m_qteWidget.Dispose();
            DisposableObject.SafeDispose(ref m_messageBox);
            DisposableObject.SafeDispose(ref m_settingsPanel);
            m_countDownHintWidget.Dispose();
            m_flyScoreWidget.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Unity calls LateUpdate after every Update of the frame. Widgets that project world
        /// positions therefore see this frame's final pawn and camera positions.
        /// </summary>
        private void LateUpdate()
        {
            m_barrageWidget.Update();
            m_perceptionArrowWidget.Update();
            m_mapWidget.Update();
            m_characterInfoWidget.Update();
            m_qteWidget.Update();
        }
        #endregion


        #region InstanceMethods
        /// <summary>
        /// Hides every direct child except the character bars. When closeStatistics is false, the
        /// debug statistics panel is left as it is. Children are only deactivated, never destroyed,
        /// so callers can switch them on again.
        /// </summary>
        public void CloseAllUI(bool closeStatistics = true)
        {
            foreach(Transform child in transform)
            {
                if(child.name == "CharacterBars")
                    continue;

                if(!closeStatistics && child == m_statisticsWidget.Transform)
                    continue;

                child.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Coroutine run at the end of a match. It hides the HUD except the character bars,
        /// minimap, status and countdown, then shows the result text through the countdown widget.
        /// It finally yields the tap-to-continue window.
        /// </summary>
        public IEnumerator GameOver(GameResultType result, GameWinReason? reason, BattleTeamId? id)
        {            
            foreach(Transform child in transform)
            {
                if(child.name == "CharacterBars" || 
                   child.name == "MiniMap" || 
                   child.name == "GameStatus" || 
                   child.name == "CountDownHint")
                   continue;

                child.gameObject.SetActive(false);
            }

            // Closes any open dialog, such as the exit confirmation, before the result is shown.
            DisposableObject.SafeDispose(ref m_messageBox);

            var message = string.Empty;
            // A tie uses a fixed string. Any other result builds the key from the reason's enum
            // name and formats it with the localized team name. For example, team Red fills {0}
            // from "InBattleWindow.Team.Red".
            if(result == GameResultType.Tie)
            {
                message = AppRuntime.StringTable[$"InBattleWindow.Result.Tie"];
            }
            else
            {
                var key = $"InBattleWindow.Result.{reason}";
                message = string.Format(AppRuntime.StringTable[key],
                    AppRuntime.StringTable[$"InBattleWindow.Team.{id}"]);
            }

            m_countDownHintWidget.ShowGameOverResult(message);

            // The coroutine yields whatever TapToContinueWindow.Create returns. The callback
            // passed to it hides the countdown holder, and the result text with it.
            yield return TapToContinueWindow.Create(() =>
            {
                transform.Find("CountDownHint").gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Applies a stored layout to CustomLayout's direct children, matched by name. Elements
        /// with no matching child are logged and skipped, and children with no element keep their
        /// prefab placement.
        /// </summary>
        private void LoadLayout(string json)
        {
            var layout = BattleLayout.Load(json);
            var layoutItems = transform.Find("CustomLayout").Cast<Transform>().Select(t => t.GetComponent<RectTransform>()).ToArray();
            foreach(var element in layout.Elements)
            {
                var match = layoutItems.FirstOrDefault(x => x.name == element.Name);
                if(match == null)
                {
                    this.LogWarning("Can't find the layout item '{0}'", element.Name);
                    continue;
                }

                Vector2 position;
                float width;
                element.Apply(out position, out width);

                match.anchoredPosition = position;
                // Scaling is uniform because the element stores only a target width. A child
                // authored 200 wide with a stored width of 300 gets scale 1.5 on every axis, so
                // its height follows proportionally.
                float scale = width / match.sizeDelta.x;
                match.localScale = Vector3.one * scale;

                // The joystick arrow is sized from its container, so it is updated after the
                // container has been rescaled.
                if(element.Name == "Joystick")
                {
                    match.Find("Root/VirtualJoyStick").GetComponent<VirtualJoystick>().SetArrowScale(match);
                }
            }
        }

        public void InitializeItemEffectsConfig(ItemEffectsConfig itemEffectsConfig)
        {
            m_itemEffectsConfig = itemEffectsConfig;
        }

        /// <summary>
        /// Loads each path once and returns the cached asset on later calls. For example, ("Foo",
        /// Portraits) resolves to "UI/Packing/Icons/Portraits/Foo.png". Portraits must be loaded
        /// here before LoadPortraitSprite asks for them.
        /// </summary>
        public Sprite PreloadSprite(string icon, SpriteType type)
        {
            string path = string.Format("UI/Packing/Icons/{0}/{1}.png", type, icon);
            AssetRef<Sprite> assetRef;
            if(!m_assetRefs.TryGetValue(path, out assetRef))
            {
                assetRef = AppRuntime.AssetDepot.Load<Sprite>(path);
                m_assetRefs.Add(path, assetRef);
            }
            return assetRef.Asset;
        }

        /// <summary>
        /// World position of the item button after the custom layout has been applied.
        /// </summary>
        public Vector3 ItemButtonPosition()
        {
            return transform.Find("CustomLayout/Item").position;
        }

        #region Portrait

        /// <summary>
        /// Reads only the cache and builds the same path that PreloadSprite(icon,
        /// SpriteType.Portraits) does. The dictionary indexer throws KeyNotFoundException when that
        /// portrait was never preloaded.
        /// </summary>
        public Sprite LoadPortraitSprite(string icon)
        {
            string path = string.Format("UI/Packing/Icons/Portraits/{0}.png", icon);
            return m_assetRefs[path].Asset;
        }

        #endregion


        #region ItemSprite
        /// <summary>
        /// Looks up the item sprite by item template id. It requires InitializeItemEffectsConfig to
        /// have run first.
        /// </summary>
        private Sprite LoadItemSprite(string icon)
        {
            return m_itemEffectsConfig.GetItemConfig(icon).ItemSprite;
        }
        #endregion


        #region Utility
        private bool IndexOfListIsLegal(int index, int listCount)
        {
            // Accepts 0 through listCount - 1. For a count of 3 it accepts 0, 1 and 2 and rejects
            // -1 and 3.
            return index < listCount && index >= 0;
        }

        /// <summary>
        /// Uses the position of the TransformPawn in the transform's Context when there is one, and
        /// otherwise the transform's predicted position. hasTransform tells the caller which source
        /// was used; character perception arrows smooth only the predicted case.
        /// </summary>
        private static Vector2 GetPawnPosition(CP.Transform t, out bool hasTransform)
        {
            var pawn = t.Context as TransformPawn;
            hasTransform = pawn != null;
            if(hasTransform)
                return pawn.transform.position;

            return t.GetPredictivePosition().AsUnity();
        }

        /// <summary>
        /// Maps a world point into coordinates centred on the canvas by scaling the 0..1 viewport
        /// by the canvas size and subtracting half of it. On a 1920×1080 canvas, viewport (0.75,
        /// 0.5) gives (480, 0), and the screen centre gives (0, 0).
        /// </summary>
        private static Vector2 GetUIPosition(Vector3 worldPosition, RectTransform canvas)
        {
            var uiPos = (Vector2)Camera.main.WorldToViewportPoint(worldPosition);
            var position = new Vector2(uiPos.x * canvas.rect.width - canvas.rect.width / 2,
                uiPos.y * canvas.rect.height - canvas.rect.height / 2);
            return position;
        }

        private static Vector2 GetUIOffset(Vector3 worldOffset, RectTransform canvas)
        {
            // Projects the camera position plus the offset. When the camera's own position
            // projects to the viewport centre, the result is the offset itself in canvas units;
            // character bars use this to place the AP bar.
            return GetUIPosition(Camera.main.transform.position + worldOffset, canvas);
        }

        private bool IsInScreen(Vector2 position)
        {
            // Compares against half the reference resolution with strict bounds, so a point
            // exactly on an edge counts as off screen. Positions must be in the centred space
            // produced by GetUIPosition.
            var size = m_root.ReferenceResolution;

            return position.x > -size.x / 2 && position.y > -size.y / 2 &&
                   position.x < size.x / 2 && position.y < size.y / 2;
        }

        /// <summary>
        /// Shortens a name so that its width, measured by GetStringLength, plus the suffix's
        /// reserved width fits within maxLength. Names that already fit get the suffix appended
        /// unchanged.
        /// </summary>
        private string TrimName(string name, float maxLength, CharacterNamePostfix state)
        {
            float postfixLength;
            string postfix;

            switch(state)
            {
                // Any enum value without a case throws NotSupportedException.
                default:
                    throw new NotSupportedException(state.ToString());

                case CharacterNamePostfix.None:
                    postfix = string.Empty;
                    postfixLength = 0;
                    break;

                case CharacterNamePostfix.Offline:
                    postfix = m_offlinePostfix;
                    postfixLength = m_offlinePostfixLength;
                    break;
            }

            float length = GetStringLength(name);
            // Example: "abcdefghijklmnopqr" has 18 letters, so it is 9 units wide against a limit
            // of 8 with no suffix. The budget becomes 8 - 0 - 1 = 7. Each letter costs 0.5, so the
            // budget turns negative at index 14, and the first 14 letters plus "..." are returned.
            // A name exactly 8 units wide is returned untouched.
            if(length + postfixLength > maxLength)
            {
                length = maxLength - postfixLength - 1; // '...'
                int index = 0;
                for(; index < name.Length; ++index)
                {
                    length -= GetCharLength(name[index]);
                    if(length < 0)
                        break;
                }
                return string.Format("{0}...{1}", name.Substring(0, index), postfix);
            }
            return name + postfix;
        }
        #endregion
        #endregion


        #region Debugs
        /// <summary>
        /// Width measure used for names. ASCII letters and digits count half a unit, and every
        /// other character, including spaces and punctuation, counts a whole unit. For example,
        /// "Ab1" measures 1.5.
        /// </summary>
        private static float GetStringLength(string text)
        {
            float length = 0;
            for(int index = 0; index < text.Length; ++index)
            {
                length += GetCharLength(text[index]);
            }
            return length;
        }

        private static float GetCharLength(char c)
        {
            return char.IsDigit(c) || CharIsEnglishLetter(c) ? .5f : 1f;
        }

        /// <summary>
        /// Only the 52 unaccented ASCII letters count as narrow. Accented and full-width letters
        /// fall through to full width.
        /// </summary>
        private static bool CharIsEnglishLetter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }
        #endregion


        #region Hooks
        public void SetCountDownHintTime(TimeSpan remainTime, float countDownHintSeconds, bool isGameStarted)
        {
            // The window's audio player is passed along so the countdown widget can play the
            // per-second tick.
            m_countDownHintWidget.CheckTime(remainTime, countDownHintSeconds, isGameStarted, m_audio);
        }

        public void ShowCountDownHint(string message)
        {
            // The countdown number is later moved to the game status widget's countdown position.
            m_countDownHintWidget.ShowTips(message, m_gameStatusWidget.CountDownPosition);
        }

        public void InitSkill(Sprite icon)
        {
            m_skillWidget.SetSkillIcon(icon);
        }

        public void SetSkillStatus(SkillButtonStatus status, float? cdProgress)
        {
            m_skillWidget.SetSkillStatus(status, cdProgress);
        }

        public void UpdatePing(uint delay)
        {
            m_pingWidget.UpdatePing(delay);
        }

        public void SetStatistics(IPEndPoint server, ulong userId)
        {
            m_statisticsWidget.SetStatistics(server.ToString(), userId.ToString());
        }

        public void UpdateStatistics(uint ping, uint rtt, float averageFps, float minFps, float maxFps, uint receive, uint send)
        {
            m_statisticsWidget.UpdateStatistics(ping, rtt, averageFps, minFps, maxFps, receive, send);
        }

        /// <summary>
        /// Low AP feedback appears in three places: the local bar's AP warning, a run-button hint
        /// with reason "APNotEnough", and the warning flash on the run button's AP ring.
        /// </summary>
        public void ShowLowAPHint()
        {
            m_characterInfoWidget.ShowLowAPWarning();
            m_buttonHintWidget.ShowHint(ButtonType.Run, "APNotEnough");
            m_skillWidget.ShowLowAPWarning();
        }

        public void ShowFullAPHint()
        {
            m_characterInfoWidget.ShowFullAPHint();
        }

        public void PlayNoConsumeAPAnimation()
        {
            m_characterInfoWidget.PlayNoConsumeAPAnimation();
            m_skillWidget.PlayNoConsumeAPAnimation();
        }

        public void StopNoConsumeAPAnimation()
        {
            m_characterInfoWidget.StopNoConsumeAPAnimation();
            m_skillWidget.StopNoConsumeAPAnimation();
        }

        public void ShowAP(Character character, bool show)
        {
            // Any character's bar can show AP. Only the local character also drives the AP ring on
            // the run button.
            m_characterInfoWidget.ShowAP(character.Role.Id, show);

            if(character.IsLocalCharacter)
            {
                m_skillWidget.ShowAP(show);
            }
        }

        public void ShowEpAnimation()
        {
            m_characterInfoWidget.PlayEpAnimation();
        }

        public void ShowHint(ButtonType type, string reason)
        {
            m_buttonHintWidget.ShowHint(type, reason);
        }

        #region Qte
        public void ShowQte(IQteOperator sender)
        {
            // A null sender, or one without a provider, is ignored by the QTE widget, which keeps
            // its previous state.
            m_qteWidget.Show(sender);
        }

        public void QteComplete(float? progress)
        {
            m_qteWidget.QteComplete(progress);
        }

        public void CloseQte()
        {
            m_qteWidget.CloseQte();
        }
        #endregion

        #region Energy
        public void SetEnergyProgress(uint current, uint max)
        {
            m_energyWidget.SetEnergyProgress(current, max);
        }

        /// <summary>
        /// current is signed while max is unsigned. The widget computes max - current to get the
        /// filled share.
        /// </summary>
        public void SetCheeseProgress(int current, uint max)
        {
            m_energyWidget.SetCheeseProgress(current, max);
        }

        public void SetCheeseCountDown(float time, float max)
        {
            m_energyWidget.SetCheeseCountDown(time, max);
        }

        public void ShowEnergyProgress(bool show)
        {
            m_energyWidget.ShowEnergyProgress(show);
        }

        public void ShowCountDown(bool show)
        {
            m_energyWidget.ShowCountDown(show);
        }

        public void ShowCheeseCount(bool show)
        {
            m_energyWidget.ShowCheeseProgress(show);
        }
        #endregion

        public void ShowLastMouseHint(bool show, bool selfAlive, bool isCat)
        {
            // The text is chosen even when hiding. A cat gets one message, and a mouse gets one of
            // two depending on whether it is itself still alive.
            var text = m_lastMouseHint.transform.Find("GhostIcon/Bg/Text").GetComponent<Text>();
            if(isCat)
            {
                text.text = AppRuntime.StringTable["InBattleWindow.LastOne.Cat"];
            }
            else
            {
                text.text = AppRuntime.StringTable["InBattleWindow.LastOne." + (selfAlive ? "Mouse" : "OtherMice")];   
            }
            m_lastMouseHint.SetActive(show);
        }

        #region FlyScore

        public void PlayFlyScoreAnimation()
        {
            m_flyScoreWidget.PlayScoreAnimation();
        }

        public void StopFlyScoreAnimation()
        {
            // Rewinds every flying score's tweens and stops the game status widget's progress
            // animation in the same call.
            m_flyScoreWidget.StopAllScoreAnimations();
            m_gameStatusWidget.StopProgressAnimation();

        }
        #endregion


        #region CustomLayout
        public void ShowCustomLayout(bool show)
        {
            // Hides or shows every button under CustomLayout together. The "can't pass" indicator
            // and hint bubbles are siblings and are not affected.
            transform.Find("CustomLayout").gameObject.SetActive(show);   
        }

        public void SetShowItemButton(PickableItem item)
        {
            // Only marks the icon as allowed. The icon becomes visible on the next
            // SetItemButtonStatus call, and only if the item is still the one last passed there.
            m_skillWidget.ShowItemButton(item);
        }

        public void SetItemButtonStatus(ItemButtonStatus status, PickableItem item)
        {
            m_skillWidget.SetItemButtonStatus(status, item);
        }

        public void SetRunButtonStatus(RunButtonStatus status, Character character)
        {
            m_skillWidget.SetRunButtonStatus(status, character);
        }

        public void SetQteButtonStatus(QteButtonStatus status)
        {
            m_skillWidget.SetQteButtonStatus(status);
        }

        public void ShowCantThrough(bool show)
        {
            m_skillWidget.ShowCantThrough(show);
        }
        #endregion

        public void InitializeStageProgressBg(uint energyBgWidth, uint cheeseBgWidth)
        {
            // Background UV widths are in raw units, one per energy or cheese step. This matches
            // SetEnergyProgress and SetCheeseProgress, which set the filled bar's UV width to the
            // count.
            m_energyWidget.SetProgressBgUVRect(new Rect(0, 0, energyBgWidth, 1), new Rect(0, 0, cheeseBgWidth, 1));
        }

        public void PlayGameStart()
        {
            // Plays the start countdown clip. The per-second ten-second tick comes from the
            // countdown widget instead.
            m_audio.Play("CountDown", "CountDown");
        }

        /// <summary>
        /// Started by ButtonHintWidget.ShowHint, this hides that type's bubble after duration
        /// seconds. CloseAllHint does not stop these coroutines.
        /// </summary>
        public IEnumerator ShowButtonHint(ButtonType type, float duration)
        {
            yield return new WaitForSeconds(duration);

            m_buttonHintWidget.HintComplete(type);
        }

        public void CloseAllHint()
        {
            m_buttonHintWidget.CloseAllHint();
        }

        public void AddCharacter(Character character)
        {
            m_characterInfoWidget.AddCharacter(character);
        }

        public void RemoveCharacter(Character character)
        {
            m_characterInfoWidget.RemoveCharacter(character);
        }

        public void UpdateHp(InstanceId id)
        {
            // The bar re-reads HP from its character. HP is not refreshed by the bar's per-frame
            // Update, so it changes only through this hook or on creation.
            m_characterInfoWidget.UpdateHp(id);
        }

        public void AddBuffIcon(InstanceId id, string buffId, Sprite icon)
        {
            // Buff icons on a bar are identified by their sprite's name. Adding one whose sprite
            // name is already present replaces it immediately.
            m_characterInfoWidget.AddBuffIcon(id, buffId, icon);
        }

        public void ResetBuffTemplateId(InstanceId id, string lastBuffId, string currentBuffId)
        {
            m_characterInfoWidget.ResetBuffTemplateId(id, lastBuffId, currentBuffId);
        }

        public void RemoveBuffIcon(InstanceId id, string name)
        {
            m_characterInfoWidget.RemoveBuffIcon(id, name);
        }

        #region Perceptions
        public void InitializePerceptionArrow(Character localCharacter)
        {
            // Binds the arrow widget to its container. This must run before UpdatePerceptionItems,
            // which uses the list it creates.
            m_perceptionArrowWidget.Initialize(this, transform.Find("PerceptionArrows"));
        }

        public PerceptionArrowData AddPerceptionArrowData(PerceptionArrowType type, InstanceId targetId, string targetIcon, CP.Transform targetTransform, Vector2 targetColliderOffset, Transform cameraTransform, Color backgroundColor, bool carryCheese = false, Sprite iconSprite = null)
        {
            // Returns the cached data object for the target id, so the same instance can be passed
            // to UpdatePerceptionItems every frame.
            return m_perceptionArrowWidget.AddPerceptionArrowData(type, targetId, targetIcon, backgroundColor, carryCheese, cameraTransform, targetTransform, targetColliderOffset, iconSprite);
        }

        public void UpdatePerceptionItems(IEnumerable<PerceptionArrowData> enemys)
        {
            // A null sequence deactivates every arrow but keeps them pooled. A sequence, even an
            // empty one, shows exactly the targets it lists.
            if(enemys == null)
            {
                m_perceptionArrowWidget.CloseAllArrows();
            }
            else
            {
                m_perceptionArrowWidget.UpdateItems(enemys);
            }
        }
        #endregion

        #region MapIcons

        public void InitializeMapIcons(Vector2 size, IEnumerable<UIMapIconData> dynamicIcons)
        {
            // Must run before UpdateMapIcons, because it sets the world-to-map scale that every
            // icon position is multiplied by.
            m_mapWidget.InitializeMapIcons(size, dynamicIcons);
        }

        public UIMapIconData GetUIMapIconData(uint id, UIMapIconType type, string characterTemplateId = null, CP.Transform transform = null, bool isEnabled = true)
        {
            return m_mapWidget.GetUIMapIconData(id, type, characterTemplateId, transform, isEnabled);
        }

        public void UpdateMapIcons(IEnumerable<UIMapIconData> icons)
        {
            m_mapWidget.UpdateIcons(icons);
        }

        public void UpdateEnergyDistribution(IList<EnergyPotion> eps, ScenePawn scene)
        {
            m_mapWidget.UpdateEnergyDistribution(eps, scene);
        }

        public void SetCheeseWindowStatus(uint id, bool hasCheese)
        {
            m_mapWidget.SetCheeseWindowStatus(id, hasCheese);
        }

        public void ShowRippleEffect(uint id)
        {
            m_mapWidget.ShowRippleEffect(id);
        }

        public void Event_OnRippleEffectComplete(DOTweenAnimation effect)
        {
            // Called from the ripple tween's completion event to hide the effect and return it to
            // the ripple pool.
            m_mapWidget.RemoveRippleEffect(effect);
        }

        [Serializable]
        class UIMapWidget
        {
            #region Nested types
            /// <summary>
            /// One minimap marker cloned from the player or element template. It is rebuilt with
            /// ResetIcon whenever it comes from a pool and refreshed from its data with UpdateIcon.
            /// HasUpdate records whether the latest UpdateIcons pass mentioned it, and unmarked
            /// icons are destroyed back into their pool.
            /// </summary>
            class Icon
            {
                public UIMapIconData Data { get; private set; }

                public bool HasUpdate;
                public Vector2 AnchoredPosition { get { return m_transform.anchoredPosition; } }

                private UIMapWidget m_map;

                private RectTransform m_transform;
                private Image m_icon;
                private Image m_camp;
                private Image m_circle;
                private Image m_carryCheese;
                private GameObject m_dead;
                private Image m_bulb;
                private RectTransform m_withCheese;
                private GameObject m_specialCheese;
                private CP.Transform m_worldTransform;
                /// <summary>
                /// Null means the icon has not been placed since it was created or destroyed.
                /// SetWorldTransform then snaps it to the pawn's position.
                /// </summary>
                private Vector2? m_lastPosition;

                private DOTweenAnimation m_animation;
                private DOTweenAnimation m_lampChargeEffect;

                /// <summary>
                /// Only the children of the chosen template are looked up. Character icons leave
                /// the bulb, cheese-window and animation fields null, and element icons leave camp,
                /// circle, carried cheese and dead null, so ResetIcon and UpdateIcon branch on type
                /// the same way.
                /// </summary>
                public Icon(UIMapWidget map, UIMapIconData data, GameObject dummy)
                {
                    m_map = map;
                    var go = Instantiate(dummy);
                    m_transform = go.GetComponent<RectTransform>();
                    m_icon = go.transform.Find("Icon").GetComponent<Image>();
                    if(data.Type == UIMapIconType.Character)
                    {
                        m_camp = go.transform.Find("Camp").GetComponent<Image>();
                        m_circle = go.transform.Find("Circle").GetComponent<Image>();
                        m_carryCheese = go.transform.Find("Cheese").GetComponent<Image>();
                        m_dead = go.transform.Find("Dead").gameObject;
                    }
                    else
                    {
                        m_bulb = go.transform.Find("Bulb").GetComponent<Image>();
                        m_withCheese = go.transform.Find("WithCheese").GetComponent<RectTransform>();
                        m_specialCheese = go.transform.Find("SpecialCheese").gameObject;
                        m_animation = m_icon.GetComponent<DOTweenAnimation>();
                    }
                    ResetIcon(data);

                    SetWorldTransform(data.Transform);
                }

                public void ResetIcon(UIMapIconData data)
                {
                    m_transform.name = data.Type.ToString() + data.Id;

                    // Cheese icons use the sprite carried in their data, and every other type
                    // resolves its sprite through LoadSprite.
                    m_icon.sprite = data.IsChesse ? data.IconSprite : m_map.LoadSprite(data);

                    if(data.Type == UIMapIconType.Character)
                    {
                        // The local player's marker is parented to the map root itself rather than
                        // to Players, and is scaled by m_elementScale. Other players stay at scale
                        // 1 inside Players.
                        m_transform.SetParent(data.IsLocal ? m_map.m_gameObject.transform : m_map.m_playersParent, false);
                        m_transform.localScale = data.IsLocal ? Vector3.one * m_map.m_elementScale : Vector3.one;
                        var color = m_map.GetTeamColor(data.TeamId);
                        if(data.IsLocal)
                        {
                            m_camp.color = color.LocalBgColor;
                            m_circle.color = color.LocalFrameColor;
                        }
                        else
                        {
                            m_camp.color = color.BgColor;
                            m_circle.color = color.FrameColor;
                        }
                    }
                    else
                    {
                        var parent = data.IsChesse ? m_map.m_chessesParent : m_map.m_elementsParent;
                        m_transform.SetParent(parent, false);

                        // Pooled element icons are reset to a neutral state: the bulb shows only
                        // for lamps, and the cheese-window and special-cheese markers start
                        // hidden.
                        m_bulb.gameObject.SetActive(data.Type == UIMapIconType.Lamp);
                        m_specialCheese.gameObject.SetActive(false);
                        m_withCheese.gameObject.SetActive(false);
                        m_transform.localScale = Vector3.one * m_map.m_elementScale;

                        if(data.IsChesse)
                        {
                            // Cheese icons take the cheese-window marker's size, so both draw with
                            // the same footprint.
                            m_icon.rectTransform.sizeDelta = m_withCheese.sizeDelta;
                        }
                    }
                    m_transform.gameObject.SetActive(true);

                    UpdateIcon(data);
                }

                public void UpdateIcon(UIMapIconData data)
                {
                    Data = data;
                    if(data.Type == UIMapIconType.Character)
                    {
                        m_carryCheese.sprite = data.IconSprite;
                        m_carryCheese.gameObject.SetActive(data.CarryCheese);

                        m_dead.SetActive(data.IsDead);
                    }
                    else if(data.IsChesse)
                    {
                        // RemainTime is in milliseconds, so with the default 5 s fade the blink
                        // starts once less than 5000 ms remain. It is not restarted while it is
                        // already playing.
                        if(!m_animation.CmIsPlaying() &&
                           data.RemainTime.HasValue &&
                           data.RemainTime < m_map.m_cheeseFadeTime * 1000)
                            m_animation.DORestart();
                    }
                    else
                    {
                        if(data.Type == UIMapIconType.Lamp)
                        {
                            // While a lamp spawns, the bulb is full and the special cheese is
                            // shown. A ripple is started only when this lamp's last ripple has
                            // stopped or has since been renamed for another id.
                            if(data.IsSpawning)
                            {
                                m_bulb.fillAmount = 1;
                                m_specialCheese.SetActive(true);

                                if(m_lampChargeEffect == null ||
                                   m_lampChargeEffect.name != data.Id.ToString() ||
                                   !m_lampChargeEffect.CmIsPlaying())
                                    m_lampChargeEffect = m_map.ShowRippleEffect(data.Id);
                            }
                            else
                            {
                                m_specialCheese.SetActive(false);
                                // Outside spawning, any change in the energy fill emits one
                                // ripple, so a charging lamp pulses each time its fill changes.
                                if(m_bulb.fillAmount != data.EnergyProgress)
                                    m_map.ShowRippleEffect(data.Id);
                                m_bulb.fillAmount = data.EnergyProgress;
                            }

                            // An enabled lamp is drawn at m_interactiveScale (1.5 by default), and
                            // a disabled one at m_elementScale (1.2).
                            if(data.IsEnable)
                            {
                                m_transform.localScale = Vector3.one * m_map.m_interactiveScale;
                            }
                            else
                            {
                                m_transform.localScale = Vector3.one * m_map.m_elementScale;
                            }
                        }

                        // Non-character icons are dimmed to m_disableAlpha (0.4 by default) unless
                        // they are enabled or spawning.
                        m_icon.SetAlpha(data.IsEnable || data.IsSpawning ? m_map.m_enableAlpha : m_map.m_disableAlpha);
                    }
                }

                public void SetWorldTransform(CP.Transform transform)
                {
                    // Marks the icon as mentioned in the current UpdateIcons pass and stores the
                    // transform that Update follows each frame.
                    HasUpdate = true;
                    m_worldTransform = transform;

                    // 重置时 采用绝对位置
                    if(m_lastPosition == null)
                    {
                        m_lastPosition = m_worldTransform.GetPawnPosition() * m_map.m_worldToWidget;
                        m_transform.anchoredPosition = m_lastPosition.Value;
                    }
                }

                public void SetCheeseWindowStatus(bool hasCheese)
                {
                    m_withCheese.gameObject.SetActive(hasCheese);
                }

                public void Update()
                {
                    // Follows the pawn every frame. With m_worldToWidget at 5, a pawn at world
                    // (12, -4) is placed at (60, -20) on the map.
                    if(m_worldTransform != null)
                    {
                        bool hasTransform;
                        var position = GetPawnPosition(m_worldTransform, out hasTransform) * m_map.m_worldToWidget;
                        m_transform.anchoredPosition = position;
                    }
                }

                /// <summary>
                /// Hides the icon and hands it to its type's pool; the caller then removes it from
                /// the active dictionary. Clearing m_lastPosition makes the next SetWorldTransform
                /// snap, and rewinding resets the cheese blink for reuse.
                /// </summary>
                public void Destroy()
                {
                    HasUpdate = false;
                    m_lastPosition = null;

                    if(m_animation)
                    {
                        m_animation.DORewind();
                    }

                    m_transform.gameObject.SetActive(false);
                    m_map.RemoveIcon(this);
                }

                public void SetSiblingIndex(int index)
                {
                    m_transform.SetSiblingIndex(index);
                }
            }

            /// <summary>
            /// Per-team minimap colours. Local players use the Local pair and everyone else uses
            /// BgColor and FrameColor.
            /// </summary>
            [Serializable]
            public class TeamColor
            {
                public BattleTeamId Id;
                public Color BgColor = Color.white;
                public Color FrameColor = Color.white;
                public Color LocalBgColor = Color.white;
                public Color LocalFrameColor = Color.white;
            }
            #endregion


            #region Inspector
            [SerializeField] [Range(0, 1)] private float m_enableAlpha = 1f;
            [SerializeField] [Range(0, 1)] private float m_disableAlpha = .4f;
            /// <summary>
            /// Given in seconds and compared with RemainTime in milliseconds after multiplying by
            /// 1000.
            /// </summary>
            [SerializeField] private float m_cheeseFadeTime = 5f;
            [SerializeField] private float m_elementScale = 1.2f;
            [SerializeField] private float m_interactiveScale = 1.5f;
            [SerializeField] Sprite m_cheeseStorageSpot;
            [SerializeField] Sprite m_cheeseStorageSpotRed;
            [SerializeField] Sprite m_cheeseStorageSpotBlue;
            [SerializeField] Sprite m_lampIcon;
            [SerializeField] TeamColor[] m_teamColors;
            #endregion


            #region Fields
            private GameObject m_playerDummy;
            private GameObject m_elementDummy;

            private RectTransform m_elementsParent;
            private RectTransform m_effectsParent;
            private RectTransform m_chessesParent;
            private RectTransform m_playersParent;

            private Image m_map;

            /// <summary>
            /// Potions currently painted into the energy texture. Each call to
            /// UpdateEnergyDistribution diffs against this list.
            /// </summary>
            private List<EnergyPotion> m_energyPotions = new List<EnergyPotion>();
            private Texture2D m_energyDistTexture;
            /// <summary>
            /// Data objects cached by id and handed out by GetUIMapIconData, so callers mutate the
            /// same instance frame after frame.
            /// </summary>
            private Dictionary<uint, UIMapIconData> m_mapIconData = new Dictionary<uint, UIMapIconData>();
            /// <summary>
            /// Icons currently on the map, keyed by id. Destroyed icons move to the pools below.
            /// </summary>
            private Dictionary<uint, Icon> m_mapIcons = new Dictionary<uint, Icon>();
            /// <summary>
            /// Icons to remove are collected here while the dictionary is enumerated and removed
            /// afterwards, because a Dictionary cannot be changed during enumeration.
            /// </summary>
            private Queue<KeyValuePair<uint, Icon>> m_needDestroyKeys = new Queue<KeyValuePair<uint, Icon>>();
            private Queue<Icon> m_playerPool = new Queue<Icon>();
            private Queue<Icon> m_elementPool = new Queue<Icon>();
            private DOTweenAnimation m_rippleEffect;
            private Queue<DOTweenAnimation> m_effectPool = new Queue<DOTweenAnimation>();

            private GameObject m_gameObject;
            private InBattleWindow m_window;

            /// <summary>
            /// Map widget units per world unit, set by InitializeMapIcons. Until then it is 0,
            /// which puts every icon at the map origin.
            /// </summary>
            private float m_worldToWidget;
            #endregion


            #region Methods
            public void InitializeMap(Transform tran, InBattleWindow window, Vector2 offset)
            {
                var rect = tran.GetComponent<RectTransform>();
                rect.anchoredPosition += offset;

                m_window = window;
                m_map = tran.GetComponent<Image>();

                // The map sprite comes from a scene object found by path, so that scene object
                // must exist when the window wakes.
                m_map.sprite = GameObject.Find("LevelStatics/MapWidgetSpriteHolder").GetComponent<MapWidgetSpriteHolder>().Map;
                // A transparent overlay with the same pixel size as the map sprite.
                // UpdateEnergyDistribution paints one pixel per potion at the coordinates from
                // GetEnergyPosition, and point filtering keeps each pixel a hard-edged square.
                m_energyDistTexture = new Texture2D(m_map.sprite.texture.width, m_map.sprite.texture.height, TextureFormat.ARGB4444, false, true);

                for(int i = 0; i < m_energyDistTexture.width; i++)
                {
                    for(int j = 0; j < m_energyDistTexture.height; j++)
                    {
                        m_energyDistTexture.SetPixel(i, j, Color.clear);
                    }
                }
                // Apply uploads the cleared pixels to the GPU. SetPixel alone only changes the
                // CPU-side copy.
                m_energyDistTexture.Apply();

                var energyDistImage = tran.Find("EP").GetComponent<RawImage>();
                energyDistImage.texture = m_energyDistTexture;
                energyDistImage.texture.filterMode = FilterMode.Point;

                m_rippleEffect = tran.Find("RippleEffect").GetComponent<DOTweenAnimation>();

                // Keeps the sprite's aspect ratio by shrinking the shorter side. A 512×256 sprite
                // in a 300×300 rect becomes 300×150, and a 256×512 sprite becomes 150×300.
                if(m_map.sprite.texture.width > m_map.sprite.texture.height)
                {
                    m_map.rectTransform.sizeDelta =
                        new Vector2(m_map.rectTransform.sizeDelta.x,
                            m_map.rectTransform.sizeDelta.y * m_map.sprite.texture.height / m_map.sprite.texture.width);
                }
                else
                {
                    m_map.rectTransform.sizeDelta =
                        new Vector2(m_map.rectTransform.sizeDelta.x * m_map.sprite.texture.width / m_map.sprite.texture.height,
                            m_map.rectTransform.sizeDelta.y);
                }

                m_gameObject = tran.gameObject;
                m_playerDummy = tran.Find("PlayerDummy").gameObject;
                m_elementDummy = tran.Find("ElementDummy").gameObject;

                m_elementsParent = tran.Find("Elements").GetComponent<RectTransform>();
                m_effectsParent = tran.Find("Effects").GetComponent<RectTransform>();
                m_chessesParent = tran.Find("Chesses").GetComponent<RectTransform>();
                m_playersParent = tran.Find("Players").GetComponent<RectTransform>();
            }

            public void InitializeMapIcons(Vector2 size, IEnumerable<UIMapIconData> elements)
            {
                // Must be set before the icons below are constructed, since their constructors
                // place them using this factor. A 300-wide map for a world 60 units wide gives 5.
                m_worldToWidget = m_map.rectTransform.sizeDelta.x / size.x;

                var icons = new List<Icon>();
                foreach(var data in elements)
                {
                    var icon = new Icon(this, data, m_elementDummy);
                    icons.Add(icon);
                    m_mapIcons.Add(data.Id, icon);
                }

                // Sorting by descending y gives icons higher on the map lower sibling indices, so
                // they draw first and lower icons overlap them.
                icons.Sort((a, b) =>
                {
                    var pos = a.AnchoredPosition;
                    return -pos.y.CompareTo(b.AnchoredPosition.y);
                });

                for(int i = 0; i < icons.Count; ++i)
                {
                    icons[i].SetSiblingIndex(i);
                }
            }

            public void Update()
            {
                foreach(var element in m_mapIcons.Values)
                {
                    element.Update();
                }
            }

            /// <summary>
            /// Diffs against the previous pass. Every icon is first marked stale, each listed datum
            /// then creates or refreshes its icon, and icons left stale are destroyed and pooled.
            /// Icons created in InitializeMapIcons are removed too if a pass does not list them.
            /// </summary>
            public void UpdateIcons(IEnumerable<UIMapIconData> icons)
            {
                foreach(var element in m_mapIcons.Values)
                {
                    element.HasUpdate = false;
                }

                foreach(var data in icons)
                {
                    if(!m_mapIcons.ContainsKey(data.Id))
                    {
                        var icon = GetIcon(data);
                        m_mapIcons.Add(data.Id, icon);
                    }
                    // SetWorldTransform also sets HasUpdate, which keeps the icon alive through
                    // CleanIcons.
                    m_mapIcons[data.Id].SetWorldTransform(data.Transform);
                    m_mapIcons[data.Id].UpdateIcon(data);
                }
                CleanIcons(m_mapIcons);
            }

            /// <summary>
            /// Updates only what changed. Pixels of potions no longer listed are cleared, and
            /// pixels of new potions are coloured from their scene config. A null list clears every
            /// painted potion.
            /// </summary>
            public void UpdateEnergyDistribution(IList<EnergyPotion> eps, ScenePawn scene)
            {
                bool hasUpdate = false;
                foreach(var ep in m_energyPotions)
                {
                    if(eps == null || !eps.Contains(ep))
                    {
                        var uv = GetEnergyPosition(ep);
                        m_energyDistTexture.SetPixel((int)uv.x, (int)uv.y, Color.clear);
                        hasUpdate = true;
                    }
                }

                if(eps != null)
                {
                    foreach(var ep in eps)
                    {
                        if(!m_energyPotions.Contains(ep))
                        {
                            var uv = GetEnergyPosition(ep);
                            m_energyDistTexture.SetPixel((int)uv.x, (int)uv.y, scene.GetEnergyPotionConfig(ep.ItemTemplate.Id).UIMapColor);
                            hasUpdate = true;
                        }
                    }
                }

                // The texture upload and the replacement of the remembered list both happen only
                // when some pixel changed.
                if(hasUpdate)
                {
                    m_energyDistTexture.Apply();
                    m_energyPotions.Clear();
                    if(eps != null)
                        m_energyPotions.AddRange(eps);
                }
            }

            private Vector2 GetEnergyPosition(EnergyPotion ep)
            {
                // The world position is divided by the scene cell size and rounded. With UnitSize
                // 0.5, a potion at (10.4, 3.6) lands on pixel (21, 7).
                var pos = ep.Transform.GetPawnPosition() * (1f / ep.Scene.Template.UnitSize);
                return new Vector2(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
            }

            public void SetCheeseWindowStatus(uint id, bool hasCheese)
            {
                Icon icon;
                if(m_mapIcons.TryGetValue(id, out icon))
                {
                    icon.SetCheeseWindowStatus(hasCheese);
                }
            }

            /// <summary>
            /// Places a pooled ripple over the icon and names it after the id, so a lamp can
            /// recognise its own effect. Returns null when the id has no icon.
            /// </summary>
            public DOTweenAnimation ShowRippleEffect(uint id)
            {
                Icon res;
                if(m_mapIcons.TryGetValue(id, out res))
                {
                    var effect = GetRippleEffect();
                    effect.name = id.ToString();

                    var rect = effect.GetComponent<RectTransform>();
                    rect.SetParent(m_effectsParent, false);
                    rect.anchoredPosition = res.AnchoredPosition;
                    effect.gameObject.SetActive(true);

                    effect.DORestart();
                    return effect;
                }
                return null;
            }

            private void CleanIcons(Dictionary<uint, Icon> icons)
            {
                // Nothing to clean when no icon exists.
                if(icons.Count <= 0)
                {
                    return;
                }

                foreach(var pair in icons)
                {
                    if(!pair.Value.HasUpdate)
                        m_needDestroyKeys.Enqueue(pair);
                }

                while(m_needDestroyKeys.Count > 0)
                {
                    var temp = m_needDestroyKeys.Dequeue();
                    temp.Value.Destroy();
                    icons.Remove(temp.Key);
                }
            }

            /// <summary>
            /// Pools are split by template because character and element icons have different
            /// children. A pooled icon is reset with the new data before it is returned.
            /// </summary>
            private Icon GetIcon(UIMapIconData data)
            {
                Icon icon;
                if(data.Type == UIMapIconType.Character)
                {
                    if(m_playerPool.Count > 0)
                    {
                        icon = m_playerPool.Dequeue();

                    }
                    else
                    {
                        icon = new Icon(this, data, m_playerDummy);
                    }
                }
                else
                {
                    if(m_elementPool.Count > 0)
                    {
                        icon = m_elementPool.Dequeue();
                    }
                    else
                    {
                        icon = new Icon(this, data, m_elementDummy);
                    }
                }
                icon.ResetIcon(data);

                return icon;
            }

            private void RemoveIcon(Icon icon)
            {
                if(icon.Data.Type == UIMapIconType.Character)
                {
                    m_playerPool.Enqueue(icon);
                }
                else
                {
                    m_elementPool.Enqueue(icon);
                }
            }

            public TeamColor GetTeamColor(BattleTeamId Id)
            {
                // Enumerable.First throws InvalidOperationException when no colour entry exists
                // for the team.
                return m_teamColors.First(t => t.Id == Id);
            }

            private Sprite LoadSprite(UIMapIconData data)
            {
                // Storage spots pick the red, blue or neutral sprite by team, and lamps use the
                // lamp sprite. Every other type, characters included, reads a preloaded portrait
                // by IconId.
                switch(data.Type)
                {
                    case UIMapIconType.CheeseStorageSpot:
                        switch(data.TeamId)
                        {
                            case BattleTeamId.Red:
                                return m_cheeseStorageSpotRed;

                            case BattleTeamId.Blue:
                                return m_cheeseStorageSpotBlue;

                            default:
                                return m_cheeseStorageSpot;
                        }
                    case UIMapIconType.Lamp:
                        return m_lampIcon;

                    default:
                        return m_window.LoadPortraitSprite(data.IconId);
                }
            }

            /// <summary>
            /// Reuses a returned ripple, or clones the template ripple when the pool is empty.
            /// ShowRippleEffect then reparents it under the effects container.
            /// </summary>
            private DOTweenAnimation GetRippleEffect()
            {
                DOTweenAnimation res;
                if(m_effectPool.Count > 0)
                {
                    res = m_effectPool.Dequeue();
                }
                else
                {
                    res = Instantiate(m_rippleEffect.gameObject).GetComponent<DOTweenAnimation>();
                }
                return res;
            }

            public void RemoveRippleEffect(DOTweenAnimation effect)
            {
                effect.gameObject.SetActive(false);
                m_effectPool.Enqueue(effect);
            }

            /// <summary>
            /// Hands out one shared data object per id. For an existing id only IsEnable is
            /// updated, and the type, icon and transform given later are ignored.
            /// </summary>
            public UIMapIconData GetUIMapIconData(uint id, UIMapIconType type, string icon, CP.Transform transform, bool enable)
            {
                UIMapIconData data;
                if(m_mapIconData.TryGetValue(id, out data))
                {
                    data.IsEnable = enable;
                }
                else
                {
                    data = new UIMapIconData(id, type, icon, transform, enable);
                    m_mapIconData.Add(id, data);
                }
                return data;
            }
            #endregion
        }

        /// <summary>
        /// Mutable description of one minimap marker. The map reads it on every update, and callers
        /// set the fields the constructor does not take.
        /// </summary>
        public class UIMapIconData
        {
            public uint Id;
            public UIMapIconType Type;
            public string IconId;
            public Sprite IconSprite;
            public CP.Transform Transform;
            public bool IsLocal;
            public bool CarryCheese;
            public bool IsDead;
            public bool IsEnable;
            public bool IsSpawning;
            /// <summary>
            /// Remaining cheese time in milliseconds. A null value never starts the blink.
            /// </summary>
            public float? RemainTime;
            public bool IsChesse { get { return Type == UIMapIconType.Cheese; } }
            /// <summary>
            /// Lamp bulb fill from 0 to 1, written directly to Image.fillAmount.
            /// </summary>
            public float EnergyProgress;
            public BattleTeamId TeamId;

            public UIMapIconData(uint id, UIMapIconType type, string icon, CP.Transform transform, bool enable)
            {
                Id = id;
                Type = type;
                IconId = icon;
                Transform = transform;
                IsEnable = enable;
            }
        }
        #endregion


        #region SkillWidget
        /// <summary>
        /// Drives the skill, run, item and QTE buttons under CustomLayout, plus the AP ring on the
        /// run button. Its auto-hide coroutine runs on the window because the widget itself is not
        /// a component.
        /// </summary>
        [Serializable]
        class SkillWidget
        {
            [SerializeField] private Sprite m_abortableIcon;
            [SerializeField] private Sprite m_hammerIcon;
            [SerializeField] private Sprite m_itemDefaultIcon;

            [SerializeField] private Material m_disableMaterial;

            /// <summary>
            /// Scale applied to the ready flash that plays when a cooldown ends.
            /// </summary>
            [SerializeField] private float m_skillReadyHintScale = 3;
            [SerializeField] private Color m_lowRunningAPColor = Color.red;
            [SerializeField] private Color m_lowRollingAPColor = Color.yellow;
            [SerializeField] private Color m_normalAPColor = Color.blue;
            [SerializeField] private Color m_noConsumeAPColor = Color.red;

            /// <summary>
            /// Seconds a full AP ring stays visible before hiding itself.
            /// </summary>
            [SerializeField] private float m_autoHideAPDuration = .5f;

            private InBattleWindow m_window;

            private SkillItem m_skill;

            private GameObject m_runButtonRoot;
            private Image m_runButton;
            private GameObject m_runButtonAbortable;
            private Image m_runAP;
            private Image m_runMaxAP;

            private GameObject m_itemButtonRoot;
            private Image m_itemButton;
            private GameObject m_itemButtonBg;
            private Image m_itemButtonAbortable;
            private GameObject m_itemNameRoot;
            private Text m_itemName;

            private GameObject m_qteButtonRoot;
            private Image m_qteButton;

            private GameObject m_cantThrough;

            private PickableItem m_item;

            private bool m_showItemButton = false;

            private WaitForSeconds m_waitForAutoHideAP;

            private DOTweenAnimation m_maxAPWarningAnimation;
            private DOTweenAnimation m_apWarningAnimation;
            private DOTweenAnimation m_maxAPNoConsumeAnimation;
            private Coroutine m_autoHideCoroutine;

            /// <summary>
            /// State of the skill button. It remembers the skill sprite so that Hammer can replace
            /// it temporarily and CD or Available can restore it.
            /// </summary>
            class SkillItem
            {
                private GameObject m_gameObject;
                private Image m_icon;
                private Image m_cooldown;
                private Text m_name;
                private GameObject m_secondTrigger;
                private GameObject m_available;

                private DOTweenAnimation m_cooldownAnimation;

                private Sprite m_skillSprite;

                private SkillWidget m_widget;

                public SkillItem(Transform tran, DOTweenAnimation animation, SkillWidget widget)
                {
                    m_icon = tran.Find("Mask/Icon").GetComponent<Image>();
                    m_cooldown = tran.Find("Mask/CD").GetComponent<Image>();
                    m_name = tran.Find("Name/Text").GetComponent<Text>();
                    m_secondTrigger = tran.Find("Trigger").gameObject;
                    m_available = tran.Find("Available").gameObject;

                    m_cooldownAnimation = animation;

                    m_gameObject = tran.gameObject;

                    m_widget = widget;

                    m_cooldown.enabled = false;
                    m_secondTrigger.gameObject.SetActive(false);
                }

                public void SetSkill(Sprite icon)
                {
                    m_skillSprite = icon;

                    m_icon.sprite = icon;
                    m_icon.material = null;

                    // The name key is built from the sprite's asset name; a sprite named "Dash"
                    // reads "Skill.Name:Dash". Sprite names must therefore match string table
                    // keys.
                    m_name.text = AppRuntime.StringTable[$"Skill.Name:{m_icon.sprite.name}"];
                }

                public void SetSkillStatus(SkillButtonStatus status, float? cdProgress)
                {
                    // Every status first hides the second-trigger marker, and only SecondTrigger
                    // shows it again.
                    m_secondTrigger.gameObject.SetActive(false);
                    switch(status)
                    {
                        case SkillButtonStatus.Invalid:
                            m_gameObject.SetActive(false);
                            m_icon.material = m_widget.m_disableMaterial;
                            m_available.SetActive(false);
                            break;

                        case SkillButtonStatus.Hammer:
                            m_gameObject.SetActive(true);

                            m_icon.material = null;
                            if(m_icon.sprite != m_widget.m_hammerIcon)
                            {
                                m_icon.sprite = m_widget.m_hammerIcon;
                                m_name.text = AppRuntime.StringTable[$"Skill.Name:{m_icon.sprite.name}"];
                            }

                            m_available.SetActive(true);

                            m_cooldown.enabled = false;

                            // A null tween means the ready flash never played. Otherwise it is
                            // rewound and hidden, so the hammer does not appear under a
                            // half-finished flash.
                            if(m_cooldownAnimation.tween != null)
                            {
                                m_cooldownAnimation.DORewind();
                                m_cooldownAnimation.gameObject.SetActive(false);
                            }
                            break;

                        case SkillButtonStatus.CD:
                            m_icon.material = m_widget.m_disableMaterial;
                            m_icon.sprite = m_skillSprite;

                            if(cdProgress.HasValue)
                            {
                                // The incoming progress counts up while the mask counts down, so
                                // 0.3 elapsed gives a fill of 0.7. A null progress keeps the
                                // previous mask.
                                cdProgress = 1 - cdProgress;
                                m_cooldown.fillAmount = cdProgress.Value;
                                if(!m_cooldown.enabled)
                                    m_cooldown.enabled = true;
                            }

                            // The available glow is hidden only once the ready flash has finished.
                            if(!m_cooldownAnimation.CmIsPlaying())
                            {
                                m_available.SetActive(false);
                            }

                            break;

                        case SkillButtonStatus.Available:
                        case SkillButtonStatus.Unavailable:
                            m_gameObject.SetActive(true);

                            m_icon.material = status == SkillButtonStatus.Available ? null : m_widget.m_disableMaterial;
                            if(m_icon.sprite != m_skillSprite)
                            {
                                m_icon.sprite = m_skillSprite;
                                m_name.text = AppRuntime.StringTable[$"Skill.Name:{m_icon.sprite.name}"];
                            }

                            // A visible cooldown mask means the skill has just left cooldown. The
                            // mask is hidden and the ready flash plays at m_skillReadyHintScale,
                            // whether the new state is Available or Unavailable.
                            if(m_cooldown.enabled)
                            {
                                m_available.SetActive(false);
                                m_cooldownAnimation.gameObject.SetActive(true);
                                m_cooldownAnimation.transform.localScale = Vector3.one * m_widget.m_skillReadyHintScale;
                                m_cooldownAnimation.DORestart();

                                m_cooldown.enabled = false;
                            }

                            // The glow follows Available only after the flash has finished; until
                            // then it stays hidden.
                            if(!m_cooldownAnimation.CmIsPlaying())
                            {
                                m_available.SetActive(status == SkillButtonStatus.Available);
                            }
                            break;

                        // Abortable and SecondTrigger leave the button's active state alone, so
                        // they expect it to be visible already.
                        case SkillButtonStatus.Abortable:
                            m_icon.material = null;
                            m_icon.sprite = m_widget.m_abortableIcon;
                            break;

                        case SkillButtonStatus.SecondTrigger:
                            m_icon.material = null;
                            m_secondTrigger.gameObject.SetActive(true);
                            m_available.SetActive(false);
                            break;
                    }
                }
            }

            /// <summary>
            /// The cooldown flash lives on a sibling object that copies the skill button's position
            /// and scale. This has to run after LoadLayout has placed the button.
            /// </summary>
            public void Initialize(Transform t, InBattleWindow window)
            {
                m_window = window;

                var skillBottom = t.Find("Skill").GetComponent<RectTransform>();
                var skillCooldown = t.Find("SkillCooldown").GetComponent<RectTransform>();

                skillCooldown.anchoredPosition = skillBottom.anchoredPosition;
                skillCooldown.localScale = skillBottom.localScale;

                m_waitForAutoHideAP = new WaitForSeconds(m_autoHideAPDuration);

                m_skill = new SkillItem(
                    skillBottom.Find("Root"),
                    skillCooldown.Find("Animation").GetComponent<DOTweenAnimation>(),
                    this);

                m_runButtonRoot = t.Find("Run/Root").gameObject;
                m_runButton =
                    m_runButtonRoot.transform.Find("Icon").GetComponent<Image>();
                m_runButtonAbortable = m_runButtonRoot.transform.Find("Abort").gameObject;
                m_runMaxAP = m_runButtonRoot.transform.Find("MaxAP").GetComponent<Image>();
                m_runAP = m_runButtonRoot.transform.Find("MaxAP/AP").GetComponent<Image>();
                // Each animation is found by its DOTween id, and Enumerable.First throws if the
                // prefab lacks one.
                m_maxAPWarningAnimation =
                    m_runMaxAP.GetComponents<DOTweenAnimation>().First(c => c.id == "warning");
                m_apWarningAnimation =
                    m_runAP.GetComponents<DOTweenAnimation>().First(c => c.id == "warning");
                m_maxAPNoConsumeAnimation =
                    m_runMaxAP.GetComponents<DOTweenAnimation>().First(c => c.id == "noconsume");

                m_itemButtonRoot = t.Find("Item/Root").gameObject;
                m_itemButton = m_itemButtonRoot.transform.Find("Item/Icon").GetComponent<Image>();
                m_itemButtonBg = m_itemButtonRoot.transform.Find("Item/Bg").gameObject;
                m_itemButtonAbortable = m_itemButtonRoot.transform.Find("Abort").GetComponent<Image>();
                m_itemNameRoot = m_itemButtonRoot.transform.Find("Name").gameObject;
                m_itemName = m_itemNameRoot.transform.Find("Text").GetComponent<Text>();

                m_qteButtonRoot = t.Find("Qte/Root").gameObject;
                m_qteButton = m_qteButtonRoot.transform.Find("Icon").GetComponent<Image>();

                // The "can't pass" indicator is a sibling of CustomLayout, found through the
                // parent, and starts hidden.
                m_cantThrough = t.parent.Find("CannotThrough").gameObject;
                m_cantThrough.SetActive(false);
            }

            public void SetSkillIcon(Sprite icon)
            {
                m_skill.SetSkill(icon);
            }

            public void SetSkillStatus(SkillButtonStatus status, float? cdProgress)
            {
                m_skill.SetSkillStatus(status, cdProgress);
            }

            public void SetItemButtonStatus(ItemButtonStatus status, PickableItem item)
            {
                Sprite itemIconSprite = null;
                // The icon comes from the item-effects config by template id. A null item leaves
                // the sprite null.
                if(item != null)
                {
                    itemIconSprite = m_window.LoadItemSprite(item.ItemTemplate.Id);
                }

                switch(status)
                {
                    case ItemButtonStatus.Invalid:
                        m_itemButtonRoot.gameObject.SetActive(false);
                        break;

                    case ItemButtonStatus.None:
                        m_itemButtonBg.SetActive(false);
                        m_itemButton.enabled = true;
                        m_itemButtonRoot.gameObject.SetActive(true);

                        // None shows a greyed default icon and hides the name. If the current
                        // sprite already equals the possibly null item sprite, the sprite and name
                        // are left as they are.
                        if(itemIconSprite != m_itemButton.sprite)
                        {
                            m_itemButton.sprite = m_itemDefaultIcon;
                            m_itemNameRoot.SetActive(false);
                        }

                        m_itemButton.material = m_disableMaterial;

                        m_itemButton.transform.parent.gameObject.SetActive(true);
                        m_itemButtonAbortable.gameObject.SetActive(false);
                        break;

                    case ItemButtonStatus.Availiable:
                    case ItemButtonStatus.Unavailable:
                        m_itemButtonRoot.gameObject.SetActive(true);
                        if(itemIconSprite != m_itemButton.sprite)
                        {
                            m_itemButton.sprite = itemIconSprite;
                        }

                        // A different item clears the show flag, so its icon stays hidden until
                        // ShowItemButton confirms that same item. The icon appears on the next
                        // status call.
                        if(m_item != item)
                        {
                            m_showItemButton = false;
                        }

                        m_itemButton.enabled = m_showItemButton;

                        m_itemButtonBg.SetActive(true);
                        m_itemNameRoot.SetActive(true);
                        // The name key is built from the sprite's asset name, so these two states
                        // need a non-null item.
                        m_itemName.text = AppRuntime.StringTable[$"Item.Name:{itemIconSprite.name}"];

                        m_itemButton.material = status == ItemButtonStatus.Availiable ? null : m_disableMaterial;

                        m_itemButton.transform.parent.gameObject.SetActive(true);
                        m_itemButtonAbortable.gameObject.SetActive(false);
                        break;

                    case ItemButtonStatus.CanAbortable:
                    case ItemButtonStatus.CantAbortable:
                        m_itemNameRoot.SetActive(true);
                        // With no item sprite the abort label reads as dropping cheese, and
                        // otherwise as stopping the item.
                        m_itemName.text = AppRuntime.StringTable[itemIconSprite == null ? "InBattleWindow.DropCheese" : "InBattleWindow.StopItem"];

                        m_itemButton.transform.parent.gameObject.SetActive(false);

                        m_itemButtonAbortable.material = status == ItemButtonStatus.CanAbortable ? null : m_disableMaterial;

                        m_itemButtonAbortable.gameObject.SetActive(true);
                        break;

                    default:
                        throw new ArgumentException(status.ToString());
                }

                // Stored for change detection on the next call and for ShowItemButton's
                // comparison.
                m_item = item;
            }

            public void SetRunButtonStatus(RunButtonStatus status, Character localCharacter)
            {
                switch(status)
                {
                    case RunButtonStatus.Invalid:
                        m_runButtonRoot.SetActive(false);
                        break;

                    default:
                        m_runButtonRoot.SetActive(true);

                        // Every visible state also refreshes the AP ring from localCharacter,
                        // which must then be non-null.
                        m_runButton.material = status == RunButtonStatus.Unavailable ? m_disableMaterial : null;

                        var abortable = status == RunButtonStatus.Abortable;
                        m_runButton.gameObject.SetActive(!abortable);
                        m_runButtonAbortable.SetActive(abortable);

                        UpdateRunButtonFrame(localCharacter);
                        break;
                }
            }

            public void SetQteButtonStatus(QteButtonStatus status)
            {
                switch(status)
                {
                    case QteButtonStatus.Invalid:
                        m_qteButtonRoot.SetActive(false);
                        break;

                    default:

                        m_qteButtonRoot.SetActive(true);
                        m_qteButton.material = status == QteButtonStatus.Available ? null : m_disableMaterial;
                        break;
                }
            }

            public void ShowCantThrough(bool show)
            {
                m_cantThrough.SetActive(show);
            }

            public void ShowItemButton(PickableItem item)
            {
                // Only the item last passed to SetItemButtonStatus is accepted. A stale item is
                // ignored, so a late confirmation cannot reveal a new item's icon.
                if(item == m_item)
                {
                    m_showItemButton = true;
                }
            }

            // AP
            private void UpdateRunButtonFrame(Character character)
            {
                // Fill is the share of maximum AP, so 30 of 100 AP fills 0.3 of the ring.
                m_runAP.fillAmount = 1.0f * character.AP.Value / character.AP.MaxValue;

                Color color;
                // Colour priority is no-consume, then below the running minimum, then below the
                // rolling minimum, then normal. With minimums of 20 and 40, an AP of 30 takes the
                // rolling-low colour.
                if(character.AP.IsNoConsuming)
                {
                    color = m_noConsumeAPColor;
                }
                else if(character.AP.Value < character.Template.RunningMinAP)
                {
                    color = m_lowRunningAPColor;
                }
                else if(character.AP.Value < character.Template.RollingMinAP)
                {
                    color = m_lowRollingAPColor;
                }
                else
                {
                    color = m_normalAPColor;
                }

                // Only RGB is replaced. The existing alpha is kept, so an alpha tween on the ring
                // is not overwritten.
                if(m_runAP.color != color)
                {
                    color.a = m_runAP.color.a;
                    m_runAP.color = color;
                }

                // At full AP the ring hides after m_autoHideAPDuration, unless it is already
                // hidden, the warning is playing or AP is not being consumed. Below full, a living
                // character's ring is shown and any pending hide is cancelled.
                if(character.AP.Value >= character.AP.MaxValue)
                {
                    if(m_runMaxAP.gameObject.activeSelf && !m_maxAPWarningAnimation.CmIsPlaying() && !character.AP.IsNoConsuming)
                    {
                        StartAutoHideCoroutine();
                    }
                }
                else if(character.Life.IsAlive)
                {
                    ShowAP(true);
                }
            }

            private void StartAutoHideCoroutine()
            {
                // The null check prevents a second hide coroutine while one is already waiting.
                if(m_runMaxAP.gameObject.activeSelf && m_autoHideCoroutine == null)
                {
                    m_autoHideCoroutine = m_window.StartCoroutine(CoHideAP());
                }
            }

            public void ShowAP(bool show)
            {
                // Any explicit show or hide cancels a pending auto-hide, so an older timer cannot
                // hide a ring that was just shown.
                StopAutoHideCoroutine();
                if(m_runMaxAP.gameObject.activeSelf != show)
                {
                    m_runMaxAP.gameObject.SetActive(show);
                }
            }

            private void StopAutoHideCoroutine()
            {
                if(m_autoHideCoroutine != null)
                {
                    m_window.StopCoroutine(m_autoHideCoroutine);
                    m_autoHideCoroutine = null;
                }
            }

            private IEnumerator CoHideAP()
            {
                // The same cached WaitForSeconds is reused for every hide.
                yield return m_waitForAutoHideAP;

                ShowAP(false);
                m_autoHideCoroutine = null;
            }

            public void PlayNoConsumeAPAnimation()
            {
                ShowAP(true);
                m_maxAPNoConsumeAnimation.DORestartById("noconsume");
            }

            public void StopNoConsumeAPAnimation()
            {
                m_maxAPNoConsumeAnimation.DORewind();
            }

            public void ShowLowAPWarning()
            {
                // Returning while the warning plays means rapid repeated calls do not restart the
                // flash from its start.
                if(m_maxAPWarningAnimation.CmIsPlaying())
                    return;

                ShowAP(true);
                m_maxAPWarningAnimation.DORestartById("warning");
                m_apWarningAnimation.DORestartById("warning");
            }
        }
        #endregion


        public void InitializeEatCheeseAnnulusAnimation()
        {
            // Eating remaps progress past m_eatDelayProgress and fills clockwise. Rebirth fills
            // counter-clockwise with no lead-in, and the normal ring fills clockwise with no
            // lead-in.
            m_annulusWidget.InitAnnulusWidget(m_eatDelayProgress, true);
        }

        public void InitializeReBornAnnulusAnimation()
        {
            m_annulusWidget.InitAnnulusWidget(0, false);
        }

        public void InitializeNormalAnnulusAnimation()
        {
            m_annulusWidget.InitAnnulusWidget(0, true);
        }

        public void Reborn(bool reborning)
        {
            // The ghost overlay stays visible while the local mouse is being reborn.
            m_mouseGhostEffect.SetActive(reborning);
        }

        public void PlayAnnulusAnimation(float progress, int remainingTime = 0)
        {
            m_annulusWidget.PlayAnnulusAnimation(progress, remainingTime);
        }

        public void StopAnnulusAnimation()
        {
            m_annulusWidget.StopAnnulusAnimation();
        }

        /// <summary>
        /// Circular progress ring with a remaining-seconds label. Callers choose the lead-in and
        /// direction with InitAnnulusWidget, then push progress through PlayAnnulusAnimation.
        /// </summary>
        class AnnulusWidget
        {
            public event Action OnAnnulusAnimationFinish;

            UnityEngine.UI.Image m_annulus;
            UnityEngine.UI.Text m_remainingTime;

            float m_delay;

            public AnnulusWidget(Transform t)
            {
                m_annulus = t.Find("Progress").GetComponent<Image>();
                m_remainingTime = t.Find("RemainingTime").GetComponent<Text>();
            }

            public void InitAnnulusWidget(float delay = 0, bool clockwise = true)
            {
                m_delay = delay;
                m_annulus.fillAmount = 0;
                m_annulus.fillClockwise = clockwise;
            }

            public void PlayAnnulusAnimation(float progress, int remainingTime = 0)
            {
                // Remaps progress past the lead-in onto 0..1. With a delay of 0.3, progress 0.65
                // becomes 0.35 / 0.7 = 0.5. Values below the delay come out negative, and
                // Image.fillAmount clamps them to 0.
                progress = (progress - m_delay) / (1 - m_delay);

                m_annulus.transform.parent.gameObject.SetActive(true);
                m_annulus.fillAmount = progress;
                m_remainingTime.text = remainingTime.ToString();

                // A full ring hides itself and raises the finish event, which the window uses to
                // reset the fill.
                if(m_annulus.fillAmount >= 1)
                {
                    m_annulus.transform.parent.gameObject.SetActive(false);
                    if(OnAnnulusAnimationFinish != null)
                        OnAnnulusAnimationFinish();
                }
            }

            public void StopAnnulusAnimation()
            {
                m_annulus.transform.parent.gameObject.SetActive(false);
                m_annulus.fillAmount = 0;
            }
        }


        #region BarrageWidget
        public void AddBarrageItem(string text, bool randomSize = true)
        {
            m_barrageWidget.AddBarrageItem(text, randomSize);
        }

        /// <summary>
        /// Scrolling comment text across fixed horizontal lanes. Texts are pre-spawned into a pool
        /// and borrowed on demand. Per-lane counters steer new comments toward lanes with nothing
        /// recently started.
        /// </summary>
        [Serializable]
        class BarrageWidget
        {
            /// <summary>
            /// One scrolling text. It moves left at a fixed speed from the right edge and goes back
            /// to the pool once it passes the left edge.
            /// </summary>
            class BarrageItem
            {
                private BarrageWidget m_widget;

                private Text m_text;

                private float m_speed;
                private Vector2 m_position;
                private float m_timer;
                private bool m_startFly = true;

                private int m_index;

                public BarrageItem(BarrageWidget widget, Text text)
                {
                    m_widget = widget;
                    m_text = text;
                }

                public void Reset(string text, float speed, float y, float screenWidth, int index, int fontSize)
                {
                    m_text.text = text;
                    m_text.fontSize = fontSize;

                    m_speed = speed;
                    m_index = index;
                    m_position = new Vector2(screenWidth, y);

                    m_text.rectTransform.anchoredPosition = m_position;
                    m_text.transform.SetParent(m_widget.m_transform);
                }

                public bool Update()
                {
                    // After m_contemporaryDuration seconds the item's lane counters are
                    // decremented once, which lets a new comment start in the same lane while this
                    // one keeps scrolling.
                    if(m_startFly)
                    {
                        m_timer += Time.deltaTime;
                        if(m_timer >= m_widget.m_contemporaryDuration)
                        {
                            m_widget.RemoveBarrageItem(m_index);
                            m_startFly = false;
                        }
                    }

                    m_position.x -= Time.deltaTime * m_speed;

                    // Past the left edge the text is reparented to the pool through
                    // RemoveBarrageItem, which also decrements the lane counters.
                    if(m_position.x < 0)
                    {
                        RemoveBarrageItem();
                        return true;
                    }

                    m_text.rectTransform.anchoredPosition = m_position;
                    return false;
                }

                public void RemoveBarrageItem()
                {
                    m_text.transform.SetParent(m_widget.m_textItemPool.transform);
                    m_widget.RemoveBarrageItem(m_index);
                }

                /// <summary>
                /// An item counts as free when its text is inactive in the hierarchy. That follows
                /// the active state of whatever the text is parented to, the barrage root or the
                /// pool object.
                /// </summary>
                public bool Active { get { return m_text.gameObject.activeInHierarchy; } }
            }

            /// <summary>
            /// Lane n sits at m_maxHeight - n * m_heightOffset, so with the defaults lane 2 is at
            /// -20 - 80 = -100.
            /// </summary>
            [SerializeField] private int m_maxHeight = -20;
            [SerializeField] private int m_heightOffset = 40;
            /// <summary>
            /// Number of lanes, which is also the size of the per-lane counter array.
            /// </summary>
            [SerializeField] private uint m_contemporaryCount = 6;
            /// <summary>
            /// Seconds a new comment keeps its lane counted as busy.
            /// </summary>
            [SerializeField] private float m_contemporaryDuration = 0.5f;
            [SerializeField] private uint m_barrageItemPreCount = 10;
            [SerializeField] private int m_minSpeed = 4;
            [SerializeField] private int m_maxSpeed = 7;
            [SerializeField] private int m_minFontSize = 25;
            [SerializeField] private int m_maxFontSize = 36;

            private GameObject m_textItem;
            private GameObject m_textItemPool;

            private Transform m_transform;
            private List<BarrageItem> m_items = new List<BarrageItem>();
            private float m_screenWidth;
            private int[] m_contemporaryItems;
            private int m_contemporaryItemsCount;

            public void Initialize(Transform trans)
            {
                m_transform = trans;
                m_textItem = trans.Find("Text").gameObject;
                m_textItemPool = trans.Find("TextPool").gameObject;

                m_screenWidth = UIRoot.GetInstance().ReferenceResolution.x;
                m_contemporaryItems = new int[m_contemporaryCount];

                PreSpawnBarrageItem();
                // The player's preference sets the initial visibility. Setting it to false also
                // sends every text back to the pool.
                Active = AppRuntime.Preferences.Misc.BarrageEnabled;
            }

            private void PreSpawnBarrageItem()
            {
                for(int i = 0; i < m_barrageItemPreCount; i++)
                {
                    var text = Instantiate(m_textItem, m_textItemPool.transform).GetComponent<Text>();
                    var item = new BarrageItem(this, text);
                    m_items.Add(item);
                }
            }

            public void AddBarrageItem(string text, bool randomSize = true)
            {
                if(!Active)
                {
                    return;
                }

                // The int overload of Random.Range excludes its maximum, so the divisor is 4, 5 or
                // 6. A comment therefore crosses a 1920-wide screen in that many seconds, at 480,
                // 384 or 320 units per second.
                var speed = m_screenWidth / UnityEngine.Random.Range(m_minSpeed, m_maxSpeed);
                // The int overload is exclusive at the top, hence the +1 so that 36 can be picked.
                // Without randomSize the largest size is always used.
                var fontSize = randomSize ? UnityEngine.Random.Range(m_minFontSize, m_maxFontSize + 1) : m_maxFontSize;

                // Starts from a random lane and, while some lane is free, walks forward cyclically
                // to the first free one. With 6 lanes, a start of 4 and lanes 4 and 5 busy, lane 0
                // is chosen. When every lane is busy the random lane is shared.
                int line = UnityEngine.Random.Range(0, (int)m_contemporaryCount);
                if(m_contemporaryItemsCount < m_contemporaryCount)
                {
                    for(int index = 0; index < m_contemporaryCount; ++index)
                    {
                        var newLine = (line + index) % (int)m_contemporaryCount;
                        if(m_contemporaryItems[newLine] <= 0)
                        {
                            line = newLine;
                            break;
                        }
                    }
                }

                var position = m_maxHeight - line * m_heightOffset;

                // Reuses a free pooled text. When none is free, a new text is created directly
                // under the barrage root.
                var item = m_items.Find(x => !x.Active);

                if(item == null)
                {
                    var newText = Instantiate(m_textItem, m_transform).GetComponent<Text>();
                    item = new BarrageItem(this, newText);
                    m_items.Add(item);
                }

                item.Reset(text, speed, position, m_screenWidth, line, fontSize);

                m_contemporaryItems[line]++;
                m_contemporaryItemsCount++;
            }

            public void Update()
            {
                // Items do not move while the barrage is hidden.
                if(Active)
                {
                    foreach(var i in m_items)
                    {
                        if(i.Active)
                        {
                            i.Update();
                        }
                    }

                }
            }

            private void RemoveBarrageItem(int index)
            {
                m_contemporaryItems[index]--;
                m_contemporaryItemsCount--;
            }

            public bool Active
            {
                // Reads false before Initialize has run, or after the root object has been
                // destroyed.
                get { return m_transform && m_transform.gameObject.activeSelf; }

                set
                {
                    m_transform.gameObject.SetActive(value);

                    if(!value)
                    {
                        foreach(var item in m_items)
                        {
                            item.RemoveBarrageItem();
                        }
                    }
                }
            }
        }
        #endregion


        #region EnemyWarningWidget
        public void SetEnemyWarning(bool show, bool catEnemy)
        {
            m_enemyWarningWidget.SetEnemyWarning(show, catEnemy);
        }

        /// <summary>
        /// Full-screen edge mask that flashes while an enemy is near. The tint colour depends on
        /// whether that enemy is a cat or a mouse.
        /// </summary>
        [Serializable]
        class EnemyWarningWidget : DisposableObject
        {
            [SerializeField] private float m_flashInterval = .2f;
            [SerializeField] private Color m_catColor = Color.white;
            [SerializeField] private Color m_mouseColor = Color.white;

            private UnityEngine.UI.RawImage m_image;
            private Color m_originalColor;

            private CmTween m_catFlashTween;
            private CmTween m_mouseFlashTween;
            private CmTween m_fallbackTween;

            private bool m_show;

            public void Initialize(Transform tran)
            {
                m_image = tran.GetComponent<RawImage>();
                m_originalColor = m_image.color;

                // Three tweens are built once and kept paused: endless yoyo flashes toward the cat
                // or mouse colour, and a one-shot linear fade back to the original colour. They
                // are restarted or paused, never recreated.
                m_catFlashTween = m_image.DOColor(m_catColor, m_flashInterval)
                    .SetEase(Ease.InSine)
                    .SetLoops(-1, LoopType.Yoyo)
                    .Pause();

                m_mouseFlashTween = m_image.DOColor(m_mouseColor, m_flashInterval)
                    .SetEase(Ease.InSine)
                    .SetLoops(-1, LoopType.Yoyo)
                    .Pause();

                m_fallbackTween = m_image.DOColor(m_originalColor, m_flashInterval)
                    .SetEase(Ease.Linear)
                    .Pause();

                Resize();
            }

            /// <summary>
            /// Stretches the UV rect horizontally so the texture keeps its aspect on any screen. A
            /// 16:9 texture on a 19.5:9 screen gives zoom ≈ 1.22 and uvRect x ≈ -0.11, which
            /// centres the wider sample.
            /// </summary>
            private void Resize()
            {
                var ratio = (float)m_image.texture.width / m_image.texture.height;
                var deviceRatio = (float)Screen.width / Screen.height;
                var zoom = deviceRatio / ratio;
                var size = new Rect(-(zoom - 1) / 2, 0, zoom, 1);
                m_image.uvRect = size;
            }

            protected override void DisposeUnmanaged()
            {
                DisposableObject.SafeDispose(ref m_catFlashTween);
                DisposableObject.SafeDispose(ref m_mouseFlashTween);
                DisposableObject.SafeDispose(ref m_fallbackTween);

                base.DisposeUnmanaged();
            }

            public void SetEnemyWarning(bool show, bool catEnemy)
            {
                // Only transitions act. A repeated call with the same show value does nothing,
                // even if catEnemy differs.
                if(show == m_show)
                    return;

                if(show)
                {
                    // The colour is snapped back to the original and the fade-back paused first,
                    // so each flash starts from the same point.
                    m_image.color = m_originalColor;
                    m_fallbackTween.Pause();

                    if(catEnemy)
                    {
                        m_catFlashTween.Restart();
                    }
                    else
                    {
                        m_mouseFlashTween.Restart();
                    }
                }
                else
                {
                    // Both flash loops are paused rather than rewound, and the fade-back tween
                    // carries the mask from its current tint back to the original colour.
                    m_catFlashTween.Pause();
                    m_mouseFlashTween.Pause();
                    m_fallbackTween.Restart();
                }

                m_show = show;
            }
        }
        #endregion


        #region Main
        /// <summary>
        /// Bound to the settings window's exit button. It opens an OK/Cancel confirmation,
        /// replacing any open message box.
        /// </summary>
        private void ClickExit()
        {
            DisposableObject.SafeDispose(ref m_messageBox);
            var message = AppRuntime.StringTable["InBattleWindow.Exit"];
            m_messageBox = MessageBox.ShowOkCancel(message, OnClickExit);
        }

        private void OnClickExit(int index)
        {
            // Only index 0 counts as confirming exit. Any other button index just closes the
            // dialog.
            if(index == 0 && OnExit != null)
                OnExit();
        }
        #endregion

        #region Stateless UI

        /// <summary>
        /// Per-target description cached by AddPerceptionArrowData. It is mutable so that
        /// CarryCheese can be refreshed on the same instance.
        /// </summary>
        public class PerceptionArrowData
        {
            public PerceptionArrowType Type;
            public InstanceId Id;
            public string IconId;
            public Sprite IconSprite;
            public Color BackgroundColor;
            public bool CarryCheese;
            public Transform CameraTransform;
            public CP.Transform TargetTransform;
            public Vector2 TargetColliderOffset;

            public PerceptionArrowData(PerceptionArrowType type, InstanceId id, string icon, Color backgroundColor, bool carryCheese, Transform cameraTransform, CP.Transform targetTransform, Vector2 targetColliderOffset)
            {
                Type = type;
                Id = id;
                IconId = icon;
                BackgroundColor = backgroundColor;
                CarryCheese = carryCheese;
                CameraTransform = cameraTransform;
                TargetTransform = targetTransform;
                TargetColliderOffset = targetColliderOffset;
            }
        }

        /// <summary>
        /// Arrows around the screen centre pointing at characters or cheese that the local view
        /// should notice. Items are pooled and matched to targets by InstanceId.
        /// </summary>
        [Serializable]
        class PerceptionArrowWidget
        {
            [SerializeField] private Sprite m_cheeseLampSprite;

            [Range(0, 1)]
            [SerializeField] private float m_minScale = 0.5f;
            /// <summary>
            /// Distances in world units. MinUIDistance and MaxUIDistance convert them into canvas
            /// units.
            /// </summary>
            [SerializeField] private float m_minDistance = 3.9f;
            [SerializeField] private float m_maxDistance = 5.7f;
            [SerializeField] private float m_smoothTime = 0.2f;
            [SerializeField] private float m_smoothDelayTime = 1f;
            /// <summary>
            /// A point arrow stops this many canvas units short of its target. When that would
            /// leave less than m_pointArrowReverseDistance, it is pushed past the target instead.
            /// </summary>
            [SerializeField] private float m_pointArrowOffsetDistance = 50f;
            [SerializeField] private float m_pointArrowReverseDistance = 100f;
            [SerializeField] private float m_pointArrowScale = 0.5f;

            private InBattleWindow m_window;
            private GameObject m_arrowItem;
            private Transform m_transform;
            private List<PerceptionArrowItem> m_items;
            private Dictionary<InstanceId, PerceptionArrowData> m_arrowData;

            #region Nested

            /// <summary>
            /// One pooled arrow. Position and scale are smoothed between frames; the first
            /// placement after activation snaps.
            /// </summary>
            class PerceptionArrowItem
            {
                public bool HasUpdate;

                private PerceptionArrowWidget m_arrowWidget;

                private PerceptionArrowData m_data;

                private GameObject m_gameObject;
                private Image m_icon;
                private Image m_arrow;
                private GameObject m_cheese;

                private RectTransform m_arrowTransform;
                private Vector2 m_currentVelocity;
                private Vector3 m_currentScaleVelocity;

                private Vector2? m_lastPosition;
                private Vector3? m_lastScale;

                private bool m_smoothEnabled;
                private float m_stopSmoothTime;

                /// <summary>
                /// Null until the item first receives data, so a fresh item never matches a target
                /// id.
                /// </summary>
                public InstanceId? Id { get { return m_data == null ? (InstanceId?)null : m_data.Id; } }

                public bool IsActive { get; private set; }

                public PerceptionArrowItem(PerceptionArrowWidget arrowWidget, GameObject gameObject)
                {
                    m_arrowWidget = arrowWidget;
                    m_gameObject = gameObject;
                    m_arrow = m_gameObject.transform.Find("Arrow").GetComponent<Image>();
                    m_icon = m_arrow.transform.Find("Icon").GetComponent<Image>();
                    m_cheese = m_icon.transform.Find("Cheese").gameObject;
                    m_arrowTransform = gameObject.GetComponent<RectTransform>();
                    m_gameObject.SetActive(false);
                }

                public void UpdateItem(PerceptionArrowData data, Sprite icon)
                {
                    // Identity changes only when a different target takes over this item; the name
                    // and arrow colour are reset then.
                    if(Id != data.Id)
                    {
                        m_data = data;

                        m_gameObject.name = data.Type.ToString();
                        m_arrow.color = data.BackgroundColor;
                    }

                    if(m_icon.sprite != icon)
                    {
                        m_icon.sprite = icon;
                    }

                    // An item without a last position, whether new or just deactivated, is placed
                    // immediately without smoothing.
                    if(!m_lastPosition.HasValue)
                    {
                        UpdateArrow(true);
                    }

                    m_cheese.SetActive(data.CarryCheese);
                }

                public void Update()
                {
                    // Activation from SetItemActive takes effect here, once per frame in
                    // LateUpdate.
                    m_gameObject.SetActive(IsActive);
                    if(!IsActive)
                    {
                        return;
                    }

                    UpdateArrow(false);
                }

                private void UpdateArrow(bool reset)
                {
                    bool hasTransform;

                    // Both points are in centred canvas space. The self point is the position of
                    // the camera transform stored in the arrow data.
                    var selfPosition = GetUIPosition((Vector2)m_data.CameraTransform.position, m_arrowWidget.m_window.m_canvas);
                    var targetWorldPosition = GetPawnPosition(m_data.TargetTransform, out hasTransform) + m_data.TargetColliderOffset;
                    var targetPosition = GetUIPosition(targetWorldPosition, m_arrowWidget.m_window.m_canvas);

                    switch(m_data.Type)
                    {
                        case PerceptionArrowType.Character:
                            // Smoothing applies only when the target is tracked by its predicted
                            // position rather than a rendered pawn.
                            SetSmoothEnabled(!reset && !hasTransform);
                            float distance0;
                            SetArrowPosition(CalculateRingArrowPosition(selfPosition, targetPosition, out distance0));
                            SetArrowScale(reset, CalculateRingArrowScale(distance0));
                            SetArrowRotation(selfPosition, targetPosition);
                            break;
                        case PerceptionArrowType.Cheese:
                        case PerceptionArrowType.CheeseLamp:
                            float distance;
                            // Cheese targets switch modes. On screen they get a smaller arrow
                            // beside the target pointing at it; off screen they get the smoothed
                            // ring arrow like characters.
                            if(m_arrowWidget.m_window.IsInScreen(targetPosition))
                            {
                                SetSmoothEnabled(false);
                                SetArrowPosition(CalculatePointArrowPosition(selfPosition, targetPosition, out distance));
                                SetArrowScale(reset, m_arrowWidget.m_pointArrowScale);
                                SetArrowRotation(selfPosition, targetPosition, true);
                            }
                            else
                            {
                                // Equivalent to !reset, so smoothing is on for every frame except
                                // the first placement.
                                SetSmoothEnabled(!reset && true);
                                SetArrowPosition(CalculateRingArrowPosition(selfPosition, targetPosition, out distance));
                                SetArrowScale(reset, CalculateRingArrowScale(distance));
                                SetArrowRotation(selfPosition, targetPosition);
                            }
                            break;

                        default:
                            throw new NotSupportedException(m_data.Type.ToString());
                    }
                }

                public void SetItemActive(bool active)
                {
                    IsActive = active;

                    if(!active)
                    {
                        m_lastPosition = null;
                    }
                }

                private void SetSmoothEnabled(bool enabled)
                {
                    // Enabling smoothing moves the end of the blend window to now +
                    // m_smoothDelayTime, so once smoothing switches off, the arrow keeps blending
                    // for up to that long.
                    m_smoothEnabled = enabled;
                    if(m_smoothEnabled)
                    {
                        m_stopSmoothTime = Time.time + m_arrowWidget.m_smoothDelayTime;
                    }
                }

                /// <summary>
                /// Four cases apply. The first placement snaps, and smoothing on uses SmoothDamp
                /// over m_smoothTime. Inside the blend window after smoothing stops, a lerp runs
                /// with progress rising to 1. After the window, the arrow snaps.
                /// </summary>
                private void SetArrowPosition(Vector2 position)
                {
                    if(!m_lastPosition.HasValue)
                    {
                        m_lastPosition = m_arrowTransform.anchoredPosition = position;
                    }
                    else if(m_smoothEnabled)
                    {
                        m_lastPosition = m_arrowTransform.anchoredPosition = Vector2.SmoothDamp(
                            m_lastPosition.Value,
                            position,
                            ref m_currentVelocity,
                            m_arrowWidget.m_smoothTime,
                            float.MaxValue,
                            Time.deltaTime);
                    }
                    else if(Time.time < m_stopSmoothTime)
                    {
                        // With a 1 s delay and 0.25 s left, progress is 0.75, so this frame covers
                        // 75% of the remaining gap.
                        var progress = 1 - (m_stopSmoothTime - Time.time) / m_arrowWidget.m_smoothDelayTime;
                        m_lastPosition = m_arrowTransform.anchoredPosition = Vector2.Lerp(
                            m_lastPosition.Value,
                            position,
                            progress);
                    }
                    else
                    {
                        m_lastPosition = m_arrowTransform.anchoredPosition = position;
                    }
                }

                private void SetArrowScale(bool reset, float scale)
                {
                    if(reset)
                    {
                        // Snapping also seeds m_lastScale, which the smoothing branch needs. The
                        // first call for an active item always comes through the reset path in
                        // UpdateItem.
                        m_lastScale = m_arrowTransform.localScale = new Vector3(scale, scale, 1f);
                    }
                    else
                    {
                        m_lastScale = m_arrowTransform.localScale = Vector3.SmoothDamp(
                            m_lastScale.Value,
                            new Vector3(scale, scale, 1),
                            ref m_currentScaleVelocity,
                            m_arrowWidget.m_smoothTime,
                            float.MaxValue,
                            Time.deltaTime);
                    }
                }

                private void SetArrowRotation(Vector2 selfPosition, Vector2 targetPosition, bool enableReverse = false)
                {
                    // For point arrows, an arrow pushed past the target lies on the opposite side
                    // of the target from the self point. The dot product is then negative and the
                    // arrow's down axis is aimed instead, so its tip still faces the target.
                    var reverse = enableReverse && Vector2.Dot(m_lastPosition.Value - targetPosition, selfPosition - targetPosition) < 0;

                    m_arrowTransform.localRotation = Quaternion.FromToRotation(
                        reverse ? Vector3.down : Vector3.up,
                        m_lastPosition.Value - selfPosition);

                    // The icon is kept upright whatever the arrow's rotation.
                    m_icon.transform.rotation = Quaternion.identity;
                }

                /// <summary>
                /// Ring arrows always sit MinUIDistance from the self point in the target's
                /// direction. The raw distance is returned for scaling.
                /// </summary>
                private Vector2 CalculateRingArrowPosition(Vector2 selfPosition, Vector2 targetPosition, out float distance)
                {
                    distance = Vector2.Distance(selfPosition, targetPosition);
                    var direction = (targetPosition - selfPosition).normalized;
                    return selfPosition + direction * m_arrowWidget.MinUIDistance;
                }

                /// <summary>
                /// Scale falls linearly from 1 at MinUIDistance to m_minScale at MaxUIDistance,
                /// clamped at both ends. With the default distances, orthographic size 6.5 and a
                /// 1080-high canvas, Min ≈ 324 and Max ≈ 473.5, so a target 398.8 away gets 0.75.
                /// </summary>
                private float CalculateRingArrowScale(float distance)
                {
                    distance = Mathf.Clamp(distance, m_arrowWidget.MinUIDistance, m_arrowWidget.MaxUIDistance);
                    var slope = (1f - m_arrowWidget.m_minScale) / (m_arrowWidget.MinUIDistance - m_arrowWidget.MaxUIDistance);
                    var scale = 1 + slope * (distance - m_arrowWidget.MinUIDistance);
                    return scale;
                }

                /// <summary>
                /// With the defaults of 50 and 100, a target 300 away puts the arrow 250 along the
                /// line. A target 120 away gives d = 70, which is under 100, so 100 is added and
                /// the arrow sits at 170, past the target.
                /// </summary>
                private Vector2 CalculatePointArrowPosition(Vector2 selfPosition, Vector2 targetPosition, out float distance)
                {
                    distance = Vector2.Distance(selfPosition, targetPosition);
                    var direction = (targetPosition - selfPosition).normalized;
                    var d = distance - m_arrowWidget.m_pointArrowOffsetDistance;
                    if(d < m_arrowWidget.m_pointArrowReverseDistance)
                    {
                        d += m_arrowWidget.m_pointArrowOffsetDistance * 2;
                    }
                    return selfPosition + direction * d;
                }
            }
            #endregion

            public void Initialize(InBattleWindow window, Transform transform)
            {
                m_window = window;
                m_transform = transform;
                m_arrowItem = transform.Find("PerceptionArrow").gameObject;
                m_items = new List<PerceptionArrowItem>();
                m_arrowData = new Dictionary<InstanceId, PerceptionArrowData>();
            }

            public void Update()
            {
                if(m_items != null)
                {
                    foreach(var item in m_items)
                    {
                        item.Update();
                    }
                }
            }

            /// <summary>
            /// Arrows are reused by target id, then taken from free items, and only then
            /// instantiated. Items not listed in this call are deactivated afterwards. Any icon
            /// type without a case throws ArgumentException.
            /// </summary>
            public void UpdateItems(IEnumerable<PerceptionArrowData> arrows)
            {
                foreach(var item in m_items)
                {
                    item.HasUpdate = false;
                }

                foreach(var arrow in arrows)
                {
                    var item = m_items.Find(x => x.Id == arrow.Id);
                    if(item == null)
                    {
                        item = GetDisableItem();
                        if(item == null)
                        {
                            item = InstantiateItem();
                            m_items.Add(item);
                        }
                    }

                    Sprite icon;
                    if(arrow.Type == PerceptionArrowType.Character)
                    {
                        // Character icons read the portrait cache, so each character's portrait
                        // must have been preloaded.
                        icon = m_window.LoadPortraitSprite(arrow.IconId);
                    }
                    else if(arrow.Type == PerceptionArrowType.Cheese)
                    {
                        icon = arrow.IconSprite;
                    }
                    else if(arrow.Type == PerceptionArrowType.CheeseLamp)
                    {
                        icon = m_cheeseLampSprite;
                    }
                    else
                    {
                        throw new ArgumentException("Icon");
                    }

                    item.UpdateItem(arrow, icon);
                    item.HasUpdate = true;
                }

                foreach(var item in m_items)
                {
                    item.SetItemActive(item.HasUpdate);
                }
            }

            public void CloseAllArrows()
            {
                foreach(var item in m_items)
                {
                    item.SetItemActive(false);
                }
            }

            /// <summary>
            /// A free item must be inactive and not yet claimed in this pass, so two new targets in
            /// one call cannot take the same item.
            /// </summary>
            private PerceptionArrowItem GetDisableItem()
            {
                foreach(var item in m_items)
                {
                    if(!item.IsActive && !item.HasUpdate)
                    {
                        return item;
                    }
                }
                return null;
            }

            private PerceptionArrowItem InstantiateItem()
            {
                var newItem = Instantiate(m_arrowItem, m_transform);
                return new PerceptionArrowItem(this, newItem);
            }

            /// <summary>
            /// Converts a world distance to canvas units through the camera's orthographic
            /// half-height: distance / orthographicSize × half the canvas height. It is evaluated
            /// on each access, so camera zoom changes apply immediately.
            /// </summary>
            public float MaxUIDistance
            {
                get
                {
                    return m_maxDistance / Camera.main.orthographicSize * m_window.m_canvas.sizeDelta.y / 2;
                }
            }

            public float MinUIDistance
            {
                get
                {
                    return m_minDistance / Camera.main.orthographicSize * m_window.m_canvas.sizeDelta.y / 2;
                }
            }

            /// <summary>
            /// Existing entries only get CarryCheese updated, and every other argument is ignored
            /// after the first call for an id. IconSprite is set only when the entry is created.
            /// </summary>
            public PerceptionArrowData AddPerceptionArrowData(PerceptionArrowType type, InstanceId id, string iconId, Color backgroundColor, bool carryCheese, Transform cameraTransform, CP.Transform targetTransform, Vector2 targetColliderOffset, Sprite iconSprite)
            {
                PerceptionArrowData data;
                if(m_arrowData.TryGetValue(id, out data))
                {
                    data.CarryCheese = carryCheese;
                }
                else
                {
                    data = new PerceptionArrowData(type, id, iconId, backgroundColor, carryCheese, cameraTransform, targetTransform, targetColliderOffset);
                    data.IconSprite = iconSprite;
                    m_arrowData.Add(id, data);
                }
                return data;
            }
        }
        #endregion


        #region Ping
        /// <summary>
        /// Shows the latency icon only when the connection is poor. A delay of 500 or more uses the
        /// lag colour, more than 100 uses the weak colour, and anything else hides the icon; 100
        /// hides, 101 is weak and 500 is lag.
        /// </summary>
        [Serializable]
        class PingWidget
        {
            [SerializeField] private bool m_usePing;

            private GameObject m_gameObject;
            private Image m_ping;

            [SerializeField] int m_weakPing = 100;
            [SerializeField] int m_lagPing = 500;
            [SerializeField] Color m_weakColor = Color.yellow;
            [SerializeField] Color m_lagColor = Color.red;

            public void Initialize(Transform t)
            {
                m_gameObject = t.gameObject;
                m_ping = t.Find("Icon").GetComponent<Image>();
            }

            public void UpdatePing(uint delay)
            {
                if(delay >= m_lagPing)
                {
                    m_ping.color = m_lagColor;
                    m_gameObject.SetActive(true);
                }
                else if(delay > m_weakPing)
                {
                    m_ping.color = m_weakColor;
                    m_gameObject.SetActive(true);
                }
                else
                {
                    m_gameObject.SetActive(false);
                }
            }

            public bool UsePing { get { return m_usePing; } }
        }
        #endregion


        #region StatisticsWidget
        /// <summary>
        /// Debug overlay with ping, RTT, FPS, traffic, server and user id. It starts hidden and is
        /// toggled from the settings window.
        /// </summary>
        class StatisticsWidget
        {
            private Text m_ping;
            private Text m_rtt;
            private Text m_fps;
            private Text m_total;
            private Text m_receive;
            private Text m_send;
            private Text m_server;
            private Text m_userId;

            private uint? m_lastPing;
            private uint? m_lastRTT;
            private float? m_lastFPS;
            private uint? m_lastReceive;
            private uint? m_lastSend;

            private GameObject m_gameObject;

            private string m_color;

            private const int m_mb = 1024 * 1024;
            private const int m_kb = 1024;

            public StatisticsWidget(Transform t, Vector2 offset)
            {
                var rect = t.GetComponent<RectTransform>();
                rect.anchoredPosition += offset;

                m_ping = t.Find("Ping").GetComponent<Text>();
                m_rtt = t.Find("RTT").GetComponent<Text>();
                m_fps = t.Find("FPS").GetComponent<Text>();
                m_total = t.Find("Total").GetComponent<Text>();
                m_receive = t.Find("Receive").GetComponent<Text>();
                m_send = t.Find("Send").GetComponent<Text>();
                m_server = t.Find("Server").GetComponent<Text>();
                m_userId = t.Find("UserId").GetComponent<Text>();

                // White as "FFFFFF" plus "ff", i.e. an RRGGBBAA hex string. It is passed as the
                // first argument to every string-table format below.
                m_color = string.Format("{0}ff", ColorUtility.ToHtmlStringRGB(Color.white));

                m_gameObject = t.gameObject;
                m_gameObject.SetActive(false);
            }

            public void SetStatistics(string server, string userId)
            {
                m_server.text = string.Format(AppRuntime.StringTable["InBattleWindow.Server"], m_color, server);
                m_userId.text = string.Format(AppRuntime.StringTable["InBattleWindow.UserId"], m_color, userId);
            }

            public void UpdateStatistics(uint ping, uint rtt, float averageFps, float minFps, float maxFps, uint receive, uint send)
            {
                // While the panel is hidden nothing is formatted. The cached last values still
                // differ from new ones, so the texts refresh on the first update after it is
                // shown.
                if(!m_gameObject.activeSelf)
                {
                    return;
                }

                // Each text is reformatted only when its value changed or has never been set,
                // which avoids building strings every frame.
                if(ping != m_lastPing || m_lastPing == null)
                {
                    m_ping.text = string.Format(AppRuntime.StringTable["InBattleWindow.Ping"], m_color, ping);
                    m_lastPing = ping;
                }

                if(rtt != m_lastRTT || m_lastRTT == null)
                {
                    m_rtt.text = string.Format(AppRuntime.StringTable["InBattleWindow.RTT"], m_color, rtt);
                    m_lastRTT = rtt;
                }

                if(averageFps != m_lastFPS || m_lastFPS == null)
                {
                    m_lastFPS = averageFps;
                    m_fps.text = string.Format(AppRuntime.StringTable["InBattleWindow.FPS"], m_color, m_lastFPS, (int)minFps, (int)maxFps);
                }

                // The total must be checked before the receive and send caches are overwritten
                // below. Checking it afterwards would compare against the new values and miss
                // every change.
                if(receive != m_lastReceive || m_lastReceive == null || 
                   send != m_lastSend || m_lastSend == null)
                {
                    m_total.text = GetByteString("InBattleWindow.Total", receive + send);
                }

                if(receive != m_lastReceive || m_lastReceive == null)
                {
                    m_receive.text = GetByteString("InBattleWindow.Receive", receive);
                    m_lastReceive = receive;
                }

                if(send != m_lastSend || m_lastSend == null)
                {
                    m_send.text = GetByteString("InBattleWindow.Send", send);
                    m_lastSend = send;
                }
            }

            /// <summary>
            /// 999 bytes shows "999" B, and 1500 bytes is 1.46 KB, shown as "1.5" KB. 2,000,000
            /// bytes is 1953.1 KB, which is over 1000, so it shows "1.9" MB. The threshold is 1000
            /// but the divisor 1024, so 1000 bytes reads "1.0" KB.
            /// </summary>
            private string GetByteString(string type, uint bytes)
            {
                if(bytes >= 1000)
                {
                    var kiloBytes = bytes / 1024f;
                    if(kiloBytes > 1000)
                    {
                        var megaBytes = kiloBytes / 1024f;
                        return string.Format(AppRuntime.StringTable[type], m_color, megaBytes.ToString("f1"), "MB");
                    }
                    return string.Format(AppRuntime.StringTable[type], m_color, kiloBytes.ToString("f1"), "KB");
                }

                return string.Format(AppRuntime.StringTable[type], m_color, Mathf.FloorToInt(bytes).ToString(), "B");
            }

            public Transform Transform
            {
                get { return m_gameObject.transform; }
            }

            public bool Active
            {
                get { return m_gameObject.activeSelf; }
                set { m_gameObject.SetActive(value); }
            }
        }
        #endregion


        #region CharacterInfoWidget
        public void ShowScoreEvent(PlayerScoreReason reason, uint score, bool isDouble)
        {
            // The event text key is built from the score reason's enum name, and the score and
            // double flag pass through to the popup.
            m_characterInfoWidget.AddCharacterEvent(AppRuntime.StringTable["InBattleWindow.Event." + reason.ToString()], score, isDouble);
        }

        public void ShowTipsEvent(string text)
        {
            m_characterInfoWidget.AddCharacterEvent(text, 0, false);
        }

        /// <summary>
        /// Name bars that follow characters on screen, with rank, AP, energy, HP and buff icons. It
        /// also runs a queue of score and tip popups on the local character's bar.
        /// </summary>
        [Serializable]
        class CharacterInfoWidget : DisposableObject
        {
            #region Nested types
            struct EventItem
            {
                public string Text;
                public uint Score;
                public bool DoubleScore;

                public EventItem(string text, uint score, bool doubleScore)
                {
                    Text = text;
                    Score = score;
                    DoubleScore = doubleScore;
                }
            }

            /// <summary>
            /// A pooled buff icon. A buff counts as free while its transform is parented to the
            /// buff pool.
            /// </summary>
            class Buff : DisposableObject
            {
                public string BuffTemplateId;

                private Image m_icon;
                private Image m_progress;

                private CmTween m_animation;
                private Transform m_buffPool;

                public Buff(Transform tran, string buffId, Sprite icon, Transform buffPool)
                {
                    Transform = tran;

                    BuffTemplateId = buffId;
                    // The transform takes the sprite's name. RemoveBuffIcon and
                    // RemoveBuffIconImmediate find buffs by that name.
                    tran.name = icon.name;

                    m_buffPool = buffPool;

                    m_icon = tran.Find("Icon").GetComponent<Image>();
                    m_icon.sprite = icon;
                    m_progress = tran.Find("Progress").GetComponent<Image>();
                }

                public Transform Transform { get; private set; }

                protected override void DisposeUnmanaged()
                {
                    DisposableObject.SafeDispose(ref m_animation);
                    base.DisposeUnmanaged();
                }

                public void ResetIcon(Sprite icon)
                {
                    Transform.name = icon.name;
                    m_icon.sprite = icon;
                }

                public void PlayShowAnimation()
                {
                    DisposableObject.SafeDispose(ref m_animation);

                    // Each show starts at scale 0.2 and grows to 1 over 0.3 s, replacing any
                    // running show or close tween.
                    Transform.localScale = Vector3.one * 0.2f;
                    m_animation = Transform.DOScale(1f, 0.3f).SetEase(Ease.OutExpo);
                }

                public void UpdateProgress(float progress)
                {
                    // Incoming progress counts up and the mask counts down, so 0.25 elapsed shows
                    // a fill of 0.75.
                    m_progress.fillAmount = 1 - progress;
                }

                public void PlayCloseAnimation(TweenCallback OnComplete = null)
                {
                    DisposableObject.SafeDispose(ref m_animation);

                    m_progress.fillAmount = 1f;

                    // Shrinks to 0.2 over 0.3 s and then runs the callback. RemoveBuffIcon uses
                    // that callback to drop the buff and pool it.
                    m_animation = Transform.DOScale(.2f, 0.3f).SetEase(Ease.InExpo).OnComplete(OnComplete);
                }

                public void RemoveToPool()
                {
                    DisposableObject.SafeDispose(ref m_animation);
                    Transform.SetParent(m_buffPool);
                }
            }

            [Serializable]
            public class TeamConfig
            {
                public BattleTeamId Id;
                public Sprite[] RankSprites;
                public Color RankColor = Color.white;
                public Color NameColor = Color.white;
            }

            /// <summary>
            /// One popup line, either the score variant with a number or the tips variant. Alpha is
            /// written through its property during fades.
            /// </summary>
            class CharacterEventItem
            {
                private GameObject m_gameObject;
                private Image m_bg;
                private Text m_tips;
                private Text m_score;

                private DOTweenAnimation m_animation;

                private string m_doubleTips;

                public CharacterEventItem(Transform tran)
                {
                    m_gameObject = tran.gameObject;
                    m_bg = tran.GetComponent<Image>();
                    m_tips = tran.Find("Tips").GetComponent<Text>();
                    var score = tran.Find("Score");
                    // The Score child is optional, so tip popups built without it skip the number.
                    if(score)
                        m_score = score.GetComponent<Text>();

                    m_doubleTips = AppRuntime.StringTable["InBattleWindow.Event.DoubleScore"];

                    m_animation = tran.GetComponent<DOTweenAnimation>();
                    m_gameObject.SetActive(false);
                }

                public void ShowEvent(EventItem score)
                {
                    m_gameObject.SetActive(true);
                    m_tips.text = score.Text;
                    Alpha = 1;
                    if(m_score)
                    {
                        var text = new StringBuilder();
                        // A score of 12 with the double flag reads "+12" followed by a space and
                        // the double-score text. A zero score leaves the number empty.
                        if(score.Score > 0)
                        {
                            text.Append('+');
                            text.Append(score.Score.ToString());
                            if(score.DoubleScore)
                            {
                                text.Append(' ');
                                text.Append(m_doubleTips);
                            }
                        }
                        m_score.text = text.ToString();
                    }

                    m_animation.DORestart();
                }

                public void CloseEvent()
                {
                    m_gameObject.SetActive(false);
                }

                public float Alpha
                {
                    set
                    {
                        if(m_gameObject.activeSelf)
                        {
                            m_bg.SetAlpha(value);
                            m_tips.SetAlpha(value);
                            if(m_score)
                                m_score.SetAlpha(value);
                        }
                    }
                }
            }

            /// <summary>
            /// Shows one popup at a time. Scored events use the score item and other events use the
            /// tips item, and closing fades both out together.
            /// </summary>
            class CharacterEventController : DisposableObject
            {
                public bool IsShowing { get; private set; }

                private CharacterEventItem m_score;
                private CharacterEventItem m_tips;
                private CmTween m_fade;

                private bool m_doAlphaTween;
                private float m_alpha;

                public CharacterEventController(Transform tran)
                {
                    m_score = new CharacterEventItem(tran.Find("Score"));
                    m_tips = new CharacterEventItem(tran.Find("Tips"));

                    // The tween drives m_alpha from 1 to 0 over 0.3 s. Update copies it to both
                    // items while the fade flag is set, and completion hides both.
                    m_fade = DOTween.To(x => m_alpha = x, 1f, 0f, 0.3f)
                        .SetEase(Ease.OutQuad)
                        .OnComplete(AlphaTweenComplete)
                        .Pause();

                    IsShowing = false;
                    m_doAlphaTween = false;
                }

                public void Update()
                {
                    if(m_doAlphaTween)
                    {
                        m_score.Alpha = m_alpha;
                        m_tips.Alpha = m_alpha;
                    }
                }

                protected override void DisposeUnmanaged()
                {
                    DisposableObject.SafeDispose(ref m_fade);
                    base.DisposeUnmanaged();
                }

                public void ShowEvent(EventItem score)
                {
                    // Rewinding cancels a fade in progress, so the new popup appears at full
                    // alpha.
                    m_fade.Rewind();
                    m_doAlphaTween = false;

                    IsShowing = true;
                    if(score.Score > 0)
                    {
                        m_tips.CloseEvent();
                        m_score.ShowEvent(score);
                    }
                    else
                    {
                        m_score.CloseEvent();
                        m_tips.ShowEvent(score);
                    }
                }

                public void CloseEvent()
                {
                    m_fade.Restart();
                    m_doAlphaTween = true;

                    IsShowing = false;
                }

                private void AlphaTweenComplete()
                {
                    m_doAlphaTween = false;
                    m_score.CloseEvent();
                    m_tips.CloseEvent();
                }
            }
            #endregion


            #region Inspector
            /// <summary>
            /// m_minShowTime is how long a popup stays when others are waiting, and m_maxShowTime
            /// how long it stays with nothing queued.
            /// </summary>
            [SerializeField] float m_minShowTime;
            [SerializeField] float m_maxShowTime;

            [SerializeField] Vector2 m_rankFirstSize = new Vector2(30, 30);
            [SerializeField] Vector2 m_rankNormalSize = new Vector2(25, 25);
            [SerializeField] Vector2 m_nameOffset = new Vector2(10, 8);
            [SerializeField] Vector2 m_eventOffset = new Vector2(0, 10);
            [SerializeField] Vector2 m_annulusOffset = new Vector2(0, -180);
            /// <summary>
            /// Width budget for TrimName. A limit of 8 fits 16 ASCII letters or 8 wide characters.
            /// </summary>
            [SerializeField] float m_nameMaxLength = 8;

            [SerializeField] TeamConfig[] m_teamConfig;

            [SerializeField] Color m_lowRunningAPColor = Color.red;
            [SerializeField] Color m_lowRollingAPColor = Color.yellow;
            [SerializeField] Color m_normalAPColor = Color.blue;
            [SerializeField] Color m_noConsumeAPColor = Color.red;

            [SerializeField] float m_autoHideAPDuration = .5f;
            #endregion


            #region Fields
            private InBattleWindow m_window;

            private RectTransform m_annulusTransform;

            private RectTransform m_eventTransform;
            private RectTransform m_character;
            private Transform m_characterParent;

            private GameObject m_buff;
            private Transform m_buffPool;

            private CharacterEventController m_event;
            /// <summary>
            /// Queued events are shown one at a time, in the order they were added.
            /// </summary>
            private Queue<EventItem> m_events = new Queue<EventItem>();

            private WaitForSeconds m_waitForAutoHideAP;

            private List<CharacterInfoItem> m_characters = new List<CharacterInfoItem>();
            private CharacterInfoItem m_localCharacter;

            private List<Buff> m_buffs = new List<Buff>();

            private float m_timer;
            #endregion


            #region Methods
            public void Initialize(InBattleWindow window, Transform tran)
            {
                m_window = window;

                m_characterParent = tran.Find("Characters");
                m_character = tran.Find("Character").GetComponent<RectTransform>();

                m_waitForAutoHideAP = new WaitForSeconds(m_autoHideAPDuration);

                m_buff = tran.Find("Buff").gameObject;
                m_buffPool = tran.Find("BuffPool");

                m_eventTransform = tran.Find("Event").GetComponent<RectTransform>();
                m_event = new CharacterEventController(m_eventTransform);

                m_annulusTransform = tran.parent.Find("TimerAnnulus").GetComponent<RectTransform>();
            }

            protected override void DisposeUnmanaged()
            {
                m_event.Dispose();
                DisposableObject.SafeDispose(m_buffs);

                base.DisposeUnmanaged();
            }

            public void AddCharacter(Character character)
            {
                // The local bar is created next to the event popup; the popup and timer annulus
                // are then reparented onto it so they follow the bar. Other bars go under
                // Characters.
                var parent = character.IsLocalCharacter ? m_eventTransform.parent : m_characterParent;
                var rect = Instantiate(m_character, parent);
                rect.anchoredPosition = Vector2.zero;
                rect.localScale = Vector3.one;
                rect.gameObject.SetActive(true);

                var character_info = new CharacterInfoItem(m_window, this, rect, character);
                if(character.IsLocalCharacter)
                {
                    rect.name = "LocalCharacter";

                    m_eventTransform.SetParent(rect);
                    m_eventTransform.anchoredPosition = m_eventOffset;

                    m_annulusTransform.SetParent(rect);
                    m_annulusTransform.anchoredPosition = m_annulusOffset;

                    m_localCharacter = character_info;
                }
                m_characters.Add(character_info);
            }

            public void RemoveCharacter(Character character)
            {
                var item = m_characters.Find(x => x.ID == character.Role.Id);
                if(item == null)
                {
                    // An unknown character throws ArgumentException instead of being ignored.
                    throw new ArgumentException($"No Character {character.DisplayName}");
                }

                // For the local character, the event popup and annulus are moved back under
                // Characters' parent first. Destroying the bar destroys its children, so they
                // would otherwise be lost.
                if(character.IsLocalCharacter)
                {
                    m_eventTransform.SetParent(m_characterParent.parent);
                    m_annulusTransform.SetParent(m_characterParent.parent);
                }
                item.Destroy();
                m_characters.Remove(item);
            }

            /// <summary>
            /// With m_minShowTime 1 and m_maxShowTime 3, a popup stays up to 3 s but closes after 1
            /// s if another is queued. The next popup is shown in the same frame the previous one
            /// starts fading.
            /// </summary>
            public void Update()
            {
                if(m_event.IsShowing)
                {
                    m_timer += Time.deltaTime;
                    if(m_timer >= m_maxShowTime || (m_timer >= m_minShowTime && m_events.Count > 0))
                        m_event.CloseEvent();
                }

                if(!m_event.IsShowing && m_events.Count > 0)
                {
                    m_event.ShowEvent(m_events.Dequeue());
                    m_timer = 0;
                }

                m_event.Update();

                foreach(var character in m_characters)
                {
                    character.Update();
                }
            }

            public void AddCharacterEvent(string text, uint score, bool isDouble)
            {
                m_events.Enqueue(new EventItem(text, score, isDouble));
            }

            public void UpdateHp(InstanceId id)
            {
                var character = m_characters.Find(x => x.ID == id);
                if(character != null)
                {
                    character.UpdateHP();
                }
            }

            public void AddBuffIcon(InstanceId id, string buffId, Sprite icon)
            {
                var chracter = m_characters.Find(x => x.ID == id);
                if(chracter != null)
                {
                    // Reuses a pooled buff or instantiates a new one. Any buff with the same
                    // sprite name is removed immediately first, so a refreshed buff never appears
                    // twice.
                    var buff = m_buffs.Find(x => x.Transform.parent == m_buffPool);
                    if(buff == null)
                    {
                        buff = new Buff(Instantiate(m_buff).transform, buffId, icon, m_buffPool);
                        m_buffs.Add(buff);
                    }
                    else
                    {
                        buff.BuffTemplateId = buffId;
                        buff.ResetIcon(icon);
                    }

                    chracter.RemoveBuffIconImmediate(icon.name);
                    chracter.AddBuffIcon(buff);
                }
            }

            public void ResetBuffTemplateId(InstanceId id, string lastBuffId, string currentBuffId)
            {
                var chracter = m_characters.Find(x => x.ID == id);
                if(chracter != null)
                {
                    chracter.ResetBuffTemplateId(lastBuffId, currentBuffId);
                }
            }

            public void RemoveBuffIcon(InstanceId id, string name)
            {
                var chracter = m_characters.Find(x => x.ID == id);
                if(chracter != null)
                {
                    chracter.RemoveBuffIcon(name);
                }
            }

            private Sprite LoadRankSprite(BattleTeamId teamId, uint rank)
            {
                // Ranks past the last sprite are clamped to it. uint.MaxValue therefore picks the
                // last sprite, and rank 0 picks the first.
                var spriteRef = GetTeamConfig(teamId).RankSprites;

                if(rank >= spriteRef.Length)
                {
                    rank = (uint)(spriteRef.Length - 1);
                }

                return spriteRef[rank];
            }

            private TeamConfig GetTeamConfig(BattleTeamId teamId)
            {
                // Enumerable.First throws InvalidOperationException when no config exists for the
                // team.
                var teamConfig = m_teamConfig.First(t => t.Id == teamId);

                return teamConfig;
            }

            public void ShowLowAPWarning()
            {
                // Uses the local character's bar, so a local character must have been added first.
                m_localCharacter.PlayAPAnimation();
            }

            public void ShowAP(InstanceId characterId, bool show)
            {
                var character = m_characters.Find(x => x.ID == characterId);
                if(character != null)
                {
                    character.ShowAP(show);
                }
            }

            public void ShowFullAPHint()
            {
                m_localCharacter.PlayAPAnimation();
            }

            public void PlayEpAnimation()
            {
                m_localCharacter.PlayEpAnimation();
            }

            public void PlayNoConsumeAPAnimation()
            {
                m_localCharacter.PlayNoConsumeAPAnimation();
            }

            public void StopNoConsumeAPAnimation()
            {
                m_localCharacter.StopNoConsumeAPAnimation();
            }
            #endregion


            #region Nested
            /// <summary>
            /// The bar for one character. Update positions it each frame and refreshes name, rank,
            /// AP, energy and buff progress; HP refreshes only through UpdateHP.
            /// </summary>
            class CharacterInfoItem
            {
                InBattleWindow m_window;
                CharacterInfoWidget m_widget;

                private Image m_nameBg;
                private Text m_name;
                private Image m_rankBg;
                private Image m_rank;

                private Character m_character;
                private Transform m_characterWorldTransform;

                private List<Buff> m_buffs = new List<Buff>();

                private ContentSizeFitter m_fitter;
                private Transform m_buffsParent;

                private Image m_maxAP;
                private Image m_ap;

                private GameObject m_energyPotion;
                private Text m_energyPotionCount;

                private GameObject m_hp;
                private Text m_hpCount;

                private DOTweenAnimation m_maxAPWarningAnimation;
                private DOTweenAnimation m_apWarningAnimation;
                private DOTweenAnimation m_maxAPNoConsumeAnimation;
                private DOTweenAnimation m_epAnimation;
                private DOTweenAnimation m_hpAddAnimation;
                private DOTweenAnimation m_hpMinusAnimation;
                private DOTweenAnimation m_rankUpAnimation;
                private DOTweenAnimation m_rankDownAnimation;

                private uint? m_lastRank;
                private bool? m_isOnline;
                private uint? m_lastEp;
                private uint? m_lastHp;
                private Coroutine m_autoHideCoroutine;

                public CharacterInfoItem(InBattleWindow window, CharacterInfoWidget widget, RectTransform tran, Character character)
                {
                    m_window = window;
                    m_widget = widget;

                    m_nameBg = tran.GetComponent<Image>();
                    m_name = tran.Find("Name").GetComponent<Text>();
                    m_rankBg = tran.Find("Rank").GetComponent<Image>();
                    m_rank = m_rankBg.transform.Find("Rank").GetComponent<Image>();
                    m_fitter = m_name.GetComponent<ContentSizeFitter>();
                    m_buffsParent = tran.Find("Buffs");

                    m_character = character;

                    foreach(var tween in m_rankBg.GetComponents<DOTweenAnimation>())
                    {
                        if(tween.id == "Down")
                        {
                            m_rankDownAnimation = tween;
                        }
                        else if(tween.id == "Up")
                        {
                            m_rankUpAnimation = tween;
                        }
                    }

                    m_maxAP = tran.Find("MaxAP").GetComponent<Image>();
                    m_ap = tran.Find("MaxAP/AP").GetComponent<Image>();
                    m_maxAPWarningAnimation =
                        m_maxAP.GetComponents<DOTweenAnimation>().First(c => c.id == "warning");
                    m_apWarningAnimation =
                        m_ap.GetComponents<DOTweenAnimation>().First(c => c.id == "warning");
                    m_maxAPNoConsumeAnimation =
                        m_maxAP.GetComponents<DOTweenAnimation>().First(c => c.id == "noconsume");

                    m_energyPotion = tran.Find("EP").gameObject;
                    m_energyPotionCount = m_energyPotion.transform.Find("Count").GetComponent<Text>();
                    m_epAnimation = m_energyPotion.GetComponent<DOTweenAnimation>();

                    m_hp = tran.Find("HP").gameObject;
                    m_hpCount = m_hp.transform.Find("Count").GetComponent<Text>();
                    foreach(var tween in m_hp.GetComponents<DOTweenAnimation>())
                    {
                        if(tween.id == "Minus")
                        {
                            m_hpMinusAnimation = tween;
                        }
                        else if(tween.id == "Add")
                        {
                            m_hpAddAnimation = tween;
                        }
                    }

                    // A full refresh at creation makes the bar correct before its first Update.
                    InitializeTeam();
                    UpdateName();
                    UpdateAP();
                    UpdateEP();
                    UpdateHP();
                }

                private void InitializeTeam()
                {
                    // The name background uses the team's rank sprite at index 0.
                    m_nameBg.sprite = m_widget.LoadRankSprite(m_character.Team.TeamId, 0);

                    var teamConfig = m_widget.GetTeamConfig(m_character.Team.TeamId);

                    m_name.color = teamConfig.NameColor;
                    m_rankBg.color = teamConfig.RankColor;
                }

                public void Destroy()
                {
                    // Buffs are returned to the pool before the bar is destroyed, so their objects
                    // survive for reuse.
                    foreach(var buff in m_buffs)
                    {
                        buff.RemoveToPool();
                    }
                    m_buffs.Clear();
                    UnityEngine.Object.Destroy(m_nameBg.gameObject);
                }

                public void Update()
                {
                    var pawn = m_character.Context as CharacterPawn;
                    if(pawn != null)
                    {
                        // Non-local characters that are hidden from the local view get no bar.
                        if(!m_character.IsLocalCharacter && !pawn.Visibility)
                        {
                            m_nameBg.gameObject.SetActive(false);
                            return;
                        }

                        // The name anchor is cached on the first frame a pawn exists, and cleared
                        // when the pawn goes away.
                        if(m_characterWorldTransform == null)
                        {
                            m_characterWorldTransform = pawn.AvatarPawn.NameTransform;
                        }

                        // The world vector from the name anchor to the AP point is converted into
                        // canvas units. The AP bar is then placed at that offset inside the name
                        // bar.
                        m_maxAP.rectTransform.anchoredPosition =
                            GetUIOffset((Vector3)pawn.AvatarPawn.APTransformOffset + pawn.AvatarRoot.position - pawn.AvatarPawn.NameTransform.position, m_window.m_canvas);

                        var namePosition = GetUIPosition(m_characterWorldTransform.position, m_window.m_canvas);
                        // The bar hides when its anchor projects outside the canvas rect, and only
                        // on-screen bars are refreshed.
                        if(Mathf.Abs(namePosition.x) > m_window.m_canvas.rect.width / 2 ||
                           Mathf.Abs(namePosition.y) > m_window.m_canvas.rect.height / 2)
                        {
                            m_nameBg.gameObject.SetActive(false);
                            return;
                        }

                        m_nameBg.rectTransform.anchoredPosition = namePosition;
                        m_nameBg.gameObject.SetActive(true);
                        UpdateName();
                        UpdateAP();
                        UpdateEP();

                        UpdateBuffProgress();
                    }
                    else
                    {
                        m_characterWorldTransform = null;
                        m_nameBg.gameObject.SetActive(false);
                    }
                }

                private void UpdateName()
                {
                    // A character with neither a player nor an owner shows its localized display
                    // name, centred and without a rank.
                    if(m_character.Player == null && m_character.OwnerCharacter == null)
                    {
                        m_isOnline = false;
                        var anchor = new Vector2(0.5f, 0.5f);
                        m_name.alignment = TextAnchor.MiddleCenter;
                        m_name.rectTransform.anchorMin = anchor;
                        m_name.rectTransform.anchorMax = anchor;
                        m_name.rectTransform.pivot = anchor;
                        m_name.rectTransform.anchoredPosition = Vector2.zero;
                        m_name.text = m_window.TrimName(AppRuntime.StringTable[m_character.DisplayNameKey], m_widget.m_nameMaxLength, CharacterNamePostfix.None);
                        m_fitter.SetLayoutHorizontal();
                        m_nameBg.rectTransform.sizeDelta = m_name.rectTransform.sizeDelta + m_widget.m_nameOffset;
                        m_rankBg.gameObject.SetActive(false);
                        return;
                    }

                    // A character owned by another one borrows the owner's player for rank, name
                    // and connection state.
                    var player = m_character.Player ?? m_character.OwnerCharacter.Player;
                    if(player.ScoreManager.PlayerScore > 0)
                    {
                        var rank = player.ScoreManager.Ranking;
                        m_rank.sprite = m_widget.LoadRankSprite(player.Team.TeamId, rank);
                        m_rank.rectTransform.sizeDelta = rank == 1 ? m_widget.m_rankFirstSize : m_widget.m_rankNormalSize;

                        // Rank 1 is the best, so a smaller number means moving up. The first rank
                        // always plays Up. The opposite animation is rewound only when it is not
                        // itself playing, and each direction is skipped while its opposite plays.
                        if(m_lastRank == null ||
                           (rank < m_lastRank && !m_rankUpAnimation.CmIsPlaying()))
                        {
                            if(!m_rankDownAnimation.CmIsPlaying())
                            {
                                m_rankDownAnimation.CmRewind();
                            }

                            m_rankUpAnimation.DORestartById(m_rankUpAnimation.id);
                        }
                        else if(rank > m_lastRank && !m_rankDownAnimation.CmIsPlaying())
                        {
                            if(!m_rankUpAnimation.CmIsPlaying())
                            {
                                m_rankUpAnimation.CmRewind();
                            }

                            m_rankDownAnimation.DORestartById(m_rankDownAnimation.id);
                        }

                        m_lastRank = rank;
                    }
                    else
                    {
                        // A zero score shows the last rank sprite at normal size and keeps
                        // m_lastRank as it was.
                        m_rank.sprite = m_widget.LoadRankSprite(player.Team.TeamId, uint.MaxValue);
                        m_rank.rectTransform.sizeDelta = m_widget.m_rankNormalSize;
                    }

                    // m_isOnline starts null, so the first call always writes the name. After that
                    // the name is rebuilt only when connectivity flips.
                    if(m_isOnline != player.ConnectionManager.IsConnected)
                    {
                        m_isOnline = player.ConnectionManager.IsConnected;

                        if(!m_isOnline.Value)
                        {
                            m_name.text = m_window.TrimName(player.UserDisplayName, m_widget.m_nameMaxLength, CharacterNamePostfix.Offline);
                            m_name.color = m_window.m_offlineColor;
                        }
                        else
                        {
                            m_name.text = m_window.TrimName(player.UserDisplayName, m_widget.m_nameMaxLength, CharacterNamePostfix.None);
                            m_name.color = m_widget.GetTeamConfig(player.Team.TeamId).NameColor;
                        }
                        // The fitter is forced to resize the text now, so the background can be
                        // sized from it in the same frame: text size plus m_nameOffset, (10, 8) by
                        // default.
                        m_fitter.SetLayoutHorizontal();
                        m_nameBg.rectTransform.sizeDelta = m_name.rectTransform.sizeDelta + m_widget.m_nameOffset;
                    }
                }

                private void UpdateAP()
                {
                    var size = m_maxAP.rectTransform.rect.size;
                    // The bar width is the AP share of the frame width, so 30 of 100 AP on a
                    // 120-wide frame gives 36.
                    size.x = Mathf.RoundToInt(1f * m_character.AP.Value / m_character.AP.MaxValue * m_maxAP.rectTransform.rect.width);
                    m_ap.rectTransform.sizeDelta = size;

                    // Holding a buff slot for EnergyCookieHoldingBuffTemplateId takes the
                    // no-consume colour and keeps the AP bar visible even at full AP.
                    var hasOffensiveMedal = m_character.BuffManager.HasBuffSlot(Brivabex.Protocol.DataConfig.Battle.EnergyCookieHoldingBuffTemplateId);
                    
                    Color color;
                    if(m_character.AP.IsNoConsuming || hasOffensiveMedal)
                    {
                        color = m_widget.m_noConsumeAPColor;
                    }
                    else if(m_character.AP.Value < m_character.Template.RunningMinAP)
                    {
                        color = m_widget.m_lowRunningAPColor;
                    }
                    else if(m_character.AP.Value < m_character.Template.RollingMinAP)
                    {
                        color = m_widget.m_lowRollingAPColor;
                    }
                    else
                    {
                        color = m_widget.m_normalAPColor;
                    }

                    if(m_ap.color != color)
                    {
                        color.a = m_ap.color.a;
                        m_ap.color = color;
                    }

                    if(m_character.AP.Value >= m_character.AP.MaxValue && !hasOffensiveMedal)
                    {
                        if(m_maxAP.gameObject.activeSelf && !m_maxAPWarningAnimation.CmIsPlaying() && !m_character.AP.IsNoConsuming)
                        {
                            StartAutoHideCoroutine();
                        }
                    }
                    else if(m_character.Life.IsAlive)
                    {
                        ShowAP(true);
                    }
                }

                private void UpdateEP()
                {
                    var picker = m_character.EnergyPotionPicker;
                    // A character without its own picker uses its owner's.
                    if(picker == null && m_character.OwnerCharacter != null)
                    {
                        picker = m_character.OwnerCharacter.EnergyPotionPicker;
                    }

                    var max = m_character.RuneManager.MaxPickableEnergyPotionCount;
                    // The energy count shows only while the cheese spawner is idle, the character
                    // is alive, a picker exists and its energy is non-zero.
                    var show = m_character.Scene.CheeseSpawner2.IsIdle && !m_character.Life.IsDead && picker != null && picker.Energy != 0;

                    m_energyPotion.SetActive(show);
                    if(m_energyPotion.activeSelf)
                    {
                        if(m_lastEp != picker.Energy)
                        {
                            m_lastEp = picker.Energy;
                            // Below the rune maximum the count is shown, and at or above it the
                            // "Full" string. The pulse plays on each change unless it is already
                            // running.
                            m_energyPotionCount.text = picker.Energy < max
                                ? picker.Energy.ToString()
                                : AppRuntime.StringTable["InBattleWindow.Full"];
                            if(!m_epAnimation.CmIsPlaying())
                                m_epAnimation.DORestart();
                        }
                    }
                }

                public void UpdateHP()
                {
                    // Only roles with a Cat show HP; other roles keep the HP object hidden.
                    if(m_character.Role.Cat == null)
                        return;
                    
                    m_hp.SetActive(true);

                    // A change animation plays only when neither is running. The first call has no
                    // previous value, so nothing plays then.
                    if(!m_hpAddAnimation.CmIsPlaying() && !m_hpMinusAnimation.CmIsPlaying())
                    {
                        if(m_lastHp != null && m_character.Life.HP < m_lastHp)
                        {
                            m_hpMinusAnimation.DORestartById(m_hpMinusAnimation.id);
                        }
                        else if(m_lastHp != null && m_character.Life.HP > m_lastHp)
                        {
                            m_hpAddAnimation.DORestartById(m_hpAddAnimation.id);
                        }
                    }

                    m_lastHp = m_character.Life.HP;
                    // At or above MaxHP from the rune manager the text reads "Full" instead of a
                    // number.
                    m_hpCount.text = m_character.Life.HP < m_character.RuneManager.MaxHP ?
                        m_character.Life.HP.ToString() :
                        AppRuntime.StringTable["InBattleWindow.Full"];
                }

                public void PlayAPAnimation()
                {
                    if(m_maxAPWarningAnimation.CmIsPlaying())
                        return;

                    ShowAP(true);
                    m_maxAPWarningAnimation.DORestartById("warning");
                    m_apWarningAnimation.DORestartById("warning");
                }

                public void ShowAP(bool show)
                {
                    StopAutoHideCoroutine();
                    if(m_maxAP.gameObject.activeSelf != show)
                    {
                        m_maxAP.gameObject.SetActive(show);
                    }
                }

                public void PlayNoConsumeAPAnimation()
                {
                    ShowAP(true);
                    m_maxAPNoConsumeAnimation.DORestartById("noconsume");
                }

                public void StopNoConsumeAPAnimation()
                {
                    m_maxAPNoConsumeAnimation.DORewind();
                }

                public void AddBuffIcon(Buff buff)
                {
                    buff.Transform.gameObject.SetActive(true);
                    buff.Transform.SetParent(m_buffsParent);
                    // The buff is reset to the container origin and the container's layout then
                    // places it, after the buffs already shown.
                    buff.Transform.localPosition = Vector3.zero;

                    buff.PlayShowAnimation();
                    m_buffs.Add(buff);
                }

                public void ResetBuffTemplateId(string lastBuffId, string currentBuffId)
                {
                    var buff = m_buffs.FirstOrDefault(x => x.BuffTemplateId == lastBuffId);
                    if(buff != null)
                    {
                        buff.BuffTemplateId = currentBuffId;
                    }
                }

                public void UpdateBuffProgress()
                {
                    // Each slot that holds buffs updates the icon with the same template id.
                    // ResetBuffTemplateId keeps that match when a slot's template id changes.
                    foreach(var buffSlot in m_character.BuffManager.BuffSlots)
                    {
                        if(buffSlot.Buffs.Count > 0)
                        {
                            var buff = m_buffs.FirstOrDefault(x => x.BuffTemplateId == buffSlot.BuffTemplateId);
                            if(buff != null)
                            {
                                buff.UpdateProgress(m_character.BuffManager.GetBuffProgress(buffSlot).Value);
                            }
                        }
                    }
                }

                public void RemoveBuffIcon(string name)
                {
                    var buff = m_buffs.FirstOrDefault(x => x.Transform.name == name);
                    if(buff != null)
                    {
                        // Removal waits for the close animation. The buff stays in the list, and
                        // can still be found by name, until the tween completes.
                        buff.PlayCloseAnimation(() =>
                        {
                            m_buffs.Remove(buff);
                            buff.RemoveToPool();
                        });
                    }
                }

                public void RemoveBuffIconImmediate(string name)
                {
                    var buff = m_buffs.FirstOrDefault(x => x.Transform.name == name);
                    // Used when the same sprite is added again, so the old icon is pooled without
                    // its close animation.
                    if(buff != null)
                    {
                        m_buffs.Remove(buff);
                        buff.RemoveToPool();
                    }
                }

                public void PlayEpAnimation()
                {
                    if(!m_epAnimation.CmIsPlaying())
                    {
                        m_epAnimation.DORestart();
                    }
                }

                private void StartAutoHideCoroutine()
                {
                    // The coroutine runs on the window, since the bar is not a component.
                    if(m_maxAP.gameObject.activeSelf && m_autoHideCoroutine == null)
                    {
                        m_autoHideCoroutine = m_window.StartCoroutine(CoHideAP());
                    }
                }
                
                IEnumerator CoHideAP()
                {
                    yield return m_widget.m_waitForAutoHideAP;

                    ShowAP(false);
                    m_autoHideCoroutine = null;
                }

                private void StopAutoHideCoroutine()
                {
                    if(m_autoHideCoroutine != null)
                    {
                        m_window.StopCoroutine(m_autoHideCoroutine);
                        m_autoHideCoroutine = null;
                    }
                }

                public InstanceId ID
                {
                    get { return m_character.Role.Id; }
                }
            }
            #endregion
        }
        #endregion


        #region CountDownHintWidget
        /// <summary>
        /// Shows the last-seconds countdown number and a tips banner. After the game-over result
        /// the banner stays on screen instead of sliding away.
        /// </summary>
        class CountDownHintWidget : DisposableObject
        {
            private DOTweenAnimation m_tipsAnimation;
            private Text m_tips;
            private DOTweenAnimation m_timeAnimation;
            private Text m_time;
            private CmTween m_tipsAnimationPlayBackwards;

            private int m_lastTime;
            private bool m_gameOver;

            public CountDownHintWidget(Transform t)
            {
                var tip = t.Find("Tips");
                m_tips = tip.Find("Text").GetComponent<Text>();
                m_tipsAnimation = tip.GetComponent<DOTweenAnimation>();

                m_time = t.Find("CountDown").GetComponent<Text>();
                m_timeAnimation = m_time.GetComponent<DOTweenAnimation>();
            }

            protected override void DisposeUnmanaged()
            {
                DisposableObject.SafeDispose(ref m_tipsAnimationPlayBackwards);
                base.DisposeUnmanaged();
            }

            public void CheckTime(TimeSpan remainTime, float countDownHintSeconds, bool isGameStarted, SfxPlayer sfxPlayer)
            {
                // Rounds up, so 9.2 s remaining shows 10 and 0.1 s shows 1.
                var time = Mathf.CeilToInt((float)remainTime.TotalSeconds);
                // Above the threshold the number hides and m_lastTime resets to 0. Re-entering the
                // window then replays even the same number.
                if(time > countDownHintSeconds)
                {
                    m_time.gameObject.SetActive(false);
                    m_lastTime = 0;
                }
                else if(time <= countDownHintSeconds && m_lastTime != time)
                {
                    m_lastTime = time;
                    m_time.text = time.ToString();

                    m_time.gameObject.SetActive(true);
                    m_timeAnimation.DORestart();
                    if(isGameStarted)
                    {
                        sfxPlayer.Play("CountDown", "TenSecondsCountdown");
                    }
                }
            }

            public void ShowTips(string message, Vector3 countDownPosition)
            {
                m_tips.text = message;
                
                // The text box is widened to the message's preferred width before the banner
                // animates in.
                m_tips.rectTransform.sizeDelta = new Vector2(m_tips.preferredWidth, m_tips.rectTransform.sizeDelta.y);

                m_tipsAnimation.DORestart();

                // The number is reset to 285 above the centre. After a one-second delay it moves
                // to the status widget's countdown position over 0.5 s.
                m_time.rectTransform.anchoredPosition = new Vector2(0, 285f);
                m_time.transform.DOMove(countDownPosition, .5f).SetDelay(1).SetEase(Ease.InSine);
            }

            public void ShowGameOverResult(string message)
            {
                // Once set, TipsAnimationComplete leaves the result banner in place.
                m_gameOver = true;

                DisposableObject.SafeDispose(ref m_tipsAnimationPlayBackwards);

                m_time.gameObject.SetActive(false);

                m_tips.text = message;

                m_tips.rectTransform.sizeDelta = new Vector2(m_tips.preferredWidth, m_tips.rectTransform.sizeDelta.y);
                m_tips.CalculateLayoutInputHorizontal();

                m_tipsAnimation.DORestart();
            }

            /// <summary>
            /// Called when the tips animation has played in. The tips stay for a second and are
            /// then rewound out of view; a game-over message stays on screen.
            /// </summary>
            public void TipsAnimationComplete()
            {
                if (m_gameOver)
                {
                    return;
                }

                // Only one pending rewind can exist; a new completion replaces the previous one.
                DisposableObject.SafeDispose(ref m_tipsAnimationPlayBackwards);
                m_tipsAnimationPlayBackwards = (CmTween)DOTween.Sequence()
                    .AppendInterval(1)
                    .OnComplete(() => m_tipsAnimation.CmRewind());
            }
        }
        #endregion


        #region ButtonHintWidget
        /// <summary>
        /// Hint bubbles that explain why a button press was refused. One bubble per button type is
        /// created on first use and hidden by a timer.
        /// </summary>
        [System.Serializable]
        class ButtonHintWidget
        {
            class HintItem
            {
                public ButtonType Type { get; private set; }

                GameObject m_gameObject;
                Text m_text;

                public HintItem(ButtonType type, GameObject go)
                {
                    Type = type;
                    m_gameObject = go;
                    m_text = go.transform.Find("Bg/Text").GetComponent<Text>();
                }

                /// <summary>
                /// Writes the text only when it changed, which avoids rebuilding the label.
                /// </summary>
                public string Hint { set { if(m_text.text != value) { m_text.text = value; } } }
                public bool Active { get { return m_gameObject.activeSelf; } set { m_gameObject.SetActive(value); } }
            }

            private SfxPlayer m_audio;

            [SerializeField]
            uint m_hintDuration = 3;
            RectTransform m_hint;

            /// <summary>
            /// Bubbles are keyed by button type and created lazily in ShowHint.
            /// </summary>
            SortedList<ButtonType, HintItem> m_hintItems = new SortedList<ButtonType, HintItem>();

            InBattleWindow m_window;

            public void Initialize(Transform t, InBattleWindow window)
            {
                m_window = window;
                m_hint = t.Find("Hint").GetComponent<RectTransform>();
            }

            public void InitializeAudio(SfxPlayer audio)
            {
                m_audio = audio;
            }

            public void ShowHint(ButtonType type, string reason)
            {
                HintItem item;
                if(!m_hintItems.TryGetValue(type, out item))
                {
                    var button = GetButtonRectTransform(type);
                    // The clone is placed at the button's world position under the template's
                    // parent, then lifted by half the button's scaled height. A 100-high button at
                    // scale 1.5 moves it up 75.
                    var clone = UnityEngine.Object.Instantiate<RectTransform>(m_hint, button.position, Quaternion.identity, m_hint.parent);
                    item = new HintItem(type, clone.gameObject);
                    var offset = new Vector2(0, button.sizeDelta.y / 2 * button.localScale.y);
                    clone.GetComponent<RectTransform>().anchoredPosition += offset;
                    m_hintItems[type] = item;
                }

                // A bubble already visible is neither retexted nor extended. Only a hidden one
                // gets new text and a new timer.
                if(!item.Active)
                {
                    m_window.StartCoroutine(m_window.ShowButtonHint(type, m_hintDuration));
                    item.Hint = AppRuntime.StringTable["InBattleWindow.Hint." + reason];
                    item.Active = true;
                }

                // The refusal sound plays on every call, even when the bubble is already shown.
                // Item and QTE buttons use a different clip from skill and run.
                m_audio.PlayDontInterrupt("Skill", type == ButtonType.Item || type == ButtonType.Qte ? "QteCantUse" : "SkillCantUse");
            }

            public void HintComplete(ButtonType type)
            {
                // The indexer throws KeyNotFoundException for a type that never had a bubble. Only
                // timers started after a bubble exists call this.
                m_hintItems[type].Active = false;
            }

            public void CloseAllHint()
            {
                foreach(var item in m_hintItems.Values)
                {
                    item.Active = false;
                }
            }

            private RectTransform GetButtonRectTransform(ButtonType type)
            {
                return m_window.transform.Find($"CustomLayout/{type}").GetComponent<RectTransform>();
            }
        }
        #endregion


        #region QteWidget
        /// <summary>
        /// Timing bar for a QTE. A cursor follows the operator's progress and the bar follows the
        /// provider's placeholder in the world. QteComplete freezes the cursor and shows the scored
        /// percentage.
        /// </summary>
        public class QteWidget : DisposableObject
        {
            private InBattleWindow m_window;
            private RectTransform m_root;
            private RectTransform m_slider;
            private RectTransform m_cursor;
            private RectTransform m_minArea;
            private RectTransform m_maxArea;
            private RectTransform m_resultProgress;
            private Text m_resultText;

            private CmTween m_fade;

            private IQteOperator m_operator;

            private IQteProvider m_provider;

            private float m_minAreaSize;

            private float m_maxAreaSize;

            private bool m_cursorMove;
            
            public QteWidget(InBattleWindow window, Transform transform)
            {
                m_window = window;
                m_root = transform.GetComponent<RectTransform>();
                m_slider = transform.Find("Slider").GetComponent<RectTransform>();
                m_cursor = transform.Find("Cursor/Progress").GetComponent<RectTransform>();
                m_minArea = m_slider.Find("Min").GetComponent<RectTransform>();
                m_maxArea = m_slider.Find("Max").GetComponent<RectTransform>();
                m_resultProgress = transform.Find("Result/Progress").GetComponent<RectTransform>();
                m_resultText = m_resultProgress.Find("Bg/Text").GetComponent<Text>();
            }
            
            protected override void DisposeUnmanaged()
            {
                DisposableObject.SafeDispose(ref m_fade);
                base.DisposeUnmanaged();
            }
            
            internal void Show(IQteOperator sender)
            {
                if(sender != null && sender.Provider != null)
                {
                    // A null sender, or one without a provider, leaves the widget unchanged.
                    m_cursorMove = true;
                    m_operator = sender;
                    m_provider = sender.Provider;
                    m_minAreaSize = m_provider.Template.MinRewardArea;
                    // The reward zones are sized as fractions of the slider width. QteComplete
                    // uses the same fractions: the first MinRewardArea scores 0 and the last
                    // MaxRewardArea scores 100%.
                    m_minArea.sizeDelta = new Vector2(m_minAreaSize * m_slider.sizeDelta.x, m_slider.sizeDelta.y);

                    m_maxAreaSize = m_provider.Template.MaxRewardArea;
                    m_maxArea.sizeDelta = new Vector2(m_maxAreaSize * m_slider.sizeDelta.x, m_slider.sizeDelta.y);
                    
                    // Positions the cursor and bar before showing, so the first visible frame is
                    // already correct.
                    Update();
                    
                    m_resultProgress.gameObject.SetActive(false);
                    
                    m_root.gameObject.SetActive(true);
                    // Pops in from scale 0.2 to 1 over 0.3 s, replacing any running open or close
                    // tween.
                    m_root.localScale = Vector3.one * 0.2f;

                    DisposableObject.SafeDispose(ref m_fade);
                    m_fade = m_root.DOScale(1f, 0.3f).SetEase(Ease.OutExpo);
                }
            }
            
            public void Update()
            {
                if(m_cursorMove)
                {
                    if(m_operator != null)
                    {
                        if(m_operator.Progress.HasValue)
                        {
                            var width = m_operator.Progress.Value * m_slider.rect.width;
                            m_cursor.anchoredPosition = new Vector2(width, m_cursor.anchoredPosition.y);
                        }
                    }
                    
                    // The bar follows the world placeholder only when the provider's context is a
                    // QteProviderPawn; otherwise it stays where it was.
                    if(m_provider != null && m_provider.Context is QteProviderPawn)
                    {
                        var pp = m_provider.Context as QteProviderPawn;
                        var pos = GetUIPosition(pp.QtePlaceholder.position, m_window.m_canvas);
                        m_root.anchoredPosition = pos;
                    }
                }
            }

            public void QteComplete(float? progress)
            {
                // A final position update runs before the cursor is frozen.
                Update();

                m_cursorMove = false;

                if(progress != null)
                {
                    var width = progress.Value * m_slider.rect.width;
                    m_resultProgress.anchoredPosition = new Vector2(width, m_resultProgress.anchoredPosition.y);
                    m_resultProgress.gameObject.SetActive(true);

                    float value = 0;
                    // With MinRewardArea 0.2 and MaxRewardArea 0.1: progress 0.15 scores 0%, 0.55
                    // scores 0.35 / 0.7 = 50%, and 0.95 is past 0.9 and scores 100%.
                    if(progress > m_minAreaSize)
                    {
                        if(progress > 1 - m_maxAreaSize)
                        {
                            value = 1;
                        }
                        else
                        {
                            value = (progress.Value - m_minAreaSize) / (1 - m_minAreaSize - m_maxAreaSize);
                        }
                    }
                    m_resultText.text = Mathf.RoundToInt(value * 100) + "%";
                }
            }

            public void CloseQte()
            {
                DisposableObject.SafeDispose(ref m_fade);
                // After one second the bar shrinks to 0.2 over 0.3 s, then the bar and result
                // marker are hidden.
                m_fade = m_root.DOScale(.2f, 0.3f).SetDelay(1).SetEase(Ease.InExpo).OnComplete(TweenComplete);
            }

            private void TweenComplete()
            {
                m_root.gameObject.SetActive(false);
                m_resultProgress.gameObject.SetActive(false);
            }
        }
        #endregion


        #region EnergyWidget
        /// <summary>
        /// Stage progress bars for energy, delivered cheese and the cheese countdown. The root is
        /// hidden whenever all three sections are hidden.
        /// </summary>
        class EnergyWidget
        {
            private Transform m_root;

            private Transform m_energyProgressParent;
            private GameObject m_energyProgressEffect;
            private Transform m_cheeseProgressParent;
            private GameObject m_cheeseProgressEffect;
            private Transform m_cheeseCountDownProgressParent;
            private RectTransform m_cheeseCountDownProgress;
            private Text m_cheeseCountDownText;

            private RawImage m_energyProgressBg;
            private RawImage m_cheeseProgressBg;
            private RawImage m_energyProgress;
            private RawImage m_cheeseProgress;

            private float? m_lastEnergyProgress;
            private float? m_lastCheeseProgress;
            private float? m_lastCheeseCountDownProgress;

            public EnergyWidget(Transform t)
            {
                m_root = t;

                m_energyProgressParent = t.Find("Energy");
                m_energyProgressEffect = m_energyProgressParent.Find("Effect").gameObject;
                m_energyProgressBg = m_energyProgressParent.Find("ProgressBg").GetComponent<RawImage>();
                m_energyProgress = m_energyProgressParent.Find("Progress").GetComponent<RawImage>();

                m_cheeseProgressParent = t.Find("Cheese");
                m_cheeseProgressEffect = m_cheeseProgressParent.Find("Effect").gameObject;
                m_cheeseProgressBg = m_cheeseProgressParent.Find("ProgressBg").GetComponent<RawImage>();
                m_cheeseProgress = m_cheeseProgressParent.Find("Progress").GetComponent<RawImage>();

                m_cheeseCountDownProgressParent = t.Find("CountDown");
                m_cheeseCountDownProgress = m_cheeseCountDownProgressParent.Find("Progress").GetComponent<RectTransform>();
                m_cheeseCountDownText = m_cheeseCountDownProgressParent.Find("Text").GetComponent<Text>();
            }

            public void SetEnergyProgress(uint current, uint max)
            {
                // 3 of 10 gives scale 0.3 and a UV width of 3. A repeated ratio returns early, so
                // the effect is not re-triggered.
                var progress = (float)current / max;
                if(m_lastEnergyProgress == progress)
                    return;

                m_lastEnergyProgress = progress;
                m_energyProgressEffect.SetActive(false);
                // Hiding and re-showing the effect object restarts whatever plays when it is
                // enabled. It stays hidden at zero energy.
                if(current > 0)
                {
                    m_energyProgressEffect.SetActive(true);
                }
                m_energyProgress.rectTransform.localScale = new Vector3(progress, 1, 1);
                m_energyProgress.uvRect = new Rect(0, 0, current, 1);
            }

            public void SetCheeseProgress(int current, uint max)
            {
                // Shows the share already taken: max 5 with current 2 gives 0.6 and a UV width of
                // 3. The effect is visible while current is below max.
                var progress = (max - current) / (float)max;
                if(m_lastCheeseProgress == progress)
                    return;

                m_lastCheeseProgress = progress;
                m_cheeseProgressEffect.SetActive(false);
                if(current < max)
                {
                    m_cheeseProgressEffect.SetActive(true);
                }
                m_cheeseProgress.rectTransform.localScale = new Vector3(progress, 1, 1);
                m_cheeseProgress.uvRect = new Rect(0, 0, max - current, 1);
            }

            public void SetCheeseCountDown(float time, float max)
            {
                // Time and max share a unit, and the text divides by 1000, so milliseconds are
                // expected. 12,500 of 30,000 gives progress 0.583 and the text "13" followed by
                // the seconds string.
                var progress = 1 - time / max;
                if(m_lastCheeseCountDownProgress == progress)
                    return;

                m_lastCheeseCountDownProgress = progress;

                m_cheeseCountDownProgress.localScale = new Vector3(progress, 1, 1);
                m_cheeseCountDownText.text = Mathf.CeilToInt(time / 1000) + AppRuntime.StringTable["InBattleWindow.Seconds"];
            }

            public void ShowEnergyProgress(bool show)
            {
                m_energyProgressParent.gameObject.SetActive(show);

                ShowRoot();
            }

            public void ShowCountDown(bool show)
            {
                m_cheeseCountDownProgressParent.gameObject.SetActive(show);

                ShowRoot();
            }

            public void ShowCheeseProgress(bool show)
            {
                m_cheeseProgressParent.gameObject.SetActive(show);

                ShowRoot();
            }

            /// <summary>
            /// The root is visible while any of its three sections is.
            /// </summary>
            private void ShowRoot()
            {
                m_root.gameObject.SetActive(m_energyProgressParent.gameObject.activeSelf ||
                                          m_cheeseCountDownProgressParent.gameObject.activeSelf ||
                                          m_cheeseProgressParent.gameObject.activeSelf);
            }

            public void SetProgressBgUVRect(Rect energyBgRect, Rect cheeseBgRect)
            {
                m_energyProgressBg.uvRect = energyBgRect;
                m_cheeseProgressBg.uvRect = cheeseBgRect;
            }
        }
        #endregion


        #region  StageSwitchHintWidget
        public void PlayGameProgressAnimation(bool sendCheese)
        {
            m_stageSwitchHintWidget.PlayGameProgressAnimation(sendCheese);
            // The cheese-appear sound plays even when the animation is still running and this call
            // is skipped.
            m_audio.Play("Cheese", "CheeseAppear");
        }

        [Serializable]
        class StageSwitchHintWidget
        {
            [SerializeField] private Color m_cheeseColor = Color.clear;
            [SerializeField] private Color m_energyColor = Color.clear;

            private Animation m_animation;
            private Image m_hintImage;
            private GameObject m_cheeseIcon;
            private GameObject m_cheeseText;
            private GameObject m_energyIcon;
            private GameObject m_energyText;

            public void Initialize(Transform transform)
            {
                m_animation = transform.GetComponent<Animation>();
                m_hintImage = transform.GetComponent<Image>();
                m_cheeseIcon = transform.Find("Icon/Cheese").gameObject;
                m_cheeseText = transform.Find("Text/Cheese").gameObject;
                m_energyIcon = transform.Find("Icon/Energy").gameObject;
                m_energyText = transform.Find("Text/Energy").gameObject;
            }

            public void PlayGameProgressAnimation(bool sendCheese)
            {
                // A call during a running animation is dropped, not queued, so the colour and
                // icons keep the earlier stage.
                if(m_animation.isPlaying)
                    return;

                m_hintImage.color = sendCheese ? m_cheeseColor : m_energyColor;

                m_cheeseIcon.SetActive(sendCheese);
                m_cheeseText.SetActive(sendCheese);
                m_energyIcon.SetActive(!sendCheese);
                m_energyText.SetActive(!sendCheese);

                m_animation.Stop();
                m_animation.Play();
            }
        }
        #endregion


        #region FlyScoreWidget
        /// <summary>
        /// Score tokens that pop up and fly to the game status score. Tokens are pooled: a token is
        /// free while its transform sits under the pool object.
        /// </summary>
        class FlyScoreWidget : DisposableObject
        {
            public class FlyScore : DisposableObject
            {
                private FlyScoreWidget m_widget;

                private Transform m_score;
                private Vector3 m_scoreLocalScale;
                private Vector3 m_scoreLocalPosition;
                private CmTween m_scoreScaleTween;
                private Sequence m_scoreSequence;
                private DOTweenAnimation m_iconFlipAnimation;

                public FlyScore(Transform tran, Transform flyScorePool, FlyScoreWidget widget)
                {
                    Transform = tran;
                    m_widget = widget;

                    m_score = tran.Find("Score");

                    m_scoreLocalPosition = m_score.localPosition;
                    m_scoreLocalScale = m_score.localScale;
                    // Built once and kept paused: scaling to 5 times the authored size over 0.5 s.
                    m_scoreScaleTween = m_score.DOScale(m_scoreLocalScale * 5, 0.5f).Pause();

                    // After a 0.5 s delay, the sequence moves the score to the status score
                    // position over 1 s while scaling back over the first 0.5 s. The target is
                    // captured when the token is created. Auto-kill is off, so the sequence
                    // survives for reuse.
                    m_scoreSequence = DOTween.Sequence()
                        .Append(m_score.DOMove(widget.m_window.m_gameStatusWidget.ScorePosition, 1f))
                        .Join(m_score.DOScale(m_scoreLocalScale, 0.5f))
                        .SetDelay(0.5f)
                        .Pause()
                        .SetAutoKill(false)
                        .OnComplete(OnAnimationComplete);

                    m_iconFlipAnimation = m_score.Find("Icon").GetComponent<DOTweenAnimation>();
                }

                public Transform Transform { get; private set; }

                protected override void DisposeUnmanaged()
                {
                    DisposableObject.SafeDispose(ref m_scoreScaleTween);
                    m_scoreSequence.Kill();
                    base.DisposeUnmanaged();
                }

                public void PlayAnimation()
                {
                    // Reused tokens are reset from their pool state: the token root goes back
                    // under Scores at scale 1, and the score starts at scale 0 at its authored
                    // local position.
                    Transform.gameObject.SetActive(true);
                    Transform.SetParent(m_widget.m_scoresParent);
                    Transform.localPosition = Vector3.zero;
                    Transform.localScale = Vector3.one;

                    m_score.localScale = Vector3.zero;
                    m_score.localPosition = m_scoreLocalPosition;

                    m_scoreScaleTween.Restart();

                    m_iconFlipAnimation.DORestart();

                    // Restarts including the delay, so every reuse waits the same 0.5 s before
                    // flying.
                    m_scoreSequence.Restart(true, -1);
                }

                private void OnAnimationComplete()
                {
                    // On arrival the status widget plays its score animation and the token returns
                    // to the pool.
                    m_widget.m_window.GameStatusWidget.PlayScoreAnimation();
                    m_iconFlipAnimation.DORewind();
                    Transform.SetParent(m_widget.m_scorePool);
                }

                public void StopAnimation()
                {
                    // Rewinds all three tweens without reparenting the token.
                    m_iconFlipAnimation.DORewind();
                    m_scoreSequence.Rewind();
                    m_scoreScaleTween.Rewind();
                }
            }

            private InBattleWindow m_window;
            private GameObject m_flyScore;
            private Transform m_scorePool;
            private Transform m_scoresParent;

            private List<FlyScore> m_scores = new List<FlyScore>();

            public FlyScoreWidget(InBattleWindow window, Transform t)
            {
                m_window = window;
                m_flyScore = t.Find("FlyScore").gameObject;
                m_scoresParent = t.Find("Scores");
                m_scorePool = t.Find("ScorePool");
            }

            protected override void DisposeManaged()
            {
                DisposableObject.SafeDispose(m_scores);
                base.DisposeManaged();
            }

            public void PlayScoreAnimation()
            {
                // Reuses a token whose transform is back in the pool, and creates one only when
                // none is free.
                var flyScore = m_scores.Find(x => x.Transform.parent == m_scorePool);
                if(flyScore == null)
                {
                    var transform = UnityEngine.Object.Instantiate(m_flyScore).transform;
                    flyScore = new FlyScore(transform, m_scorePool, this);
                    m_scores.Add(flyScore);
                }
                flyScore.PlayAnimation();
            }

            public void StopAllScoreAnimations()
            {
                foreach(var flyScore in m_scores)
                {
                    flyScore.StopAnimation();
                }
            }
        }
        #endregion

        public void SetSingleMode(bool canExit)
        {
            // Single mode hides the quick-message sender. The flag and canExit are later handed to
            // the settings window.
            m_isSingleMode = true;
            m_canExit = canExit;
            m_fastMessageSendWidget.gameObject.SetActive(false);
        }

        public void ShowGVoiceButton(bool show)
        {
            transform.Find("GVoiceButton").gameObject.SetActive(show);
        }

        public void OnOpenSettingWindow()
        {
            // && binds tighter than ||, so the window stays closed either when single mode is
            // paused (time scale 0) or when a settings panel already exists.
            if(m_isSingleMode && Time.timeScale == 0 || m_settingsPanel)
                return;

            // The panel receives the statistics panel's current visibility, so its toggle starts
            // in the matching state.
            m_settingsPanel = InBattleSettingsWindow.Create(m_isSingleMode, m_canExit, m_statisticsWidget.Active);
            m_settingsPanel.OnToggleBarrage = ToggleBarrage;
            m_settingsPanel.OnToggleStatistics = ToggleStatistics;
            m_settingsPanel.OnClickExit = ClickExit;
        }

        public void ToggleBarrage(bool on)
        {
            // Hiding the barrage also sends every comment back to the pool, so switching it on
            // again starts with an empty screen.
            m_barrageWidget.Active = on;
        }

        private void ToggleStatistics(bool on)
        {
            // Only switching on notifies OnOpenStatistics; switching off just hides the panel.
            m_statisticsWidget.Active = on;

            if(on && OnOpenStatistics != null)
                OnOpenStatistics();
        }
        #endregion

        #region EventHandlers
        public void OnPointerDownDetail()
        {
            // The score list is shown only while the pointer is held on the status widget's detail
            // area.
            m_personalScoreDetailWidget.ShowScoreList();
        }

        public void OnPointerUpDetail()
        {
            m_personalScoreDetailWidget.CloseScoreList();
        }

        public void Event_OnSkillCoolDownAnimationComplete(GameObject go)
        {
            // Called from the ready-flash animation's event to hide the flash object once it has
            // played.
            go.SetActive(false);
        }

        public void Event_OnCountDownTipsAnimationComplete()
        {
            m_countDownHintWidget.TipsAnimationComplete();
        }

        public void Event_OnClickGVoiceButton()
        {
            // When the microphone permission check fails, a notice replaces any open message box
            // and voice stays as it was.
            var permission = AndroidHelper.CheckPermission(AndroidHelper.Permission.Microphone);

            if(!permission)
            {
                DisposableObject.SafeDispose(ref m_messageBox);
                m_messageBox = MessageBox.Show(
                    AppRuntime.StringTable["PermissionDenied.Microphone"],
                    PopupBox.Button.Ok);
            }
            else
            {
                // Each permitted click flips the disable overlay, and listeners receive the new
                // enabled state, which is the overlay's inverse.
                m_gVoiceDisable.SetActive(!m_gVoiceDisable.activeSelf);
                if(OnClickGVoiceButton != null)
                    OnClickGVoiceButton(!m_gVoiceDisable.activeSelf);
            }
        }
        #endregion
    }
}
