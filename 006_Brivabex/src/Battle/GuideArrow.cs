/*
 * Shows a guide arrow only when both the gameplay flag and the guide flag are on, and restarts or
 * rewinds its DOTween animation when it toggles. The guide flag follows the show and hide arrow
 * events of a battle transform, and the gameplay flag is set through Initialize or Active. Release
 * must be called before the arrow is initialized for another transform, otherwise the old event
 * handlers stay attached.
 */
using UnityEngine;

using DG.Tweening;

using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class GuideArrow : CmBehaviour
    {
        private DOTweenAnimation m_tween;

        private Brivabex.Protocol.Battle.Transform m_transform;
        private bool m_gameplayActive;
        private bool m_guideActive;

        void Awake()
        {
            m_tween = GetComponent<DOTweenAnimation>();
        }

        /// <summary>
        /// Setting the same value again does nothing, so the arrow is not re-evaluated.
        /// </summary>
        public bool Active
        {
            set
            {
                if (m_gameplayActive == value)
                {
                    return;
                }

                m_gameplayActive = value;
                UpdateArrow();
            }
        }

        /// <summary>
        /// By default the guide flag starts off, so the arrow stays hidden until OnShowArrow fires
        /// or a caller passes true.
        /// </summary>
        public void Initialize(Brivabex.Protocol.Battle.Transform transform, bool gameplayActive, bool guideActive = false)
        {
            m_transform = transform;

            m_transform.OnShowArrow += OnShowArrow;
            m_transform.OnHideArrow += OnHideArrow;

            m_gameplayActive = gameplayActive;
            m_guideActive = guideActive;

            UpdateArrow();
        }

        public void Release()
        {
            m_transform.OnShowArrow -= OnShowArrow;
            m_transform.OnHideArrow -= OnHideArrow;

            m_transform = null;
        }

        private void OnShowArrow(Brivabex.Protocol.Battle.Transform sender)
        {
            m_guideActive = true;
            UpdateArrow();
        }

        private void OnHideArrow(Brivabex.Protocol.Battle.Transform sender)
        {
            m_guideActive = false;
            UpdateArrow();
        }

        private void UpdateArrow()
        {
            // Unity's overloaded boolean test is false for a destroyed object, so a late event
            // after destruction is ignored.
            if (!gameObject)
            {
                return;
            }

            var __value = m_guideActive && m_gameplayActive;

            // Leaves the tween alone when visibility does not change, so repeated show events do
            // not restart the animation.
            if (__value == gameObject.activeSelf)
            {
                return;
            }

            gameObject.SetActive(__value);

            if (m_tween)
            {
                if (__value)
                {
                    m_tween.DORestart(false);
                }
                else
                {
                    m_tween.DORewind();
                }
            }
        }
    }
}
