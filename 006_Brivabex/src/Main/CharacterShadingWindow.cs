/*
 * Edits the colours of a skin's parts. Reset gives each SkinColor one of the toggle tabs under
 * InactiveTabs, hides the unused tabs and selects the first. A single ColorPicker edits the
 * selected tab's part. Picker changes, random fills and cancel reverts are all reported through
 * OnColorChanged with the part name. OK raises OnClickOk before disposing, and SkinColors then
 * yields the edited parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol.Characters;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class CharacterShadingWindow : PopupWindow
    {
        /// <summary>
        /// Adds the part's tab toggle and the colour it had at Reset, which cancel compares
        /// against.
        /// </summary>
        private class Part : SkinColor
        {
            public Part(SkinColor sc, Toggle toggle)
                : base(sc.Name, sc.Color, sc.DefaultColor)
            {
                Toggle = toggle;
                OriginalColor = sc.Color;
            }

            public Toggle Toggle { get; private set; }
            public Color OriginalColor { get; private set; }
        }

        private ColorPicker m_colorPicker;
        private List<Part> m_parts;
        private int m_currentTabIndex;

        public event Action<string, Color> OnColorChanged;
        public event Action OnClickOk;

        /// <summary>
        /// The picker is found and subscribed only on the first call; the parts are rebuilt on
        /// every call. Example: 3 tabs and 2 colours show tabs 0 and 1 and hide tab 2; colours
        /// beyond the tab count are dropped.
        /// </summary>
        public void Reset(SkinColor[] skinColors)
        {
            if (m_colorPicker == null)
            {
                m_colorPicker = transform.Find("ColorPicker").GetComponent<ColorPicker>();
                m_colorPicker.Initialize();
                m_colorPicker.OnColorChanged += PreviewColor;
            }

            m_parts = new List<Part>();
            var i = 0;
            foreach (var tab in transform.Find("InactiveTabs"))
            {
                var there = i < skinColors.Length;
                var toggle = ((Component)tab).GetComponent<Toggle>();
                ((Component)toggle.graphic).gameObject.SetActive(there);
                ((Component)toggle).gameObject.SetActive(there);
                if (there)
                {
                    var text = ((Transform)((Component)toggle.graphic).transform.Find("Text")).GetComponent<Text>();
                    text.text = AppRuntime.StringTable["CharacterShadingWindow.ClothName." + skinColors[i].Name];
                    m_parts.Add(new Part(skinColors[i], toggle));
                }

                ++i;
            }

            if (m_parts.Count > 0)
            {
                // The first tab is turned on and its handler applied directly, since no value-changed
                // event fires when it was already on; with no parts the index is -1.
                m_parts[0].Toggle.isOn = true;
                Event_OnValueChangedTab(0);
            }
            else
            {
                m_currentTabIndex = -1;
            }
        }

        /// <summary>
        /// Calls for a toggle being switched off return early, so only the newly selected tab loads
        /// its default and current colour into the picker.
        /// </summary>
        public void Event_OnValueChangedTab(int tabIndex)
        {
            if (!m_parts[tabIndex].Toggle.isOn)
                return;

            m_currentTabIndex = tabIndex;
            var part = m_parts[tabIndex];
            m_colorPicker.DefaultColor = part.DefaultColor;
            m_colorPicker.Color = part.Color;
        }

        /// <summary>
        /// Writes the picked colour into the selected tab's part before reporting it.
        /// </summary>
        private void PreviewColor(Color color)
        {
            var part = m_parts[m_currentTabIndex];
            part.Color = color;
            if (OnColorChanged != null)
                OnColorChanged(part.Name, part.Color);
        }

        /// <summary>
        /// Each part gets its own random colour; the picker shows only the selected part's new
        /// colour.
        /// </summary>
        public void Event_OnClickRandom()
        {
            foreach (var part in m_parts)
            {
                part.Color = m_colorPicker.GetRandomColor();
                if (OnColorChanged != null)
                    OnColorChanged(part.Name, part.Color);
                if (part == m_parts[m_currentTabIndex])
                {
                    m_colorPicker.Color = part.Color;
                }
            }
        }

        public void Event_OnClickOk()
        {
            if (OnClickOk != null)
                OnClickOk();

            Dispose();
        }

        /// <summary>
        /// Only parts whose colour differs from the Reset-time colour are reported back; part.Color
        /// itself stays as edited.
        /// </summary>
        public void Event_OnClickCancel()
        {
            foreach (var part in m_parts)
            {
                if (part.Color != part.OriginalColor && OnColorChanged != null)
                    OnColorChanged(part.Name, part.OriginalColor);
            }

            Dispose();
        }

        /// <summary>
        /// Returns the live parts, so enumerating it reflects the edits made up to that moment.
        /// </summary>
        public IEnumerable<SkinColor> SkinColors { get { return m_parts.Cast<SkinColor>(); } }
    }
}
