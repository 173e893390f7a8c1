/*
 * Drives the screen for one character. Initialize resolves the character, either from the user's
 * own characters or from the configured templates. It uses a purchase check on the user's
 * character model to pick the window's lock state, then connects the window's events to this
 * director's handlers. Buying a character or a skin first asks for confirmation in an OK/Cancel
 * box, then runs as a coroutine that sends a request and yields on it. A skin purchase also runs
 * the local purchase check before sending. Colour changes are saved through a request of their
 * own. Initialize must run before any handler, because every handler reads m_character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    /// <summary>
    /// One named, colourable part of a skin, with its current colour and the colour the editor
    /// offers as default; AsCm turns it back into a protocol parameter for saving.
    /// </summary>
    internal class SkinColor
    {
        public string Name;
        public Color Color;
        public Color DefaultColor;

        /// <summary>
        /// When built from a stored parameter, the stored colour also becomes DefaultColor, so the
        /// default is the last saved colour.
        /// </summary>
        public SkinColor(CharacterProps.SkinCustomParameter cp)
        {
            this.Name = cp.Name;
            this.Color = cp.Color.AsUnity();
            this.DefaultColor = Color;
        }

        public SkinColor(string name, Color color, Color defaultColor)
        {
            Name = name;
            Color = color;
            DefaultColor = defaultColor;
        }

        /// <summary>
        /// Only Name and Color reach the protocol parameter; DefaultColor is not sent.
        /// </summary>
        public CharacterProps.SkinCustomParameter AsCm()
        {
            return new CharacterProps.SkinCustomParameter {Name = Name, Color = Color.AsCm()};
        }
    }

    internal class CharacterDirector : CoroutineDirector
    {
        /// <summary>
        /// Raised only after the server reports Ok for a character purchase, after the character
        /// window is disposed and before the unlock window opens.
        /// </summary>
        public event Action<ICharacter> OnCharacterUnlocked;

        private ICharacterHasSkins m_character;
        private CharacterWindow m_window;

        /// <summary>
        /// With ownedCharacter true an id missing from the user's characters throws
        /// ArgumentException; with false, First throws InvalidOperationException when no configured
        /// template has that id.
        /// </summary>
        public void Initialize(string characterId, bool ownedCharacter)
        {
            if (ownedCharacter)
            {
                m_character = AppRuntime.User.Entity.Characters.FindCharacter(characterId);
                if (m_character == null)
                {
                    throw new ArgumentException(string.Format("Non-owned character: {0}", characterId));
                }
            }
            else
            {
                var characterRoot = DataConfig.Characters;
                m_character = characterRoot.Characters.First(c => c.Id == characterId);
            }

            WidgetLockStatus widgetLockStatus;
            // The synchronous result is used only to choose the lock state: AlreadyOwned and
            // NotUnlockable get their own states, and every other result, currency shortages
            // included, shows as Unlockable.
            var response = AppRuntime.User.Entity.Characters.BuyCharacter(new BuyCharacter{CharacterTemplateId = characterId});
            switch (response.R)
            {
            case CharacterBoughtEvent.Result.AlreadyOwned:
                widgetLockStatus = WidgetLockStatus.Owned;
                break;
            case CharacterBoughtEvent.Result.NotUnlockable:
                widgetLockStatus = WidgetLockStatus.NotUnlockable;
                break;
            default:
                widgetLockStatus = WidgetLockStatus.Unlockable;
                break;
            }

            m_window = (CharacterWindow)Window;
            m_window.Initilize(m_character, widgetLockStatus);
            m_window.OnDisposing += End;
            // Each apply starts a separate save coroutine carrying the whole colour set for that
            // skin.
            m_window.OnApplySkinColors += (skinColors, skinName) =>
                {
                    CreateCoroutine(ChangeCharacterColor(skinName, skinColors));
                };
            m_window.OnClickUnlockCharacter += OnClickUnlockCharacter;
            m_window.OnGetFragmentsCout += GetFragmentsCount;
            m_window.OnClickUnlockSkin += OnClickBuySkin;
        }

        /// <summary>
        /// Builds the price text from the skin template's unlock rule; for example, a currency
        /// amount of 100 plus 5 fragments gives "100", the currency name, "+", "5", the character
        /// name and the fragments label. Only button index 0 starts the purchase.
        /// </summary>
        private void OnClickBuySkin(string skinTemplateId, CharacterModelView characterModelView)
        {
            var characterTemplate = DataConfig.Characters.FindElement(m_character.TemplateId);
            var skinTemplate = characterTemplate.Skins.Skins.First(t => t.Id == skinTemplateId);
            var unlock = skinTemplate.Unlock;
            var sb = new System.Text.StringBuilder();
            if (unlock.CurrencyType.HasValue)
            {
                sb.Append(unlock.CurrencyAmount + AppRuntime.StringTable[string.Format("Resources.{0}", unlock.CurrencyType)]);
            }

            // Fragments count only when set and non-zero, and a '+' is added only if a currency
            // part came first.
            if (unlock.FragmentCount.HasValue && unlock.FragmentCount.GetValueOrDefault() != 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append("+");
                }

                sb.Append(string.Format("{0}{1}{2}", unlock.FragmentCount, 
                        AppRuntime.StringTable[string.Format("Character.Name:{0}", m_character.TemplateId)],
                        AppRuntime.StringTable["Character.SkinFragments"])
                    );
            }

            var tips = string.Format(AppRuntime.StringTable["CharacterWindow.UnlockSkinTips"], sb);
            MessageBox.ShowOkCancel(tips, (int buttonIndex) =>
                {
                    if (buttonIndex == 0)
                    {
                        CreateCoroutine(OnClickUnlockSkin(skinTemplateId));
                    }
                });
        }

        /// <summary>
        /// The server request is sent only when the local check returns Ok; its response then
        /// replaces the local one, so the final error box reports whichever step failed.
        /// </summary>
        private IEnumerator OnClickUnlockSkin(string skinTemplateId)
        {
            var buyCharacterSkin = new BuyCharacterSkin {CharacterTemplateId = m_character.TemplateId, SkinTemplateId = skinTemplateId};
            var response = AppRuntime.User.Entity.Characters.BuyCharacterSkin(buyCharacterSkin);
            if (response.R == CharacterSkinBoughtEvent.Result.Ok)
            {
                var request = AppRuntime.User.BuyCharacterSkin(buyCharacterSkin);
                yield return request;
                response = (CharacterSkinBoughtEvent)request.ResponseMessage;
                if (response.R == CharacterSkinBoughtEvent.Result.Ok)
                {
                    m_window.UnlockSkinComplete(skinTemplateId);
                    var unlockWindow = CharacterUnlockWindow.Create();
                    unlockWindow.Initilize(this.m_character, skinTemplateId);
                    // The character window's model view is shown again only after the unlock
                    // window, yielded on here, has finished.
                    yield return unlockWindow;
                    this.m_window.ShowCharacterModelView(true);
                }
            }

            if (response.R != CharacterSkinBoughtEvent.Result.Ok)
            {
                // The error text is looked up under the name of the failing result.
                Brivabex.UI.MessageBox.Show(AppRuntime.StringTable[string.Format("CharacterSkinBoughtEvent.Result.{0}", response.R)], Brivabex.UI.PopupBox.Button.Ok);
            }
        }

        // called when apply color.
        private IEnumerator ChangeCharacterColor(string skinId, IEnumerable<SkinColor> skinColors)
        {
            // Every part's colour is sent, not only the changed ones.
            var m = new SaveCharacterSkin
                {
                    CharacterTemplateId = m_character.TemplateId,
                    SkinTemplateId = skinId,
                    CustomParameters = skinColors.Select(sc => sc.AsCm()).ToArray()
                };
            var request = AppRuntime.User.SaveCharacterSkin(m);
            yield return request;
            var response = (CharacterSkinSavedEvent)request.ResponseMessage;
            // A failed save is only logged; nothing is shown or reverted here.
            if (response.R != CharacterSkinSavedEvent.Result.Ok)
            {
                LogError("SaveCharacterSkin failed: {0}", response.R);
            }
        }

        private uint GetFragmentsCount(string fragmentId)
        {
            return AppRuntime.User.Entity.Package.FindItemAmount(fragmentId);
        }

        private void OnClickUnlockCharacter()
        {
            // The price comes from the template's gold and diamond unlock prices; button index 0
            // confirms.
            var cost = StringHelpers.GetCostText(m_character.Template.UnlockGold, m_character.Template.UnlockDiamond);
            var tips = string.Format(AppRuntime.StringTable["CharacterWindow.UnlockTips"], cost, 
                    AppRuntime.StringTable[string.Format("Character.Name:{0}", m_character.TemplateId)]
                );
            MessageBox.ShowOkCancel(tips, (int buttonIndex) =>
                {
                    if (buttonIndex == 0)
                    {
                        CreateCoroutine(UnlockCharacter());
                    }
                });
        }

        /// <summary>
        /// Unlike the skin path, no local check runs before the request is sent.
        /// </summary>
        private IEnumerator UnlockCharacter()
        {
            var buy = new BuyCharacter
                {
                    CharacterTemplateId = m_character.TemplateId,
                };
            var request = AppRuntime.User.BuyCharacter(buy);
            yield return request;
            var response = (CharacterBoughtEvent)request.ResponseMessage;
            if (response.R != CharacterBoughtEvent.Result.Ok)
            {
                string assetPath = null;
                // Only the gold and diamond shortages map to a resource name and a "not enough"
                // message; any other failure is logged and shown as the raw enum name.
                switch (response.R)
                {
                    case CharacterBoughtEvent.Result.NotEnoughDiamond:
                        assetPath = AppRuntime.StringTable["Resources.Diamond"];
                        break;

                    case CharacterBoughtEvent.Result.NotEnoughGold:
                        assetPath = AppRuntime.StringTable["Resources.Gold"];
                        break;

                    default:
                        LogError("CharacterBoughtEvent failed: {0}", response.R);
                        break;
                }

                if (!string.IsNullOrEmpty(assetPath))
                {
                    Brivabex.UI.MessageBox.Show(string.Format(AppRuntime.StringTable["Resources.NotEnough"], assetPath), Brivabex.UI.PopupBox.Button.Ok);
                }
                else
                {
                    Brivabex.UI.MessageBox.Show(response.R.ToString(), Brivabex.UI.PopupBox.Button.Ok);
                }
            }
            else
            {
                ((CharacterWindow)Window).Dispose();
                // Order on success: the character window is disposed, listeners are told, then the
                // unlock window is shown and yielded on.
                if (OnCharacterUnlocked != null)
                    OnCharacterUnlocked(m_character);

                var unlockWindow = CharacterUnlockWindow.Create();
                unlockWindow.Initilize(m_character);
                yield return unlockWindow;
            }
        }
    }
}
