/*
 * Keeps the app's music and sound-effect AudioSources in two lists and applies mute and volume to
 * them. Volumes are read from saved preferences as 0–100 and held as 0–1 fractions. A negative
 * fraction marks a channel switched off by preference while keeping its level for when it is
 * switched back on. A source is muted when either the runtime switch or the saved preference turns
 * its channel off. Setters write changes back to the preferences, save them, and push the new
 * state to every registered source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brivabex.App;

namespace Brivabex.Audio
{
	internal class AudioControl
	{
		private float m_musicVolume;
		private float m_sfxVolume;
		private bool m_runtimeMusicEnabled = true;
		private bool m_runtimeSfxEnabled = true;
		private List<AudioSource> m_musicSources = new List<AudioSource>();
		private List<AudioSource> m_sfxSources = new List<AudioSource>();

		public AudioControl()
		{
			// For example, a saved 75 gives 0.75, and a saved -75 gives -0.75, meaning disabled at
			// a remembered 75%.
			m_musicVolume = (int)AppRuntime.Preferences.Audio.MusicVolume / 100f;
			m_sfxVolume = (int)AppRuntime.Preferences.Audio.SfxVolume / 100f;
		}

		public void RegisterMusic(AudioSource source)
		{
			// Abs makes a preference-disabled channel register at its remembered level; it is
			// silenced by mute, not by volume.
			RegisterAudioSource(m_musicSources, source, !MusicOutputEnabled, Mathf.Abs(m_musicVolume));
		}

		public void UnregisterMusic(AudioSource source)
		{
			UnregisterAudioSource(m_musicSources, source);
		}

		public void RegisterSfx(AudioSource source)
		{
			RegisterAudioSource(m_sfxSources, source, !SfxOutputEnabled, Mathf.Abs(m_sfxVolume));
		}

		public void UnregisterSfx(AudioSource source)
		{
			UnregisterAudioSource(m_sfxSources, source);
		}

		public void ClearSfx()
		{
			// Drops all sfx registrations without touching the sources, so a later UnregisterSfx
			// for one of them only logs a warning.
			m_sfxSources.Clear();
		}

		private static void RegisterAudioSource(ICollection<AudioSource> set, AudioSource source, bool mute, float volume)
		{
			// Registering the same source twice throws; 3D sources (spatialBlend above 0) also get
			// rolloff mode and distances from the client config.
			if (set.Contains(source))
				throw new ArgumentException("The audio source already registered", "source");
			set.Add(source);
			source.mute = mute;
			source.volume = volume;
			if (source.spatialBlend > 0f)
			{
				source.rolloffMode = AppRuntime.ClientConfig.AudioSourceRolloffMode;
				source.minDistance = AppRuntime.ClientConfig.AudioSourceRolloffMinDistance;
				source.maxDistance = AppRuntime.ClientConfig.AudioSourceRolloffMaxDistance;
			}
		}

		private static void UnregisterAudioSource(ICollection<AudioSource> set, AudioSource source)
		{
			if (set.Contains(source))
				set.Remove(source);
			else
				Debug.LogWarning("The audio source has not been registered (or been cleared)");
		}

		private void UpdateMusicOutput()
		{
			foreach (var source in m_musicSources)
				source.mute = !MusicOutputEnabled;
		}

		private void UpdateSfxOutput()
		{
			foreach (var source in m_sfxSources)
				source.mute = !SfxOutputEnabled;
		}

		public bool MusicOutputEnabled
		{
			// Output also needs a saved volume above 0, so a negative value stored by
			// PreferenceMusicEnabled = false counts as off.
			get { return m_runtimeMusicEnabled && (int)AppRuntime.Preferences.Audio.MusicVolume > 0; }
		}

		public bool SfxOutputEnabled
		{
			get { return m_runtimeSfxEnabled && (int)AppRuntime.Preferences.Audio.SfxVolume > 0; }
		}

		public bool RuntimeMusicEnabled
		{
			get { return m_runtimeMusicEnabled; }
			set
			{
				// Mute is re-applied only on a real change, so setting the same value again does
				// nothing.
				if (m_runtimeMusicEnabled != value)
				{
					m_runtimeMusicEnabled = value;
					UpdateMusicOutput();
				}
			}
		}

		public bool RuntimeSfxEnabled
		{
			get { return m_runtimeSfxEnabled; }
			set
			{
				if (m_runtimeSfxEnabled != value)
				{
					m_runtimeSfxEnabled = value;
					UpdateSfxOutput();
				}
			}
		}

		public bool PreferenceMusicEnabled
		{
			get { return m_musicVolume > 0f; }
			set
			{
				// Toggling flips the sign of the stored fraction: 0.6 becomes -0.6 and is saved as
				// -60, and enabling restores 0.6. Source volumes stay unchanged, and
				// UpdateMusicOutput handles the mute.
				if (PreferenceMusicEnabled != value)
				{
					m_musicVolume = Mathf.Abs(m_musicVolume);
					if (!value)
						m_musicVolume = -m_musicVolume;
					AppRuntime.Preferences.Audio.MusicVolume.Value = Mathf.RoundToInt(m_musicVolume * 100);
					AppRuntime.Preferences.Save();
					UpdateMusicOutput();
				}
			}
		}

		public bool PreferenceSfxEnabled
		{
			get { return m_sfxVolume > 0f; }
			set
			{
				if (PreferenceSfxEnabled != value)
				{
					m_sfxVolume = Mathf.Abs(m_sfxVolume);
					if (!value)
						m_sfxVolume = -m_sfxVolume;
					AppRuntime.Preferences.Audio.SfxVolume.Value = Mathf.RoundToInt(m_sfxVolume * 100);
					AppRuntime.Preferences.Save();
					UpdateSfxOutput();
				}
			}
		}

		public float MusicVolume
		{
			// A disabled (negative) level reads as 0.
			get { return m_musicVolume < 0f ? 0f : m_musicVolume; }
			set
			{
				// The value is clamped to 0–1 and replaces any negative level, so setting 0.5
				// while disabled saves 50 and re-enables the channel at half volume.
				float v = Mathf.Clamp01(value);
				if (m_musicVolume != v)
				{
					m_musicVolume = v;
					AppRuntime.Preferences.Audio.MusicVolume.Value = Mathf.RoundToInt(m_musicVolume * 100);
					AppRuntime.Preferences.Save();
					foreach (var source in m_musicSources)
						source.volume = v;
					UpdateMusicOutput();
				}
			}
		}

		public float SfxVolume
		{
			get { return m_sfxVolume < 0f ? 0f : m_sfxVolume; }
			set
			{
				// Sfx mirrors MusicVolume: clamped, saved as a rounded percentage, applied to
				// every sfx source, then mute is refreshed.
				float v = Mathf.Clamp01(value);
				if (m_sfxVolume != v)
				{
					m_sfxVolume = v;
					AppRuntime.Preferences.Audio.SfxVolume.Value = Mathf.RoundToInt(m_sfxVolume * 100);
					AppRuntime.Preferences.Save();
					foreach (var source in m_sfxSources)
						source.volume = v;
					UpdateSfxOutput();
				}
			}
		}
	}
}
