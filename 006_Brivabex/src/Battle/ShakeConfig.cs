/*
 * Holds inspector-editable settings for two swinging leaves and drives them with DOTween.
 * Initialize must run before Angle changes. It makes each Leaf start an endless yoyo tween between
 * FromAngle and ToAngle after the shared DelayDuration, and the tween writes its current value
 * into a field that Angle returns. Disposing the config releases both leaves, which release their
 * tweens.
 */
using System;
using DG.Tweening;
using Dvm;
using UnityEngine;

namespace Brivabex.Battle
{
    [Serializable]
    internal class ShakeConfig : DisposableObject
    {
        [Serializable]
        public class Leaf : DisposableObject
        {
            public float FromAngle = -10;
            public float ToAngle = 10;
            public float Duration = 1;
            private CmTween m_tween;
            private float m_angle;
            public Leaf()
            {
            }
            public void Initialize(ShakeConfig config)
            {
                // The getter supplies FromAngle as the start value. -1 loops without end and Yoyo
                // swings back, so with the defaults the angle goes from -10 to 10 and back, one
                // second each way.
                m_tween = (CmTween) DOTween.To(() => FromAngle, a => m_angle = a, ToAngle, Duration)
                                           .SetDelay(config.DelayDuration)
                                           .SetLoops(-1, LoopType.Yoyo)
                                           .SetEase(Ease.OutQuad);
            }
            protected override void DisposeManaged()
            {
                SafeDispose(ref m_tween);
                base.DisposeManaged();
            }
            public float Angle
            {
                get { return m_angle; }
            }
        }
        public float DelayDuration;
        public Leaf FrontLeaf;
        public Leaf BackLeaf;

        public ShakeConfig()
        {
        }
        public void Initialize()
        {
            FrontLeaf.Initialize(this);
            BackLeaf.Initialize(this);
        }
        protected override void DisposeManaged()
        {
            SafeDispose(ref FrontLeaf);
            SafeDispose(ref BackLeaf);
            base.DisposeManaged();
        }
    }
}
