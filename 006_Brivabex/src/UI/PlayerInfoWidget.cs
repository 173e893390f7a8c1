/*
 * Shows a player's gender icon, level, trimmed name and tier icon on top of PlayerPortraitWidget,
 * and passes clicks on the gender icon and portrait to a containing view as events. Initialize
 * caches child components by path and then calls ResetPlayer. ResetPlayer rewrites only the parts
 * that differ from cached values before handing the player to the base class. Setters change
 * single parts, and the With* flags show or hide them.
 */
using System;
using Brivabex.Main;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal class PlayerInfoWidget : PlayerPortraitWidget
    {
        [SerializeField]
        private Sprite m_maleIcon;
        [SerializeField]
        private Sprite m_femaleIcon;
        [SerializeField]
        private Sprite m_unknownIcon;
        private Image m_genderIcon;
        private Gender m_gender;
        [SerializeField]
        private float m_maxNameLength = 7;
        private Text m_level;
        private Text m_nameText;
        private string m_name;
        private TierIconWidget m_tierIconWidget;

        public event Action OnClickGender;
        public event Action<PlayerInfoWidget> OnClickPortrait;

        /// <summary>
        /// Must run before ResetPlayer or any setter, because they use the references found here.
        /// </summary>
        public virtual void Initialize(IPlayerDetail player)
        {
            m_genderIcon = transform.Find("Gender").GetComponent<Image>();
            m_level = transform.Find("Level/Text").GetComponent<Text>();
            m_nameText = transform.Find("Name").GetComponent<Text>();
            m_tierIconWidget = transform.Find("Tier").GetComponent<TierIconWidget>();
            ResetPlayer(player);
        }

        public override void ResetPlayer(IPlayerDetail player)
        {
            if (player != null)
            {
                // Player is read before base.ResetPlayer runs. While it is null, the icon is set
                // even if m_gender, which starts at its default value, already equals the player's
                // gender.
                var setSprite = Player == null;
                if (setSprite || m_gender != player.Gender)
                {
                    m_genderIcon.sprite = GetGenderIcon(player.Gender);
                    m_gender = player.Gender;
                }
                // The level label is compared as text and rewritten only when it differs.
                if (m_level.text != player.Level.ToString())
                {
                    m_level.text = player.Level.ToString();
                }
                if (m_name != player.DisplayName)
                {
                    m_name = player.DisplayName;
                    m_nameText.text = StringHelpers.TrimString(m_name, m_maxNameLength);
                }
                // The tier icon is set on every call, unlike the fields above.
                m_tierIconWidget.SetTierSprite(player.LadderTier.ResetTier());
            }
            // Runs even for a null player, in which case nothing in this class changes.
            base.ResetPlayer(player);
        }

        public void Event_OnClickGender()
        {
            if (OnClickGender != null)
            {
                OnClickGender();
            }
        }

        public void Event_OnClickPortrait()
        {
            if (OnClickPortrait != null)
            {
                OnClickPortrait(this);
            }
        }

        /// <summary>
        /// Maps each of the three genders to its serialized sprite. Any other value throws
        /// NotSupportedException.
        /// </summary>
        public Sprite GetGenderIcon(Gender gender)
        {
            switch (gender)
            {
                case Gender.Female:
                    return m_femaleIcon;
                case Gender.Male:
                    return m_maleIcon;
                case Gender.Unknown:
                    return m_unknownIcon;
                default:
                    throw new NotSupportedException(gender.ToString());
            }
        }

        public Gender Gender
        {
            get { return m_gender; }
            set 
            {
                // Equal values return early. Otherwise the icon and cached value are updated
                // together, which keeps ResetPlayer's change check consistent.
                if (m_gender == value)
                {
                    return;
                }
                m_genderIcon.sprite = GetGenderIcon(value);
                m_gender = value;
            }
        }

        public Transform NameTransform { get { return m_nameText.transform; } }

        public string Name
        {
            get
            {
                return m_name;
            }
            // Unlike ResetPlayer, this setter always rewrites the label, trimmed to
            // m_maxNameLength.
            set
            {
                m_name = value;
                m_nameText.text = StringHelpers.TrimString(m_name, m_maxNameLength);
            }
        }

        public Color NameColor
        {
            set { m_nameText.color = value; }
        }

        public bool GenderClickable { set { m_genderIcon.raycastTarget = value; } }

        /// <summary>
        /// Hides the parent of the level text, so the whole "Level" object disappears.
        /// </summary>
        public bool WithLevel { set { m_level.transform.parent.gameObject.SetActive(value); } }

        public bool WithName { set { m_nameText.gameObject.SetActive(value); } }

        public bool WithGender { set { m_genderIcon.gameObject.SetActive(value); } }

        public bool WithTier { set { m_tierIconWidget.gameObject.SetActive(value); } }
    }
}
