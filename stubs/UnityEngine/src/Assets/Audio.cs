// Plain stand-in for the Unity engine API, written from the client's calls.
// Audio: sources hold their clip and settings, and play for the clip's length; no sound is made.
namespace UnityEngine
{
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        float m_playStart = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        /// <summary>Seconds since the clip began playing.</summary>
        public float time
        {
            get => m_playStart < 0f ? 0f : Time.unscaledTime - m_playStart;
            set { if (m_playStart >= 0f) m_playStart = Time.unscaledTime - value; }
        }

        public bool isPlaying =>
            m_playStart >= 0f && clip != null && (loop || Time.unscaledTime - m_playStart < clip.length);

        public void Play() => m_playStart = Time.unscaledTime;
        public void PlayDelayed(float delay) => m_playStart = Time.unscaledTime + delay;
        public void Stop() => m_playStart = -1f;
    }
}
