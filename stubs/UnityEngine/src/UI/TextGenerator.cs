// Plain stand-in for the Unity engine API, written from the client's calls.
// Text measuring: with no font rendered, each character is taken as 0.6 of the font size wide
// (newlines as 0), scaled by the settings' scale factor.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public float charWidth;
    }

    public struct TextGenerationSettings
    {
        internal int fontSize;
        internal float lineSpacing;
        public float scaleFactor;
        public VerticalWrapMode verticalOverflow;
    }

    public sealed class TextGenerator
    {
        internal const float CharWidth = 0.6f;

        readonly List<UICharInfo> m_characters = new List<UICharInfo>();

        public IList<UICharInfo> characters => m_characters;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_characters.Clear();
            float width = settings.fontSize * CharWidth * settings.scaleFactor;
            foreach (var c in str ?? string.Empty)
            {
                m_characters.Add(new UICharInfo { charWidth = c == '\n' ? 0f : width });
            }
            return true;
        }
    }
}
