/*
 * Runs the pre-battle character selection popup. Awake caches child widgets by path and moves some
 * panels for a notch. Initialize, which needs Awake to have run, builds the player list for the
 * Cheese or Sym3v3 layout, fills the character scroll view, greys out characters already taken,
 * creates the 3D model view and shows the default character through Reset. When the user's level
 * allows, it also builds the rune pages. Clicks reach the Event_ methods and
 * OnClickCharacterWidget and are passed on through the public events. The owner reports back
 * through OnCharacterSpawned and RemainingSeconds. m_character and SelectedSkinId are set by
 * Reset, changed by the skin toggles, and read by RemainingSeconds and the hint logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Battle;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using DG.Tweening;
using Dvm;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.Characters;
using static Brivabex.Protocol.Characters.CharacterProps;
using Brivabex.Protocol.Users;
using static Brivabex.Protocol.Battle.PlayerSettings;
using Transform = UnityEngine.Transform;
using Character = Brivabex.Protocol.Battle.Character;

namespace Brivabex.Battle
{
    internal class CharacterSelectionWindow : PopupWindow
    {
        #region Serialized Fields
        /// <summary>
        /// Tint passed to SetUnselectable on character widgets that can no longer be picked, either
        /// by the local player after spawning or by a friendly teammate.
        /// </summary>
        [SerializeField]
        private Color m_unselectableColor = Color.gray;
        [SerializeField]
        private CharacterWidgetSelectable m_characterWidgetPrefab;
        [SerializeField]
        private CharacterModelView m_characterModelViewPrefab;
        [SerializeField]
        private Brivabex.Chat.ChatButtonWidget m_chatButtonWidgetPrefab;
    
        /// <summary>
        /// Size applied to the Cheese player list when it holds more than four players.
        /// </summary>
        [SerializeField]
        private Vector2 m_maxPlayerListSize = Vector2.zero;
        /// <summary>
        /// Rune slot display widgets. InitializeRuneInfos matches them by rune type and a null
        /// Index, and ResetRuneInfos looks them up by Index.
        /// </summary>
        [SerializeField]
        private RuneInfo[] m_runeInfos;
        /// <summary>
        /// Number of seconds a hint from ShowTips stays visible.
        /// </summary>
        [SerializeField]
        private float m_hintDuration = 2f;
        #endregion

        #region Dynamic Properties
        /// <summary>
        /// Created lazily under this window on first access. Unity's object-to-bool check means a
        /// destroyed button is created again.
        /// </summary>
        public Brivabex.Chat.ChatButtonWidget ChatButton
        {
            get
            {
                if (!m_chatButton)
                {
                    m_chatButton = Instantiate(m_chatButtonWidgetPrefab, transform);
                }
                return m_chatButton;
            }
        }

        public bool StartButtonEnabled
        {
            get
            {
                return m_buttonStart.interactable;
            }
            set
            {
                m_buttonStart.interactable = value;
            }
        }
        
        /// <summary>
        /// The owner pushes the countdown here. A negative value means the wait is over: an unowned
        /// preview skin is reverted and the label switches to the ready text.
        /// </summary>
        public int RemainingSeconds
        {
            set
            {
                var isInvalid = value < 0;
                // A skin the player previewed but does not own cannot be kept into battle, so the
                // selection falls back to the character's current skin.
                if (isInvalid && !m_character.Skins.Any(s => s.TemplateId == SelectedSkinId))
                {
                    SelectedSkinId = m_character.CurrentSkin.TemplateId;
                    m_characterModelView.Reset(m_character, SelectedSkinId);
                }

                if (isInvalid)
                {
                    // The ready text goes into the Text on the timer's parent, and the seconds
                    // text is cleared.
                    m_startTimerText.transform.parent.GetComponent<Text>().text = AppRuntime.StringTable["CharacterSelectionWindow.Ready"];
                    m_startTimerText.text = string.Empty;
                    return;
                }
                
                var seconds = value < 0 ? 0 : value;
                // The label is rewritten only when the number changes. For example, 12 then 11
                // changes only the text, 9 also restarts the pulse animation, and a repeated 9
                // does nothing.
                if (m_remainingTimeSeconds != seconds)
                {
                    m_remainingTimeSeconds = seconds;
                    m_startTimerText.text = string.Format(AppRuntime.StringTable["CharacterSelectionWindow.RemainingTime"], seconds);
                    if (seconds < 10)
                    {
                        m_startTimerAnimation.DORestart(false);
                    }
                }
            }
        }
        #endregion

        #region Events
        public event Action<CharacterWidget> OnCharacterChanged;
        public event Action OnCharacterSkinChanged;
        public event Action OnClickStart;
        public event Action<uint> OnSelectRunePage;
        #endregion

        private Chat.ChatButtonWidget m_chatButton;
        private Image m_skillIcon;
        private AssetRef<Sprite> m_skillAssetRef;
        private Text m_skillName;
        private Text m_skillDescription;
        private CharacterWidgetSelectableWithName m_playerItemPrefab;
        private GameObject m_unpurchaseSkin;
        private Text m_startTimerText;
        private DOTweenAnimation m_startTimerAnimation;
        private Button m_buttonStart;
        private GameObject m_hintRoot;
        private Text m_hintTips;
        private Transform m_charactorScrollRect;
        private RunePage m_runePageButton;
        private GameObject m_runePageList;
        private GameObject m_runeSlotList;

        private Protocol.Battle.Player m_localPlayer;
        private ICharacterHasSkins m_character;
        private CharacterModelView m_characterModelView;
        /// <summary>
        /// Player rows, in the order they were added. OnCharacterSpawned and the hint logic search
        /// these rows by player id and by character id.
        /// </summary>
        private List<CharacterWidgetSelectableWithName> m_playerItems = new List<CharacterWidgetSelectableWithName>();
        private List<CharacterWidgetSelectable> m_characterWidgets;
        private int m_remainingTimeSeconds;
        private List<SkinToggle> m_skinToggles = new List<SkinToggle>();
        private List<RunePage> m_runePages = new List<RunePage>();
        /// <summary>
        /// Read nowhere in this class; the current page index is kept on m_runePageButton.Index.
        /// </summary>
        private uint m_currentRunePageIndex;

        public CharacterWidgetSelectable LastSelectedCharacterWidget { get; private set; }
        public string SelectedSkinId { get; private set; }
        public SfxPlayer SfxPlayer { get; private set; }

        /// <summary>
        /// Every path looked up here must exist in the prefab, or the Find or GetComponent chain
        /// fails before Initialize can run.
        /// </summary>
        private void Awake()
        {
            var characterSkill = transform.Find("CharacterInfo/CharacterSkill");
            m_skillIcon = characterSkill.Find("Mask/Icon").GetComponent<Image>();
            m_skillName = characterSkill.Find("Bg/Name").GetComponent<Text>();
            m_skillDescription = characterSkill.Find("Bg/Description").GetComponent<Text>();
            m_buttonStart = transform.Find("PlayerList/Start").GetComponent<Button>();
            m_charactorScrollRect = transform.Find("CharacterList/Characters");
            m_unpurchaseSkin = transform.Find("CharacterInfo/UnpurchaseSkin").gameObject;
            m_startTimerText = transform.Find("PlayerList/StartTimer/Text").GetComponent<Text>();
            m_startTimerAnimation = m_startTimerText.GetComponent<DOTweenAnimation>();
            m_hintRoot = transform.Find("Hint").gameObject;
            m_hintTips = m_hintRoot.transform.Find("Text").GetComponent<Text>();
            m_runePageList = transform.Find("RunePageList").gameObject;
            m_runeSlotList = transform.Find("RuneSlotList").gameObject;
            SfxPlayer = GetComponent<SfxPlayer>();
            
            // On notched screens, the player list, the rune button and the rune page list are
            // moved by NotchOffset so they stay clear of the cutout.
            if (UIRoot.GetInstance(true).HasNotch)
            {
                transform.Find("PlayerList").GetComponent<RectTransform>().anchoredPosition -= NotchOffset;
                transform.Find("RuneButton").GetComponent<RectTransform>().anchoredPosition -= NotchOffset;
                m_runePageList.GetComponent<RectTransform>().anchoredPosition -= NotchOffset;
            }
		}

        /// <summary>
        /// players must be non-empty and must contain the local player. defaultCharacterId must
        /// match one entry in characters, because Reset and the rune setup use the character found
        /// here.
        /// </summary>
        public void Initialize(IList<Protocol.Battle.Player> players, IEnumerable<ICharacterHasSkins> characters, string defaultCharacterId)
        {
            // The gameplay mode comes from the first player's scene. It picks both the player list
            // child to activate and the layout routine.
            var gameplay = players[0].Scene.Settings.BattleGameplay;

            // ensure cat is at the last.
            var sortedPlayers = players.OrderBy(p => p.Team.TeamId).ThenBy(p => !p.IsCat()).ToArray();

            // player
            var playerList = transform.Find("PlayerList/" + gameplay);
            playerList.gameObject.SetActive(true);
            m_playerItemPrefab = playerList.Find("PlayerItem").GetComponent<CharacterWidgetSelectableWithName>();
            // First throws if no player is the local one. The local player's team and rune pages
            // are used later.
            m_localPlayer = sortedPlayers.First(p => p.IsLocalPlayer);

            // Only Cheese and Sym3v3 have a layout; any other mode throws.
            switch (gameplay)
            {
                case BattleGameplay.Cheese:
                    IntializePlayers_Cheese(sortedPlayers, playerList);
                    break;
                case BattleGameplay.Sym3v3:
                    IntializePlayers_Sym3v3(sortedPlayers, playerList);
                    break;
                default:
                    throw new ArgumentException(gameplay.ToString());
            }

            var charactorScrollRect = transform.Find("CharacterList/Characters");

            // Characters
            ICharacterHasSkins defaultCharacter = null;
            // FillScrollView makes one selectable widget per character and passes the cat-role
            // flag. The widget for the default character starts selected and becomes
            // LastSelectedCharacterWidget.
            m_characterWidgets = UIHelpers.FillScrollView(charactorScrollRect, characters, (character, parent, index) =>
            {
                var widget = Instantiate(m_characterWidgetPrefab);
                widget.Initialize(character.TemplateId, parent, character.Template.Role == CharacterRole.Cat);

                if (character.TemplateId == defaultCharacterId)
                {
                    widget.Selected = true;
                    LastSelectedCharacterWidget = widget;
                    defaultCharacter = character;
                }
                return widget;
            });

            // Characters that already spawned before the window opened are handled as fresh
            // spawns, so their portraits and locked widgets show from the start.
            foreach (var p in sortedPlayers)
            {
                if (p.CharacterManager.CurrentCharacter != null)
                {
                    OnCharacterSpawned(p.CharacterManager.CurrentCharacter);
                }
            }

            // Scrolls at once, with zero duration, to bring the selected default widget into view.
            UIHelpers.EnsureScrollViewPosition(charactorScrollRect, 0f, widget => widget.GetComponent<CharacterWidgetSelectable>().Selected);

            // The model view has to exist before Reset, because Reset calls
            // m_characterModelView.Reset.
            m_characterModelView = Instantiate(m_characterModelViewPrefab);
            m_characterModelView.Initialize(transform.Find("CharacterInfo/Image").GetComponent<RawImage>());

            Reset(defaultCharacter);

            // From here on, each character widget click is routed to OnClickCharacterWidget.
            foreach (var w in m_characterWidgets)
            {
                w.OnClickWidget += OnClickCharacterWidget;
            }

            // rune pages
            if (AppRuntime.User != null && AppRuntime.User.Entity.Player.Level >= Protocol.DataConfig.User.Runes.UnlockLevel)
            {
                transform.Find("RuneButton").gameObject.SetActive(true);
                InitializeRuneInfos(defaultCharacter.Template);
                InitializeRunePages(defaultCharacter.Template);
            }
        }

        /// <summary>
        /// Red team rows go under the "Left" child and Blue team rows under "Right". Any other team
        /// id throws.
        /// </summary>
        private void IntializePlayers_Sym3v3(IList<Protocol.Battle.Player> players, Transform parentTransform)
        {
            var playerWidgets = parentTransform;
            foreach (var player in players)
            {
                Transform parent = playerWidgets;
                if (player.Team.TeamId == Protocol.Battle.BattleTeamId.Red)
                {
                    parent = parent.Find("Left");
                }
                else if (player.Team.TeamId == Protocol.Battle.BattleTeamId.Blue)
                {
                    parent = parent.Find("Right");
                }
                else
                {
                    throw new InvalidOperationException("Invalid teamId");
                }

                // The badge is taken from the role of the player's first available character, so
                // that list must not be empty.
                var isBadgeCat = ((ICharacter)player.AvailableCharacters.First()).Template.Role == Protocol.Characters.CharacterRole.Cat;
                AddPlayerItem(player, parent, isBadgeCat);
            }
        }

        /// <summary>
        /// Cheese rows get no team badge, so null is passed.
        /// </summary>
        private void IntializePlayers_Cheese(IList<Protocol.Battle.Player> players, Transform parent)
        {
            foreach (var p in players)
            {
                AddPlayerItem(p, parent, null);
            }

            // From five players on, the grid switches to the larger stored size with a constraint
            // count of 2.
            if (players.Count > 4)
            {
                var rect = transform.Find("PlayerList/Cheese").GetComponent<RectTransform>();
                rect.sizeDelta = m_maxPlayerListSize;
                rect.GetComponent<GridLayoutGroup>().constraintCount = 2;
            }
        }

        /// <summary>
        /// For each slot index from 0 up to MaxSlotCount, the slot's rune type picks the first
        /// matching RuneInfo whose Index is still null. First throws if a slot has no such widget.
        /// </summary>
        private void InitializeRuneInfos(CharacterTemplate characterTemplate)
        {
            for (var i = 0u; i < Protocol.DataConfig.User.Runes.RunePage.MaxSlotCount; i++)
            {
                var slot = Protocol.DataConfig.User.Runes.RunePage.FindSlot(i);
                var item = m_runeInfos.First(t => t.Type == slot.RuneType && t.Index == null);
                item.Initialize(i, characterTemplate);
            }
        }

        /// <summary>
        /// The rune button is hidden when the local player has no rune pages. Otherwise one toggle
        /// is cloned from the "Page" template for each page, in page order.
        /// </summary>
        private void InitializeRunePages(CharacterTemplate characterTemplate)
        {
            if (m_localPlayer.RunePages == null || m_localPlayer.RunePages.Count == 0)
            {
                transform.Find("RuneButton").gameObject.SetActive(false);
                return;
            }

            var t = m_runePageList.transform.Find("Page");
            for (var i = 0u; i < m_localPlayer.RunePages.Count; i++)
            {
                var page = Instantiate(t, m_runePageList.transform, false);
                page.gameObject.SetActive(true);

                var runePage = new RunePage(i, page);
                var runeSlots = m_localPlayer.RunePages[(int)i].RuneSlots;
                // A page is marked Unable as soon as one of its runes has a known template that
                // the character cannot use. Unknown template ids are skipped.
                if (runeSlots != null)
                {
                    foreach (var s in runeSlots)
                    {
                        var template = Protocol.DataConfig.User.Runes.RuneList.FindElement(s.TemplateId);
                        if (template != null && !template.CanUseRune(characterTemplate))
                        {
                            runePage.Unable = true;
                            break;
                        }
                    }
                }
                m_runePages.Add(runePage);
            }

            // The rune button mirrors the player's current page: its label, its Unable mark, the
            // toggle switched on, and the slot infos shown.
            m_runePageButton = new RunePage(m_localPlayer.CharacterManager.RunePageIndex, transform.Find("RuneButton"));
            m_runePageButton.Unable = m_runePages[(int)m_localPlayer.CharacterManager.RunePageIndex].Unable;
            m_runePages[(int)m_localPlayer.CharacterManager.RunePageIndex].Toggle.isOn = true;
            ResetRuneInfos(m_runePageButton.Index);
        }

        private void AddPlayerItem(Protocol.Battle.Player player, Transform parent, bool? isBadgeCat)
        {
            // Local position and scale are reset so the clone sits in the parent's layout no
            // matter what the prefab held.
            var item = Instantiate(m_playerItemPrefab, parent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            // A player who has not spawned a character yet gets a null character id.
            var characterId = player.CharacterManager.CurrentCharacter == null ? null : player.CharacterManager.CurrentCharacter.Template.Id;
            item.Initialize(player.Id, characterId, player.UserDisplayName, player.Team.TeamId, isBadgeCat);
            m_playerItems.Add(item);
        }

        /// <summary>
        /// Shows a character's name, skill icon, skill text, model and skin toggles. It also resets
        /// SelectedSkinId to the character's current skin and hides the unpurchased overlay.
        /// </summary>
        public void Reset(ICharacterHasSkins character)
        {
            var characterName = transform.Find("CharacterInfo/Name/Text").GetComponent<Text>();
            characterName.text = AppRuntime.StringTable[$"Character.Name:{character.TemplateId}"];

            var template = Protocol.DataConfig.Characters.FindElement(character.TemplateId);
            var skillId = template.SkillTemplateId;
            // The previous skill icon asset is released before the next one is loaded, so
            // switching characters does not pile up loaded sprites.
            DisposableObject.SafeDispose(ref m_skillAssetRef);
            m_skillAssetRef = AppRuntime.AssetDepot.Load<Sprite>($"UI/Packing/Icons/Skills/{skillId}.png");
            m_skillIcon.sprite = m_skillAssetRef.Asset;
            m_skillName.text = AppRuntime.StringTable[$"Skill.Name:{skillId}"];
            UIHelpers.WrapNewLine(m_skillDescription, AppRuntime.StringTable[$"Skill.Brief:{skillId}"]);
            m_characterModelView.Reset(character);

            var defaultToggleRoot = transform.Find("SkinSelectContent");
            var defaultToggle = defaultToggleRoot.Find("Skin");

            var characterTemplate = Protocol.DataConfig.Characters.FindElement(character.TemplateId);
            SelectedSkinId = character.CurrentSkin.TemplateId;
            m_character = character;
            m_unpurchaseSkin.SetActive(false);

            // The skin selector shows only when the template has more than one skin. With a single
            // skin the old toggles keep their state but stay hidden under the inactive root.
            defaultToggleRoot.gameObject.SetActive(characterTemplate.Skins.Skins.Length > 1);
            if (characterTemplate.Skins.Skins.Length > 1)
            {
                // disable all skin toggles
                foreach (var toggle in m_skinToggles)
                {
                    toggle.Toggle.gameObject.SetActive(false);
                }

                // Toggles are pooled. All are hidden first, then each skin takes the first hidden
                // toggle, and a new one is cloned from the "Skin" template only when the pool runs
                // out. With four toggles in the pool and two skins, two are reused and two stay
                // hidden.
                foreach (var skin in characterTemplate.Skins.Skins)
                {
                    var toggle = m_skinToggles.FirstOrDefault(t => !t.Toggle.gameObject.activeSelf);
                    if (toggle == null)
                    {
                        var newToggleTransform = Instantiate(defaultToggle, defaultToggleRoot);
                        toggle = new SkinToggle(newToggleTransform, character.TemplateId, skin.Id);
                        m_skinToggles.Add(toggle);
                    }
                    else
                    {
                        // A reused toggle is renamed to the skin id, because the selection
                        // handlers read the skin id from the toggle's name.
                        toggle.Toggle.gameObject.name = skin.Id;
                        toggle.Name.text = AppRuntime.StringTable[$"Character.Skin:{character.TemplateId}.{skin.Id}"];
                    }
                    // Only the toggle for the character's current skin starts on.
                    toggle.Toggle.isOn = toggle.Toggle.name == character.CurrentSkin.TemplateId;
                    toggle.Toggle.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Releases the character widgets, the skill icon asset, the player rows and the model view
        /// before the base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var w in m_characterWidgets)
            {
                w.Dispose();
            }
            DisposableObject.SafeDispose(ref m_skillAssetRef);

            DisposableObject.SafeDispose(m_playerItems);
            DisposableObject.SafeDispose(ref m_characterModelView);

            base.OnDispose();
        }

        /// <summary>
        /// Updates the spawning player's row portrait. A local spawn disables Start and locks every
        /// other character. A teammate's spawn locks only that character, and enemy picks leave the
        /// list unchanged.
        /// </summary>
        public void OnCharacterSpawned(Character character)
        {
            var item = m_playerItems.Find(x => x.Id == character.Player.Id);
            
            if (item != null)
            {
                item.SetSelectedPortrait(character.Template.Id);
            }
            
            if (character.IsLocalCharacter)
            {
                StartButtonEnabled = false;

                foreach (var widget in m_characterWidgets)
                {
                    if (widget.CharacterId != character.Template.Id)
                    {
                        widget.SetUnselectable(m_unselectableColor);
                    }
                }
            }
            else if (character.Team.IsFriend(m_localPlayer.Team))
            {
                var widget = m_characterWidgets.FirstOrDefault(c => c.CharacterId == character.Template.Id);
                if (widget)
                {
                    widget.SetUnselectable(m_unselectableColor);
                }
            }
        }

        public void PlayGameStart()
        {
            SfxPlayer.Play("CountDown", "CountDown");
        }

        /// <summary>
        /// Each of the two lists flips its own active state, so one click opens or closes both
        /// together.
        /// </summary>
        public void Event_OnClickRunePageButton()
        {
            m_runePageList.SetActive(!m_runePageList.activeSelf);
            m_runeSlotList.SetActive(!m_runeSlotList.activeSelf);
        }

        /// <summary>
        /// Off events, such as the one sent when another toggle in a group turns on, are ignored.
        /// Picking the page that is already current is also ignored, so the event fires only on a
        /// real change.
        /// </summary>
        public void Event_OnSelectRunePage(Toggle toggle)
        {
            if (!toggle.isOn)
            {
                return;
            }

            var page = m_runePages.First(p => p.Toggle == toggle);
            if (page.Index != m_runePageButton.Index)
            {
                m_runePageButton.Index = page.Index;
                m_runePageButton.Unable = page.Unable;
                ResetRuneInfos(page.Index);
                OnSelectRunePage?.Invoke(page.Index);
            }
        }

        /// <summary>
        /// For every slot index, shows the rune the page puts in that slot, or an empty id when the
        /// page has no slot list or nothing at that index. First throws if no RuneInfo carries that
        /// index.
        /// </summary>
        private void ResetRuneInfos(uint pageIndex)
        {
            var runeSlots = m_localPlayer.RunePages[(int)pageIndex].RuneSlots;
            for (var index = 0; index < Protocol.DataConfig.User.Runes.RunePage.MaxSlotCount; index++)
            {
                var item = m_runeInfos.First(t => t.Index == index);
                if (runeSlots != null)
                {
                    var slot = runeSlots.FirstOrDefault(s => s.Index == item.Index);
                    if (slot != null)
                    {
                        item.Reset(slot.TemplateId);
                        continue;
                    }
                }
                item.Reset(string.Empty);
            }
        }

        public void Event_OnClickStart()
        {
            OnClickStart?.Invoke();
        }

        /// <summary>
        /// Any skin can be previewed. An unowned skin shows the unpurchased overlay, and only owned
        /// skins raise OnCharacterSkinChanged.
        /// </summary>
        public void Event_OnClickSelectSkinButton(Toggle toggle)
        {
            if (toggle.isOn && SelectedSkinId != toggle.name)
            {
                m_characterModelView.Reset(m_character, toggle.name);
                SelectedSkinId = toggle.name;
                var isSkinUnlocked = m_character.Skins.Any(s => s.TemplateId == toggle.name);
                m_unpurchaseSkin.SetActive(!isSkinUnlocked);

                if (isSkinUnlocked)
                {
                    OnCharacterSkinChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// A click on the widget that is already selected is ignored. OnCharacterChanged fires
        /// before the selection flags change, so handlers still see the previous
        /// LastSelectedCharacterWidget.
        /// </summary>
        private void OnClickCharacterWidget(CharacterWidget widget)
        {
            if (LastSelectedCharacterWidget == widget)
            {
                return;
            }

            var w = (CharacterWidgetSelectable)widget;
            OnCharacterChanged?.Invoke(w);
            w.Selected = true;
            if (LastSelectedCharacterWidget != null)
            {
                LastSelectedCharacterWidget.Selected = false;
            }

            LastSelectedCharacterWidget = w;
            UIRoot.GetInstance(true).PlaySfx_Switch();
            // Scrolls the newly selected widget into view over 0.2 seconds.
            UIHelpers.EnsureScrollViewPosition(m_charactorScrollRect, 0.2f, wid => wid.GetComponent<CharacterWidgetSelectable>().Selected);
        }

        /// <summary>
        /// Does nothing while a hint is showing. An unowned selected skin is reported first.
        /// Otherwise, if some player row shows the selected character, that player's name goes into
        /// the already-selected message.
        /// </summary>
        public void ShowCharacterBeenSelectedTips()
        {
            if (!m_hintRoot.activeSelf)
            {
                var skinSelected = m_character.Skins.Any(s => s.TemplateId == SelectedSkinId);
                if (!skinSelected)
                {
                    StartCoroutine(ShowTips(AppRuntime.StringTable["CharacterSelectionWindow.UnpurchasedSkin"]));
                    return;
                }

                var item = m_playerItems.Find(x => x.CharacterId == LastSelectedCharacterWidget.CharacterId);
                if (item != null)
                {
                    var tips = string.Format(AppRuntime.StringTable["CharacterSelectionWindow.CharacterAlreadySelected"], item.Name);
                    StartCoroutine(ShowTips(tips));
                    return;
                }
            }
        }

        /// <summary>
        /// The hint is hidden after m_hintDuration seconds. The coroutine runs on this
        /// MonoBehaviour, so it stops if the window is deactivated.
        /// </summary>
        private IEnumerator ShowTips(string tips)
        {
            UIHelpers.WrapNewLine(m_hintTips, tips);
            m_hintRoot.SetActive(true);
            yield return new WaitForSeconds(m_hintDuration);
            m_hintRoot.SetActive(false);
        }

        /// <summary>
        /// Wraps one pooled skin toggle. The GameObject is named after the skin id so handlers can
        /// tell which skin a toggle stands for.
        /// </summary>
        private class SkinToggle
        {
            public readonly Text Name;
            public readonly Toggle Toggle;
            
            public SkinToggle(Transform transform, string charactorId, string skinId)
            {
                transform.name = skinId;
                Name = transform.Find("Text").GetComponent<Text>();
                Name.text = AppRuntime.StringTable[$"Character.Skin:{charactorId}.{skinId}"];
                Toggle = transform.GetComponent<Toggle>();
            }
        }

        /// <summary>
        /// Wraps either a page toggle in the list or the rune button itself. Index sets the label
        /// and Unable controls the "Unable" child.
        /// </summary>
        private class RunePage
        {
            public Toggle Toggle { get; private set; }

            private Text m_text;
            private GameObject m_unable;
            private uint m_index;

            public RunePage(uint index, Transform t)
            {
                Toggle = t.GetComponent<Toggle>();
                m_text = t.Find("Text").GetComponent<Text>();
                m_unable = t.Find("Unable").gameObject;

                Index = index;
            }

            public uint Index
            {
                get
                {
                    return m_index;
                }

                set
                {
                    m_index = value;
                    // The label counts from 1, so page index 0 reads as page 1.
                    m_text.text = string.Format(AppRuntime.StringTable["CharacterSelectionWindow.RunePage"], m_index + 1);
                }
            }

            public bool Unable
            {
                get
                {
                    return m_unable.activeSelf;
                }
                set
                {
                    m_unable.SetActive(value);
                }
            }
        }
    }
}
