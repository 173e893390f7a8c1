/*
 * Shows a timed popup that tells the player what unlocks in a few levels, with an icon, a
 * background colour for the role and localized text. Create loads the prefab, and Initialize fills
 * in the view, starts the "Show" tween and schedules Hide after m_autoCloseTime seconds. The close
 * button cancels that timer and hides at once. UnlockingDetails turns a character role or picker
 * flags into the RoleType that picks the background colour. Every sprite loaded from the asset
 * depot is kept in m_assetRefs and released in OnDispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using DG.Tweening;
using Dvm;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace Brivabex.Main
{
    public class UnlockingPreview : Brivabex.UI.Window
    {
        /// <summary>
        /// Seconds between Initialize and the automatic Hide; the close button can end it earlier.
        /// </summary>
        [SerializeField] private float m_autoCloseTime = 10.0f;
        
        /// <summary>
        /// Format strings whose {0} is replaced by UnlockingDetails.Name, for example
        /// "Sprites/Items/{0}.png" with "Sword" gives "Sprites/Items/Sword.png".
        /// </summary>
        [SerializeField] private string m_characterIconPath = "UI/Packing/Icons/Portraits/{0}.png";
        [SerializeField] private string m_itemIconPath = "Sprites/Items/{0}.png";
        
        [SerializeField] private Sprite m_mapIcon;
        [SerializeField] private Sprite m_ladderTournamentEntrance;
        [SerializeField] private Sprite m_sym3v3Entrance;
        [SerializeField] private Sprite m_runesEntrance;

        /// <summary>
        /// Background tints chosen by GetIconBgColor; RoleType.None uses white rather than any of
        /// these.
        /// </summary>
        [SerializeField] private Color m_catBgColor = Color.black;
        [SerializeField] private Color m_mouseBgColor = Color.black;
        [SerializeField] private Color m_commonBgColor = Color.black;
            
        private Image m_icon;
        private Image m_iconBg;
        private Text m_details;
        
        private DOTweenAnimation m_dotweenAnimation;
        /// <summary>
        /// Stored by Initialize and applied in Start, so the popup lands at the requested place
        /// among its siblings.
        /// </summary>
        private int m_siblingIndex;

        /// <summary>
        /// Every sprite reference loaded for this popup, including the one loaded later by
        /// LoadItemSprite; all are disposed together in OnDispose.
        /// </summary>
        private List<AssetRef<Sprite>> m_assetRefs = new List<AssetRef<Sprite>>();

        public enum RoleType
        {
            None,
            Cat,
            Mouse,
            Common
        }

        public enum DetailType
        {
            LadderTournament,
            Sym3v3,
            Runes,
            Character,
            Item,
            Map
        }

        /// <summary>
        /// One unlockable entry; instances sort by UnlockLevel first and use DetailType only to
        /// break ties, so a Map and a Character at the same level order by enum position.
        /// </summary>
        public class UnlockingDetails : IComparable<UnlockingDetails>
        {
            public readonly string Name;
            public readonly DetailType DetailType;
            public readonly uint UnlockLevel;
            public readonly RoleType RoleType;

            /// <summary>
            /// At most one role source is used: characterRole wins when both are given, and with
            /// neither the role is None; an unmapped value throws ArgumentException.
            /// </summary>
            public UnlockingDetails(
                string name,
                DetailType type,
                uint unlockLevel,
                CharacterRole? characterRole = null,
                CharacterFlags? pickerRole = null)
            {
                Name = name;
                DetailType = type;
                UnlockLevel = unlockLevel;

                if (characterRole != null)
                {
                    if (characterRole == CharacterRole.Cat)
                    {
                        RoleType = RoleType.Cat;
                    }
                    else if (characterRole == CharacterRole.Mouse)
                    {
                        RoleType = RoleType.Mouse;
                    }
                    else
                    {
                        throw new ArgumentException(characterRole.ToString());
                    }
                }
                else if (pickerRole != null)
                {
                    switch (pickerRole)
                    {
                        // Picker flags must match exactly: Cat|Mouse is Common, a single flag is
                        // that role, and any other combination, including no flags, throws.
                        case CharacterFlags.Cat | CharacterFlags.Mouse:
                            RoleType = RoleType.Common;
                            break;
                        case CharacterFlags.Cat:
                            RoleType = RoleType.Cat;
                            break;
                        case CharacterFlags.Mouse:
                            RoleType = RoleType.Mouse;
                            break;
                        default:
                            throw new ArgumentException(pickerRole.ToString());
                    }
                }
                else
                {
                    RoleType = RoleType.None;
                }
            }

            /// <summary>
            /// Explicit interface implementation, so it is reached only through IComparable, as in
            /// List.Sort; for example level 5 Item sorts before level 5 Map, and both sort after
            /// level 4 Runes.
            /// </summary>
            int IComparable<UnlockingDetails>.CompareTo(UnlockingDetails other)
            {
                var result = UnlockLevel.CompareTo(other.UnlockLevel);
                if (result == 0)
                {
                    result = DetailType.CompareTo(other.DetailType);
                }
                return result;
            }
        }
            
        /// <summary>
        /// Initialize runs right after loading and before Start, so the sibling index and the icon
        /// are set up before the first frame.
        /// </summary>
        public static UnlockingPreview Create(uint playerLevel, UnlockingDetails unlockingDetail, int siblingIndex)
        {
            var result = Load<UnlockingPreview>("Prefabs/UI/UnlockingPreview.prefab");
            result.Initialize(playerLevel, unlockingDetail, siblingIndex);
            return result;
        }

        private void Initialize(uint playerLevel, UnlockingDetails unlockingDetail, int siblingIndex)
        {
            m_siblingIndex = siblingIndex;
            
            m_icon = transform.Find("Icon/Bg/Image").GetComponent<Image>();
            m_iconBg = transform.Find("Icon/Bg").GetComponent<Image>();
            m_details = transform.Find("Details").GetComponent<Text>();
            
            m_dotweenAnimation = GetComponent<DOTweenAnimation>();
            
            var rect = GetComponent<RectTransform>();
            // Only the horizontal position is reset to 0; the prefab's vertical position is kept.
            rect.anchoredPosition = new Vector2(0.0f, rect.anchoredPosition.y);
            
            m_icon.sprite = GetIconSprite(unlockingDetail.Name, unlockingDetail.DetailType);
            m_iconBg.color = GetIconBgColor(unlockingDetail.RoleType);

            // Unsigned difference passed to the text as the levels still to go, for example unlock
            // level 12 at player level 10 gives 2.
            var diffLevel = unlockingDetail.UnlockLevel - playerLevel;
            
            // The format string gets {0} the level gap, {1} the type label (empty for the entrance
            // types) and {2} the localized name.
            m_details.text = string.Format(
                AppRuntime.StringTable["UnlockingPreview.Detail"],
                diffLevel,
                GetPreviewType(unlockingDetail.DetailType),
                GetPreviewName(unlockingDetail.Name, unlockingDetail.DetailType));
            
            m_dotweenAnimation.DORestartById("Show");
            
            // Invoke by method name, so renaming Hide would silently stop the auto close;
            // Event_OnClickCloseButton cancels this same name.
            Invoke("Hide", m_autoCloseTime);
        }

        /// <summary>
        /// Releases the loaded sprite references before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(m_assetRefs);
            
            base.OnDispose();
        }

        protected override void Start()
        {
            base.Start();
            
            // Run in Start rather than in Initialize, so the index set at creation is applied once
            // the popup is set up.
            transform.SetSiblingIndex(m_siblingIndex);
        }
        
        private Color GetIconBgColor(RoleType roleType)
        {
            switch (roleType)
            {
                case RoleType.None:
                    return Color.white;
                case RoleType.Cat:
                    return m_catBgColor;
                case RoleType.Mouse:
                    return m_mouseBgColor;
                case RoleType.Common:
                    return m_commonBgColor;
                default:
                    throw new ArgumentOutOfRangeException("roleType", roleType, null);
            }
        }

        /// <summary>
        /// Character and Item icons come from the asset depot, while Map and the three entrance
        /// types use the sprites assigned in the inspector.
        /// </summary>
        private Sprite GetIconSprite(string spriteName, DetailType type)
        {
            switch (type)
            {
                case DetailType.Character:
                    return LoadSprite(m_characterIconPath, spriteName);
                case DetailType.Item:
                    // When the "Battle" atlas isn't preloaded yet, the icon starts empty and
                    // LoadItemSprite assigns it one frame later.
                    if (!GameApp.Instance.AppDirector.ContainsPreloadedAtlas("Battle"))
                    {
                        StartCoroutine(LoadItemSprite(spriteName));
                        return null;
                    }
                        
                    return LoadSprite(m_itemIconPath, spriteName);
                case DetailType.Map:
                    return m_mapIcon;
                case DetailType.LadderTournament:
                    return m_ladderTournamentEntrance;
                case DetailType.Sym3v3:
                    return m_sym3v3Entrance;
                case DetailType.Runes:
                    return m_runesEntrance;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// The reference is kept so the sprite stays loaded while the popup shows it; only the
        /// Asset is handed back.
        /// </summary>
        private Sprite LoadSprite(string path, string spriteName)
        {
            path = string.Format(path, spriteName);
            
            var assetRef = AppRuntime.AssetDepot.Load<Sprite>(path);
            m_assetRefs.Add(assetRef);
            
            return assetRef.Asset;
        }
        
        /// <summary>
        /// Registers the Battle atlas and waits one frame before loading the item sprite.
        /// </summary>
        private IEnumerator LoadItemSprite(string spriteName)
        {
            var battleAtlas = AppRuntime.AssetDepot.Load<SpriteAtlas>("SpriteAtlases/Battle.spriteatlas");
            GameApp.Instance.AppDirector.AddPreloadedAtlas(battleAtlas);
            
            yield return null;

            var path = string.Format(m_itemIconPath, spriteName);
            
            var assetRef = AppRuntime.AssetDepot.Load<Sprite>(path);
            m_assetRefs.Add(assetRef);
            
            m_icon.sprite = assetRef.Asset;
        }
        
        /// <summary>
        /// The entrance types have no type label, so the detail text gets an empty string in that
        /// slot.
        /// </summary>
        private string GetPreviewType(DetailType type)
        {
            switch (type)
            {
                case DetailType.Character:
                    return AppRuntime.StringTable["UnlockingPreview.Character"];
                case DetailType.Item:
                    return AppRuntime.StringTable["UnlockingPreview.Item"];
                case DetailType.Map:
                    return AppRuntime.StringTable["UnlockingPreview.Map"];
                case DetailType.LadderTournament:
                case DetailType.Sym3v3:
                case DetailType.Runes:
                    return string.Empty;
            }
            
            throw new ArgumentException(type.ToString());
        }
        
        /// <summary>
        /// Character, Item and Map names are looked up under a prefixed key, for example
        /// "Item.Name:Sword"; the entrance types use fixed keys instead.
        /// </summary>
        private string GetPreviewName(string previewName, DetailType type)
        {
            switch (type)
            {
                case DetailType.Character:
                    return AppRuntime.StringTable[string.Format("Character.Name:{0}", previewName)];
                case DetailType.Item:
                    return AppRuntime.StringTable[string.Format("Item.Name:{0}", previewName)];
                case DetailType.Map:
                    return AppRuntime.StringTable[string.Format("MapListWindow.Name:{0}", previewName)];
                case DetailType.LadderTournament:
                    return AppRuntime.StringTable["UnlockingPreview.LadderTournament"];
                case DetailType.Sym3v3:
                    return AppRuntime.StringTable["UnlockingPreview.Sym3v3"];
                case DetailType.Runes:
                    return AppRuntime.StringTable["UnlockingPreview.Runes"];
            }
            
            throw new ArgumentException(type.ToString());
        }
        
        /// <summary>
        /// Only restarts the "Hide" tween; closing the window itself is left to that animation.
        /// </summary>
        private void Hide()
        {
            m_dotweenAnimation.DORestartById("Hide");
        }

        /// <summary>
        /// Cancels the pending auto close first, so Hide doesn't play a second time after a manual
        /// close.
        /// </summary>
        public void Event_OnClickCloseButton()
        {
            CancelInvoke("Hide");
            Hide();
        }
    }
}
