/*
 * Fills a hidable scene element's collider box with a grid of pooled grass pieces. Each piece
 * animates its own leaves every frame. Initialize sizes the grid from the collider and the
 * configured cell size. It then centres the guide arrow on the grass pieces and links the arrow to
 * the element's transform. Release frees the arrow link, clears the hidable's back-reference and
 * returns every grass piece to the pool. The grass prefab is exposed for preloading.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;

using DG.Tweening;

using Dvm;

using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class GrassGroupPawn : ItemSceneElementPawn, ScenePawn.IPreloadEffects
    {
        [SerializeField]
        private GrassPawn m_grassPrefab;

        [SerializeField]
        private float m_width;
        [SerializeField]
        private float m_height;

        [Serializable]
        private class GrassRotationTween : DisposableObject
        {
            public float StartAngle = -10;
            public float EndAngle = 10;
            public float Duration = 1;

            private bool m_front;
            private List<GrassPawn> m_grasses;
            private CmTween m_tween;
            private float m_angle;

            public void Initialize(List<GrassPawn> grasses, bool front)
            {
                m_front = front;
                m_grasses = grasses;

                // The tween only writes m_angle, and the leaves change only when Update copies
                // that value onto them.
                m_tween = DOTween.To(() => StartAngle, (a) => m_angle = a, EndAngle, Duration)
                              .SetLoops(-1, LoopType.Yoyo)
                              .SetEase(Ease.OutQuad);
            }

            /// <summary>
            /// Only the z rotation is replaced, so the leaf keeps its x and y rotation.
            /// </summary>
            public void Update()
            {
                foreach (var __grass in m_grasses)
                {
                    var __leaf = m_front ? __grass.Front : __grass.Back;
                    var __euler = __leaf.localEulerAngles;
                    __euler.z = m_angle;
                    __leaf.localEulerAngles = __euler;
                }
            }

            protected override void DisposeManaged()
            {
                SafeDispose(ref m_tween);
                base.DisposeManaged();
            }
        }

        private List<GrassPawn> m_grasses = new List<GrassPawn>();
        private HidableElement m_hidable;

        private GuideArrow m_guideArrow;

        void Awake()
        {
            m_guideArrow = transform.Find("Arrow/Arrow").GetComponent<GuideArrow>();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            m_hidable = ((SceneElement)Entity).HidableElement;
            // The hidable element gets a back-reference to this pawn, which is cleared in
            // OnRelease.
            m_hidable.Context = this;

            // Each cell count is the collider size divided by the cell size, rounded and never
            // below 1. A width of 5.2 with m_width 2 gives 3 columns, and a width of 0.4 still
            // gives 1.
            var __numWidth = Mathf.Max(1, Mathf.RoundToInt(m_hidable.BoxCollider.Size.X / m_width));
            var __numHeight = Mathf.Max(1, Mathf.RoundToInt(m_hidable.BoxCollider.Size.Y / m_height));
            for (int i = 0; i < __numWidth; i++)
            {
                for (int j = 0; j < __numHeight; j++)
                {
                    var __instance = ScenePawn.GameObjectPool.CreateInstance(m_grassPrefab.gameObject, transform).GetComponent<GrassPawn>();
                    __instance.Initialize(ScenePawn, new Vector2(m_width * i, m_height * j));
                    m_grasses.Add(__instance);
                }
            }

            // The arrow's parent is placed at the average grass position. The grid is never empty,
            // so Average always has input.
            var __localPosition = new Vector3(m_grasses.Average(x => x.transform.localPosition.x), m_grasses.Average(x => x.transform.localPosition.y));
            m_guideArrow.transform.parent.localPosition = __localPosition;
            m_guideArrow.Initialize(m_hidable.Transform, true);
        }

        protected override void OnRelease()
        {
            m_guideArrow.Release();

            m_hidable.Context = null;
            m_hidable = null;

            // Clearing the list keeps a reused instance from releasing pieces it no longer owns.
            if (m_grasses.Count > 0)
            {
                foreach (var __grass in m_grasses)
                {
                    ScenePawn.GameObjectPool.ReleaseInstance(__grass.gameObject);
                }

                m_grasses.Clear();
            }

            base.OnRelease();
        }

        /// <summary>
        /// Animates each grass piece every frame. A piece with no shake config does nothing.
        /// </summary>
        private void Update()
        {
            foreach (var __grass in m_grasses)
            {
                __grass.UpdateLeafs();
            }
        }

        public GameObject GrassPrefab { get { return m_grassPrefab.gameObject; } }

        /// <summary>
        /// Lists the grass prefab so the scene can warm it up before any group spawns pieces.
        /// </summary>
        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_grassPrefab.gameObject;
            }
        }
    }
}
