/*
 * Thin wrapper over the Animation component on the same object. Play starts its default clip, and
 * IsPlaying reports whether any clip is still running.
 */
using UnityEngine;

namespace Brivabex.Storyboards
{
    class Storyboard : MonoBehaviour
    {
        private Animation m_animation;

        void Awake()
        {
            m_animation = GetComponent<Animation>();
        }

        public void Play()
        {
            m_animation.Play();
        }

        public bool IsPlaying
        {
            get { return m_animation.isPlaying; }
        }
    }
}
