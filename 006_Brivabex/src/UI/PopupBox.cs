/*
 * Base for popup dialogs with one to three labelled buttons and a close callback. Initialize
 * checks the counts, stores the callback and labels the matching button group. Esc and background
 * clicks report the close button's index, and a button click reports its own. The callback's
 * return value decides whether the box closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
	abstract class PopupBox : PopupWindow
	{
		public enum Button { Ok, Cancel, Yes, No, Confirm, Submit, Retry, Abort, ISee }

		int m_closeButton;
		/// <summary>
		/// Returns true to let the box close; false keeps it open.
		/// </summary>
		Func<int, bool> m_onClose;
		int? m_buttonIndex;
		/// <summary>
		/// Throws until a button or a close action has been reported.
		/// </summary>
		public int ButtonIndex { get { return m_buttonIndex.Value; } }

		protected PopupBox() { }

		protected void Initialize(string[] buttons, int closeButton, Func<int, bool> onClose, bool topmost = false)
		{
			if (buttons.Length == 0 || buttons.Length > 3)
				throw new ArgumentOutOfRangeException("buttons", "The buttons count of message box should be in [1, 3]");

			if (closeButton < 0 || closeButton >= buttons.Length)
				throw new ArgumentOutOfRangeException("closeButton");

			m_closeButton = closeButton;
			m_onClose = onClose;

			Topmost = topmost;

			// Child names encode the count: two buttons use ButtonGroup2 with Button0 and Button1.
			var buttonGroup = transform.Find(string.Format("ButtonGroup{0}", buttons.Length));
			buttonGroup.gameObject.SetActive(true);
			for (int i = 0; i < buttons.Length; ++i)
			{
				var buttonText = buttonGroup.Find(string.Format("Button{0}/Text", i)).GetComponent<Text>();
				buttonText.text = buttons[i];
			}
		}

		protected override void OnClickClose()
		{
			if (ReportCloseButton())
				base.OnClickClose();
		}

		bool ReportCloseButton()
		{
			m_buttonIndex = m_closeButton;
			return m_onClose == null || m_onClose(m_closeButton);
		}

		protected override void OnClickModelBackground()
		{
			if (ReportCloseButton())
				base.OnClickModelBackground();
		}

		public void Event_OnClickButton(int buttonIndex)
		{
			m_buttonIndex = buttonIndex;
			var result = false;
			if (m_onClose != null)
				result = m_onClose(buttonIndex);
			if (result)
				Dispose();
		}
	}
}
