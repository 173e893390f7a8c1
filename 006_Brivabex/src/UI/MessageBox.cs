using System;
using System.Linq;
using UnityEngine.UI;
using Brivabex.App;

namespace Brivabex.UI
{
	class MessageBox : PopupBox
	{
		public static MessageBox Show(string message, PopupBox.Button button = PopupBox.Button.Ok, Action<int> onClose = null,
			string title = null, bool topmost = false)
		{
			// The single button also acts as the close button, so Esc or a background click
			// reports index 0.
			return MessageBox.Show(message, new[] { button }, button, onClose, title, topmost);
		}

		public static MessageBox ShowOkCancel(string message, Action<int> onClose = null, string title = null, bool topmost = false)
		{
			// Cancel, at index 1, is what Esc and a background click report.
			return MessageBox.Show(message, new[] { PopupBox.Button.Ok, PopupBox.Button.Cancel }, PopupBox.Button.Cancel, onClose, title, topmost);
		}

		public static MessageBox ShowYesNo(string message, Action<int> onClose = null, string title = null, bool topmost = false)
		{
			return MessageBox.Show(message, new[] { PopupBox.Button.Yes, PopupBox.Button.No }, PopupBox.Button.No, onClose, title, topmost);
		}

		public static MessageBox Show(string message, PopupBox.Button[] buttons, PopupBox.Button closeButton, Action<int> onClose = null, string title = null, bool topmost = false)
		{
			// The close button must appear in the list, and its position is what gets reported.
			var closeButtonIndex = Array.IndexOf(buttons, closeButton);
			if (closeButtonIndex < 0)
				throw new ArgumentException("closeButton is not one of the specified buttons", "closeButton");

			// Labels are looked up as "PopupBox." plus the enum name, such as "PopupBox.Ok".
			var localizedButtons = buttons.Select(b => AppRuntime.StringTable["PopupBox." + b]).ToArray();
			return MessageBox.Create(message, localizedButtons, closeButtonIndex, onClose, title: title, topmost: topmost);
		}

		/// <summary>
		/// The last button is the close button, as with Cancel and No in the Show forms, so Esc or
		/// a background click reports its index.
		/// </summary>
		public static MessageBox Create(string message, string[] buttons, Action<int> onOp = null)
		{
			return MessageBox.Create(message, buttons, buttons.Length - 1, onOp);
		}

		public static MessageBox Create(string message, string[] buttons, int closeButtonIndex, Action<int> onClose,
			bool modelBackgroundCloseBehaviour = true, string title = null, bool topmost = false)
		{
			var popupBox = Window.Load<MessageBox>("Prefabs/UI/MessageBox.prefab");
			popupBox.Initialize(title, message, buttons, closeButtonIndex, onClose, topmost);

			// model background close behaviour of some MessageBox is special.
			// i.e. clicking model background of TapToContinue creates a login page, but esc does not.
			// so there needs a explicit parameter to control close button behaviour.
			// will not create a overload to emphasize that.
			if (!modelBackgroundCloseBehaviour)
				popupBox.BackgroundClickable = false;

			return popupBox;
		}


		void Initialize(string title, string message, string[] buttons, int closeButton, Action<int> onClose, bool topmost)
		{
			// An empty message is rejected as well as a null one.
			if (string.IsNullOrEmpty(message))
				throw new ArgumentNullException("message");

			// The wrapper always returns true, so every button disposes the box after onClose
			// runs.
			Initialize(buttons, closeButton, buttonIndex =>
			{
				if (onClose != null)
					onClose(buttonIndex);
				return true;
			}, topmost);
			
			var titleText = transform.Find("Title").GetComponent<Text>();
			titleText.text = title;
			var text = transform.Find("Text").GetComponent<Text>();
			text.WrapNewLine(message);
		}
	}
}
