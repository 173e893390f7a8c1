/*
 * Plays one background track at a time through this object's AudioSource. Each track is loaded by
 * name from the asset depot the first time it is asked for, and that reference is kept until
 * disposal. Start registers the source with AudioControl and plays the main track without a fade.
 * A faded switch runs FadeProc, which fades the current track out, swaps the clip and fades the
 * new one in; starting another switch stops the running fade first. VolumeRatio finishes any fade
 * at once before scaling the volume.
 */
using System;
using System.Collections;
using UnityEngine;
using Transform = UnityEngine.Transform;
using Dvm;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol.Battle;

namespace Brivabex.Audio
{
	/// <summary>
	/// 背景音乐播放器。
	/// </summary>
	public class MusicPlayer : CmBehaviour
	{
		/// <summary>主界面背景音乐资源名称。</summary>
		[SerializeField]
		private String m_mainClipName;

		/// <summary>猫捉老鼠的猫战斗背景音乐资源名称。</summary>
		[SerializeField]
		private String m_battleCheeseCatClipName;

		/// <summary>猫捉老鼠的老鼠战斗背景音乐资源名称。</summary>
		[SerializeField]
		private String m_battleCheeseMouseClipName;

		/// <summary>3V3战斗背景音乐资源名称。</summary>
		[SerializeField]
		private String m_battleSym3v3ClipName;

		/// <summary>老鼠变幽灵的背景音乐资源名称。</summary>
		[SerializeField]
		private String m_battleMouseGhostClipName;

		/// <summary>战斗准备界面背景音乐资源名称。</summary>
		[SerializeField]
		private String m_preBattleClipName;

		/// <summary>战斗后回顾界面背景音乐资源名称。</summary>
		[SerializeField]
		private String m_postBattleClipName;

		/// <summary>淡入淡出所持续的时长。</summary>
		[SerializeField]
		private float m_fadeDuration;

		/// <summary>音乐播放器在预加载阶段所引用的音乐资源。</summary>
		private IDisposable m_ar;

		/// <summary>音乐播放器控制的背景音乐。</summary>
		private AudioSource m_source;

		/// <summary>默认的音量。</summary>
		private float m_defaultVolume;

		/// <summary>淡出播放协程。</summary>
		private Coroutine m_fadeCoroutine;

		/// <summary>淡出播放的目标音乐剪辑。</summary>
		private AudioClip m_fadeToClip;

		/// <summary>主界面背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_mainAr;

		/// <summary>战斗（猫捉老鼠的猫视角）背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_battleCheeseCatAr;

		/// <summary>战斗（猫捉老鼠的老鼠视角）背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_battleCheeseMouseAr;

		/// <summary>战斗（3V3视角）背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_battleSym3v3Ar;

		/// <summary>战斗（老鼠变幽灵视角）背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_battleMouseGhostAr;

		/// <summary>战斗准备界面背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_preBattleAr;

		/// <summary>战斗后界面背景音乐资源引用。</summary>
		private AssetRef<AudioClip> m_postBattleAr;

		/// <summary>执行进一步的初始化。</summary>
		/// <param name="parent">父节点容器。</param>
		/// <param name="ar">音乐资源引用。</param>
		public void Initialize(Transform parent, IDisposable ar)
		{
			transform.SetParent(parent);
			// This reference is held until OnDispose disposes it, together with the cached track
			// references.
			m_ar = ar;
		}

		/// <summary>Unity回调函数。</summary>
		private void Start()
		{
			m_source = GetComponent<AudioSource>();
			// The source's volume at Start becomes the level that fades return to and that
			// VolumeRatio scales.
			m_defaultVolume = m_source.volume;

			// Registration lets AudioControl mute this source and set its volume from preferences.
			AppRuntime.AudioControl.RegisterMusic(m_source);

			PlayMain(false);
		}

		/// <summary>同Dispose方法。</summary>
		protected override void OnDispose()
		{
			if (AppRuntime.HasAudioControl)
				AppRuntime.AudioControl.UnregisterMusic(m_source);
			DisposableObject.SafeDispose(ref m_mainAr);
			DisposableObject.SafeDispose(ref m_battleCheeseCatAr);
			DisposableObject.SafeDispose(ref m_battleCheeseMouseAr);
			DisposableObject.SafeDispose(ref m_battleSym3v3Ar);
			DisposableObject.SafeDispose(ref m_battleMouseGhostAr);
			DisposableObject.SafeDispose(ref m_preBattleAr);
			DisposableObject.SafeDispose(ref m_postBattleAr);
			m_ar.Dispose();
			base.OnDispose();
		}

		/// <summary>播放游戏主界面背景音乐。</summary>
		/// <param name="fade">是否淡入。</param>
		public void PlayMain(bool fade = true)
		{
			Play(m_mainClipName, ref m_mainAr, fade);
		}

		/// <summary>播放猫捉老鼠游戏战斗中的猫控制的对局方的背景音乐。</summary>
		/// <param name="gameplay">玩法。</param>
		public void PlayBattleCat(BattleGameplay gameplay, bool fade = true)
		{
			switch (gameplay)
			{
				case BattleGameplay.Cheese:
					Play(m_battleCheeseCatClipName, ref m_battleCheeseCatAr, fade);
					break;
				// Sym3v3 has one track for both sides, so the cat and mouse methods share
				// m_battleSym3v3Ar.
				case BattleGameplay.Sym3v3:
					Play(m_battleSym3v3ClipName, ref m_battleSym3v3Ar, fade);
					break;
				default:
					throw new NotSupportedException(String.Format("No cat battle BGM for the gameplay '{0}'", gameplay));
			}
		}

