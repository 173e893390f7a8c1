// Plain stand-in for the Unity engine API, written from the client's calls.
// InputField: holds its text. Typed characters (InputField.Type, for the host) pass through
// onValidateInput and characterLimit as the engine's field does; setting text raises
// onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType { Standard = 0 }
        public enum LineType { SingleLine = 0, MultiLineNewline = 2 }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] LineType m_LineType;
        [SerializeField] TouchScreenKeyboardType m_KeyboardType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] string m_Text = string.Empty;

        public OnValidateInput onValidateInput { get; set; }

        public string text
        {
            get => m_Text;
            set
            {
                // Assigned text is only cut to characterLimit here; Unity's setter also passes
                // each character through onValidateInput and strips newlines and tabs from a
                // single-line field.
                value = value ?? string.Empty;
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (m_TextComponent != null) m_TextComponent.text = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public TouchScreenKeyboardType keyboardType { get => m_KeyboardType; set => m_KeyboardType = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Host: types characters at the end of the text, each passed through onValidateInput ('\0' drops it).</summary>
        public void Type(string characters)
        {
            var t = m_Text;
            foreach (var ch in characters)
            {
                if (m_CharacterLimit > 0 && t.Length >= m_CharacterLimit) break;
                var c = onValidateInput != null ? onValidateInput(t, t.Length, ch) : ch;
                if (c != '\0') t += c;
            }
            text = t;
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData() { }
            internal OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] System.Collections.Generic.List<OptionData> m_Options = new System.Collections.Generic.List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(System.Collections.Generic.List<string> options)
        {
            foreach (var o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public System.Collections.Generic.List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public int value
        {
            get => m_Value;
            set
            {
                // The clamped value is compared, so with 3 options and value 2, setting 5 raises
                // no event; Unity compares the unclamped value and fires, and ignores any set when
                // there are no options.
                var v = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(v);
            }
        }

        void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : string.Empty;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }

        RectTransform ViewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        /// <summary>0 at the bottom, 1 at the top, worked out from the content's place in the view.</summary>
        public float verticalNormalizedPosition
        {
            get
            {
                // Read from anchoredPosition.y alone, so it matches Unity only for content pinned
                // at the top: content 500 tall in a 200 view hides 300, and y 150 gives 0.5.
                if (m_Content == null || ViewRect == null) return 0f;
                float hidden = m_Content.rect.height - ViewRect.rect.height;
                if (hidden <= 0f) return 0f;
                return Mathf.Clamp01(1f - m_Content.anchoredPosition.y / hidden);
            }
            set
            {
                if (m_Content == null || ViewRect == null) return;
                float hidden = Math.Max(0f, m_Content.rect.height - ViewRect.rect.height);
                var p = m_Content.anchoredPosition;
                p.y = (1f - Mathf.Clamp01(value)) * hidden;
                m_Content.anchoredPosition = p;
            }
        }
    }
}
