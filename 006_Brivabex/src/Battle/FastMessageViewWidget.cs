/*
 * Shows incoming quick chat messages in a column of at most three pooled items. AddMessage wraps
 * each message in a MessageData and queues it, handing it a free item at once if the pool has one;
 * Update only advances the message at the head of the queue. When the head's show time runs out,
 * the content tween plays. Its completion callback marks the head Complete, and the next Update
 * dequeues it and either passes its item to the first waiting message or returns the item to the
 * pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Audio;
using Brivabex.Protocol.Battle;
using DG.Tweening;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class FastMessageViewWidget : CmBehaviour
    {
        [Serializable]
        private class TeamColor
        {
            public BattleTeamId Id;
            public Color CampColor = Color.white;
            public Color FrameColor = Color.white;
        }

        [SerializeField]
        private TeamColor[] m_teamColors;

        /// <summary>
        /// Matches the three items put in the pool in Awake; it caps how many messages are on
        /// screen at once.
        /// </summary>
        private const int MaxItemCount = 3;

        [SerializeField]
        private float m_maxShowTime = 3;

        private InBattleWindow m_window;
        private SfxPlayer m_audio;
        private RectTransform m_content;
        private DOTweenAnimation m_animation;

        #region Pool

        private enum MessageStatus
        {
            Queued,
            Show,
            Tween,
            Complete
        }

        private class MessageData
        {
            public Color CampColor;
            public Color CircleColor;
            public Sprite Icon;
            public string CharacterId;
            public string MessageId;

            /// <summary>
            /// Starts as Queued, the enum default, until ShowItem gives the message an item.
            /// </summary>
            public MessageStatus Status;
            public FastMessageItem Item;

            private FastMessageViewWidget m_widget;
            private float m_endShowTime;

            public MessageData(FastMessageViewWidget widget, Color campColor, Color circleColor, Sprite icon,
                string characterId, string messageId)
            {
                m_widget = widget;

                CampColor = campColor;
                CircleColor = circleColor;
                Icon = icon;
                CharacterId = characterId;
                MessageId = messageId;
            }

            /// <summary>
            /// Returns false only once Complete, telling the widget to dequeue this message. A Show
            /// message past its end time starts the shared tween, but only if that tween is not
            /// already playing; all other states just wait.
            /// </summary>
            public bool Update()
            {
                switch (Status)
                {
                    case MessageStatus.Show:
                        if (m_endShowTime < Time.time)
                        {
                            if (!m_widget.m_animation.CmIsPlaying())
                            {
                                OnTweenStart();
                            }
                        }
                        return true;
                    case MessageStatus.Complete:
                        return false;
                    default:
                        return true;
                }
            }

            public void ShowItem(FastMessageItem item)
            {
                Item = item;
                Item.ShowMessage(CampColor, CircleColor, Icon, MessageId);
                m_widget.m_audio.PlayDontInterrupt(CharacterId, MessageId);

                Status = MessageStatus.Show;
                // Each shown message stays for m_maxShowTime seconds, so with the default of 3 a
                // message shown at time 10 may start leaving after 13.
                m_endShowTime = Time.time + m_widget.m_maxShowTime;
            }

            public void EndShowItem()
            {
                // Setting the end time to zero makes the next Update treat the show time as
                // already past.
                m_endShowTime = 0;
            }

            private void OnTweenStart()
            {
                m_widget.m_animation.DORestart(false);
                Status = MessageStatus.Tween;
            }

            public void OnTweenComplete()
            {
                Item.SetLastSibling();
                Status = MessageStatus.Complete;
            }
        }

        private Queue<MessageData> m_messageQueue = new Queue<MessageData>();
        private Queue<FastMessageItem> m_itemPool = new Queue<FastMessageItem>();

        #endregion

        private void Awake()
        {
            m_audio = transform.GetComponent<SfxPlayer>();
            m_content = transform.Find("Viewport/Content").GetComponent<RectTransform>();
            m_animation = m_content.GetComponent<DOTweenAnimation>();

            m_itemPool.Enqueue(m_content.Find("FirstMessage").GetComponent<FastMessageItem>());
            m_itemPool.Enqueue(m_content.Find("SecondMessage").GetComponent<FastMessageItem>());
            m_itemPool.Enqueue(m_content.Find("ThirdMessage").GetComponent<FastMessageItem>());
        }

        public void Initialize(InBattleWindow window, IEnumerable<Character> characters)
        {
            m_window = window;

            var characterIds = characters.Cast<Character>().Select(character => character.Template.Id).ToArray();
            m_audio.Initialize(characterIds);
        }

        private void Update()
        {
            if (m_messageQueue.Count > 0)
            {
                var message = m_messageQueue.Peek();
                if (!message.Update())
                {
                    m_messageQueue.Dequeue();
                    // If three or more messages remain, the one at index 2 is the first without an
                    // item. With four queued, for example, the first three hold items and the
                    // fourth waits; when the head leaves, the fourth is at index 2 and takes the
                    // freed item.
                    if (m_messageQueue.Count >= MaxItemCount)
                    {
                        m_messageQueue.ElementAt(MaxItemCount - 1).ShowItem(message.Item);
                    }
                    else
                    {
                        m_itemPool.Enqueue(message.Item);
                    }
                }
            }
        }

        // external interface
        public void AddMessage(BattleTeamId id, string characterId, string messageId)
        {
            var icon = m_window.LoadPortraitSprite(characterId);

            var teamColor = m_teamColors.First(c => c.Id == id);

            var data = new MessageData(this, teamColor.CampColor, teamColor.FrameColor, icon, characterId, messageId);
            if (m_itemPool.Count > 0)
            {
                data.ShowItem(m_itemPool.Dequeue());
            }

            m_messageQueue.Enqueue(data);
            // Once the queue reaches three, the head's show time is cut short so its tween starts
            // on the next Update instead of after its full time.
            if (m_messageQueue.Count >= MaxItemCount)
            {
                m_messageQueue.Peek().EndShowItem();
            }
        }

        // Inspector callback
        public void Event_OnTweenAnimationComplete()
        {
            // Peek takes the head as the message whose tween just ended; the content position is
            // reset before that message's item is hidden and moved to the end.
            m_content.anchoredPosition = Vector2.zero;
            m_messageQueue.Peek().OnTweenComplete();
        }
    }
}
