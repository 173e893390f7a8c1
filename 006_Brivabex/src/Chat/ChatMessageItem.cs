/*
 * Builds one chat bubble. Initialize stores the message data, instantiates a portrait widget as a
 * child, and mirrors the layout when the signed-in user sent the message. Callers then set the
 * text with SetContent and may add action buttons with ShowButtons or a result line with
 * SetHandledTips. They call ResizeMessageItem last, because it reads the text's preferred width
 * and the button-row width that ShowButtons records. When the action is resolved, MessageHandled
 * swaps the button row for a result text of the same width. Clicks come back through
 * Event_OnClickButton, which turns the clicked button's name back into its index for the stored
 * callback.
 */
using System;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Chat
{
    class ChatMessageItem : CmBehaviour
    {
        public enum ButtonType
        {
            Agree,
            Refuse,
            Follow,
        }

        [SerializeField] ChatPlayerInfoWidget m_playerInfoPrefab;
        [SerializeField] Color m_selfBgColor = Color.white;
        [SerializeField] Color m_otherBgColor = Color.white;
        [SerializeField] Color m_selfMessageColor = Color.white;
        [SerializeField] Color m_otherMessageColor = Color.white;
        [SerializeField] Sprite m_selfBgSprite;
        [SerializeField] Sprite m_otherBgSprite;
        [SerializeField] Color m_agreeButtonColor = Color.white;
        [SerializeField] Color m_refuseButtonColor = Color.white;

        public ChatPlayerInfoWidget PlayerInfoWidget { get; private set; }
        public ChatDirector.ChatMessageData Data { get; private set; }

        /// <summary>
        /// Callback stored by ShowButtons. It receives the index, within the array passed there, of
        /// the button that was clicked.
        /// </summary>
        Action<int> m_onClick;
        /// <summary>
        /// Total width of the button row computed in ShowButtons, or 0 when there are no buttons.
        /// ResizeMessageItem uses it as the minimum bubble width.
        /// </summary>
        float m_buttonWidth;

        public void Initialize(ChatDirector.ChatMessageData data)
        {
            Data = data;
            gameObject.SetActive(true);
            // SetPortrait must run before SetSelfMessage, because SetSelfMessage reorders and
            // adjusts PlayerInfoWidget.
            SetPortrait();
            SetSelfMessage();
        }

        void SetPortrait()
        {
            PlayerInfoWidget = Instantiate(m_playerInfoPrefab, transform);
            PlayerInfoWidget.Initialize(Data.Sender, Data.WithDetail);
            // Appends the message's hour and minute, formatted by the string table entry, to the
            // name shown in the widget.
            PlayerInfoWidget.Name += string.Format(AppRuntime.StringTable["ChatView.Timestamp"], Data.Time.Hour, Data.Time.Minute);
        }

        void SetSelfMessage()
        {
            // A null sender, which ChatPlayerInfoWidget shows as the system channel, is treated as
            // someone else.
            var self = Data.Sender is not null && Data.Sender.IsSelf();
            if (self)
            {
                var layout = GetComponent<HorizontalLayoutGroup>();
                layout.childAlignment = TextAnchor.LowerRight;
                // As the last sibling in the horizontal row, the portrait sits on the right for
                // the user's own messages; the other branch puts it first, on the left.
                PlayerInfoWidget.transform.SetAsLastSibling();
                PlayerInfoWidget.SetSelf();
            }
            else
            {
                var layout = GetComponent<HorizontalLayoutGroup>();
                layout.childAlignment = TextAnchor.LowerLeft;
                PlayerInfoWidget.transform.SetAsFirstSibling();
            }

            var layout2 = transform.Find("Message").GetComponent<VerticalLayoutGroup>();
            layout2.childAlignment = self ? TextAnchor.LowerRight : TextAnchor.LowerLeft;

            // bg
            var bg = transform.Find("Message/Bg").GetComponent<Image>();
            bg.color = self ? m_selfBgColor : m_otherBgColor;
            bg.sprite = self ? m_selfBgSprite : m_otherBgSprite;
            if (self)
            {
                // Swaps the left and right padding so that uneven bubble padding is mirrored for
                // the user's own messages.
                var bgLayout = bg.GetComponent<VerticalLayoutGroup>();
                var padding = bgLayout.padding.left;
                bgLayout.padding.left = bgLayout.padding.right;
                bgLayout.padding.right = padding;
            }

            // bg content
            var bgLayout2 = bg.GetComponent<VerticalLayoutGroup>();
            bgLayout2.childAlignment = self ? TextAnchor.LowerRight : TextAnchor.LowerLeft;

            var text = bg.transform.Find("Text")
                .GetComponent<Text>();
            text.color = self ? m_selfMessageColor : m_otherMessageColor;
            // A pivot x of 1 anchors the text at its right edge for own messages and 0 at its left
            // edge otherwise; the y pivot stays at the top.
            text.rectTransform.pivot = new Vector2(self ? 1 : 0, 1);
            text.rectTransform.anchoredPosition = new Vector2(
                bgLayout2.padding.right, 0
            );
        }

        public void SetContent(string content, bool richText = false)
        {
            // richText defaults to false, so markup in typed user text is shown literally rather
            // than interpreted.
            var t = transform.Find("Message/Bg/Text").GetComponent<Text>();
            t.supportRichText = richText;
            UIHelpers.WrapNewLine(t, content);
        }

        public void ShowButtons(ButtonType[] buttons, Action<int> onClick)
        {
            var m = transform.Find("Message/Bg/Buttons").GetComponent<RectTransform>();
            // Passing null hides the row and zeroes m_buttonWidth, but the callback is still
            // replaced.
            m.gameObject.SetActive(buttons != null);
            m_onClick = onClick;
            if (buttons == null)
            {
                m_buttonWidth = 0;
                return;
            }

            // The "Button" child is a template. Each clone is named with its array index so that
            // Event_OnClickButton can parse the index back.
            var template = m.Find("Button");
            for (var i = 0; i < buttons.Length; ++i)
            {
                var b = Instantiate(template, m);
                b.gameObject.SetActive(true);
                b.name = i.ToString();
                var bg = b.GetComponent<Image>();
                bg.color = GetButtonColor(buttons[i]);
                var text = b.Find("Text").GetComponent<Text>();
                // The label key is built from the enum name, so Agree reads "PopupBox.Agree".
                text.text = AppRuntime.StringTable["PopupBox." + buttons[i]];
            }

            // Width is the spacing between buttons plus their preferred widths. For example, 2
            // buttons with spacing 10 and width 120 give 10*1 + 120*2 = 250.
            m_buttonWidth = m.GetComponent<HorizontalLayoutGroup>().spacing * (buttons.Length - 1)
                + template.GetComponent<LayoutElement>().preferredWidth * buttons.Length;
        }

        /// <summary>
        /// Same swap as MessageHandled but without its active check, so it also works when no
        /// buttons were ever shown.
        /// </summary>
        public void SetHandledTips(string handledTips)
        {
            var buttons = transform.Find("Message/Bg/Buttons").GetComponent<RectTransform>();
            var result = buttons.parent.Find("Result")
                .GetComponent<Text>();
            // The result text takes its width from the button row's current width.
            result.rectTransform.sizeDelta = new Vector2(buttons.sizeDelta.x, 0);
            result.text = handledTips;
            result.gameObject.SetActive(true);
            buttons.gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks the bubble width. If the text's preferred width is smaller than its rect, the
        /// fitter switches to preferred size and that width is used; otherwise the rect width is
        /// used. Either way the width is at least m_buttonWidth, and the background adds both
        /// paddings. For example, preferred 80, rect 400 and buttons 250 give 250.
        /// </summary>
        public void ResizeMessageItem()
        {
            var bg = transform.Find("Message/Bg").GetComponent<RectTransform>();
            var bgLayout = bg.GetComponent<VerticalLayoutGroup>();
            var text = transform.Find("Message/Bg/Text")
                .GetComponent<Text>();
            var buttons = transform.Find("Message/Bg/Buttons")
                .GetComponent<RectTransform>();

            var width = 0f;
            if (text.preferredWidth < text.rectTransform.sizeDelta.x)
            {
                var contentSizeFitter = text.GetComponent<ContentSizeFitter>();
                contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
                contentSizeFitter.SetLayoutHorizontal();

                width = text.preferredWidth > m_buttonWidth ? text.preferredWidth : m_buttonWidth;
            }
            else
            {
                width = text.rectTransform.sizeDelta.x > m_buttonWidth ? text.rectTransform.sizeDelta.x : m_buttonWidth;
            }

            buttons.sizeDelta = new Vector2(width, 0);
            bg.sizeDelta = new Vector2(width + bgLayout.padding.right + bgLayout.padding.left, 0);
        }

        public void InvitationMessageHandled(TeamInvitationStatus status)
        {
            // The key comes from the status name, so Accepted reads "ChatView.Team.Accepted".
            MessageHandled(AppRuntime.StringTable["ChatView.Team." + status]);
        }

        public void FollowingMessageHandled(string tips)
        {
            MessageHandled(tips);
        }

        void MessageHandled(string tips)
        {
            var buttons = transform.Find("Message/Bg/Buttons").GetComponent<RectTransform>();
            // If the button row is not active, because no buttons were shown or the message was
            // already handled, nothing changes and an earlier result text stays.
            if (!buttons.gameObject.activeSelf)
            {
                return;
            }

            var result = buttons.parent.Find("Result")
                .GetComponent<Text>();
            result.rectTransform.sizeDelta = new Vector2(buttons.sizeDelta.x, 0);
            result.text = tips;
            result.gameObject.SetActive(true);
            buttons.gameObject.SetActive(false);
        }

        public void Event_OnClickButton(Transform t)
        {
            // The name was set to the button's index in ShowButtons, so parsing it gives the index
            // into the array passed there.
            m_onClick?.Invoke(int.Parse(t.name));
        }

        Color GetButtonColor(ButtonType type)
        {
            switch (type)
            {
                case ButtonType.Agree:
                // Follow uses the same colour as Agree.
                case ButtonType.Follow:
                    return m_agreeButtonColor;
                case ButtonType.Refuse:
                    return m_refuseButtonColor;
                // Any other enum value throws.
                default:
                    throw new ArgumentException("Error ButtonType " + type);
            }
        }
    }
}
