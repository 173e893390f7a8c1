/*
 * Shows a time bomb item. It tilts with the bomb or with the character carrying it, enlarges its
 * arrow end as the countdown runs out, and rides on a carrier's skeleton node. When a countdown
 * starts with a carrier, or the bomb is deflected, Update slides it toward a target transform for
 * about 0.1 s before reparenting. Abort and explosion spawn effects and release the object to the
 * pool, but during a slide that release is left to Update.
 */
extern alias CmProtocol;

namespace Brivabex.Battle
{
    using CmProtocol::Brivabex.Protocol.Battle;
    using System.Collections.Generic;
    using UnityEngine;
    using Transform = UnityEngine.Transform;

    public class TimeBombPawn : ItemSceneElementPawn, ScenePawn.IPreloadEffects
    {
        #region Fields

        [SerializeField]
        private string m_transporterSkeletonNode = "Root";

        [SerializeField]
        private float m_transportAngle = 40f;

        [SerializeField]
        private AutoDestroyEffect m_explosionEffect;

        [SerializeField]
        private AutoDestroyEffect m_abortEffect;

        [SerializeField]
        private float m_explosionScale = 1f;

        [SerializeField]
        private float m_startPositionOffsetY = 0.6f;

        private TimeBomb m_timeBomb;
        private Transform m_arrowEnd;
        private GameObject m_trailEffect;
        private Vector3 m_originalScale;
        private Transform m_transporterTransform;
        private Vector3 m_transporterStartPosition;
        private float m_duration;
        private bool m_isMoving;

        #endregion Fields

        #region Methods

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_timeBomb = ((Item)Entity).TimeBomb;
            m_timeBomb.OnCountDownStarted += OnCountDownStarted;
            m_timeBomb.OnAborted += OnAborted;
            m_timeBomb.OnExploded += OnExploded;
            m_timeBomb.OnImmuned += OnImmuned;

            // Instances are reused through the pool, so scale, trail and movement state are reset
            // on each Initialize.
            transform.localScale = Vector3.one;
            m_arrowEnd = transform.Find("Body/End");
            m_originalScale = m_arrowEnd.localScale;
            m_trailEffect = transform.Find("Trail").gameObject;
            m_trailEffect.SetActive(true);
            UpdateTransformParent();
            m_duration = 0f;
            m_isMoving = false;

            // Added after reparenting, so with a carrier the offset is applied to the zeroed
            // position in the skeleton node's local space.
            transform.localPosition += Vector3.up * m_startPositionOffsetY;
        }

        protected override void OnRelease()
        {
            m_timeBomb.OnCountDownStarted -= OnCountDownStarted;
            m_timeBomb.OnAborted -= OnAborted;
            m_timeBomb.OnExploded -= OnExploded;
            m_timeBomb.OnImmuned -= OnImmuned;
            // Puts back the arrow scale that the countdown enlarged, before the instance is
            // reused.
            m_arrowEnd.localScale = m_originalScale;

            base.OnRelease();
        }

