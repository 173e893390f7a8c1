/*
 * Lets the player pick and send a quick chat message. Initialize builds one group per configured
 * group for the team, using the cat or mouse messages, and names each item after its message id.
 * Pressing the button toggles the list, a later touch closes it, and clicking an item raises
 * OnSendMessage with that id. UpdateMessageCd drives a cooldown overlay, and while the overlay is
 * visible the button only plays a cooldown sound.
 */
using System;
using System.Linq;
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Protocol.Battle;
using UnityEngine;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    internal class FastMessageSendWidget : CmBehaviour
    {
        private Image m_messageButtonCd;

        private GameObject m_messageItemRoot;
        private Transform m_messageGroupRoot;
        private GameObject m_messageGroupItemPrefab;
        private GameObject m_messageItemPrefab;

        public event Action<string> OnSendMessage;

        private SfxPlayer m_audio;

        private bool m_pointerDown;

        private void Awake()
        {
            m_messageButtonCd = transform.Find("Cd").GetComponent<Image>();

            m_messageItemRoot = transform.Find("FastMessages").gameObject;
            m_messageGroupRoot = m_messageItemRoot.transform.Find("Groups");
            m_messageGroupItemPrefab = m_messageItemRoot.transform.Find("GroupItem").gameObject;
            m_messageItemPrefab = m_messageItemRoot.transform.Find("MessageItem").gameObject;

            // Both the cooldown overlay and the message list start hidden; copies of the group and
            // message templates are explicitly activated when created.
            m_messageButtonCd.gameObject.SetActive(false);
            m_messageItemRoot.gameObject.SetActive(false);
        }

        public void Initialize(BattleTeamId teamId, bool isCat)
        {
            var team = Brivabex.Protocol.DataConfig.Battle.QuickChatMessageTeams.FirstOrDefault(t => t.Id == teamId);
            foreach (var group in team.Groups)
            {
                CreateMessageGroup(isCat ? group.CatMessages : group.MouseMessages);
            }
        }

        private void CreateMessageGroup(string[] messages)
        {
            var groupObject = Instantiate(m_messageGroupItemPrefab, m_messageGroupRoot);
            groupObject.SetActive(true);

            for (var i = 0; i < messages.Length; i++)
            {
                var itemObject = Instantiate(m_messageItemPrefab, groupObject.transform);
                // The spacing line is shown for every item but the first in a group, so lines only
                // sit between messages.
                itemObject.transform.Find("SpacingLine").gameObject.SetActive(i > 0);
                var messageText = AppRuntime.StringTable[$"InBattleWindow.FastMessage.{messages[i]}"];
                itemObject.transform.Find("Text").GetComponent<Text>().text = messageText;
                // The item's name carries the message id, which Event_OnClickFastMessageItem later
                // reads back from the clicked transform.
                itemObject.name = messages[i];

                itemObject.SetActive(true);
            }
        }

        public void InitializeAudio(SfxPlayer audio)
        {
            m_audio = audio;
        }

        private void Update()
        {
            // While the list is open, any touch that begins closes it, except while the button is
            // held down, so the press that opened the list does not close it again at once.
            if (m_messageItemRoot.gameObject.activeSelf && !m_pointerDown && Input.touchCount > 0)
            {
                foreach (var touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        m_messageItemRoot.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }

        // Inspector callback
        public void Event_OnPointerDownShowFastMessage()
        {
            if (!m_messageButtonCd.gameObject.activeSelf)
            {
                m_pointerDown = true;
                m_messageItemRoot.gameObject.SetActive(!m_messageItemRoot.gameObject.activeSelf);
            }
            else
            {
                // During cooldown the press leaves the list alone and plays the Chat/ChatCd sound
                // instead.
                m_audio.PlayDontInterrupt("Chat", "ChatCd");
            }
        }

        // Inspector callback
        public void Event_OnPointerUpShowFastMessage()
        {
            m_pointerDown = false;
        }

        // Inspector callback
        public void Event_OnClickFastMessageItem(Transform t)
        {
            if (OnSendMessage != null)
            {
                OnSendMessage(t.name);
            }
        }

        public void UpdateMessageCd(float? cd)
        {
            m_messageButtonCd.gameObject.SetActive(cd != null);
            if (cd != null)
            {
                // A null cooldown hides the overlay; otherwise the fill is one minus the value, so
                // a cd of 0.25 gives a fill of 0.75.
                m_messageButtonCd.fillAmount = 1 - cd.Value;
            }
        }
    }
}
