/*
 * Sets up a named character widget whose background, frame and overlay colours come from the
 * per-team entry in m_colorConfigs, with an optional cat or mouse badge. Initialize must run
 * before SetSelectedPortrait, because Initialize looks up m_frame, m_unselected and m_colorConfig,
 * and the selected state recolours them.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
    internal class CharacterWidgetSelectableWithName : CharacterWidgetWithNameBase
    {
        [Serializable]
        private class ColorConfig
        {
            public BattleTeamId Id;
            public Color BgColor = Color.white;
            public Color FrameColor = Color.white;
            public Color SelectedBgColor = Color.white;
            public Color SelectedFrameColor = Color.white;
            public Color UnselectedColor = Color.white;
        }

        [SerializeField]
        private ColorConfig[] m_colorConfigs;

        public InstanceId Id { get; private set; }

        private Image m_frame;
        private ColorConfig m_colorConfig;
        private Image m_unselected;

        public void Initialize(InstanceId id, string characterId, string name, BattleTeamId teamId, bool? isBadgeCat = null)
        {
            Id = id;

            // First throws if no entry has this team id, so every team the widget can show needs
            // one configured colour entry.
            m_colorConfig = m_colorConfigs.First(c => c.Id == teamId);
            Initialize(characterId, name, m_colorConfig.BgColor);

            m_frame = transform.Find("Frame").GetComponent<Image>();
            m_frame.color = m_colorConfig.FrameColor;

            m_unselected = transform.Find("Unselected").GetComponent<Image>();
            m_unselected.color = m_colorConfig.UnselectedColor;

            if (isBadgeCat != null)
            {
                // A null flag leaves both badges as they are; true shows the Cat child and false
                // shows the Mouse child.
                transform.Find(isBadgeCat.Value ? "Cat" : "Mouse").gameObject.SetActive(true);

                // 我收到了个任性的策划需求，猫牌必须在最前
                if (isBadgeCat.Value)
                {
                    transform.SetAsFirstSibling();
                }
            }
        }

        public void SetSelectedPortrait(string characterId)
        {
            SetPortrait(characterId);

            // Hiding the Unselected overlay and switching to the selected colours marks the widget
            // as chosen; nothing in this class turns them back.
            m_unselected.gameObject.SetActive(false);
            m_frame.color = m_colorConfig.SelectedFrameColor;
            Bg.color = m_colorConfig.SelectedBgColor;
        }
    }
}
