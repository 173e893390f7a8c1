/*
 * Shows an ElectricityDevice as a pulsing line with sparks, a lock sprite and two sounds. Awake
 * finds fixed child objects by path, builds a paused width tween and registers both audio sources.
 * Initialize binds the device, subscribes to its six state events and aligns the line with an
 * optional "Up" child. Every event funnels into UpdateDeviceStates, which rebuilds sparks, line,
 * lock, tween and loop sound from the device's IsOpen and IsLocked flags. OnRelease unsubscribes,
 * clears Context, rewinds the tween and stops the loop; OnDispose frees the tween and unregisters
 * the audio.
 */
using UnityEngine;
using DG.Tweening;
using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    class ElectricityDevicePawn : ItemSceneElementPawn
    {
        [SerializeField]
        private float m_endScale = 2f;
        [SerializeField]
        private float m_duration = 1f;

        private ElectricityDevice m_electricityDevice;
        private SpriteRenderer m_lock;
        private LineRenderer m_line;
        private GameObject m_normalSparks;
        private GameObject m_specialSparks;
        private SpritesHighlightControl m_highlightControl;
        public SpritesHighlightControl HighlightControl { get { return m_highlightControl; } }

        private CmTween m_tween;
        private AudioSource m_audio;
        private AudioSource m_audioLoop;
        private void Awake()
        {
            // Each child path must exist, since Find's result is used without a check and a
            // missing child throws here.
            m_line = transform.Find("Effects/Lines").GetComponent<LineRenderer>();
            m_lock = transform.Find("Lock").GetComponent<SpriteRenderer>();
            m_audio = transform.Find("Audio").GetComponent<AudioSource>();
            m_audioLoop = transform.Find("AudioLoop").GetComponent<AudioSource>();
            m_normalSparks = transform.Find("Effects/NormalSparks").gameObject;
            m_specialSparks = transform.Find("Effects/SpecialSparks").gameObject;
            m_highlightControl = GetComponent<SpritesHighlightControl>();

            // The end width is computed once from the starting width: with startWidth 0.1 and
            // m_endScale 2, the line grows linearly from 0.1 to 0.2 over m_duration seconds and
            // back, repeating forever (-1 loops, Yoyo). It is paused at once and only runs while
            // the device is open.
            m_tween = (CmTween)DOTween.To(() => m_line.startWidth, x => m_line.startWidth = x, m_line.startWidth * m_endScale, m_duration)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            m_tween.Pause();

            App.AppRuntime.AudioControl.RegisterSfx(m_audio);
            App.AppRuntime.AudioControl.RegisterSfx(m_audioLoop);

            m_normalSparks.SetActive(true);
            m_specialSparks.SetActive(false);
        }

        protected override void OnDispose()
        {
            // The tween created in Awake is disposed here; the audio sources are unregistered only
            // while an audio control still exists.
            Dvm.DisposableObject.SafeDispose(ref m_tween);

            if (App.AppRuntime.HasAudioControl)
            {
                App.AppRuntime.AudioControl.UnregisterSfx(m_audio);
                App.AppRuntime.AudioControl.UnregisterSfx(m_audioLoop);
            }

            base.OnDispose();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_electricityDevice = ((SceneElement)Entity).ElectricityDevice;
            m_electricityDevice.Context = this;

            m_electricityDevice.OnOpened += OnOpened;
            m_electricityDevice.OnClosed += OnClosed;
            m_electricityDevice.OnOpenLocked += OnOpenLocked;
            m_electricityDevice.OnOpenUnlocked += OnOpenUnlocked;
            m_electricityDevice.OnCloseLocked += OnCloseLocked;
            m_electricityDevice.OnCloseUnlocked += OnCloseUnlocked;

            m_line.gameObject.SetActive(m_electricityDevice.IsClosed);

            // After the Up child is placed, the line's parent is put at 95% of that child's local
            // z, with x and y zeroed; for an Up z of -2 the line sits at z -1.9.
            var upJoint = transform.Find("Up");
            if (upJoint)
            {
                SetPosition(upJoint, 0);
                var upJointLocalpositionZ = upJoint.transform.localPosition.z;
                m_line.transform.parent.localPosition = new Vector3(0, 0, upJointLocalpositionZ * 0.95f);
            }

            UpdateDeviceStates();
        }

        protected override void OnRelease()
        {
            m_electricityDevice.OnOpened -= OnOpened;
            m_electricityDevice.OnClosed -= OnClosed;
            m_electricityDevice.OnOpenLocked -= OnOpenLocked;
            m_electricityDevice.OnOpenUnlocked -= OnOpenUnlocked;
            m_electricityDevice.OnCloseLocked -= OnCloseLocked;
            m_electricityDevice.OnCloseUnlocked -= OnCloseUnlocked;

            m_electricityDevice.Context = null;
            m_electricityDevice = null;

            // Rewinding restores the line width to its Awake value and the loop sound is stopped,
            // so nothing keeps animating or playing after release.
            m_tween.Rewind();

            if (m_audioLoop.isPlaying)
            {
                m_audioLoop.Stop();
            }
            base.OnRelease();
        }

        private void OnOpened(ElectricityDevice sender)
        {
            // The one-shot sound plays only on this event; the other five handlers just resync the
            // visuals.
            m_audio.Play();
            UpdateDeviceStates();
        }

        private void OnClosed(ElectricityDevice sender)
        {
            UpdateDeviceStates();
        }

        private void OnOpenLocked(ElectricityDevice sender)
        {
            UpdateDeviceStates();
        }

        private void OnOpenUnlocked(ElectricityDevice sender)
        {
            UpdateDeviceStates();
        }

        private void OnCloseLocked(ElectricityDevice sender)
        {
            UpdateDeviceStates();
        }

        private void OnCloseUnlocked(ElectricityDevice sender)
        {
            UpdateDeviceStates();
        }

        /// <summary>
        /// Visuals are derived from IsOpen and IsLocked rather than from which event fired, so
        /// repeated events settle to the same result. Special sparks are always switched off here.
        /// </summary>
        private void UpdateDeviceStates()
        {
            m_normalSparks.SetActive(m_electricityDevice.IsOpen);
            m_specialSparks.SetActive(false);
            m_line.gameObject.SetActive(m_electricityDevice.IsOpen);
            m_lock.enabled = m_electricityDevice.IsLocked;

            if (m_electricityDevice.IsOpen)
            {
                // The playing checks keep a repeated open event from restarting the pulse or the
                // loop from the beginning.
                if (!m_tween.IsPlaying)
                {
                    m_tween.Restart();
                }

                if (!m_audioLoop.isPlaying)
                {
                    // The loop waits for the one-shot clip's length: with a 0.6 s clip it starts
                    // 0.6 s later instead of over it. m_audio.clip must therefore be set.
                    m_audioLoop.PlayDelayed(m_audio.clip.length);
                }
            }
            else
            {
                if (m_tween.IsPlaying)
                {
                    m_tween.Rewind();
                }

                if (m_audioLoop.isPlaying)
                {
                    m_audioLoop.Stop();
                }
            }
        }
    }
}
