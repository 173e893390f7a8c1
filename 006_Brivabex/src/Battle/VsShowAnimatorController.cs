/*
 * Drives the versus-screen animator and exposes each team's character slot transforms. Initialize
 * fetches the Animator and must run before ResumeAnimation. AnimationStartLoop marks the start as
 * complete at once and sets IsLooping after m_loopDelay seconds. ResumeAnimation sets the End
 * bool, and AnimationComplete raises OnAnimationComplete.
 */
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    internal class VsShowAnimatorController : CmBehaviour
    {
        [System.Serializable]
        public class TeamSlot
        {
            public CharacterRole Character;
            public Transform Slot;

            /// <summary>
            /// Not serialized, so the flag starts false on every load and is never saved with the
            /// slot data.
            /// </summary>
            [System.NonSerialized]
            public bool Initialized = false;
        }

        [System.Serializable]
        public class TeamSlots
        {
            public BattleTeamId TeamId;
            public TeamSlot[] Slots;
        }

        [SerializeField] private TeamSlots[] m_teamSlots;
        [SerializeField] private float m_loopDelay = 2f;

        public bool IsLooping { get; private set; }
        public bool IsStartCompleted { get; private set; }

        public TeamSlots[] Slots { get { return m_teamSlots; } }

        public System.Action OnAnimationComplete;

        private Animator m_animator;

        public void Initialize(BattleGameplay gameplay, BattleRoomSize size)
        {
            m_animator = GetComponent<Animator>();
            // The Small flag is only set for the Cheese gameplay; other modes keep the controller's
            // default.
            if (gameplay == BattleGameplay.Cheese)
            {
                m_animator.SetBool("Small", size == BattleRoomSize.Small);
            }
        }

        void AnimationStartLoop()
        {
            // Invoke looks the method up by its name string, so renaming SetIsLooping breaks this
            // delayed call without any compile error; with the default delay, IsLooping turns true
            // 2 s after IsStartCompleted.
            Invoke("SetIsLooping", m_loopDelay);
            IsStartCompleted = true;
        }

        void SetIsLooping()
        {
            IsLooping = true;
        }

        public void ResumeAnimation()
        {
            // Nothing in this class clears End again once it is set.
            m_animator.SetBool("End", true);
        }

        void AnimationComplete()
        {
            // With no subscriber, the completion is silently ignored.
            if (OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
        }
    }
} // namespace Brivabex.Battle
