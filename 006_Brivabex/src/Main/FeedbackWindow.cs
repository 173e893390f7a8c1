/*
 * Collects contact details and a feedback description, checks them and raises OnClickCommitButton
 * with the values; each field's border image is tinted to flag missing input.
 */
using System;
using Brivabex.App;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class FeedbackWindow : PopupWindow
    {
        /// <summary>
        /// Array order: detail, QQ, phone number, WeChat.
        /// </summary>
        public event Action<string[]> OnClickCommitButton;

        [SerializeField] private Color m_normalColor = Color.black;
        [SerializeField] private Color m_wrongColor = Color.red;
        
        private InputContent m_qq;
        private InputContent m_weChat;
        private InputContent m_phoneNumber;
        private InputContent m_detail;

        private void Awake()
        {
            m_qq = new InputContent(transform.Find("ContactInformation/QQ/InputField"));
            m_weChat = new InputContent(transform.Find("ContactInformation/WeChat/InputField"));
            m_phoneNumber = new InputContent(transform.Find("ContactInformation/PhoneNumber/InputField"));
            m_detail = new InputContent(transform.Find("Detail"));
        }

        /// <summary>
        /// Puts all four borders back to the normal color, clearing any flags set by a failed
        /// submit.
        /// </summary>
        public void Event_ResetInputBorderColor()
        {
            m_qq.Color = m_normalColor;
            m_weChat.Color = m_normalColor;
            m_phoneNumber.Color = m_normalColor;
            m_detail.Color = m_normalColor;
        }

        public void Event_ClickCommitButton()
        {
            // At least one contact field must be filled; because Text trims, input made only of
            // whitespace counts as empty.
            if (string.IsNullOrEmpty(m_qq.Text) && string.IsNullOrEmpty(m_weChat.Text) && string.IsNullOrEmpty(m_phoneNumber.Text))
            {
                TipsBox.Show(AppRuntime.StringTable["FeedbackWindow.InputContactInformation"]);
                m_qq.Color = m_wrongColor;
                m_weChat.Color = m_wrongColor;
                m_phoneNumber.Color = m_wrongColor;
                return;
            }

            // Checked only after the contact details pass, so one submit flags at most one group
            // of fields.
            if (string.IsNullOrEmpty(m_detail.Text))
            {
                TipsBox.Show(AppRuntime.StringTable["FeedbackWindow.InputDetail"]);
                m_detail.Color = m_wrongColor;
                return;
            }

            OnClickCommitButton?.Invoke(new [] {m_detail.Text, m_qq.Text, m_phoneNumber.Text, m_weChat.Text});
        }

        /// <summary>
        /// Pairs an InputField with the Image on the same transform, which serves as the field's
        /// border.
        /// </summary>
        private class InputContent
        {
            private readonly InputField m_inputField;
            private readonly Image m_image;

            public InputContent(Transform transform)
            {
                m_inputField = transform.GetComponent<InputField>();
                m_image = transform.GetComponent<Image>();
            }

            /// <summary>
            /// Trimmed, so "  abc " is sent as "abc".
            /// </summary>
            public string Text => m_inputField.text.Trim();

            public Color Color
            {
                set => m_image.color = value;
            }
        }
    }
}
