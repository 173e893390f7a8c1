/*
 * Draws a bubble item using a looping visual and a disappear particle effect near its end. While
 * the bubble is still flying toward a character other than its owner, the pawn also shows a fly
 * effect taken from the owner's effect manager. Once the flight is over and the bubble follows a
 * character, LateUpdate removes the fly effect. It then picks loop or disappear based on the
 * remaining time and pins both visuals to that character's bubble anchor. The pawn registers
 * itself as the bubble's Context.
 */
using UnityEngine;
using Brivabex.Protocol.Battle;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    public class BubblePawn : ItemSceneElementPawn
    {
        [SerializeField]
        private GameObject m_loop = null;

        [SerializeField]
        private ParticleSystem m_disappear = null;

        [SerializeField]
        private CharacterEffectConfig m_flyEffectConfig = null;

        private Bubble m_bubble;

        private Transform m_flyEffect;

        public BubblePawn()
        {
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_bubble = ((Item)Entity).Bubble;
            m_bubble.Context = this;
            m_bubble.OnFloatStarted += OnFloatStarted;

            // FlyProgress is nullable. A flight counts as in progress only when it has a value
            // below 1 and the bubble is headed for someone other than its owner.
            if (m_bubble.FlyProgress != null && m_bubble.FlyProgress < 1.0f && m_bubble.FollowCharacter != m_bubble.OwnerCharacter)
            {
                CharacterPawn owner = m_bubble.OwnerCharacter.Context as CharacterPawn;
                if (owner != null)
                    m_flyEffect = owner.EffectManager.CreateEffect(m_flyEffectConfig, m_bubble.Id.ToString()).transform;
            }

            // RemainingTime is in milliseconds and the particle duration is in seconds. With a 0.5
            // s duration, 500 ms or less left starts the disappear effect at once.
            if (m_bubble.RemainingTime <= m_disappear.main.duration * 1000) // second to millisecond
            {
                ShowDisappear(true);
            }
            else
            {
                // The loop stays hidden while a fly effect exists; LateUpdate can turn it on
                // later.
                m_loop.SetActive(!m_flyEffect);
            }
        }

        protected override void OnRelease()
        {
            // m_bubble is null if Initialize never ran, so the unsubscribe is guarded.
            if (m_bubble != null)
            {
                m_bubble.OnFloatStarted -= OnFloatStarted;
            }

            ReleaseFlyEffect();

            // Both visuals are turned off so a pooled instance starts out hidden.
            m_loop.SetActive(false);
            m_disappear.gameObject.SetActive(false);

            base.OnRelease();
        }

        private void LateUpdate()
        {
            if (m_bubble.FlyProgress != null && m_bubble.FlyProgress < 1.0f && m_flyEffect)
            {
                // Moves the fly effect toward the loop's position at the template's FlySpeed per
                // second. Normalizing the direction keeps the step length independent of the
                // remaining distance.
                m_flyEffect.Translate((m_loop.transform.position - m_flyEffect.position).normalized * m_bubble.Template.FlySpeed * Time.deltaTime);
            }
            else if (m_bubble.FollowCharacter != null)
            {
                // The flight has ended, so any leftover fly effect is returned to the pool. Later
                // frames find the field null and skip this.
                ReleaseFlyEffect();

                if (m_bubble.RemainingTime <= m_disappear.main.duration * 1000) // second to millisecond
                {
                    // The activeSelf checks make each switch happen once rather than on every
                    // frame.
                    if (!m_disappear.gameObject.activeSelf)
                    {
                        ShowDisappear(true);
                    }
                }
                else
                {
                    if (!m_loop.activeSelf)
                    {
                        m_loop.SetActive(true);
                    }
                }

                CharacterPawn achor = m_bubble.FollowCharacter.Context as CharacterPawn;
                if (achor != null)
                {
                    // The loop and the disappear effect are both moved to the followed character's
                    // bubble anchor every frame.
                    var viewTransform = m_disappear.transform;
                    var followPosition = achor.AvatarPawn.BubbleTransform.position;
                    m_loop.transform.position = followPosition;
                    viewTransform.position = followPosition;
                }
            }
        }

        private void ReleaseFlyEffect()
        {
            if (m_flyEffect)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(m_flyEffect.gameObject);
                m_flyEffect = null;
            }
        }
        
        private void OnFloatStarted(Bubble sender, Character target)
        {
            ShowDisappear(false);
        }

        /// <summary>
        /// The loop and the disappear effect are set to opposite states: showing one hides the
        /// other.
        /// </summary>
        private void ShowDisappear(bool show)
        {
            m_loop.SetActive(!show);

            m_disappear.gameObject.SetActive(show);
        }
    }
}