		/// <summary>播放战斗中老鼠控制的对局方的背景音乐。</summary>
		/// <param name="gameplay">玩法。</param>
		public void PlayBattleMouse(BattleGameplay gameplay, bool fade = true)
		{
			switch (gameplay)
			{
				case BattleGameplay.Cheese:
					Play(m_battleCheeseMouseClipName, ref m_battleCheeseMouseAr, fade);
					break;
				case BattleGameplay.Sym3v3:
					Play(m_battleSym3v3ClipName, ref m_battleSym3v3Ar, fade);
					break;
				default:
					throw new NotSupportedException(String.Format("No mouse battle BGM for the gameplay '{0}'", gameplay));
			}
		}

		/// <summary>播放猫捉老鼠游戏战斗中老鼠变幽灵后的背景音乐。</summary>
		public void PlayBattleMouseGhost(bool fade = true)
		{
			Play(m_battleMouseGhostClipName, ref m_battleMouseGhostAr, fade);
		}

		/// <summary>播放战斗准备进行时的背景音乐。</summary>
		public void PlayPreBattle(bool fade = true)
		{
			Play(m_preBattleClipName, ref m_preBattleAr, fade);
		}

		/// <summary>播放战斗结束后的背景音乐。</summary>
		public void PlayPostBattle(bool fade = true)
		{
			Play(m_postBattleClipName, ref m_postBattleAr, fade);
		}

		/// <summary>由背景音乐资源名称开始播放背景音乐。</summary>
		/// <param name="name">背景音乐资源名称。</param>
		/// <param name="ar">背景音乐资源引用。</param>
		/// <param name="fade">是否淡入。</param>
		private void Play(string name, ref AssetRef<AudioClip> ar, bool fade)
		{
			// The reference is loaded on first use and stored back into the caller's field through
			// ref, so each track loads once.
			if (ar == null)
				ar = AppRuntime.AssetDepot.Load<AudioClip>(name);
			Play(ar.Asset, fade);
		}

		/// <summary>播放指定背景音乐剪辑。（若有先前的背景音乐还在播放，则先淡出后终止它）</summary>
		/// <param name="clip">背景音乐剪辑。</param>
		/// <param name="fade">是否淡入。</param>
		/// <param name="loop">是否循环。</param>
		public void Play(AudioClip clip, bool fade = true, bool loop = true)
		{
			// Returns early when the clip is already on the source with no fade pending, or when a
			// fade to the same clip is already running; a non-fading call for the clip being faded
			// to continues and cuts that fade short.
			if (m_source.clip == clip && m_fadeToClip == null)
				return;

			if (fade && clip == m_fadeToClip)
				return;

			// A fade stopped midway leaves the volume where it was: a new fade starts from that
			// level, and a direct play resets it to the default.
			if (m_fadeCoroutine != null)
			{
				StopCoroutine(m_fadeCoroutine);
				m_fadeCoroutine = null;
				m_fadeToClip = null;
			}

			if (fade)
			{
				m_fadeCoroutine = StartCoroutine(FadeProc(clip, loop));
				// Recording the target lets a repeated fade request for it be ignored.
				m_fadeToClip = clip;
			}
			else
			{
				m_fadeToClip = null;
				m_source.clip = clip;
				m_source.loop = loop;
				m_source.volume = m_defaultVolume;
				m_source.Play();
			}
		}

		/// <summary>终止播放。</summary>
		public void Stop()
		{
			m_source.Stop();
		}

		/// <summary>控制淡入淡出过程的协程函数。</summary>
		/// <param name="clip">音乐剪辑。</param>
		/// <param name="loop">循环播放。</param>
		private IEnumerator FadeProc(AudioClip clip, bool loop)
		{
			// Fade out
			float volumeFadeSpeed = m_defaultVolume * 2.0f / m_fadeDuration; // Fade out twice as fast, then start again
			// The fade-out starts from the current volume, which may already be below default
			// after VolumeRatio or an interrupted fade, so it ends sooner.
			float volume = m_source.volume;
			while (volume > 0f)
			{
				m_source.volume = volume;
				yield return null;
				volume -= volumeFadeSpeed * Time.deltaTime;
			}

			// Play background music
			m_source.clip = clip;
			m_source.loop = loop;
			m_source.Play();
			// The target is cleared once it plays, so Play's same-clip check applies again during
			// the fade-in.
			m_fadeToClip = null;

			// Fade in
			volume = 0f;
			while (volume < m_defaultVolume)
			{
				m_source.volume = volume;
				yield return null;
				volume += volumeFadeSpeed * Time.deltaTime;
			}

			// Clear
			m_source.volume = m_defaultVolume;
			m_fadeCoroutine = null;
		}

		/// <summary>淡入淡出完成操作。</summary>
		private void FadeComplete()
		{
			// Ends a fade at once: if the target clip is not yet on the source, it is set and
			// played, and VolumeRatio then sets the volume.
			StopCoroutine(m_fadeCoroutine);
			m_fadeCoroutine = null;
			if (m_fadeToClip != null && m_source.clip != m_fadeToClip)
			{
				m_source.clip = m_fadeToClip;
				m_source.Play();
				m_fadeToClip = null;
			}
		}

		/// <summary>音量占初始音量的比率。若正在淡入淡出进行中，则立即完成之。</summary>
		public float VolumeRatio
		{
			set
			{
				if (m_fadeCoroutine != null)
					FadeComplete();
				// For example, a default of 0.8 and a ratio of 0.5 give 0.4; m_defaultVolume is
				// unchanged, so a later direct Play restores 0.8.
				m_source.volume = m_defaultVolume * value;
			}
		}

		/// <summary>音调。</summary>
		public float Pitch
		{
			get { return m_source.pitch; }
			set { m_source.pitch = value; }
		}
	}
}
