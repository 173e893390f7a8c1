/*
 * Builds and drives a player profile panel. Initialize finds child objects by fixed transform
 * paths and fills them from an IPlayerDetail. It creates a PlayerInfoWidget for the portrait,
 * gender and level, and turns on editing controls only for the Editable style. User actions are
 * not applied here: click handlers and input-box callbacks raise the public events, and the owner
 * reports changes back through SetGender, SetPortrait, Name, Signature, the count properties and
 * FollowStatusChange. Initialize must run before any other member, because it assigns every cached
 * reference. Portrait choices are built on the first portrait click, and OnDispose releases the
 * sprite references they load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Utils;
using Dvm;
using UnityEngine;
using UnityEngine.UI;
namespace Brivabex.Main
{
    public class PlayerInfoView : CmBehaviour
    {
        [SerializeField]
        private PlayerInfoWidget m_widgetPrefab;
        /// <summary>
        /// Created from m_widgetPrefab under "WidgetPlaceholder". Its Gender and Player are the
        /// reference values used to decide whether a gender or portrait choice is a change.
        /// </summary>
        private PlayerInfoWidget m_playerInfoWidget;

        private Text m_name;
        private Text m_signature;
        private Text m_defaultSignature;
        private GameObject m_modifyGender;
        private GameObject m_modifyPortrait;
        private GameObject m_followButton;
        private GameObject m_unfollowButton;
        private GameObject m_sendMessageButton;

        private Text m_following;
        private Text m_follower;
        private Image m_genderMale;
        private Image m_genderFemale;
        
        /// <summary>
        /// The last input box opened for the name or signature, kept so CloseInputBox can dispose
        /// it.
        /// </summary>
        private InputBox m_inputBox;

        /// <summary>
        /// Null until the first portrait click, then one entry per loaded system icon, in the order
        /// of m_portaritAssetRefs.
        /// </summary>
        private PortraitItem[] m_defaultPortraitItems;
        /// <summary>
        /// The choice highlighted in the portrait picker, which can differ from the player's
        /// current icon until confirmed.
        /// </summary>
        private PortraitItem m_selectedPortrait;

        /// <summary>
        /// Cached counts let follow changes be applied as steps of one without reading the label
        /// text back.
        /// </summary>
        private uint m_followingCount;
        private uint m_followerCount;
        private ulong m_userId;

        public event Action<ulong> OnClickFollowButton;
        public event Action<ulong> OnClickUnfollowButton;
        public event Action<ulong> OnClickSendMessageButton;
        public event Action OnClickFollowing;
        public event Action OnClickFollower;
        public event Action OnClickVisit;
        public event Action<string> OnModifyName;
        public event Action<string> OnModifySignature;
        public event Action<Gender> OnModifyGender;
        public event Action<Sprite> OnModifyPortrait;

        [SerializeField]
        private string m_portraitPath = "UI/PrecastPlayerPortraits/{0}.png";
        /// <summary>
        /// Holds one reference per loaded portrait sprite, in the same order as
        /// DataConfig.User.SystemIconIds. OnDispose disposes them all.
        /// </summary>
        private readonly List<AssetRef<Sprite>> m_portaritAssetRefs = new List<AssetRef<Sprite>>();

        public void Initialize(IPlayerDetail player, Style style, bool isSelf, bool followClickable)
        {
            // Only Editable turns on the raycasts, the edit icons and the gender and portrait
            // panels. ViewOnly and ViewOnlyWithVisit are handled alike in this view.
            var editEable = style == Style.Editable;
            
            m_playerInfoWidget = Instantiate(m_widgetPrefab, transform.Find("WidgetPlaceholder"));
            m_playerInfoWidget.Initialize(player);
            m_playerInfoWidget.Portrait.raycastTarget = editEable;
            m_playerInfoWidget.GenderClickable = editEable;
            m_playerInfoWidget.WithLevel = true;
            // The name shows in this view's own Name text, so the widget's name label is hidden.
            m_playerInfoWidget.WithName = false;
            m_playerInfoWidget.OnClickGender += OnClickGender;
            m_playerInfoWidget.OnClickPortrait += OnClickPortrait;
            
            var nameBackground = transform.Find("Name").GetComponent<Image>();
            nameBackground.raycastTarget = editEable;
            m_name = nameBackground.transform.Find("Text").GetComponent<Text>();
            Name = player.DisplayName;
            nameBackground.transform.Find("Edit").gameObject.SetActive(editEable);

            // At the maximum level there is no next requirement, so the label switches to a
            // string-table text and the bar is full. Example: level 5 with Exp 120 and a
            // requirement of 300 shows "120/300" and progress 0.4.
            var hasNextLevel = player.Level < DataConfig.User.LevelUpExps.MaxLevel;
            transform.Find("Exp/Text").GetComponent<Text>().text = hasNextLevel
                ? player.Exp + "/" + DataConfig.User.LevelUpExps.GetRequiredExp(player.Level)
                : AppRuntime.StringTable["PlayerInfoWindow.MaxLevel"];
            transform.Find("Exp").GetComponent<CmProgressBar>().Progress = hasNextLevel
                ? (float)player.Exp / DataConfig.User.LevelUpExps.GetRequiredExp(player.Level)
                : 1f;

            var signatureBackground = transform.Find("Signature").GetComponent<Image>();
            signatureBackground.raycastTarget = editEable;
            m_defaultSignature = signatureBackground.transform.Find("Default").GetComponent<Text>();
            // The placeholder wording depends on whether the profile belongs to the viewer.
            m_defaultSignature.WrapNewLine(AppRuntime.StringTable[isSelf
                ? "PlayerInfoWindow.NoSignatureSelf" : "PlayerInfoWindow.NoSignatureOther"]);
            m_signature = signatureBackground.transform.Find("Text").GetComponent<Text>();
            // Setting through Signature also toggles the placeholder, so m_defaultSignature must
            // be found first.
            Signature = player.Signature;
            signatureBackground.transform.Find("Edit").gameObject.SetActive(editEable);

            Text id = transform.Find("ID").GetComponent<Text>();
            id.text = string.Format(AppRuntime.StringTable["PlayerInfoWindow.ID"], player.UserId);
            m_userId = player.UserId;
            // VisitButton is hidden here for every style.
            transform.Find("VisitButton").gameObject.SetActive(false);

            // These references stay null for the other styles. OnClickGender, OnClickPortrait and
            // the panel handlers therefore need Editable, which is also the only style that leaves
            // the widget's gender icon and portrait raycast targets on.
            if (editEable)
            {
                m_modifyGender = transform.Find("ModifyGender").gameObject;
                m_genderMale = transform.Find("ModifyGender/Male").GetComponent<Image>();
                m_genderFemale = transform.Find("ModifyGender/Female").GetComponent<Image>();
                m_modifyPortrait = transform.Find("ModifyPortrait").gameObject;
            }
            // The following and follower lists can be clicked only on the viewer's own profile,
            // whatever the caller passed.
            followClickable = isSelf && followClickable;
            var followButton = transform.Find("Follow");
            m_following = followButton.Find("Following/FollowingCount").GetComponent<Text>();
            m_following.text = player.FollowingCount.ToString();
            m_followingCount = player.FollowingCount;
            m_following.raycastTarget = followClickable;
            m_follower = followButton.Find("Follower/FollowerCount").GetComponent<Text>();
            m_follower.text = player.FollowerCount.ToString();
            m_followerCount = player.FollowerCount;
            m_follower.raycastTarget = followClickable;
            followButton.Find("Following").GetComponent<Image>().raycastTarget =
                followClickable;
            followButton.Find("Follower").GetComponent<Image>().raycastTarget =
                followClickable;
            // For another player, exactly one of Follow or Unfollow is shown, and messaging only
            // for a friend. On the viewer's own profile these buttons stay null, so
            // FollowStatusChange(bool) applies only to other players' views.
            if (!isSelf)
            {
                var isFollowing = player.IsFollowing();
                m_followButton = transform.Find("Buttons/FollowButton").gameObject;
                m_followButton.SetActive(!isFollowing);
                m_unfollowButton = transform.Find("Buttons/UnfollowButton").gameObject;
                m_unfollowButton.SetActive(isFollowing);
                m_sendMessageButton = transform.Find("Buttons/SendMessageButton").gameObject;
                m_sendMessageButton.SetActive(player.IsFriend());
            }
            followButton.Find("Like/LikeNumber").GetComponent<Text>().text = player.LikedCount.ToString();
            var tier = transform.Find("Tier").GetComponent<TierWidget>();
            tier.Reset(player.LadderTier, player.LadderTierCups, true);
        }

        protected override void OnDispose()
        {
            // Releases each sprite reference loaded in OnClickPortrait before the base disposal
            // runs.
            foreach (var p in m_portaritAssetRefs)
            {
                p.Dispose();
            }
            base.OnDispose();
        }

        public void Event_OnClickModifyName()
        {
            // Opens with the current name prefilled and stores the box so CloseInputBox can
            // dispose it.
            m_inputBox = InputBox.ShowOkCancel(AppRuntime.StringTable["PlayerInfoWindow.ModifyName"],
                Name, AppRuntime.StringTable["PlayerInfoWindow.InputNewName"], OnNameModifyComplete,
                InputBox.ContentType.PlayerName, true, false);
        }

        /// <summary>
        /// Button index 0 counts as confirm. Any other button, or text equal to the current Name,
        /// returns true without an event. Otherwise OnModifyName gets the new text and the method
        /// returns false. Name itself changes only when the Name property is set.
        /// </summary>
        private bool OnNameModifyComplete(int buttonIndex, string inputContent)
        {
            if (buttonIndex != 0 || inputContent == Name)
            {
                return true;
            }
            if (OnModifyName != null)
            {
                OnModifyName(inputContent);
            }
            return false;
        }
        
        public void Event_OnClickModifySignature()
        {
            m_inputBox = InputBox.ShowOkCancel(AppRuntime.StringTable["PlayerInfoWindow.ModifySignature"],
                Signature, AppRuntime.StringTable["PlayerInfoWindow.InputNewSignature"],
                OnSignatureModifyComplete, InputBox.ContentType.PlayerName, true, false);
        }

        /// <summary>
        /// Follows the same rules as OnNameModifyComplete, comparing against Signature and raising
        /// OnModifySignature.
        /// </summary>
        private bool OnSignatureModifyComplete(int buttonIndex, string inputContent)
        {
            if (buttonIndex != 0 || inputContent == Signature)
            {
                return true;
            }
            if (OnModifySignature != null)
            {
                OnModifySignature(inputContent);
            }
            return false;
        }

        public void CloseInputBox()
        {
            DisposableObject.SafeDispose(ref m_inputBox);
        }

        /// <summary>
        /// Offers the two genders other than the current one. Each option Image's GameObject is
        /// renamed to its enum name, and Event_OnSwitchGender parses that name back. Example: with
        /// Male current, the male slot shows Unknown and the female slot shows Female.
        /// </summary>
        private void OnClickGender()
        {
            m_modifyGender.SetActive(true);
            switch (m_playerInfoWidget.Gender)
            {
                case Gender.Unknown:
                    m_genderMale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Male);
                    m_genderMale.name = Gender.Male.ToString();
                    m_genderFemale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Female);
                    m_genderFemale.name = Gender.Female.ToString();
                    break;
                case Gender.Male:
                    m_genderMale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Unknown);
                    m_genderMale.name = Gender.Unknown.ToString();
                    m_genderFemale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Female);
                    m_genderFemale.name = Gender.Female.ToString();
                    break;
                case Gender.Female:
                    m_genderMale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Male);
                    m_genderMale.name = Gender.Male.ToString();
                    m_genderFemale.sprite = m_playerInfoWidget.GetGenderIcon(Gender.Unknown);
                    m_genderFemale.name = Gender.Unknown.ToString();
                    break;
                default:
                    // Any value other than Unknown, Male or Female is rejected.
                    throw new ArgumentOutOfRangeException(m_playerInfoWidget.Gender.ToString());
            }
        }

        public void Event_OnCloseGender()
        {
            m_modifyGender.SetActive(false);
        }

        /// <summary>
        /// go must be one of the option images renamed by OnClickGender, because Enum.Parse throws
        /// on any other name. The event fires only for a different gender, and the panel closes
        /// either way. The widget's gender changes only through SetGender.
        /// </summary>
        public void Event_OnSwitchGender(GameObject go)
        {
            var gender = (Gender)Enum.Parse(typeof(Gender), go.name);
            if (gender != m_playerInfoWidget.Gender && OnModifyGender != null)
            {
                OnModifyGender(gender);
            }
            m_modifyGender.SetActive(false);
        }

        public void SetGender(Gender gender)
        {
            m_playerInfoWidget.Gender = gender;
        }

        private void OnClickPortrait(PlayerInfoWidget widget)
        {
            m_modifyPortrait.SetActive(true);
            var portraits = m_modifyPortrait.transform.Find("Portraits/Viewport/Content");
            // Only the template child exists before the first build, so the choices are created
            // once and later opens reuse them. Each icon id loads one sprite, and each sprite gets
            // its own copy of the template.
            if (portraits.childCount == 1)
            {
                var template = portraits.Find("PortraitItem").gameObject;
                foreach (string iconId in DataConfig.User.SystemIconIds)
                {
                    var path = string.Format(m_portraitPath, iconId);
                    var aref = AppRuntime.AssetDepot.Load<Sprite>(path);
                    m_portaritAssetRefs.Add(aref);
                }

                m_defaultPortraitItems = m_portaritAssetRefs
                    .Select(p => new
                    {
                        p = p,
                        go = Instantiate(template, portraits)
                    })
                    .Select(a => new PortraitItem(a.go, a.p.Asset)).ToArray();
            }

            // The cast throws unless the widget's player implements IPlayer. Highlighting compares
            // each sprite's name with the player's SystemIconId, and if none matches, nothing is
            // highlighted.
            var playerPortraitName = ((IPlayer) m_playerInfoWidget.Player).PlayerIcon.SystemIconId;
            // A choice left unconfirmed by an earlier cancel is reset to the player's icon when
            // the picker reopens.
            if (m_selectedPortrait == null || m_selectedPortrait.Portrait.name != playerPortraitName)
            {
                if (m_selectedPortrait != null)
                {
                    m_selectedPortrait.Selected = false;
                }
                m_selectedPortrait = m_defaultPortraitItems.FirstOrDefault(x => x.Portrait.name == playerPortraitName);
                if (m_selectedPortrait != null)
                {
                    m_selectedPortrait.Selected = true;
                }
            }
        }

        public void Event_OnSwitchPlayerPortrait(Image image)
        {
            // First throws if no item holds the clicked image's sprite. Clicking the current
            // selection again does nothing.
            var portraitItem = m_defaultPortraitItems.First(x => x.Portrait == image.sprite);
            if (portraitItem == m_selectedPortrait)
            {
                return;
            }
            
            if (m_selectedPortrait != null)
            {
                m_selectedPortrait.Selected = false;
            }
            
            m_selectedPortrait = portraitItem;
            m_selectedPortrait.Selected = true;
            var portraits = m_modifyPortrait.transform.Find("Portraits");
            // Scrolls the list to the child whose "Selected" marker is active.
            UIHelpers.EnsureScrollViewPosition(portraits, 0.2f, child => child.Find("Selected").gameObject.activeSelf);
        }

        public void Event_OnClickConfirmButton()
        {
            m_modifyPortrait.SetActive(false);
            var playerPortraitName = ((IPlayer) m_playerInfoWidget.Player).PlayerIcon.SystemIconId;
            // The picker closes in all cases, and OnModifyPortrait fires only for a choice that
            // differs from the player's icon. The shown portrait changes only through SetPortrait.
            if (m_selectedPortrait == null || m_selectedPortrait.Portrait.name == playerPortraitName)
            {
                return;
            }
            OnModifyPortrait?.Invoke(m_selectedPortrait.Portrait);
        }

        public void Event_OnClickCancleButton()
        {
            m_modifyPortrait.SetActive(false);
        }

        public void SetPortrait(Sprite portrait)
        {
            m_playerInfoWidget.Portrait.sprite = portrait;
        }

        public void Event_OnClickCopyIdButton()
        {
            // Copies the numeric user id to the clipboard as decimal text.
            GUIUtility.systemCopyBuffer = m_userId.ToString();
            TipsBox.Show(AppRuntime.StringTable["PlayerInfoWindow.CopySuccess"]);
        }

        public void Event_OnClickVisit()
        {
            OnClickVisit?.Invoke();
        }
        
        public void Event_OnClickFollowButton()
        {
            // Follow, unfollow and message requests all pass the widget player's UserId.
            OnClickFollowButton?.Invoke(m_playerInfoWidget.Player.UserId);
        }

        public void Event_OnClickUnfollowButton()
        {
            OnClickUnfollowButton?.Invoke(m_playerInfoWidget.Player.UserId);
        }

        public void Event_OnClickSendMessageButton()
        {
            OnClickSendMessageButton?.Invoke(m_playerInfoWidget.Player.UserId);
        }

        public void Event_OnClickFollowing()
        {
            OnClickFollowing?.Invoke();
        }

        public void Event_OnClickFollower()
        {
            OnClickFollower?.Invoke();
        }

        /// <summary>
        /// Reflects the viewed player being followed or unfollowed by swapping the buttons and
        /// changing the follower count by one. The decrement stops at zero, because the count is
        /// unsigned and would otherwise wrap to uint.MaxValue.
        /// </summary>
        public void FollowStatusChange(bool followed)
        {
            m_followButton.SetActive(!followed);
            m_unfollowButton.SetActive(followed);
            if (followed)
            {
                m_followerCount++;
            }
            else if (m_followerCount > 0)
            {
                m_followerCount--;
            }
            m_follower.text = m_followerCount.ToString();
        }

        /// <summary>
        /// Changes the following count by one, with the same stop at zero.
        /// </summary>
        public void FollowStatusChange(IPlayerDetail player, bool following)
        {
            if (following)
            {
                m_followingCount++;
            }
            else if (m_followingCount > 0)
            {
                m_followingCount--;
            }
            m_following.text = m_followingCount.ToString();
        }
        
        public string Name
        {
            get { return m_name.text; }
            set { m_name.text = value; }
        }

        public string Signature
        {
            get { return m_signature.text; }
            set
            {
                // The placeholder is shown only when the value is null or empty.
                m_signature.WrapNewLine(value);
                m_defaultSignature.gameObject.SetActive(string.IsNullOrEmpty(value));
            }
        }

        /// <summary>
        /// The setters overwrite both the cached count and its label, replacing any earlier steps
        /// of one.
        /// </summary>
        public uint FollowingCount
        {
            get { return m_followingCount; }
            set
            {
                m_followingCount = value;
                m_following.text = value.ToString();
            }
        }

        public uint FollowerCount
        {
            get { return m_followerCount; }
            set
            {
                m_followerCount = value;
                m_follower.text = value.ToString();
            }
        }

        /// <summary>
        /// One entry in the portrait picker, wrapping a copy of the template. The constructor
        /// activates the copy and puts the sprite into "Item/Mask/Image".
        /// </summary>
        private class PortraitItem
        {
            private readonly Image m_portrait;
            private readonly GameObject m_selected;

            public PortraitItem(GameObject go, Sprite portrait)
            {
                go.SetActive(true);
                m_portrait = go.transform.Find("Item/Mask/Image").GetComponent<Image>();
                m_portrait.sprite = portrait;
                m_selected = go.transform.Find("Item/Selected").gameObject;
            }

            public Sprite Portrait
            {
                get { return m_portrait.sprite; }
            }

            /// <summary>
            /// Reads and toggles the "Item/Selected" marker.
            /// </summary>
            public bool Selected
            {
                get { return m_selected.activeSelf; }
                set { m_selected.SetActive(value); }
            }
        }
        
        /// <summary>
        /// Only Editable is tested in this view.
        /// </summary>
        public enum Style
        {
            ViewOnly,
            ViewOnlyWithVisit,
            Editable
        }
    }
}
