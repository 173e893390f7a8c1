/*
 * Slides a chat panel with a room list and a message list in and out using the "Show" and "Hide"
 * DOTween animations on its "Root" child, behind a "Bg" mask. m_state records the phase. Show and
 * Hide start an animation and then wait frame by frame until Event_OnShowAnimationComplete or
 * Event_OnHideAnimationComplete sets the final state. ShowImmediate and HideImmediate stop any
 * running animation, snap Root to the end position, and set the state directly.
 */
using Brivabex.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Brivabex.Chat
{
	internal class ChatWindow : UI.Window
	{
		public enum WindowState
		{
			Hide,
			ShowSliding,
			Show,
			HideSliding
		}

		WindowState m_state;
		RectTransform m_root;
		GameObject m_mask;

		DOTweenAnimation m_showAnimation;
		DOTweenAnimation m_hideAnimation;
		Vector2 m_showPosition;
		Vector2 m_hidePosition;

		ChatRoomList m_rooms;
		ChatMessageList m_messages;

		public event Action OnClose;

		void Awake()
		{
			m_mask = transform.Find("Bg").gameObject;
			m_root = transform.Find("Root").GetComponent<RectTransform>();

			var animations = m_root.GetComponents<DOTweenAnimation>();
			// First throws if no animation with the id "Show" exists, and the same holds for
			// "Hide".
			m_showAnimation = animations.First(a => a.id == "Show");
			m_hideAnimation = animations.First(a => a.id == "Hide");
			// The animation end values become the fixed shown and hidden positions that the
			// immediate methods snap to.
			m_showPosition = (Vector2)m_showAnimation.endValueV3;
			m_hidePosition = (Vector2)m_hideAnimation.endValueV3;

			m_rooms = m_root.Find("Rooms").GetComponent<ChatRoomList>();
			m_messages = m_root.Find("Messages").GetComponent<ChatMessageList>();

			if(UIRoot.GetInstance(true).HasNotch)
			{
				transform.GetComponent<RectTransform>().anchoredPosition += NotchOffset;
			}
		}

		public IEnumerator Show()
		{
			if (m_showAnimation.CmIsPlaying())
				m_showAnimation.CmRewind();

			// A running slide-out is finished before the slide-in restarts, so the two tweens
			// never run together.
			if (m_hideAnimation.CmIsPlaying())
				m_hideAnimation.CmComplete(false);

			m_state = WindowState.ShowSliding;

			m_mask.SetActive(true);
			m_showAnimation.CmRestart();

			// The wait also ends if ShowImmediate sets Show while this coroutine is waiting.
			while (m_state != WindowState.Show)
			{
				yield return null;
			}
		}

		public IEnumerator Hide()
		{
			// A hide requested during slide-in waits until the window is fully shown. If the
			// window stays hidden, this loop never ends.
			while (m_state != WindowState.Show)
			{
				yield return null;
			}

			m_state = WindowState.HideSliding;

			m_hideAnimation.CmRestart();

			while (m_state != WindowState.Hide)
			{
				yield return null;
			}
		}

		public void ShowImmediate()
		{
			if (m_showAnimation.CmIsPlaying())
				m_showAnimation.CmComplete(false);

			if (m_hideAnimation.CmIsPlaying())
				m_hideAnimation.CmRewind();

			m_root.anchoredPosition = m_showPosition;
			m_mask.SetActive(true);

			m_state = WindowState.Show;
		}

		public void HideImmediate()
		{
			if (m_showAnimation.CmIsPlaying())
				m_showAnimation.CmRewind();

			if (m_hideAnimation.CmIsPlaying())
				m_hideAnimation.CmComplete(false);

			m_root.anchoredPosition = m_hidePosition;
			m_mask.SetActive(false);

			m_state = WindowState.Hide;
		}

		public ChatRoomList Rooms { get { return m_rooms; } }
		public ChatMessageList Messages { get { return m_messages; } }

		public void Event_OnShowAnimationComplete() { m_state = WindowState.Show; }
		/// <summary>
		/// The mask stays on for the whole slide-out and is turned off only when it ends.
		/// </summary>
		public void Event_OnHideAnimationComplete() { m_mask.SetActive(false); m_state = WindowState.Hide; }
		/// <summary>
		/// Background clicks raise OnClose only when the window is fully shown, not while it is
		/// sliding.
		/// </summary>
		public void Event_OnModelBackgroundClick() { if(OnClose != null && m_state == WindowState.Show) OnClose(); }
	}
}
