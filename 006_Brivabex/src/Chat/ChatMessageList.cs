/*
 * Shows one chat room's messages and its input box. Reset clears the content, stores the room,
 * sizes the scroll view according to whether the room is read-only, and starts the send-button
 * cooldown display. AddChatMessags sorts each message by content type. Text, invitation, follower
 * and like messages create a ChatMessageItem through CreateMessage, which also inserts a date
 * divider whenever the calendar day changes. Invitation receipts and expiries only update
 * invitation items already shown. Items and dividers are queued in the order they are added, so
 * RemoveMessage trims from the oldest end. User actions are raised as events for the owner to
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using DG.Tweening;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Chat
{
    class ChatMessageList : CmBehaviour
    {
        public event Action<string> OnSendMessage;
        public event Action<ulong> OnClickPlayer;
        public event Action<ChatDirector.ChatMessageData, bool> OnAcceptTeamInvitation;
        public event Action<ChatDirector.ChatMessageData> OnFollowUser;

        ScrollRect m_scrollRect;
        RectTransform m_scrollTransform;
        Transform m_content;
        ChatMessageItem m_messageItemPrefab;
        GameObject m_timestampPrefab;
        InputField m_input;
        Button m_sendButton;
        Text m_sendButtonText;
        CmTween m_scrollTween;
        /// <summary>
        /// Cooldown length in milliseconds: the configured world chat cooldown plus m_extraSendCd.
        /// </summary>
        uint m_sendWorldMessageCd;

        /// <summary>
        /// Items in the order they were created. RemoveMessage only ever removes from the head of
        /// this queue.
        /// </summary>
        Queue<ChatMessageItem> m_messageItems = new Queue<ChatMessageItem>();
        /// <summary>
        /// Date dividers in creation order, each paired with its calendar date.
        /// </summary>
        Queue<TimestampTip> m_timestampTips = new Queue<TimestampTip>();
        /// <summary>
        /// Time of the most recently created item. Only its Date part is compared, to decide
        /// whether the next item needs a divider.
        /// </summary>
        DateTime m_lastMessageDate;
        /// <summary>
        /// Start of the running send cooldown, or null when there is none.
        /// </summary>
        DateTime? m_cdStartTime;
        ChatDirector.ChatRoomData m_chatRoom;

        /// <summary>
        /// Extra milliseconds added to the configured cooldown.
        /// </summary>
        [SerializeField] uint m_extraSendCd = 500;
        /// <summary>
        /// Bottom inset of the scroll view when the input box is shown; m_bottomWithoutInput is
        /// used when it is hidden.
        /// </summary>
        [SerializeField] float m_bottomWithInput = 86;
        [SerializeField] float m_bottomWithoutInput = 12;

        void Awake()
        {
            m_scrollRect = transform.Find("ScrollView")
                .GetComponent<ScrollRect>();
            m_scrollTransform = m_scrollRect.GetComponent<RectTransform>();
            m_content = m_scrollTransform.Find("Viewport/Content");

            m_messageItemPrefab = transform.Find("Prefabs/ChatMessageItem")
                .GetComponent<ChatMessageItem>();
            m_timestampPrefab = transform.Find("Prefabs/Timestamp").gameObject;

            var inputBox = transform.Find("InputBox");
            m_input = inputBox.Find("InputField")
                .GetComponent<InputField>();
            m_input.characterLimit = (int)DataConfig.User.Chat.MaxMessageContentLength;
            m_sendButton = inputBox.Find("ButtonSend")
                .GetComponent<Button>();
            m_sendButtonText = m_sendButton.transform.Find("Text")
                .GetComponent<Text>();
            m_sendButtonText.text = AppRuntime.StringTable["ChatView.Send"];

            // For example, a configured 3000 plus the default 500 gives a 3500 ms cooldown.
            m_sendWorldMessageCd = DataConfig.User.Chat.WorldChatCooldownDuration + m_extraSendCd;
        }

        protected override void OnDispose()
        {
            // Stops any scroll tween that is still running before the base dispose.
            DisposableObject.SafeDispose(ref m_scrollTween);
            base.OnDispose();
        }

        public void Reset(ChatDirector.ChatRoomData chatRoom)
        {
            // Clears the previous room's items and dividers before the new room is stored and
            // shown.
            ClearMessages();
            m_chatRoom = chatRoom;
            ResetView(chatRoom);
            ResetSendButtonCD();
        }

        void ResetView(ChatDirector.ChatRoomData chatRoom)
        {
            var hasInputBox = !chatRoom.IsReadonly;
            var bottom = hasInputBox ? m_bottomWithInput : m_bottomWithoutInput;
            // The height leaves m_bottomWithoutInput as a top margin above the bottom inset. For
            // example, with a height of 600 a read-only room gives 600-12-12 = 576 at inset 12,
            // and a writable room gives 600-12-86 = 502 at inset 86.
            var height = GetComponent<RectTransform>().sizeDelta.y
                - m_bottomWithoutInput - bottom;

            m_scrollTransform.SetInsetAndSizeFromParentEdge(
                RectTransform.Edge.Bottom,
                bottom,
                height
            );

            transform.Find("InputBox").gameObject.SetActive(hasInputBox);
        }

        public void ResetInputField()
        {
            // Clears the typed text and reads the room's cooldown state again.
            m_input.text = null;
            ResetSendButtonCD();
        }

        void ResetSendButtonCD()
        {
            // The cooldown applies only when the room reports one; otherwise m_cdStartTime becomes
            // null and no polling starts.
            m_cdStartTime = m_chatRoom.HasSendMessageCd ? m_chatRoom.SendMessageCdStartTime : null;
            if (m_cdStartTime != null)
            {
                // Polls at once and then every 0.1 s. RefreshSendButtonStatus cancels the polling
                // itself when the cooldown ends.
                InvokeRepeating(nameof(RefreshSendButtonStatus), 0f, 0.1f);
            }
        }

        void RefreshSendButtonStatus()
        {
            if (m_cdStartTime != null)
            {
                var duration = ServerTimeHelper.UtcNow - m_cdStartTime;
                // While the cooldown runs, the button is disabled and shows the remaining seconds
                // rounded up. For example, 3500 ms with 1200 ms elapsed leaves 2300 ms, which is
                // shown as 3.
                if (duration.Value.TotalMilliseconds < m_sendWorldMessageCd)
                {
                    m_sendButton.interactable = false;
                    var seconds = Mathf.CeilToInt(
                        (m_sendWorldMessageCd - (float)duration.Value.TotalMilliseconds) / 1000
                    );
                    m_sendButtonText.text = string.Format(AppRuntime.StringTable["ChatView.SendCd"], seconds);
                    return;
                }

                // The cooldown is over: clear it, stop polling, and fall through to restore the
                // button.
                m_cdStartTime = null;
                CancelInvoke(nameof(RefreshSendButtonStatus));
            }

            // Also reached when no cooldown was running, so the button always ends up enabled with
            // its normal label.
            m_sendButtonText.text = AppRuntime.StringTable["ChatView.Send"];
            m_sendButton.interactable = true;
        }

        /// <param name="force">忽略动画</param>
        void ResetScrollView(bool force = true)
        {
            // A normalized vertical position of 0 is the bottom of the scroll view. The forced
            // path jumps there at once; the other path animates there over 0.1 s.
            if (force)
            {
                if (m_content == null)
                {
                    this.LogError("#3582 m_content is Null ! {0}, {1}", this, Disposed);
                    return;
                }
                // Unity layout is rebuilt later by default, so without this the content size would
                // not yet include the items just added and the jump would use the old height.
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_content.GetComponent<RectTransform>());
                m_scrollRect.verticalNormalizedPosition = 0;
            }
            else
            {
                // Ends any earlier tween so that two tweens do not drive the position at the same
                // time.
                DisposableObject.SafeDispose(ref m_scrollTween);
                m_scrollTween = DOTween.To(
                        () => m_scrollRect.verticalNormalizedPosition,
                        (v) => m_scrollRect.verticalNormalizedPosition = v,
                        0,
                        0.1f
                    )
                    ;
            }
        }

        public void RemoveMessage(ulong sequence)
        {
            // Removes items from the oldest end while their sequence is at most the given one, and
            // stops at the first item with a higher sequence.
            while (m_messageItems.Count > 0 && m_messageItems.Peek().Data.Message.Sequence <= sequence)
            {
                var messageItem = m_messageItems.Dequeue();
                Destroy(messageItem.gameObject);
            }

            // 同时检查过期的时间戳
            if (m_timestampTips.Count <= 0)
            {
                return;
            }

            // Only the oldest divider is examined, so each call removes at most one divider. It
            // goes when no items remain or when its date differs from the local date of the new
            // oldest item.
            var tip = m_timestampTips.Peek();
            if (m_messageItems.Count <= 0)
            {
                Destroy(m_timestampTips.Dequeue().Tip);
            }
            else
            {
                var head = m_messageItems.Peek();
                if (tip.Date != ServerTimeHelper.ToLocalTime(head.Data.Message.Timestamp).Date)
                {
                    Destroy(m_timestampTips.Dequeue().Tip);
                }
            }
        }

        public void ClearMessages()
        {
            // Destroys every child of the content, including dividers; the queues are then cleared
            // to match.
            foreach (Transform t in m_content)
            {
                Destroy(t.gameObject);
            }
            m_messageItems.Clear();
            m_timestampTips.Clear();
            // The default value lets the next message's date differ from it, so that message
            // normally gets a divider again.
            m_lastMessageDate = default;
        }

        public void InvitationMessageHandled(ulong sequence, TeamInvitationStatus status)
        {
            // Linear search by sequence. A missing item only logs a warning.
            var message = m_messageItems.FirstOrDefault(x => x.Data.Message.Sequence == sequence);
            if (message)
            {
                message.InvitationMessageHandled(status);
            }
            else
            {
                this.LogWarning("Cannot find invitation message #{0} to change status {1}", sequence, status);
            }
        }

        public void Event_OnClickSendMessage()
        {
            // Whitespace-only input is rejected with a tip and the field is cleared. Otherwise the
            // untrimmed text is raised, and the field is left as is; ResetInputField clears it.
            if (string.IsNullOrEmpty(m_input.text.Trim()))
            {
                TipsBox.Show(AppRuntime.StringTable["ChatView.InputIsEmpty"]);
                m_input.text = null;
                return;
            }

            OnSendMessage?.Invoke(m_input.text);
        }

        public void AddChatMessags(IEnumerable<ChatDirector.ChatMessageData> messages, bool forceResetScrollView)
        {
            foreach (var message in messages)
            {
                AddChatMessage(message);
            }

            // Scrolls once, after the whole batch has been added.
            ResetScrollView(forceResetScrollView);
        }

        void AddChatMessage(ChatDirector.ChatMessageData m)
        {
            switch (m.Message.Content.Type)
            {
                case ChatContentType.Text:
                    AddTextMessage(m);
                    break;
                case ChatContentType.TeamInvitation:
                    AddInvitationMessage(m);
                    break;
                case ChatContentType.TeamInvitationReceipt:
                    // A receipt is applied only when its sender is the current user. It marks the
                    // invitation named by InvitationSequence as accepted or refused.
                    if (m.Sender.UserId == AppRuntime.User.Entity.UserId)
                    {
                        var status = m.Message.Content.AcceptTeamInvitation.Value ?
                            TeamInvitationStatus.Accepted
                            : TeamInvitationStatus.Refused;
                        InvitationMessageHandled(m.Message.Content.InvitationSequence.Value, status);
                    }
                    break;
                case ChatContentType.TeamInvitationExpire:
                    // An expiry marks each invitation in SameTeamInvitations as Invalid.
                    foreach (var x in m.SameTeamInvitations)
                    {
                        InvitationMessageHandled(x.Message.Sequence, TeamInvitationStatus.Invalid);
                    }
                    break;
                case ChatContentType.ContactFollower:
                    AddContactFollowerMessage(m);
                    break;
                case ChatContentType.LikePlayer:
                    AddLikePlayerMessage(m);
                    break;
                default:
                    // Any content type not listed throws.
                    throw new ArgumentException(m.Message.Content.Type.ToString());
            }
        }

        void AddTextMessage(ChatDirector.ChatMessageData m)
        {
            m.Widget = CreateMessage(m);
            m.Widget.SetContent(m.Message.Content.Text);
            m.Widget.ResizeMessageItem();
        }

        void AddInvitationMessage(ChatDirector.ChatMessageData m)
        {
            m.Widget = CreateMessage(m);
            var content = AppRuntime.StringTable["ChatView.Invitation." + m.Message.Content.LobbyTeamUid.Type];
            var message = AppRuntime.StringTable["ChatView.Invitation"];
            m.Widget.SetContent(string.Format(message, content), true);
            // Answer buttons appear only on invitations the user did not send; a null sender
            // counts as someone else.
            if (m.Sender is null || !m.Sender.IsSelf())
            {
                m.Widget.ShowButtons(new[]
                {
                    ChatMessageItem.ButtonType.Agree,
                    ChatMessageItem.ButtonType.Refuse,
                }, (int index) => {
                    // Index 0 is Agree, so true means the invitation was accepted.
                    OnAcceptTeamInvitation?.Invoke(m, index == 0);
                });
            }
            m.Widget.ResizeMessageItem();
        }

        void AddContactFollowerMessage(ChatDirector.ChatMessageData m)
        {
            m.Widget = CreateMessage(m);
            m.Widget.SetContent(string.Format(
                AppRuntime.StringTable["ChatView.ContactFollower"],
                m.Follower.DisplayName
            ), true);
            // If the user already follows, a tip replaces the Follow button.
            if (m.Follower.IsFollowing())
            {
                m.Widget.SetHandledTips(AppRuntime.StringTable["ChatView.Tips.AlreadyFollowing"]);
            }
            else
            {
                m.Widget.ShowButtons(
                    new[] {ChatMessageItem.ButtonType.Follow},
                    (int index) => {
                        // There is only one button, so the index is ignored.
                        OnFollowUser?.Invoke(m);
                    }
                );
            }
            m.Widget.ResizeMessageItem();
        }

        void AddLikePlayerMessage(ChatDirector.ChatMessageData m)
        {
            m.Widget = CreateMessage(m);
            m.Widget.SetContent(string.Format(
                AppRuntime.StringTable["ChatView.LikePlayer"],
                m.Liker.DisplayName
            ), true);
            m.Widget.ResizeMessageItem();
        }

        ChatMessageItem CreateMessage(ChatDirector.ChatMessageData data)
        {
            var time = data.Time;
            // Compares calendar dates, so the first message after a clear, or the first of a new
            // day, gets a divider. Today's messages show the today label; others show month and
            // day.
            if (m_lastMessageDate.Date != time.Date)
            {
                // append timestamp tip
                var go = Instantiate(m_timestampPrefab, m_content);
                go.SetActive(true);
                var text = go.transform.Find("Text")
                    .GetComponent<Text>();
                if (time.Date == ServerTimeHelper.LocalNow.Date)
                {
                    text.text = AppRuntime.StringTable["ChatView.Todaystamp"];
                }
                else
                {
                    text.text = string.Format(AppRuntime.StringTable["ChatView.Daystamp"], time.Month, time.Day);
                }

                // The date is stored so that RemoveMessage can tell when the divider no longer
                // matches the oldest item.
                m_timestampTips.Enqueue(new TimestampTip(time.Date, go));
            }

            var messageItem = Instantiate(m_messageItemPrefab, m_content);
            messageItem.Initialize(data);
            // A click on a portrait is forwarded as that player's user id.
            messageItem.PlayerInfoWidget
                .OnClickPortrait += (widget) => {
                    OnClickPlayer?.Invoke(widget.Player.UserId);
                }
                ;

            m_messageItems.Enqueue(messageItem);
            m_lastMessageDate = time;
            return messageItem;
        }

        /// <summary>
        /// Pairs a divider object with the calendar date it labels.
        /// </summary>
        class TimestampTip
        {
            public DateTime Date;
            public GameObject Tip;

            public TimestampTip(DateTime date, GameObject tip)
            {
                Date = date;
                Tip = tip;
            }
        }
    }
}
