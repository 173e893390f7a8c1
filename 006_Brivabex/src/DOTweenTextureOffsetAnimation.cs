/*
 * Scrolls a renderer's main texture by tweening its material's texture offset from a start value
 * to an end value. The tween is built paused in Awake, played when the component is enabled,
 * rewound when it is disabled, and disposed along with the component.
 */
using DG.Tweening;
using Dvm;
using UnityEngine;

namespace Brivabex
{
    #region CmBehaviour

    public class DOTweenTextureOffsetAnimation : CmBehaviour
    {
        [SerializeField]
        private Renderer m_renderer = default;
        
        private CmTween m_tween;
        
        [SerializeField]
        private Vector2 m_startOffset = Vector2.zero;
        
        [SerializeField]
        private Vector2 m_endOffset = Vector2.left;
        
        [SerializeField]
        private float m_duration = 0.4f;
        
        [SerializeField]
        private Ease m_ease = Ease.Linear;
        
        /// <summary>
        /// -1 loops forever; with Incremental loops each cycle continues from where the last ended,
        /// so the defaults shift the offset one full unit left every 0.4 seconds without jumping
        /// back.
        /// </summary>
        [SerializeField]
        private int m_loop = -1;
        
        [SerializeField]
        private LoopType m_loopType = LoopType.Incremental;

        #region MonoBehaviour

        private void Awake()
        {
            m_tween = DOTween.To(
                () => m_startOffset,
                x => m_renderer.material.mainTextureOffset = x,
                m_endOffset,
                m_duration)
                .SetEase(m_ease)
                .SetLoops(m_loop, m_loopType);

            m_tween.Pause();
        }

        private void OnEnable()
        {
            // Awake runs before the first OnEnable, so the tween already exists here.
            m_tween.Play();
        }

        private void OnDisable()
        {
            m_tween.Rewind();
        }

        #endregion

        #region CmBehaviour

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_tween);

            base.OnDispose();
        }

        #endregion
    }

    #endregion
}
