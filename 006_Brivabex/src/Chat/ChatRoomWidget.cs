/*
 * A chat room list entry built on a player-info widget. Awake finds the toggle and the "Hint" and
 * "Message" children, so it must run before Initialize. Initialize binds the entry to its owning
 * list and room and joins a toggle group. For non-contact rooms it replaces the player portrait
 * and name with a channel icon, a localized channel name and a color. When the toggle is turned
 * on, the room is passed back through the list's OnOpenChatRoom callback.
 */
using Brivabex.App;
using Brivabex.Protocol.Chat;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Chat
{
	internal class ChatRoomWidget : UI.PlayerInfoWidget
	{
		[SerializeField]
		Sprite m_systemIcon;

		[SerializeField]
		Sprite m_worldIcon;

		[SerializeField]
		Sprite m_teamIcon;

		[SerializeField]
		Sprite m_battleIcon;

		[SerializeField]
		Color m_systemNameColor = Color.white;

		[SerializeField]
		Color m_worldNameColor = Color.white;

		[SerializeField]
		Color m_teamNameColor = Color.white;

		[SerializeField]
		Color m_battleNameColor = Color.white;

		ChatRoomList m_chatRoomList;
		ChatDirector.ChatRoomData m_chatRoom;

		Toggle m_toggle;
		Text m_message;
		GameObject m_hint;

		public string Message { get { return m_message.text; } set { m_message.text = value; } }
		public bool IsSelected { get { return m_toggle.isOn; } set { m_toggle.isOn = value; } }
		/// <summary>
		/// The red point is the "Hint" child; this property reads and sets that child's active
		/// flag.
		/// </summary>
		public bool ShowRedPoint { get { return m_hint.gameObject.activeSelf; } set { m_hint.gameObject.SetActive(value); } }

		protected override void Awake()
		{
			base.Awake();

			m_toggle = transform.GetComponent<Toggle>();

			m_hint = transform.Find("Hint").gameObject;
			m_message = transform.Find("Message").GetComponent<Text>();
		}

		public void Initialize(ChatRoomList chatRoomList, ChatDirector.ChatRoomData data, ToggleGroup toggleGroup)
		{
			base.Initialize(data.Player);

			m_chatRoomList = chatRoomList;
			m_chatRoom = data;

			m_toggle.group = toggleGroup;
			// The entry starts unselected; Event_OnSelect only acts while the toggle is on, so
			// this line never opens a room.
			m_toggle.isOn = false;

			name = data.ChatRoom.Uid.ToString();

			var chatRoomType = data.ChatRoom.Uid.Type;

			WithLevel = false;
			// Level is never shown, and gender and tier only for one-to-one contact rooms.
			WithGender = WithTier = chatRoomType == ChatRoomType.Contact;

			// Contact rooms keep the portrait and name that base.Initialize took from data.Player;
			// channel rooms override them.
			if (chatRoomType != ChatRoomType.Contact)
			{
				Sprite icon;
				Color color;

				GetChannelIconAndColor(chatRoomType, out icon, out color);

				Portrait.sprite = icon;
				// The key is built from the enum name, e.g. a World room reads
				// "ChatView.Channel.World".
				Name = AppRuntime.StringTable["ChatView.Channel." + chatRoomType];
				NameColor = color;
				NameTransform.GetComponent<Outline>().enabled = true; 

				// Only channel entries are activated here; a contact entry keeps whatever active
				// state it already had.
				transform.gameObject.SetActive(true);
			}

			Message = data.ChatRoom.LastMessageText;

			// Each newly initialized entry moves to the top of its parent, above the earlier ones.
			transform.SetAsFirstSibling();
		}

		public void GetChannelIconAndColor(ChatRoomType chatRoomType, out Sprite icon, out Color color)
		{
			switch (chatRoomType)
			{
				case ChatRoomType.System:

					icon = m_systemIcon;
					color = m_systemNameColor;
					break;

				case ChatRoomType.World:

					icon = m_worldIcon;
					color = m_worldNameColor;
					break;

				case ChatRoomType.LobbyTeam:

					icon = m_teamIcon;
					color = m_teamNameColor;
					break;

				case ChatRoomType.Battle:

					icon = m_battleIcon;
					color = m_battleNameColor;
					break;

				default:

					// Contact rooms, and any type not listed above, throw; Initialize only calls
					// this for non-contact rooms.
					throw new ArgumentException(chatRoomType.ToString());
			}
		}

		public void Event_OnSelect(bool value)
		{
			// The value argument is not read; the toggle's current state decides, so deselection
			// does nothing.
			if (m_toggle.isOn && m_chatRoomList.OnOpenChatRoom != null)
			{
				m_chatRoomList.OnOpenChatRoom(m_chatRoom);
			}
		}
	}
}
