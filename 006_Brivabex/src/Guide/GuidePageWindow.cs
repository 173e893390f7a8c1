/*
 * Shows one named guide page from under "Pages" with its text. If the SfxPlayer has a clip with
 * the page's name, that clip plays as a voice-over on the "Guide" channel. While the voice plays,
 * music volume drops to m_musicVolumeRatio. The extra tips return once m_minSkipRatio of the clip
 * has played, and full volume is restored when the clip ends or the page closes. The window hides
 * itself in Start until ShowPage is called.
 */
using Brivabex.App;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Audio;
using System.Collections;
using System;

namespace Brivabex.Guide
{
	public class GuidePageWindow : UI.Window
	{
		[SerializeField, Range(0, 1)]
		float m_minSkipRatio = 0.5f;

		[SerializeField, Range(0, 1)]
		float m_musicVolumeRatio = 0.5f;

		GameObject m_page;
		Text m_text;
		GameObject m_extraTips;
		Coroutine m_voiceCoroutine;

		SfxPlayer m_audio;
		GameObject m_audioAnimation;

		void Awake()
		{
			m_text = transform.Find("Common/Text").GetComponent<Text>();
			m_extraTips = transform.Find("Common/Tips").gameObject;
			m_audio = transform.GetComponent<SfxPlayer>();
			m_audioAnimation = transform.Find("Common/Audio").gameObject;
		}

		protected override void Start()
		{
			base.Start();
			gameObject.SetActive(false);
		}

		public void ShowPage(string name, string text)
		{
			m_extraTips.SetActive(false);

			gameObject.SetActive(true);
			m_text.text = text;

			// The previous page is hidden before the new one is looked up, so only one page is
			// active at a time.
			if (m_page != null)
				m_page.SetActive(false);
			m_page = transform.Find("Pages/" + name).gameObject;
			m_page.SetActive(true);

			if (m_audio.HasClip(name))
			{
				m_audioAnimation.SetActive(true);
				m_audio.Play("Guide", name);
				// A previous wait is stopped so it cannot restore the music volume while the new
				// clip is still playing.
				if (m_voiceCoroutine != null)
					StopCoroutine(m_voiceCoroutine);

				m_voiceCoroutine = StartCoroutine(WaitForFinish());
			}
			else
			{
				m_extraTips.SetActive(true);
				m_audioAnimation.SetActive(false);
			}
		}

		IEnumerator WaitForFinish()
		{
			AppRuntime.MusicPlayer.VolumeRatio = m_musicVolumeRatio;

			// Until the skip point, the audio animation shows and the extra tips stay hidden.
			while(!CanSkipAudio)
			{
				yield return null;
			}

			m_extraTips.SetActive(true);
			m_audioAnimation.SetActive(false);

			var audio = m_audio.GetSource("Guide");
			while (audio.isPlaying)
			{
				yield return null;
			}

			AppRuntime.MusicPlayer.VolumeRatio = 1;
		}

		public void ClosePage()
		{
			AppRuntime.MusicPlayer.VolumeRatio = 1;

			gameObject.SetActive(false);
			m_page.SetActive(false);
		}

		public bool IsShowingPage { get { return m_page.activeSelf; } }
		public bool CanSkipAudio
		{
			get
			{
				var audio = m_audio.GetSource("Guide");
				// False only while the clip plays and has not reached the ratio. For a 10 s clip
				// with ratio 0.5, time 3 s gives false and time 6 s gives true; a stopped source
				// always gives true.
				if (audio.isPlaying && audio.time < audio.clip.length * m_minSkipRatio)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
	}
}
