/*
 * Lists chat rooms in a scroll view, split into a sticky section and a normal section. A dividing
 * line between them shows only while the sticky section has entries. All room widgets share one
 * ToggleGroup, and opening a room selects its widget. Header button clicks are raised as events.
 */
using System;
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Chat
{
    class ChatRoomList : CmBehaviour
    {
        [SerializeField] ChatRoomWidget m_chatRoomWidgetPrefab;

        public event Action OnOpenFollowerChatRoom;
        public event Action OnCloseChatRoom;
        public Action<ChatDirector.ChatRoomData> OnOpenChatRoom;

        ToggleGroup m_toggleGroup;
        Transform m_stickyRoot;
        Transform m_unstickyRoot;
        Transform m_cuttingLine;

        void Awake()
        {
            var content = transform.Find("ScrollView/Viewport/Content");
            m_toggleGroup = content.GetComponent<ToggleGroup>();
            m_stickyRoot = content.Find("Sticky");
            m_cuttingLine = content.Find("Line");
            m_unstickyRoot = content.Find("Normal");
        }

        public ChatRoomWidget AddChatRoom(ChatDirector.ChatRoomData chatRoom)
        {
            // The room's IsSticky flag decides which section gets the new widget.
            var root = chatRoom.IsSticky ? m_stickyRoot : m_unstickyRoot;
            var ret = Instantiate(m_chatRoomWidgetPrefab, root);
            // Sharing the content's ToggleGroup lets at most one room toggle be on at a time.
            ret.Initialize(this, chatRoom, m_toggleGroup);
            ToggleCuttingLine();
            return ret;
        }

        public void OpenChatRoom(ChatDirector.ChatRoomData chatRoom)
        {
            chatRoom.Widget.IsSelected = true;
        }

        public void RemoveChatRoom(ChatDirector.ChatRoomData chatRoom)
        {
            // DestroyImmediate, unlike Destroy, removes the child at once, so the childCount in
            // ToggleCuttingLine already leaves out the removed widget.
            DestroyImmediate(chatRoom.Widget.gameObject);
            ToggleCuttingLine();
        }

        void ToggleCuttingLine()
        {
            // The line is shown only while at least one sticky room exists.
            m_cuttingLine.gameObject.SetActive(m_stickyRoot.childCount > 0);
        }

        public void Event_OnOpenFollowerChatRoomClick()
        {
            OnOpenFollowerChatRoom?.Invoke();
        }

        public void Event_OnCloseChatRoomClick()
        {
            OnCloseChatRoom?.Invoke();
        }
    }
}
