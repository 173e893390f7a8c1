/*
 * Yield instruction that requests an Android permission and keeps a coroutine waiting until the
 * answer arrives, and longer while a denial message box is still referenced.
 */
using Brivabex.UI;
using UnityEngine;

namespace Brivabex
{
	public class AskForPermission : CustomYieldInstruction
	{
		public bool? Granted { get; private set; }
		private MessageBox m_message;

		public AskForPermission (AndroidHelper.Permission permission, string deniedMessage)
		{
			AndroidHelper.GrantPermission (permission, delegate(bool granted) {
				Granted = granted;
				if (!granted && !string.IsNullOrEmpty (deniedMessage))
					m_message = Brivabex.UI.MessageBox.Show (deniedMessage);
			});
		}
		public override bool keepWaiting {
			get {
				return Granted == null || ((Granted != null) && m_message != null);
			}
		}
		
	}
}
