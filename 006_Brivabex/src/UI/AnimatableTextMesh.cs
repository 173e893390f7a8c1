/*
 * Drives a TextMesh from the string table and from serialized, animatable font size and color.
 * Setting Id reloads the text from AppRuntime.StringTable. Start loads the text once and, when a
 * fade or reading time is set, runs a coroutine that reveals lines one at a time. LateUpdate
 * pushes size and color only when they differ from the TextMesh's current values.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Brivabex.UI
{
    [RequireComponent(typeof(TextMesh))]
    [ExecuteInEditMode]
    public class AnimatableTextMesh : MonoBehaviour
    {
        public string Id
        {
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
        string m_id;

        [SerializeField]
        float m_fontSize;
        [SerializeField]
        Color m_color = Color.white;
        [SerializeField]
        float m_lineFadeInSeconds;
        [SerializeField]
        float m_perCharacterReadSeconds;

        private void Awake()
        {
            m_text = GetComponent<TextMesh>();
        }

        private void Start()
        {
            Reload();

            // Reload runs first so the coroutine splits the freshly loaded text.
            if (m_lineFadeInSeconds > 0 || m_perCharacterReadSeconds > 0)
            {
                StartCoroutine(ListTextLines());
            }
        }

        IEnumerator ListTextLines()
        {
            var text = m_text.text.Split('\n');
            // Every line starts blank, so unrevealed lines keep their place as empty rows.
            var lines = new string[text.Length];
            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i] = string.Empty;
            }
            // Builds the color as six hex digits; each channel in 0–1 is scaled to 0–255, so r =
            // 1.0 gives ff.
            string rgb = string.Format("{0:x2}{1:x2}{2:x2}", (int)(m_color.r * 0xff), (int)(m_color.g * 0xff), (int)(m_color.b * 0xff));
            for (int i = 0; i < text.Length; ++i)
            {
                string line = text[i].Trim();
                // Blank lines are skipped with no fade and no wait.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                {
                    float timer = 0;
                    while (timer <= m_lineFadeInSeconds)
                    {
                        // Alpha ramps from 00 to ff; with a 0.5 s fade and timer at 0.25 it is
                        // 127, written as 7f.
                        int alpha = (int)(Math.Min(timer / m_lineFadeInSeconds, 1) * 255);
                        lines[i] = string.Format("<color=#{0}{1}>{2}</color>", rgb, alpha.ToString("x2"), line);
                        m_text.text = string.Join("\n", lines);
                        yield return null;
                        timer += Time.deltaTime;
                    }
                }

                // After the fade the line is written without a color tag, leaving the TextMesh
                // color in charge.
                lines[i] = line;
                m_text.text = string.Join("\n", lines);
                if (m_perCharacterReadSeconds > 0)
                {
                    // Holds the line for a time proportional to its trimmed length before the next
                    // line starts.
                    yield return new WaitForSeconds(m_perCharacterReadSeconds * line.Length);
                }
            }

            yield break;
        }

        private void LateUpdate()
        {
            if (m_text.fontSize != (int)m_fontSize)
            {
                m_text.fontSize = (int)m_fontSize;
            }

            if (m_text.color != m_color)
            {
                m_text.color = m_color;
            }
        }

        [ContextMenu("Reload")]
        void Reload()
        {
            if (string.IsNullOrEmpty(m_id))
            {
                // Start and any non-equal Id assignment reach this check, so an empty id throws
                // from either.
                throw new ArgumentException("No id set");
            }

            if (m_text == null)
            {
                m_text = GetComponent<TextMesh>();
            }

            m_text.text = App.AppRuntime.StringTable[m_id];
        }

        TextMesh m_text;
    }
}
