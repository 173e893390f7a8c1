/*
 * Adds a name label to the base character widget: Initialize sets up the base with the id and
 * colour, then finds the Name text child.
 */
using Brivabex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
    internal abstract class CharacterWidgetWithNameBase : UI.CharacterWidget
    {
        private Text m_nameText;
        private string m_name;

        [SerializeField]
        private float m_maxNameLength = 5;

        public void Initialize(string characterId, string name, Color bgColor)
        {
            Initialize(characterId, bgColor);

            m_nameText = transform.Find("Name").GetComponent<Text>();
            Name = name;
        }

        public string Name
        {
            get { return m_name; }

            set
            {
                m_name = value;
                // The full name stays in m_name while the label shows it trimmed by
                // m_maxNameLength; setting Name before Initialize fails, as m_nameText is still
                // null.
                m_nameText.text = m_name.TrimString(m_maxNameLength);
            }
        }
    }
}
