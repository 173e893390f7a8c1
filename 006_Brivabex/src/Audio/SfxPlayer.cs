/*
 * Plays named sound-effect clips, with one AudioSource per group name, where group index i in
 * m_groups always maps to m_sources[i]. Initialize builds the sources, either from Awake when
 * groups are set in the inspector or when called from code. Play and PlayLoop find a clip by name
 * in m_clips, pick the group's source, set its clip and loop flag, and start it. When
 * m_beControlled is set, each source is registered with AppRuntime.AudioControl and unregistered
 * in OnDispose. OnValidate rejects empty group names and null or duplicate clip names in the
 * editor.
 */
using Brivabex.App;
using System;
using System.Linq;
using UnityEngine;

namespace Brivabex.Audio
{

    public class SfxPlayer : CmBehaviour
    {
        [SerializeField] private string[] m_groups = null;
        /// <summary>
        /// When true, Initialize registers every created source with AppRuntime.AudioControl and
        /// OnDispose unregisters them.
        /// </summary>
        [SerializeField] private bool m_beControlled = true;
        [SerializeField] private ClipInfo[] m_clips = null;

        private AudioSource[] m_sources = null;

        [Serializable] private class ClipInfo
        {
            public string Name;
            public AudioClip Clip;
        }


        public string[] Groups { get { return m_groups; } }

        /// <summary>
        /// True if any group's source is playing, whatever clip it has.
        /// </summary>
        public bool IsPlaying { get { return m_sources.Any(s => s.isPlaying); } }


        private void Awake()
        {
            // With no inspector groups, Initialize must be called from code before Play, Stop or
            // GetSource, because until then m_sources stays null.
            if (m_groups != null && m_groups.Length > 0)
            {
                Initialize(m_groups);
            }
        }

        public void Initialize(string[] groups)
        {
            // One new AudioSource is added per group name, whatever the name is, so each call adds
            // a fresh set of components to the GameObject.
            m_sources = groups.Select(c => gameObject.AddComponent<AudioSource>()).ToArray();
            foreach (var tmp in m_sources)
            {
                // Turning off playOnAwake keeps the new sources silent until Play is called.
                tmp.playOnAwake = false;
            }

            // Storing the new group array keeps GetSource's index lookups aligned with the sources
            // just created.
            m_groups = groups;

            if (m_beControlled)
            {
                foreach (var tmp in m_sources)
                {
                    AppRuntime.AudioControl.RegisterSfx(tmp);
                }
            }
        }

        [ExecuteInEditMode]
        private void OnValidate()
        {
            if (m_groups.Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException("sfx group has null element");
            }

            // Clip names must be unique because PlayHelper takes the first match; for example, two
            // clips named "hit" at indices 0 and 3 throw with the message "hit     0 = 3".
            for (int i = 0; i < m_clips.Length; ++i)
            {
                if (m_clips[i] == null)
                {
                    throw new ArgumentNullException(string.Format("Null element at clips[{0}]", i));
                }
                for (int j = i + 1; j < m_clips.Length; ++j)
                {
                    if (m_clips[i].Name == m_clips[j].Name)
                    {
                        throw new ArgumentException(string.Format("{0}     {1} = {2}", m_clips[i].Name, i, j));
                    }
                }
            }
        }

        protected override void OnDispose()
        {
            if (m_beControlled && AppRuntime.HasAudioControl)
            {
                // AudioControlがDestroyされている可能性に配慮
                foreach (var tmp in m_sources)
                {
                    AppRuntime.AudioControl.UnregisterSfx(tmp);
                }
            }

            // The base dispose runs only after the sources are unregistered.
            base.OnDispose();
        }

        public void Play(string group, string name)
        {
            PlayHelper(group, name, false);
        }

        public void PlayDontInterrupt(string group, string name)
        {
            var source = GetSource(group);
            // Skips when the group's source is playing any clip at all, not only the one named
            // here.
            if (source.isPlaying)
            {
                return;
            }
            Play(group, name);
        }

        public void PlayLoop(string group, string name)
        {
            PlayHelper(group, name, true);
        }

        private void PlayHelper(string group, string name, bool loop)
        {
            // An unknown name throws before the source is touched, so whatever the group is
            // playing keeps playing.
            var info = m_clips.FirstOrDefault(x => x.Name == name);
            if (info == null)
            {
                throw new ArgumentException(string.Format("clip '{0}' is not found", name), "name");
            }
            var source = GetSource(group);
            // Assigning a clip and calling Play restarts the group's single source, so a group
            // plays only one sound at a time.
            source.clip = info.Clip;
            source.loop = loop;
            source.Play();
        }

        public void Stop(string group)
        {
            var source = GetSource(group);
            source.Stop();
        }

        public void StopAll()
        {
            foreach (var s in m_sources)
            {
                s.Stop();
            }
        }

        public AudioSource GetSource(string group)
        {
            // Exact string match; for example, with groups {"ui","voice"}, "voice" gives index 1
            // and returns m_sources[1].
            var i = Array.IndexOf(m_groups, group);
            if (i < 0)
            {
                throw new ArgumentException("sfx group not found", "group");
            }
            return m_sources[i];
        }

        public bool HasClip(string name)
        {
            return m_clips.Any(x => x.Name == name);
        }
    }
}
