/*
 * Color picker made of toggles. Initialize clones the DefaultCell toggle into Grid once per
 * predefined color, and the cells' value-changed events track the selected toggle and raise
 * OnColorChanged. The Color property reads or selects a cell by exact color, with the DefaultCell
 * standing for DefaultColor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Brivabex.UI
{
    internal class ColorPicker : CmBehaviour
    {
        [SerializeField]
        private Color[] m_predefinedColors;

        private Dictionary<Color, Toggle> m_toggles;
        private Toggle m_defaultToggle;
        private Toggle m_currentToggle;

        public event System.Action<Color> OnColorChanged;

        private const int FirstUsefulColorToggleId = 3;

        public void Initialize()
        {
            m_toggles = new Dictionary<Color, Toggle>();

            const string GridPath = "Grid";
            m_defaultToggle = transform.Find("DefaultCell").GetComponent<Toggle>();
            var grid = transform.Find(GridPath);

            foreach (var color in m_predefinedColors)
            {
                var go = Instantiate(m_defaultToggle.gameObject, grid);
                go.name = color.ToString();
                go.GetComponent<Image>().color = color;
                go.transform.Find("Text").gameObject.SetActive(false);
                // Colors are dictionary keys, so each predefined color must be distinct; Add
                // throws on a duplicate.
                m_toggles.Add(color, go.GetComponent<Toggle>());
            }
        }

        public void Event_OnValueChangedCell(Toggle t)
        {
            // A toggle turning off clears the selection only if it is the current one, so an old
            // cell switching off can't clear a newer selection.
            if (!t.isOn)
            {
                if (t == m_currentToggle)
                {
                    m_currentToggle = null;
                }
                return;
            }

            m_currentToggle = t;
            if (OnColorChanged != null)
            {
                OnColorChanged(t.GetComponent<Image>().color);
            }
        }

        public Color Color
        {
            get { return m_currentToggle != null ? m_currentToggle.GetComponent<Image>().color : Color.clear; }
            set
            {
                // A color that matches no cell turns the current cell off and leaves no selection,
                // so the getter then returns Color.clear.
                Toggle toggle;
                if (value == DefaultColor)
                {
                    toggle = m_defaultToggle;
                    m_defaultToggle.isOn = true;
                }
                else if (m_toggles.TryGetValue(value, out toggle))
                {
                    toggle.isOn = true;
                }
                else if (m_currentToggle != null)
                {
                    m_currentToggle.isOn = false;
                }

                m_currentToggle = toggle;
            }
        }

        public Color DefaultColor
        {
            get { return m_defaultToggle.GetComponent<Image>().color; }
            set { m_defaultToggle.GetComponent<Image>().color = value; }
        }

        public Color GetRandomColor()
        {
            // Picks from index 3 to the end, skipping the first three colors. With 8 colors the
            // index is 3 to 7, since the int Random.Range excludes its maximum; 3 or fewer colors
            // give Color.clear.
            return m_predefinedColors != null && m_predefinedColors.Length > FirstUsefulColorToggleId ?
                m_predefinedColors[Random.Range(FirstUsefulColorToggleId, m_predefinedColors.Length)] :
                Color.clear;
        }
    }
}
