/*
 * Drives a trampoline scene element's visuals from its Trampoline model. Initialize binds to the
 * model, subscribes to its aim, jump and character events, and skins the board from a sprite table
 * keyed by group. The event handlers keep two local-character flags and the animator's State
 * integer current, and Update reads those flags each frame to show or hide the range and no-jump
 * hints. OnRelease removes the subscriptions and resets the flags and hints so the pawn can be
 * initialized again.
 */
using System;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class TrampolinePawn : ItemSceneElementPawn
    {
        /// <summary>
        /// These values are written as ints to the animator's "State" parameter, so they must match
        /// the animator controller's transitions.
        /// </summary>
        private enum AnimatorState : int
        {
            Idle = 0,
            Jump = 1,
            Stay = 2
        }

        [Serializable]
        public class BoardSpriteConfig
        {
            public string Group;
            public Sprite Sprite;
            public float Scale = 1f;
        }

        /// <summary>
        /// Looked up by the trampoline template's Group in Initialize, and the first entry with an
        /// equal Group wins.
        /// </summary>
        [SerializeField]
        private BoardSpriteConfig[] m_boardSprites;

        private Animator m_animator;

        private UnityEngine.Transform m_board;

        private UnityEngine.Transform m_jumpRangeHint;

        private UnityEngine.Transform m_noJumpHint;

        private SpritesHighlightControl m_highlightControl;

        private Trampoline m_trampoline;

        /// <summary>
        /// Set while OnCharacterEntered and OnCharacterLeft report the local character on the
        /// trampoline, and drives the no-jump hint in Update.
        /// </summary>
        private bool m_hasLocalCharacterStay;

        /// <summary>
        /// Set by the local-character enter and leave events, and drives the jump range hint in
        /// Update.
        /// </summary>
        private bool m_hasLocalCharacterNear;

        public SpritesHighlightControl HighlightControl
        {
            get
            {
                return m_highlightControl;
            }
        }

        #region Unity消息
        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_board = transform.Find("Board");
            m_jumpRangeHint = transform.Find("JumpRangeHint");
            // NoJumpHint is searched under Board rather than the root, so m_board must be found
            // first.
            m_noJumpHint = m_board.Find("NoJumpHint");
            m_highlightControl = GetComponent<SpritesHighlightControl>();
        }
        #endregion

        /// <inheritdoc />
        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_trampoline = ((SceneElement)Entity).Trampoline;
            m_trampoline.Context = this;

            m_trampoline.OnAimStarted += OnAimStarted;
            m_trampoline.OnJumped += OnJumped;
            m_trampoline.OnCharacterEntered += OnCharacterEntered;
            m_trampoline.OnCharacterLeft += OnCharacterLeft;
            m_trampoline.OnLocalCharacterEntered += OnLocalCharacterEntered;
            m_trampoline.OnLocalCharacterLeft += OnLocalCharacterLeft;

            // With no matching entry the board keeps the prefab's sprite and scale and only a
            // warning is logged. A matching entry with a null Sprite still applies its Scale, so a
            // Scale of 1.5 gives a board local scale of (1.5, 1.5, 1.5).
            var boardSpriteConfig = Array.Find(m_boardSprites, b => b.Group == m_trampoline.Template.Group);
            if(boardSpriteConfig != null)
            {
                if(boardSpriteConfig.Sprite != null)
                {
                    m_board.GetComponent<SpriteRenderer>().sprite = boardSpriteConfig.Sprite;
                }
                m_board.localScale = Vector3.one * boardSpriteConfig.Scale;
            }
            else
            {
                this.LogWarning("Cannot find sprite for board {0}", m_trampoline.Template.Group);
            }
            
            SetPosition(5);
            // The range hint is centred on the trampoline collider's centre.
            m_jumpRangeHint.localPosition = m_trampoline.Collider.Center.AsUnity();

            // Sets Stay or Idle immediately, so a pawn created while a character is already on the
            // trampoline starts in the right state.
            UpdateAnimatorState();
        }

        /// <inheritdoc />
        protected override void OnRelease()
        {
            m_trampoline.OnAimStarted -= OnAimStarted;
            m_trampoline.OnJumped -= OnJumped;
            m_trampoline.OnCharacterEntered -= OnCharacterEntered;
            m_trampoline.OnCharacterLeft -= OnCharacterLeft;
            m_trampoline.OnLocalCharacterEntered -= OnLocalCharacterEntered;
            m_trampoline.OnLocalCharacterLeft -= OnLocalCharacterLeft;
            m_trampoline.Context = null;
            m_trampoline = null;
            m_hasLocalCharacterStay = false;
            m_hasLocalCharacterNear = false;

            // The hints are hidden here because Update stops touching them once both flags are
            // false.
            m_jumpRangeHint.gameObject.SetActive(false);
            m_noJumpHint.gameObject.SetActive(false);

            base.OnRelease();
        }

        private void Update()
        {
            // No work is done unless the local character is on or near the trampoline, and CanAim
            // is queried once per frame and shared by both hints.
            if(m_hasLocalCharacterStay
                || m_hasLocalCharacterNear)
            {
                var canAim = ScenePawn.LocalCharacter.Trampolinist.CanAim(null);
                if(m_hasLocalCharacterStay)
                {
                    var showNoJumpHint = !canAim
                        && !ScenePawn.LocalCharacter.Trampolinist.IsJumping
                        && !ScenePawn.LocalCharacter.Trampolinist.IsAiming;
                    // The error sound plays only on the frame the hint switches from hidden to
                    // shown, not on every frame it stays visible.
                    if(showNoJumpHint && !m_noJumpHint.gameObject.activeSelf)
                    {
                        ScenePawn.SfxPlayer.PlayDontInterrupt("Hint", "ErrorHint");
                    }
                    m_noJumpHint.gameObject.SetActive(showNoJumpHint);

                }

                if(m_hasLocalCharacterNear)
                {
                    // The hint is rescaled to MaxJumpDistance only while hidden, so just before it
                    // appears, and it is then shown only when the local character can aim.
                    if(!m_jumpRangeHint.gameObject.activeSelf)
                    {
                        m_jumpRangeHint.localScale = Vector3.one * m_trampoline.Template.MaxJumpDistance;
                    }
                    m_jumpRangeHint.gameObject.SetActive(canAim);
                }
            }
        }

        private void OnAimStarted(
            Trampoline sender,
            Trampolinist trampolinist)
        {
            UpdateAnimatorState();
        }

        private void OnJumped(
            Trampoline sender, 
            Trampolinist trampolinist)
        {
            // Jump is set directly rather than through UpdateAnimatorState, and the next aim,
            // enter or leave event puts the state back to Stay or Idle.
            m_animator.SetInteger("State", (int)AnimatorState.Jump);
        }

        private void OnCharacterEntered(
            Trampoline sender,
            Character character)
        {
            if(character.IsLocalCharacter)
            {
                m_hasLocalCharacterStay = true;
            }
            UpdateAnimatorState();
        }

        private void OnCharacterLeft(
            Trampoline sender, 
            Character character)
        {
            if(character.IsLocalCharacter)
            {
                // The hint is hidden here because Update no longer manages it once the flag is
                // false.
                m_noJumpHint.gameObject.SetActive(false);
                m_hasLocalCharacterStay = false;
            }
            UpdateAnimatorState();
        }

        /// <summary>
        /// Chooses Stay when the model reports any character staying on the trampoline, and Idle
        /// otherwise.
        /// </summary>
        private void UpdateAnimatorState()
        {
            if(m_trampoline.HasCharacterStay)
            {
                m_animator.SetInteger("State", (int)AnimatorState.Stay);
            }
            else
            {
                m_animator.SetInteger("State", (int)AnimatorState.Idle);
            }
        }

        private void OnLocalCharacterEntered(Trampoline sender, Character character)
        {
            m_hasLocalCharacterNear = true;
        }

        private void OnLocalCharacterLeft(Trampoline sender, Character character)
        {
            // Same reason as the no-jump hint: Update stops managing the range hint once this flag
            // clears.
            m_jumpRangeHint.gameObject.SetActive(false);
            m_hasLocalCharacterNear = false;
        }
    }
}
