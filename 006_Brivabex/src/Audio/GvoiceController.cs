/*
 * Joins a real-time voice room when Initialize is called and keeps the voice engine running while
 * the component exists. Update polls the engine every frame, and focus changes pause and resume
 * it. A failed join is retried with the same room, and a failed quit shows the result code in a
 * message box. Enabling voice opens mic and speaker and switches runtime music off. Disposing
 * quits the room, unsubscribes the callbacks, and switches music back on.
 */
using System;
using UnityEngine;
using System.Collections;
using Brivabex.App;
using Brivabex.UI;


namespace Brivabex.Audio
{
	public class GvoiceController : CmBehaviour
	{
		private bool m_debug;
		private gcloud_voice.IGCloudVoice m_gVoice;
		private string m_roomId;
		/// <summary>
		/// Timeout, in milliseconds, for the join and quit requests.
		/// </summary>
		private int m_timeoutMs = 15000;

		public void Initialize(string roomId, ulong userId)
		{
			m_roomId = roomId;
			m_gVoice = gcloud_voice.GCloudVoice.GetEngine();
			// The user id goes in as its decimal string; app info and server are set before Init,
			// and mode and bit rate before joining.
			m_gVoice.SetAppInfo(AppRuntime.ClientConfig.GVoiceID, AppRuntime.ClientConfig.GVoiceKey, userId.ToString());
			m_gVoice.SetServerInfo(AppRuntime.ClientConfig.GVoiceServerAddress);
			m_gVoice.Init();
			m_gVoice.SetMode(gcloud_voice.GCloudVoiceMode.RealTime);
			m_gVoice.SetBitRate(AppRuntime.ClientConfig.GVoiceBitRate);

			m_gVoice.OnJoinRoomComplete += Voice_OnJoinRoomComplete;
			m_gVoice.OnQuitRoomComplete += Voice_OnQuitRoomComplete;
			m_gVoice.OnStatusUpdate += Voice_OnStatusUpdate;

			// Turns on engine logging as well as the Debug lines in the callbacks.
			DebugMode = true;
			m_gVoice.JoinTeamRoom(roomId, m_timeoutMs);
		}

		protected override void OnDispose()
		{
			if (AppRuntime.AudioControl != null)
			{
				// Undoes the music mute that Enabled = true applies.
				AppRuntime.AudioControl.RuntimeMusicEnabled = true;
			}

			m_gVoice.QuitRoom(m_roomId, m_timeoutMs);

			// unsubscribe event
			m_gVoice.OnJoinRoomComplete -= Voice_OnJoinRoomComplete;
			m_gVoice.OnQuitRoomComplete -= Voice_OnQuitRoomComplete;
			m_gVoice.OnStatusUpdate -= Voice_OnStatusUpdate;

			base.OnDispose();
		}

		void Update()
		{
			if (m_gVoice != null)
				m_gVoice.Poll();
		}

		private void OnApplicationFocus(bool focus)
		{
			if (m_gVoice != null)
			{
				if (focus)
				{
					m_gVoice.Resume();
				}
				else
				{
					m_gVoice.Pause();
				}
			}
		}

		bool DebugMode
		{
			set
			{
				m_debug = value;
				m_gVoice.EnableLog(value);
			}
		}

		private void Voice_OnJoinRoomComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
		{
			if (m_debug) Debug.LogFormat("<<<<   Voice_OnJoinRoomComplete  {0},{1},{2}   >>>>", code, roomName, memberID);
			if (code != gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC)
			{
				// Any result other than success sends another join for the room named in the
				// callback, so each failure triggers a new attempt.
				m_gVoice.JoinTeamRoom(roomName, m_timeoutMs);
			}
		}

		private void Voice_OnQuitRoomComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
		{
			if (m_debug) Debug.LogFormat("<<<<   Voice_OnQuitRoomComplete  {0},{1},{2}   >>>>", code, roomName, memberID);
			if (code != gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_QUITROOM_SUCC)
			{
				StartCoroutine(ShowError(code.ToString()));
			}
		}

		private void Voice_OnStatusUpdate(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode status, string roomName, int memberID)
		{
			if (m_debug) Debug.LogFormat("<<<<   Voice_OnStatusUpdate  {0},{1},{2}   >>>>", status.ToString(), roomName, memberID);
		}

		private IEnumerator ShowError(string message, Action<int> OnClose = null)
		{
			MessageBox window = MessageBox.Show(message, PopupBox.Button.Ok, OnClose, null, false);
			// The coroutine lasts as long as the box exists; Unity's destroyed-object check ends
			// the loop.
			while (window)
				yield return null;
		}

		public bool Enabled
		{
			set
			{
				if(value)
				{
					m_gVoice.OpenMic();
					m_gVoice.OpenSpeaker();
					// Background music is switched off at runtime while voice is open and back on
					// when it closes.
					AppRuntime.AudioControl.RuntimeMusicEnabled = false;
				}
				else
				{
					m_gVoice.CloseMic();
					m_gVoice.CloseSpeaker();
					AppRuntime.AudioControl.RuntimeMusicEnabled = true;
				}
			}
		}

	}
}
