/*
 * Base for short-lived visual effects. Awake caches all trail renderers and renderers in the
 * hierarchy plus an optional audio source. Initialize applies an optional dynamic-stuff offset and
 * registers and starts the audio. OnRelease clears trails, re-enables the renderers and
 * unregisters the audio.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    class EffectPawn : Pawn
    {
        [SerializeField]
        private bool m_adjustDynamicStuffOffset = true;
        [SerializeField]
        private int m_dynamicStuffOffset;

        private TrailRenderer[] m_trailRenderers;
        private Renderer[] m_renderers;
        private AudioSource m_audio;

        protected virtual void Awake()
        {
            m_trailRenderers = GetComponentsInChildren<TrailRenderer>();
            m_renderers = GetComponentsInChildren<Renderer>();
            m_audio = GetComponent<AudioSource>();
        }

        public override void Initialize(ScenePawn scenePawn)
        {
            base.Initialize(scenePawn);

            // m_adjustDynamicStuffOffset defaults to true; when it is off, the pawn keeps whatever
            // position it was created at.
            if (m_adjustDynamicStuffOffset)
            {
                SetPosition(m_dynamicStuffOffset);
            }

            if (m_audio)
            {
                App.AppRuntime.AudioControl.RegisterSfx(m_audio);
                m_audio.Play();
            }
        }

        protected override void OnRelease()
        {
            // Clearing trail points and re-enabling every renderer returns the object to its
            // initial look, so a later Initialize shows no stale trail or hidden renderer.
            if (m_trailRenderers != null)
            {
                foreach (var tr in m_trailRenderers)
                {
                    tr.Clear();
                }
            }

            if (m_renderers != null)
            {
                foreach (var r in m_renderers)
                {
                    r.enabled = true;
                }
            }

            if (m_audio && App.AppRuntime.HasAudioControl)
            {                
                App.AppRuntime.AudioControl.UnregisterSfx(m_audio);            
            }

            base.OnRelease();
        }
    }
}
