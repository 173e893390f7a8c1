/*
 * Shows a popup with a title, an input field and buttons, and reports the pressed button together
 * with the typed text. The Show helpers look up button labels in the string table and find the
 * close button's index. Create loads the prefab and calls Initialize, which wires the callback,
 * the optional multiline layout and the character filter for the chosen content type.
 */
using System;
using System.Linq;
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
	sealed class InputBox : PopupBox
	{
		/// <summary>
		/// Standard adds no filter, PlayerName keeps letters and digits, and UserId keeps digits
		/// and requests a number pad keyboard.
		/// </summary>
		public enum ContentType
		{
			Standard,
			PlayerName,
            UserId,
		}

		[SerializeField]
		float m_multilineWindowHeight = 426f;

		InputField m_inputField;

		public static InputBox ShowOk(string title, string content, string placeholder, Func<int, string, bool> onClose = null, ContentType contentType = ContentType.Standard, bool modelBackgroundCloseBehaviour = true, bool isMultiline = false)
		{
			return Show(title, content, placeholder, new[] { Button.Ok }, Button.Ok, onClose, contentType, modelBackgroundCloseBehaviour, isMultiline);
		}

		/// <summary>
		/// The close button is Cancel here and No in ShowYesNo, while ShowOk uses its only button.
		/// </summary>
		public static InputBox ShowOkCancel(string title, string content, string placeholder, Func<int, string, bool> onClose, ContentType contentType = ContentType.Standard, bool modelBackgroundCloseBehaviour = true, bool isMultiline = false)
		{
			return Show(title, content, placeholder, new[] { Button.Ok, Button.Cancel }, Button.Cancel, onClose, contentType, modelBackgroundCloseBehaviour, isMultiline);
		}

		public static InputBox ShowYesNo(string title, string content, string placeholder, Func<int, string, bool> onClose, ContentType contentType = ContentType.Standard, bool modelBackgroundCloseBehaviour = true, bool isMultiline = false)
		{
			return Show(title, content, placeholder, new[] { Button.Yes, Button.No }, Button.No, onClose, contentType, modelBackgroundCloseBehaviour, isMultiline);
		}

		public static InputBox Show(string title, string content, string placeholder, Button[] buttons, Button closeButton, Func<int, string, bool> onClose, ContentType contentType = ContentType.Standard, bool modelBackgroundCloseBehaviour = true, bool isMultiline = false)
		{
			// The close button must be among buttons; its position there becomes the index passed
			// on.
			var closeButtonIndex = Array.IndexOf(buttons, closeButton);
			if (closeButtonIndex < 0)
				throw new ArgumentException("closeButton is not one of the specified buttons", "closeButton");

			// Labels come from keys such as PopupBox.Ok for Button.Ok.
			var buttonsString = buttons.Select(b => AppRuntime.StringTable["PopupBox." + b]).ToArray();
			return Create(title, content, placeholder, buttonsString, closeButtonIndex, onClose, contentType, modelBackgroundCloseBehaviour, isMultiline);
		}

		public static InputBox Create(string title, string content, string placeholder, string[] buttons, int closeButtonIndex, Func<int, string, bool> onClose, ContentType contentType = ContentType.Standard, bool modelBackgroundCloseBehaviour = true, bool isMultiline = false)
		{
			var window = Load<InputBox>("Prefabs/UI/InputBox.prefab");
			window.Initialize(title, content, placeholder, buttons, closeButtonIndex, onClose, contentType, modelBackgroundCloseBehaviour, isMultiline);
			return window;
		}

		void Initialize(string title, string content, string placeholder, string[] buttons, int closeButton, Func<int, string, bool> onClose, ContentType contentType, bool modelBackgroundCloseBehaviour, bool isMultiline)
		{
			if (string.IsNullOrEmpty(title))
				throw new ArgumentNullException("title");

			// Without onClose the callback returns true; otherwise it passes the pressed index and
			// the field's current text to onClose and returns its result.
			base.Initialize(buttons, closeButton, index => onClose == null || onClose(index, Message), false);
			BackgroundClickable = modelBackgroundCloseBehaviour;

			var titleText = transform.Find("Title").GetComponent<Text>();
			titleText.text = title;

			m_inputField = transform.Find("InputField").GetComponent<InputField>();
			var text = m_inputField.placeholder.GetComponent<Text>();
			if (isMultiline)
			{
				m_inputField.lineType = InputField.LineType.MultiLineNewline;
				var rectTransform = GetComponent<RectTransform>();
				// Only the height changes, to m_multilineWindowHeight (426 by default); the width
				// is kept.
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, m_multilineWindowHeight);
				text.alignment = TextAnchor.UpperLeft;
				m_inputField.textComponent.alignment = TextAnchor.UpperLeft;
			}

			m_inputField.text = content;
			text.text = placeholder;
			if (contentType == ContentType.PlayerName)
				m_inputField.onValidateInput += ValidatePlayerName;
            else if (contentType == ContentType.UserId)
            {
                m_inputField.onValidateInput += ValidateUserId;
                m_inputField.keyboardType = TouchScreenKeyboardType.NumberPad;
            }
		}

		static char ValidatePlayerName(string input, int charIndex, char addedChar)
		{
			// Returning '\0' from onValidateInput makes InputField drop the character;
			// char.IsLetterOrDigit also accepts non-Latin letters, while spaces and punctuation
			// are dropped.
			if (!char.IsLetterOrDigit(addedChar))
				addedChar = '\0';
			return addedChar;
		}

        static char ValidateUserId(string input, int charIndex, char addedChar)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
            if (!char.IsDigit(addedChar))
                addedChar = '\0';
            return addedChar;
        }

		/// <summary>
		/// Reads the field at the moment it is accessed, so the close callback sees the text as it
		/// is when the button is pressed; the field is only set once Initialize has run.
		/// </summary>
		public string Message { get { return m_inputField.text; } }
	}
}
