// Plain stand-in for the Unity engine API, written from the client's calls.
// Text holds its string and style. Its preferred size is estimated from the font size and the
// number of characters per line, since no font is rendered here.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;
        TextGenerator m_generator;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public bool supportRichText { get => m_RichText; set => m_RichText = value; }

        string[] Lines => (m_Text ?? string.Empty).Split('\n');

        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in Lines) longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * TextGenerator.CharWidth;
            }
        }

        public virtual float preferredHeight => Lines.Length * m_FontSize * m_LineSpacing * 1.15f;

        public TextGenerator cachedTextGenerator => m_generator ?? (m_generator = new TextGenerator());

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            fontSize = m_FontSize,
            lineSpacing = m_LineSpacing,
            scaleFactor = 1f,
            verticalOverflow = m_VerticalOverflow,
        };

        /// <summary>No layout pass runs here: the call has nothing to do.</summary>
        public virtual void CalculateLayoutInputHorizontal() { }
    }
}
