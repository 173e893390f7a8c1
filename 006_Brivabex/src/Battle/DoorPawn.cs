/*
 * Shows a Door from the battle simulation as an animated sprite with sound. Initialize takes the
 * door from the scene element, sets this pawn as the door's Context and subscribes to its events.
 * OnRelease undoes all of that. Open and close events fire animator triggers. Lock-state events
 * toggle the lock sprite, and the two locked variants also play a clip. Blocked events play an
 * error hint for the local character, spaced by a cooldown. Awake must have cached the animator,
 * audio source and lock sprite before Initialize uses them.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    class DoorPawn : ItemSceneElementPawn
    {
        /// <summary>
        /// Values go to the animator's integer parameter "State". With default enum numbering Open
        /// is 0 and Close is 1, so a closed door sets State to 1.
        /// </summary>
        private enum AnimatorState
        {
            Open,
            Close
        }
        [SerializeField]
        private AudioClip m_openClip;
        [SerializeField]
        private AudioClip m_closeClip;
        /// <summary>
        /// Seconds between two blocked-door error hints; see OnBlocked.
        /// </summary>
        [SerializeField]
        private float m_hintCd = 1f;
        [SerializeField]
        private Transform m_shadow;
        [SerializeField]
        private SpriteRenderer m_lockSprite;

        private AudioSource m_audio;
        SpritesHighlightControl m_highlightControl;
        private Door m_door;

        public SpritesHighlightControl HighlightControl { get { return m_highlightControl; } }
        
        private GuideArrow m_guideArrow;
        private Animator m_animator;

        private void Awake()
        {           
            m_animator = GetComponent<Animator>();
            // The audio source is read from the lock sprite's object, so m_lockSprite must be
            // assigned in the inspector before Awake runs; the source is registered here and
            // unregistered in OnDispose.
            m_audio = m_lockSprite.transform.GetComponent<AudioSource>();
            m_highlightControl = GetComponent<SpritesHighlightControl>();

            var arrow = transform.Find("Arrow");
            if (arrow)
            {
                m_guideArrow = arrow.GetComponent<GuideArrow>();
            }

            App.AppRuntime.AudioControl.RegisterSfx(m_audio);
        }

        protected override void OnDispose()
        {
            // Unregistering is guarded because the audio control may be absent at dispose time;
            // the registration in Awake has no such guard.
            if (App.AppRuntime.HasAudioControl)
            {
                App.AppRuntime.AudioControl.UnregisterSfx(m_audio);
            }
            base.OnDispose();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            // The entity pawn must be a SceneElementPawn whose scene element carries a Door, or
            // the cast or the following Context assignment fails.
            m_door = ((SceneElementPawn)entityPawn).SceneElement.Door;
            m_door.Context = this;
            m_door.OnOpened += OnDoorOpened;
            m_door.OnClosed += OnDoorClosed;
            m_door.OnOpenLocked += OnDoorOpenLocked;
            m_door.OnOpenUnlocked += OnDoorOpenUnlocked;
            m_door.OnCloseLocked += OnDoorCloseLocked;
            m_door.OnCloseUnlocked += OnDoorCloseUnlocked;
            m_door.OnBlocked += OnBlocked;

            if (m_shadow)
            {
                SetPosition(m_shadow, 5);
            }

            if (m_guideArrow)
            {
                m_guideArrow.Initialize(m_door.Transform, true, false);
            }

            var upJoint = transform.Find("UpJoint");
            if (upJoint)
            {
                SetPosition(upJoint, 0);
            }

            // Both calls read the door's current state directly, so a door that is already open or
            // locked looks right before any event arrives.
            UpdateAnimator();
            UpdateLockSprite();
        }

        protected override void OnRelease()
        {
            if (m_guideArrow)
            {
                m_guideArrow.Release();
            }

            // The same seven handlers added in Initialize are removed and Context is cleared, so
            // the door stops calling into this pawn after release.
            m_door.OnOpened -= OnDoorOpened;
            m_door.OnClosed -= OnDoorClosed;
            m_door.OnOpenLocked -= OnDoorOpenLocked;
            m_door.OnOpenUnlocked -= OnDoorOpenUnlocked;
            m_door.OnCloseLocked -= OnDoorCloseLocked;
            m_door.OnCloseUnlocked -= OnDoorCloseUnlocked;
            m_door.OnBlocked -= OnBlocked;
            m_door.Context = null;
            m_door = null;

            base.OnRelease();
        }

        private void OnDoorOpened(Door sender)
        {
            m_animator.SetTrigger("Open");
        }

        private void OnDoorClosed(Door sender)
        {
            m_animator.SetTrigger("Close");
        }

        private void OnDoorOpenLocked(Door sender)
        {
            UpdateLockSprite();
            PlayClip(m_openClip);
        }

        private void OnDoorOpenUnlocked(Door sender)
        {
            UpdateLockSprite();
        }

        private void OnDoorCloseLocked(Door sender)
        {
            UpdateLockSprite();
            PlayClip(m_closeClip);
        }

        private void OnDoorCloseUnlocked(Door sender)
        {
            UpdateLockSprite();
        }

        /// <summary>
        /// Time after which the next hint may play; it starts at 0, so the cooldown never holds
        /// back the first hint.
        /// </summary>
        private float m_hintCDCompleteTime;
        /// <summary>
        /// Input magnitude comes from the vehicle while driving, otherwise from the character.
        /// Example with m_hintCd 1: a local character pushing into the door at t=10 hears the hint
        /// and the next allowed time becomes 11; a block at 10.5 is silent, one at 11.2 plays
        /// again. A character standing still, with magnitude 0.001 or below and not rolling,
        /// triggers nothing.
        /// </summary>
        private void OnBlocked(Door sender, Character character)
        {
            float magnitude;
            if (character.VehicleDriver.IsDriving)
            {
                magnitude = character.VehicleDriver.Vehicle.Motion.InputMagnitude.Value;
            }
            else
            {
                magnitude = character.Motion.InputMagnitude;
            }

            if (character.IsLocalCharacter && m_hintCDCompleteTime < Time.time)
            {
                if (magnitude > 0.001f || character.Runner.IsRolling)
                {
                    ScenePawn.SfxPlayer.PlayDontInterrupt("Hint", "ErrorHint");
                    m_hintCDCompleteTime = Time.time + m_hintCd;
                }
            }
        }

        /// <summary>
        /// Maps IsClosed to State 1 and any other state to 0; it only sets the parameter, whereas
        /// OnDoorOpened and OnDoorClosed fire triggers.
        /// </summary>
        public void UpdateAnimator()
        {
            if (m_door.IsClosed)
            {
                m_animator.SetInteger("State", (int)AnimatorState.Close);
            }
            else
            {
                m_animator.SetInteger("State", (int)AnimatorState.Open);
            }
        }

        void UpdateLockSprite()
        {
            m_lockSprite.enabled = m_door.IsLocked;
        }

        /// <summary>
        /// Both clips share the single m_audio source, so starting one cuts off a clip still
        /// playing.
        /// </summary>
        private void PlayClip(AudioClip clip)
        {
            m_audio.clip = clip;
            m_audio.Play();
        }
    }
}
