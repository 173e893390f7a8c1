/*
 * Shows one character's detail popup: its name, skill icon, a 3D preview, skin toggles, an
 * attribute panel, and either a color button or an unlock/purchase panel depending on ownership.
 * Initilize must run first, because it finds every child reference and sets m_character, and
 * Start, the click handlers and OnDispose all read these. The window does not buy anything, apply
 * colors or count fragments itself. It raises OnClickUnlockCharacter, OnClickUnlockSkin,
 * OnApplySkinColors and OnGetFragmentsCout, and the owner reports a finished skin purchase back
 * through UnlockSkinComplete. Price icons are cached per key in m_skinAssetRefs and released with
 * the other asset references on dispose.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Characters;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using Dvm;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Transform = UnityEngine.Transform;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class CharacterWindow : PopupWindow
    {
        [SerializeField]
        private CharacterModelView  m_characterModelViewPrefab;
        [SerializeField]
        private CharacterShadingWindow m_shadingWindowPrefab;

        /// <summary>
        /// The character being shown. Whether a skin id appears in its Skins list is what this
        /// window treats as owning that skin.
        /// </summary>
        private ICharacterHasSkins  m_character;
        /// <summary>
        /// Pool of attribute rows. Rows are only hidden, never destroyed, and GetAttributeItem
        /// reuses hidden ones before cloning new ones.
        /// </summary>
        private List<AttributeItem> m_attributeItems = new List<AttributeItem>();
        private AssetRef<Sprite>    m_skillIconAr;
        private CharacterModelView  m_characterModelView;
        private CharacterShadingWindow m_shadingWindow;
        /// <summary>
        /// Ownership state passed to Initilize. It decides which panel is shown and whether the
        /// shared unlock button buys the character or the selected skin.
        /// </summary>
        private WidgetLockStatus    m_status;

        private GameObject          m_unlock;
        private GameObject          m_skinFragments;
        private GameObject          m_colorButton;
        private GameObject          m_unlockButton;
        private Image               m_skinFragmentsImage;
        private Image               m_currency1Image;
        private Image               m_currency2Image;
        private Text                m_currency1Text;
        private Text                m_currency2Text;
        private Text                m_unlockLevelText;
        private Text                m_unlockButtonText;
        private Text                m_skinFragmentsCount;
        private GameObject          m_attributesRoot;
        private RectTransform       m_attributeItemsBg;
        private RectTransform       m_attributeItemsRoot;
        private VerticalLayoutGroup m_attributeItemsGroup;
        private GameObject          m_attributeItemPrefab;
        /// <summary>
        /// Height of the template row, measured once during setup and used to size the attribute
        /// background.
        /// </summary>
        private float               m_attributeItemHeight;

        /// <summary>
        /// Skin currently previewed. It starts as the character's current skin and changes on
        /// toggle selection or after a skin purchase.
        /// </summary>
        private string                                      m_currentSkinName;
        /// <summary>
        /// Sprite cache keyed by currency name or item id, so each price icon is loaded once per
        /// window. Every entry is disposed in OnDispose.
        /// </summary>
        private SortedList<string, AssetRef<Sprite>>  m_skinAssetRefs = new SortedList<string, AssetRef<Sprite>>();


        /// <summary>
        /// Every child is looked up by a fixed path. Transform.Find returns null for a missing
        /// path, so renaming a child in the prefab fails here with a NullReferenceException during
        /// setup.
        /// </summary>
        public void Initilize(ICharacterHasSkins character, WidgetLockStatus status)
        {
            m_character = character;
            m_status = status;

            //解锁
            m_unlock = transform.Find("Unlock").gameObject;
            //皮肤碎片
            m_skinFragments = transform.Find("SkinFragments").gameObject;
            //皮肤设定
            m_colorButton = transform.Find("ColorButton").gameObject;

            m_skinFragmentsImage = m_skinFragments.transform.Find("Icon").GetComponent<Image>();
            m_currency1Image = m_unlock.transform.Find("Info/Currency1").GetComponent<Image>();
            m_currency2Image = m_unlock.transform.Find("Info/Currency2").GetComponent<Image>();
            m_currency1Text = m_unlock.transform.Find("Info/Currency1Text").GetComponent<Text>();
            m_currency2Text = m_unlock.transform.Find("Info/Currency2Text").GetComponent<Text>();
            m_unlockLevelText = m_unlock.transform.Find("Info/UnlockLevel").GetComponent<Text>();
            m_unlockButtonText = m_unlock.transform.Find("Button/Text").GetComponent<Text>();
            m_unlockButton = m_unlock.transform.Find("Button").gameObject;
            m_skinFragmentsCount = m_skinFragments.transform.Find("Text").GetComponent<Text>();

            m_attributesRoot = transform.Find("RoleAttributes").gameObject;
            m_attributeItemsBg = m_attributesRoot.transform.Find("Bg").GetComponent<RectTransform>();
            m_attributeItemsRoot = m_attributesRoot.transform.Find("Attributes").GetComponent<RectTransform>();
            m_attributeItemsGroup = m_attributeItemsRoot.GetComponent<VerticalLayoutGroup>();
            m_attributeItemPrefab = m_attributeItemsRoot.Find("Attribute").gameObject;
            // Reads the rect height the template row has at this moment; later edits to the
            // template do not change the stored value.
            m_attributeItemHeight = m_attributeItemPrefab.GetComponent<RectTransform>().rect.height;

            var name = transform.Find("Info/Name/Text").GetComponent<Text>();
            name.text = AppRuntime.StringTable[$"Character.Name:{character.TemplateId}"];
            // Activates the child named after the role. For example, a Cat role enables
            // "Info/Name/Cat".
            transform.Find($"Info/Name/{m_character.Template.Role}").gameObject.SetActive(true);

            var template = DataConfig.Characters.FindElement(character.TemplateId);
            var iconPath = $"UI/Packing/Icons/Skills/{template.SkillTemplateId}.png";
            // The asset reference is kept until OnDispose so the sprite stays loaded while the
            // icon displays it.
            m_skillIconAr = AppRuntime.AssetDepot.Load<Sprite>(iconPath);
            var icon = transform.Find("SkillButton/Mask/Icon").GetComponent<Image>();
            icon.sprite = m_skillIconAr.Asset;


            // The model view is a separate instance that renders into the CharacterView RawImage,
            // and it is disposed together with the window.
            m_characterModelView = Instantiate(m_characterModelViewPrefab);
            m_characterModelView.Initialize(transform.Find("CharacterView").GetComponent<RawImage>());
            m_characterModelView.Reset(character);

            var skins = template.Skins.Skins;

            m_currentSkinName = m_character.CurrentSkin.TemplateId;

            // Toggles are built only when the template has more than one skin. With a single skin,
            // the selection list gets no entries.
            if (skins.Length > 1)
            {
                var content = transform.Find("Bg/SkinSelectContent");
                var prefab = content.Find("Prefab");

                foreach (var skin in skins)
                {
                    var obj = Instantiate(prefab, content);
                    obj.gameObject.SetActive(true);
                    // The toggle's name is the skin id; Event_OnClickSelectSkin reads it back from
                    // toggle.name.
                    obj.name = skin.Id;
                    obj.Find("Text").GetComponent<Text>().text = AppRuntime.StringTable[$"Character.Skin:{character.TemplateId}.{skin.Id}"];

                    // Pre-selects the toggle whose id matches the first entry in the character's
                    // Skins list.
                    if (skin.Id == character.Skins.First().TemplateId)
                    {
                        obj.GetComponent<Toggle>().isOn = true;
                    }
                }
            }

            // Owned characters get the color button. Any other status gets the unlock panel with
            // prices.
            if (status == WidgetLockStatus.Owned)
            {
                m_colorButton.SetActive(true);
                m_unlock.SetActive(false);
            }
            else
            {
                m_colorButton.SetActive(false);
                m_unlock.SetActive(true);

                // UnlockGold is compared against null as well as zero. Either value means no gold
                // price, which hides the slot and clears its text; the diamond slot below follows
                // the same rule.
                var hasCurrency1 = character.Template.UnlockGold != null && character.Template.UnlockGold != 0;
                m_currency1Image.gameObject.SetActive(hasCurrency1);
                m_currency1Text.text = hasCurrency1 ? character.Template.UnlockGold.ToString() : string.Empty;
                if (hasCurrency1)
                {
                    m_currency1Image.sprite = LoadCurrencySprite(CurrencyType.Gold);
                }

                var hasCurrency2 = character.Template.UnlockDiamond != null && character.Template.UnlockDiamond != 0;
                m_currency2Image.gameObject.SetActive(hasCurrency2);
                m_currency2Text.text = hasCurrency2 ? character.Template.UnlockDiamond.ToString() : string.Empty;
                if (hasCurrency2)
                {
                    m_currency2Image.sprite = LoadCurrencySprite(CurrencyType.Diamond);
                }

                // NotUnlockable shows the required level instead of a button. The remaining
                // non-owned status shows the unlock button with the Unlock label.
                if (status == WidgetLockStatus.NotUnlockable)
                {
                    m_unlockLevelText.text = string.Format(AppRuntime.StringTable["CharacterWindow.UnlockLevel"], character.Template.UnlockLevel);
                    m_unlockLevelText.gameObject.SetActive(true);
                    m_unlockButton.gameObject.SetActive(false);
                }
                else
                {
                    m_unlockLevelText.text = string.Empty;
                    m_unlockButton.SetActive(true);
                    m_unlockButtonText.text = AppRuntime.StringTable["CharacterWindow.Unlock"];
                }
            }
        }

        protected override void Start()
        {
            base.Start();
            // Uses m_character, so Initilize has to have been called before Start runs.
            var description = transform.Find("Info/Description").GetComponent<Text>();
            UIHelpers.WrapNewLine(description, AppRuntime.StringTable[$"Character.Description:{m_character.TemplateId}"]);
        }

        protected override void OnDispose()
        {
            // Releases each asset reference and child object this window created: the skill icon,
            // every cached price sprite, the preview model and the shading window if one was
            // opened.
            m_skillIconAr.Dispose();
            DisposableObject.SafeDispose(m_skinAssetRefs.Values);

            DisposableObject.SafeDispose(ref m_characterModelView);

            DisposableObject.SafeDispose(ref m_shadingWindow);

            base.OnDispose();
        }

        #region Unlock or Set Color
        /// <summary>
        /// Raised with the edited colors and the skin id when OK is clicked in the shading window.
        /// </summary>
        public event Action<IEnumerable<SkinColor>, string> OnApplySkinColors;

        public void Event_OnClickColor()
        {
            // First throws InvalidOperationException if m_currentSkinName is not in the
            // character's Skins list.
            var skinProps = m_character.Skins.First(s => s.TemplateId == m_currentSkinName);


            // Creates one SkinColor per saved custom parameter of the owned skin.
            var skinColors = (from cp in skinProps.CustomParameters
                              select new SkinColor(cp)).ToArray();

            var template = m_character.Template.Skins.FindElement(m_currentSkinName);
            if (template != null)
            {
                // Defaults come from config and are matched by parameter name. A config parameter
                // with no saved counterpart only logs a warning, and a saved one without config
                // keeps whatever DefaultColor a new SkinColor starts with.
                foreach (var cp in template.CustomParameters)
                {
                    var skinColor = skinColors.FirstOrDefault(sc => sc.Name == cp.Name);
                    if (skinColor != null)
                    {
                        skinColor.DefaultColor = cp.AsUnity();
                    }
                    else
                    {
                        this.LogWarning("Can't find the default skin color '{0}.{1}'", new object[] { m_currentSkinName, cp.Name });
                    }
                }
            }
            else
            {
                this.LogWarning("Can't find the default config skin '{0}'", new object[] { m_currentSkinName });
            }

            // The shading window is created and subscribed only once. Later clicks just Reset it
            // with fresh colors, so the handlers are never attached twice.
            if (m_shadingWindow == null)
            {
                m_shadingWindow = Instantiate(m_shadingWindowPrefab);
                m_shadingWindow.OnColorChanged += PreviewSkinColors;
                m_shadingWindow.OnClickOk += ApplySkinColors;
            }

            m_shadingWindow.Reset(skinColors);
        }

        /// <summary>
        /// Live preview: each color change from the shading window is applied to the matching cloth
        /// on the preview model, and nothing is stored here.
        /// </summary>
        void PreviewSkinColors(string name, UnityEngine.Color color)
        {
            var clothShading = m_characterModelView.Character.GetComponent<ClothShading>();
            var cloth = clothShading.Cloth.FirstOrDefault(c => c.Name == name);
            if (cloth != null)
            {
                cloth.Color = color;
                cloth.ApplyColor();
            }
            else
            {
                this.LogWarning("Can't find the cloth '{0}' to preview", new object[] { name });
            }
        }

        void ApplySkinColors()
        {
            // Passes the shading window's current colors and the skin id to the subscriber.
            // Without a subscriber the edit is dropped.
            OnApplySkinColors?.Invoke(m_shadingWindow.SkinColors, m_currentSkinName);
        }
        #endregion

        public event Action OnClickUnlockCharacter;
        /// <summary>
        /// Returns the owned count for a fragment template id. Without a subscriber, the fragment
        /// display is never updated.
        /// </summary>
        public event Func<string, uint> OnGetFragmentsCout;
        /// <summary>
        /// Receives the selected skin id and the preview view.
        /// </summary>
        public event Action<string, CharacterModelView> OnClickUnlockSkin;

        /// <summary>
        /// Called by the owner after a skin purchase: it switches to the owned layout, refreshes
        /// the fragment count and hides the preview model.
        /// </summary>
        public void UnlockSkinComplete(string skinId)
        {
            m_currentSkinName = skinId;
            m_unlock.SetActive(false);
            m_colorButton.SetActive(true);
            ShowSkinFragmentsCount(skinId);
            ShowCharacterModelView(false);
        }

        public void ShowCharacterModelView(bool show)
        {
            m_characterModelView.gameObject.SetActive(show);
        }

        public void Event_OnClickSkill()
        {
            var template = DataConfig.CharacterSkills.FindElement(m_character.Template.SkillTemplateId);

            // Opens the skill window with status Owned, whatever m_status is.
            SkillWindow.Create(template, WidgetLockStatus.Owned);
        }

        void Event_OnClickUnlockCharacter()
        {
            OnClickUnlockCharacter?.Invoke();
        }

        /// <summary>
        /// The first skin in the template list has no fragment display. For any other skin, this
        /// shows the count returned by OnGetFragmentsCout and the fragment's icon. First throws if
        /// skinId is not in the template list.
        /// </summary>
        void ShowSkinFragmentsCount(string skinId)
        {
            if (OnGetFragmentsCout != null)
            {
                var template = DataConfig.Characters.FindElement(m_character.TemplateId);
                if (skinId != template.Skins.Skins.First().Id)
                {
                    var skinTemplate = template.Skins.Skins.First(t => t.Id == skinId);
                    m_skinFragmentsCount.text = OnGetFragmentsCout(skinTemplate.Unlock.FragmentTemplateId).ToString();
                    m_skinFragmentsImage.sprite = LoadItemSprite(skinTemplate.Unlock.FragmentTemplateId);
                    m_skinFragments.SetActive(true);
                }
                else
                {
                    m_skinFragments.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Toggle callbacks also fire when a toggle turns off, so only the toggle turning on is
        /// handled. Reselecting the current skin is ignored, so the model is not reset again.
        /// </summary>
        public void Event_OnClickSelectSkin(Toggle toggle)
        {
            if (!toggle.isOn)
                return;

            if (m_currentSkinName == toggle.name)
                return;

            m_currentSkinName = toggle.name;
            // The preview switches to the selected skin even when that skin is not owned.
            m_characterModelView.Reset(m_character, toggle.name);

            ShowSkinFragmentsCount(toggle.name);

            bool ownedSkin = m_character.Skins.Any(s => s.TemplateId == toggle.name);
            // For an unlockable character, the unlock button is visible only while a skin found in
            // Skins is selected.
            if (m_status == WidgetLockStatus.Unlockable)
            {
                m_unlockButton.SetActive(ownedSkin);
            }

            // For an owned character, selecting an unowned skin turns the unlock panel into a
            // purchase panel. Slot 1 shows the skin's currency price, and slot 2 shows its
            // fragment count with the fragment item's icon. For NotUnlockable, only the preview
            // and the fragment display change.
            if (m_status == WidgetLockStatus.Owned)
            {
                if (!ownedSkin)
                {
                    m_colorButton.SetActive(false);
                    m_unlock.SetActive(true);

                    m_unlockButtonText.text = AppRuntime.StringTable["CharacterWindow.Purchase"];

                    var skinConfig = m_character.Template.Skins.FindElement(toggle.name);
                    // CurrencyType and FragmentCount are each checked for null, and a null value
                    // hides its slot. A skin priced only in fragments therefore shows just slot 2.
                    var hasCurrency1 = skinConfig.Unlock.CurrencyType != null;
                    m_currency1Image.gameObject.SetActive(hasCurrency1);
                    m_currency1Text.text = hasCurrency1 ? skinConfig.Unlock.CurrencyAmount.ToString() : string.Empty;
                    if (hasCurrency1)
                    {
                        m_currency1Image.sprite = LoadCurrencySprite(skinConfig.Unlock.CurrencyType.Value);
                    }

                    var hasCurrency2 = skinConfig.Unlock.FragmentCount != null;
                    m_currency2Image.gameObject.SetActive(hasCurrency2);
                    m_currency2Text.text = hasCurrency2 ? skinConfig.Unlock.FragmentCount.ToString() : string.Empty;
                    if (hasCurrency2)
                    {
                        m_currency2Image.sprite = LoadItemSprite(skinConfig.Unlock.FragmentTemplateId);
                    }
                }
                else
                {
                    m_colorButton.SetActive(true);
                    m_unlock.SetActive(false);
                }
            }
        }

        void Event_OnClickUnlockSkinButton()
        {
            OnClickUnlockSkin?.Invoke(m_currentSkinName, m_characterModelView);
        }

        public void Event_OnClickUnlockButon()
        {
            // One button serves both cases: an owned character requests a skin purchase for
            // m_currentSkinName, and any other status requests a character unlock.
            if (m_status == WidgetLockStatus.Owned)
            {
                Event_OnClickUnlockSkinButton();
            }
            else
            {
                Event_OnClickUnlockCharacter();
            }
        }

        public void Event_OnClickAttributeButton()
        {
            // Hides every pooled row, then requests rows again in a fixed order, so each click
            // rebuilds the panel from the template.
            foreach (var item in m_attributeItems)
            {
                item.Active = false;
            }

            m_attributesRoot.SetActive(true);

            var template = m_character.Template;

            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.MoveSpeed"], template.MaxSpeed.ToString("f1"), AppRuntime.StringTable["CharacterWindow.Speed"]);
            // Sprint speed is MaxSpeed * (1 + RunningMaxSpeedOffset). For example, 5 and 0.2 give
            // "6.0".
            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.AccelerateSpeed"], (template.MaxSpeed * (1 + template.RunningMaxSpeedOffset)).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Speed"]);  
            // Time to drain stamina is MaxAP / RunningAPConsumptionSpeed, divided as float so the
            // fraction survives. For example, 100 and 30 give "3.3".
            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.AccelerateStamina"], ((float)template.MaxAP / template.RunningAPConsumptionSpeed).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Time"]);
            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.RollingDistance"], template.RollingMaxDistance.ToString("f1"), AppRuntime.StringTable["CharacterWindow.Distance"]);
            // Time to refill stamina while standing; the line below gives the same value while
            // moving, using the matching recovery speed.
            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.StandRestoration"], ((float)template.MaxAP / template.StandAPRecoverySpeed).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Time"]);
            GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.MoveRestoration"], ((float)template.MaxAP / template.MoveAPRecoverySpeed).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Time"]);

            // Cats get perception, eating time and HP, for nine rows in total. Every other role
            // gets carry count and carry speed, for eight rows.
            if (template.Role == CharacterRole.Cat)
            {
                GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.PerceiveAbility"], template.CharacterPerceiveRadius.ToString("f1"), AppRuntime.StringTable["CharacterWindow.Distance"]);
                // Eating time is measured against the medium cheese from battle config: EatPoint /
                // EatSpeed. The cast throws InvalidCastException if that item is not a
                // CheeseTemplate.
                var cheeseTemplate = (CheeseTemplate)DataConfig.Items.FindElement(DataConfig.Battle.MediumCheese);
                GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.EatSpeed"], ((float)cheeseTemplate.EatPoint / template.EatSpeed).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Time"]);
                GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.MaxHP"], template.MaxHP.ToString(), AppRuntime.StringTable["CharacterWindow.Point"]);
            }
            else
            {
                GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.CarryAbility"], template.MaxPickableEnergyPotionCount.ToString("f1"), AppRuntime.StringTable["CharacterWindow.Count"]);
                // Carry speed adds TransportCheeseSpeedOffset to MaxSpeed. For example, 5 and -1
                // give "4.0".
                GetAttributeItem(AppRuntime.StringTable["CharacterWindow.Attribute.CarrySpeed"], (template.MaxSpeed + template.TransportCheeseSpeedOffset).ToString("f1"), AppRuntime.StringTable["CharacterWindow.Speed"]);
            }

            // Height is rows × row height, plus the gaps between rows, plus top and bottom
            // padding. For example, nine rows of 40 with spacing 5 and padding 10/10 give 360 + 40
            // + 20 = 420. Every pooled row is counted, whether shown or hidden.
            float height = m_attributeItemHeight * m_attributeItems.Count
                + m_attributeItemsGroup.spacing * (m_attributeItems.Count - 1)
                + m_attributeItemsGroup.padding.top
                + m_attributeItemsGroup.padding.bottom;

            UIHelpers.SetHeight(m_attributeItemsBg, height);
        }
        
        public void Event_OnClickCloseAttirbute()
        {
            m_attributesRoot.SetActive(false);
        }

        /// <summary>
        /// Loads each currency's icon once, keyed by its enum name, and returns the cached sprite
        /// on later calls.
        /// </summary>
        Sprite LoadCurrencySprite(CurrencyType currencyType)
        {
            if (!m_skinAssetRefs.TryGetValue(currencyType.ToString(), out AssetRef<Sprite> assetRef))
            {
                assetRef = Brivabex.App.AppRuntime.ClientConfig.LoadCurrencySprite(currencyType.ToString());
                m_skinAssetRefs.Add(currencyType.ToString(), assetRef);
            }

            return assetRef.Asset;
        }

        /// <summary>
        /// Same caching as LoadCurrencySprite, keyed by item id, in the same shared cache.
        /// </summary>
        Sprite LoadItemSprite(string itemId)
        {
            if (!m_skinAssetRefs.TryGetValue(itemId, out AssetRef<Sprite> assetRef))
            {
                assetRef = Brivabex.App.AppRuntime.ClientConfig.LoadItemSprite(itemId);
                m_skinAssetRefs.Add(itemId, assetRef);
            }

            return assetRef.Asset;
        }

        /// <summary>
        /// One attribute row, with name, value and unit texts on a cloned template. Active toggles
        /// the row's GameObject, and inactive rows are free for reuse.
        /// </summary>
        public class AttributeItem
        {
            private GameObject m_gameObject;
            private Text m_name;
            private Text m_value;
            private Text m_unit;
            public AttributeItem(Transform t, string attributeName, string value, string unit)
            {
                m_gameObject = t.gameObject;
                m_name = t.Find("Name").GetComponent<Text>();
                m_value = t.Find("Value").GetComponent<Text>();
                m_unit = t.Find("Unit").GetComponent<Text>();
                Reset(attributeName, value, unit);
            }

            public void Reset(string attributeName, string value, string unit)
            {
                m_name.text = attributeName;
                m_value.text = value;
                m_unit.text = unit;
            }

            public bool Active
            {
                get { return m_gameObject.activeSelf; }
                set { m_gameObject.SetActive(value); }
            }
        }

        AttributeItem GetAttributeItem(string attributeName, string value, string unit)
        {
            // Reuses the first hidden row. If none is free, it clones the template under the rows
            // root, resets the clone to local zero and unit scale, and activates it explicitly.
            var attributeItem = m_attributeItems.Find(x => { return !x.Active; });
            if (attributeItem == null)
            {
                var go = Instantiate(m_attributeItemPrefab, m_attributeItemsRoot);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                attributeItem = new AttributeItem(go.transform, attributeName, value, unit);
                m_attributeItems.Add(attributeItem);
            }
            else
            {
                attributeItem.Reset(attributeName, value, unit);
                attributeItem.Active = true;
            }
            return attributeItem;
        }
    }
}
