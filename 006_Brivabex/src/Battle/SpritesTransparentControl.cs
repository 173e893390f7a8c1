/*
 * Fades every SpriteRenderer and SpriteMeshInstance under this object by scaling each one's own
 * starting alpha. Initialize gathers the sprites and must run before SetAlpha or FadeAlpha.
 * SetAlpha applies a value at once. FadeAlpha tweens a shared base alpha linearly while a
 * coroutine pushes it to the sprites each frame until the tween stops. For values other than 0 or
 * 1, the sprites are sorted by sorting order and later ones get higher alpha.
 */
namespace Brivabex.Battle
{
    using System;
    using System.Collections;
    using System.Linq;
    using Anima2D;
    using DG.Tweening;
    using Dvm;
    using UnityEngine;

    class SpritesTransparentControl : CmBehaviour
    {
        #region Fields

        /// <summary>
        /// How far above the base alpha the highest-sorted sprite may reach; the sum is clamped to
        /// 1.
        /// </summary>
        [SerializeField] private float m_alphaRange = 0.4f;

        /// <summary>
        /// Current base alpha; the next FadeAlpha starts from this value.
        /// </summary>
        private float m_alpha = 1f;
        private ISpriteComponent[] m_spriteComponents;
        private CmTween m_fadeTween;
        private Coroutine m_fadeCoroutine;

        #endregion

        #region Methods

        public void Initialize()
        {
            var transparentA = this.transform.GetComponentsInChildren<SpriteRenderer>(true)
                .Select(s => (ISpriteComponent)new SpriteRendererComponent(s));
            var transparentB = this.transform.GetComponentsInChildren<SpriteMeshInstance>(true)
                .Select(s => (ISpriteComponent)new SpriteMeshInstanceComponent(s));
            // Each wrapper records its sprite's alpha at construction, so Initialize should run
            // while the sprites still show their normal alpha.
            this.m_spriteComponents = transparentA.Concat(transparentB).ToArray();
        }

        protected override void OnDispose()
        {            
            DisposableObject.SafeDispose(ref this.m_fadeTween);

            base.OnDispose();
        }

        public void SetAlpha(float alpha)
        {
            this.StopFade();
            this.m_alpha = alpha;

            Array.Sort(this.m_spriteComponents, SpriteSorter);
            // Alpha is uniform only at the fully transparent or fully opaque ends. Any value in
            // between is graded across the sorted sprites.
            this.SetAlpha(alpha, alpha == 0 || alpha == 1);
        }

        public void FadeAlpha(float alpha, float duration)
        {
            this.StopFade();

            // Only m_alpha is tweened here; the sprites change when CoFade passes it to SetAlpha.
            this.m_fadeTween = DOTween.To(x => this.m_alpha = x, this.m_alpha, alpha, duration)
                .SetEase(Ease.Linear);
            Array.Sort(this.m_spriteComponents, SpriteSorter);
            // The grading choice uses the target, so a fade toward 0 keeps all sprites equal for
            // the whole fade.
            this.m_fadeCoroutine = StartCoroutine(this.CoFade(alpha == 0 || alpha == 1));
        }

        private IEnumerator CoFade(bool transparent)
        {
            while (this.m_fadeTween != null && this.m_fadeTween.IsPlaying)
            {
                this.SetAlpha(this.m_alpha, transparent);                
                yield return null;
            }            
            // One last apply after the tween ends puts the sprites exactly on the final value.
            this.SetAlpha(this.m_alpha, transparent);
            this.StopFade();
        }

        private void StopFade()
        {
            if (this.m_fadeTween != null)
            {
                this.m_fadeTween.Dispose();
                this.m_fadeTween = null;
                this.StopCoroutine(this.m_fadeCoroutine);
            }
        }

        private void SetAlpha(float alpha, bool sameAlpha)
        {
            var a1 = Mathf.Clamp01(alpha + this.m_alphaRange);
            for (var i = 0; i < this.m_spriteComponents.Length; ++i)
            {
                // Example: alpha 0.5, range 0.4 and four sprites give a1 = 0.9 and factors 0.5,
                // 0.6, 0.7, 0.8 from lowest to highest order. The top sprite never quite reaches
                // a1.
                var a2 = sameAlpha ? alpha : Mathf.Lerp(alpha, a1, (float)i / this.m_spriteComponents.Length); 
                // Multiplying the captured original keeps repeated calls from compounding: a
                // sprite that started at 0.8 always gets 0.4 for a2 = 0.5.
                this.m_spriteComponents[i].Alpha = this.m_spriteComponents[i].OriginalAlpha * a2;
            }
        }

        private static int SpriteSorter(ISpriteComponent x, ISpriteComponent y)
        {
            return x.Order.CompareTo(y.Order);
        }

        #endregion

        #region Classes

        interface ISpriteComponent
        {
            #region Properties
            int Order { get; }
            float Alpha { get; set; }
            float OriginalAlpha { get; }
            #endregion
        }

        class SpriteRendererComponent : ISpriteComponent
        {
            #region Fields

            private SpriteRenderer m_sr;
            private float m_alpha;

            #endregion

            #region Constructors

            public SpriteRendererComponent(SpriteRenderer sr)
            {
                this.m_sr = sr;
                this.m_alpha = sr.color.a;
            }

            #endregion

            #region Properties

            public int Order
            {
                get { return this.m_sr.sortingOrder; }
            }

            public float Alpha
            {
                get { return this.m_sr.color.a; }
                set
                {
                    // color is a struct returned by value, so it is copied, changed and assigned
                    // back.
                    var c = this.m_sr.color;
                    c.a = value;
                    this.m_sr.color = c;
                }
            }

            public float OriginalAlpha
            {
                get { return this.m_alpha; }
            }

            #endregion
        }

        class SpriteMeshInstanceComponent : ISpriteComponent
        {
            #region Fields

            private SpriteMeshInstance m_smi;
            private float m_alpha;

            #endregion

            #region Constructors

            public SpriteMeshInstanceComponent(SpriteMeshInstance smi)
            {
                this.m_smi = smi;
                this.m_alpha = smi.color.a;
            }

            #endregion

            #region Properties

            public int Order
            {
                get { return this.m_smi.sortingOrder; }
            }

            public float Alpha
            {
                get { return this.m_smi.color.a; }
                set
                {
                    var c = this.m_smi.color;
                    c.a = value;
                    this.m_smi.color = c;
                }
            }

            public float OriginalAlpha
            {
                get { return this.m_alpha; }
            }

            #endregion
        }

        #endregion
    }
}
