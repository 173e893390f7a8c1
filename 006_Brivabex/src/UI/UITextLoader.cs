using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    // This class loads a locale string into a text component.
    [RequireComponent(typeof(Text))]
    public class UITextLoader : MonoBehaviour
    {
        // This is the ID of the locale string to load.
        public string Id
        {
            // Changing the id reloads the text immediately, while setting the same value does
            // nothing.
            get
            {
                return m_id;
            }
            set
            {
                if (m_id == value)
                {
                    return;
                }
                m_id = value;
                Reload();
            }
        }

        [SerializeField]
        private string m_id;

        // Set to true to automatically wrap the string to new lines
        // when it does not fit into the current text area.
        [SerializeField]
        private bool m_wrapText;

        private void Start()
        {
            Reload();
        }

        [ContextMenu("Reload")]
        private void Reload()
        {
            // An empty id throws rather than leaving the label unchanged.
            if (string.IsNullOrEmpty(m_id))
            {
                throw new ArgumentException("No id set");
            }
            if (m_wrapText)
            {
                // The text is wrapped to fit the label's current area.
                UIHelpers.WrapNewLine(GetComponent<Text>(), App.AppRuntime.StringTable[m_id]);
            }
            else
            {
                GetComponent<Text>().text = App.AppRuntime.StringTable[m_id];
            }
        }
    }
}
