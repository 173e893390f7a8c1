/*
 * Shows chat alerts on the chat button: a red hint and a speech bubble that previews the newest
 * message. Only one message waits at a time, so messages that arrive while the bubble is up
 * replace one another, and the last one is shown after the bubble scales down.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Utils;
using System;

namespace Brivabex.Chat
{
    internal class ChatButtonWidget : CmBehaviour
    {
        [SerializeField]
        private int m_maxMessageLength = 10;
        [SerializeField]
        private int m_showMessageTime = 2;

        private GameObject m_redHint;
        private Text m_newMessageText;
        private string m_newMessage;
        private bool m_bubbleIsShow;
        private DOTweenAnimation m_bubbleAnimation;

        public event Action OnClick;


        private void Awake()
        {
            m_redHint = transform.Find("Hint").gameObject;

            m_bubbleAnimation = transform.Find("NewChatMessageBubble").GetComponent<DOTweenAnimation>();
            m_newMessageText = m_bubbleAnimation.transform.Find("Text").GetComponent<Text>();
            m_bubbleAnimation.transform.localScale = Vector3.zero;
           
        }

        public void ShowRedHint(bool show)
        {
            m_redHint.SetActive(show);
        }

        public void ShowNewMessage(string message)
        {
            m_newMessage = message;
            if (m_bubbleIsShow)
            {
                return;
            }
            ShowNewMessage();
        }

        private void ShowNewMessage()
        {
            if (string.IsNullOrEmpty(m_newMessage))
            {
                return;
            }

            // The text is trimmed to m_maxMessageLength and the pending slot is cleared. Hide is
            // scheduled m_showMessageTime seconds later through Invoke by method name.
            m_newMessageText.text = m_newMessage.TrimString(m_maxMessageLength, string.Empty);
            m_newMessage = null;
            m_bubbleIsShow = true;
            m_bubbleAnimation.DORestartById("ScaleUp");
            Invoke("Hide", m_showMessageTime);
        }

        private void Hide()
        {
            m_bubbleAnimation.DORestartById("ScaleDown");
        }

        /// <summary>
        /// Clears the shown flag and at once shows any message that arrived while the bubble was
        /// visible. It must be called after ScaleDown finishes; otherwise the flag stays set and
        /// later messages are never shown.
        /// </summary>
        public void Event_OnScaleDownAnimationComplete()
        {
            m_bubbleIsShow = false;
            ShowNewMessage();
        }

        public void Event_OnClickChatButton()
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }
    }
}