        void Update()
        {
            if (m_timeBomb.Transporter == null)
            {
                var angle = m_timeBomb.Transform.RotationAngle;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            else
            {
                var characterPawn = m_timeBomb.Transporter.Character.Context as CharacterPawn;
                if (characterPawn)
                {
                    // Tilt follows the avatar's facing: a root x scale of -1 with the default 40
                    // gives -40 degrees.
                    var angle = characterPawn.AvatarRoot.localScale.x * m_transportAngle;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }
            }

            if (m_timeBomb.RemainingDuration.HasValue)
            {
                // Fraction of time left: 3 s remaining of 4 gives 0.75, so the end sits a quarter
                // of the way from its original scale toward m_explosionScale times it. At 0 it
                // reaches the full enlarged size.
                float? coef = m_timeBomb.RemainingDuration.Value / (float?)m_timeBomb.TotalDuration;
                m_arrowEnd.localScale = Vector3.Lerp(m_originalScale * m_explosionScale, m_originalScale, (float)coef);
            }

            if (m_isMoving)
            {
                m_duration += Time.deltaTime;
                // Grows by 10 per second: 0.5 at 0.05 s and 1 at 0.1 s, when the lerp lands on its
                // target.
                var coef = m_duration / 0.1f;
                transform.position = Vector3.Lerp(transform.position, m_transporterStartPosition, coef);
                // Adds how far the target has moved since the slide began, so the end point tracks
                // the character's current position.
                var offsetPosition = m_transporterTransform.position - m_transporterStartPosition;
                transform.position = transform.position + offsetPosition;
                // The slide ends once within 0.01 units of the target or after 0.1 s, whichever
                // comes first.
                if (Vector3.Distance(transform.position, m_transporterTransform.position) < 0.01f || m_duration > 0.1f)
                {
                    m_isMoving = false;
                    // The abort and explosion handlers skip releasing while a slide runs, so a
                    // bomb destroyed meanwhile is released here.
                    if (m_timeBomb.IsDestroyed)
                    {
                        ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
                    }
                    else
                    {
                        UpdateTransformParent();
                    }
                }
            }
        }

        /// <summary>
        /// Only a countdown that starts with a character carrier begins a slide toward that
        /// carrier's skeleton node.
        /// </summary>
        private void OnCountDownStarted(TimeBomb sender, TimeBombTransporter transporter)
        {
            if (transporter != null)
            {
                var characterPawn = m_timeBomb.Transporter.Character.Context as CharacterPawn;
                if (characterPawn != null)
                {
                    m_transporterTransform = characterPawn.AvatarPawn.GetSkeletonTransform(m_transporterSkeletonNode);
                    m_transporterStartPosition = m_transporterTransform.position;
                    m_isMoving = true;
                }
            }
        }

        private void OnImmuned(TimeBomb sender, TimeBombTransporter transporter)
        {
            var characterPawn = transporter.Character.Context as CharacterPawn;
            if (characterPawn != null)
            {
                m_transporterTransform = characterPawn.AvatarPawn.HitTransform;
                m_transporterStartPosition = m_transporterTransform.position;
                m_isMoving = true;
                // Detached to the scene root so it stops following its previous parent while
                // sliding. UpdateTransformParent picks the final parent when the slide ends.
                transform.parent = ScenePawn.transform;
            }
        }

        private void OnAborted(TimeBomb sender, TimeBombTransporter transporter)
        {
            var characterPawn = transporter.Character.Context as CharacterPawn;
            if (characterPawn != null)
            {
                // Unlike the explosion, which goes under the scene, the abort effect is parented
                // to the carrier character.
                CreateEffectPawn(m_abortEffect.gameObject, transform.position, Quaternion.identity, characterPawn.transform);
            }
            if (!m_isMoving)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }

        private void OnExploded(TimeBomb sender, TimeBombTransporter transporter)
        {
            CreateEffectPawn(m_explosionEffect.gameObject, transform.position, Quaternion.identity, ScenePawn.transform);
            if (!m_isMoving)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }

        private void UpdateTransformParent()
        {
            if (m_timeBomb.Transporter != null)
            {
                var characterPawn = m_timeBomb.Transporter.Character.Context as CharacterPawn;
                if (characterPawn != null)
                {
                    // On a character the trail is hidden and the bomb snaps onto the skeleton
                    // node.
                    m_trailEffect.SetActive(false);
                    transform.parent = characterPawn.AvatarPawn.GetSkeletonTransform(m_transporterSkeletonNode);
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.identity;
                    return;
                }
            }
            // Without a character carrier the bomb goes back under its entity pawn and keeps its
            // current local transform.
            transform.parent = EntityPawn.transform;
        }

        #endregion Methods

        #region Feeds

        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_explosionEffect.gameObject;
                yield return m_abortEffect.gameObject;
                yield break;
            }
        }

        #endregion
    }
}
