/*
 * Draws two lines between a start and an end transform while a character has a given aura buff. It
 * scrolls each line's texture offset in a looping tween. Update moves the line ends every frame.
 * The effect returns itself to the pool when the buff's slot is removed, either through the
 * OnBuffRemoved event or through a per-frame fallback check. InitializeLineRenderer must run
 * before Update, because Update reads the transforms and character that it sets.
 */
using UnityEngine;

using DG.Tweening;


using Brivabex.Protocol.Battle;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol;
using Brivabex.Physics;

namespace Brivabex.Battle
{
    internal class InspirationBuffEffect : EffectPawn
    {
        [SerializeField]
        private float m_mainUvEndValue = -10.0f;
        [SerializeField]
        private float m_otherUvEndValue = -10.0f;

        private LineRenderer m_line;
        private LineRenderer m_otherLine;

        private Character m_character;
        private AddAoeBuffsTemplate.Buff m_buff;

        private UnityEngine.Transform m_startTransform;
        private UnityEngine.Transform m_endTransform;

        private CmTween m_tween;

        private Material m_mainMaterial;
        private Material m_otherMaterial;

        private float m_multiple;

        protected override void Awake()
        {
            base.Awake();

            m_line = GetComponent<LineRenderer>();

            m_otherLine = transform.Find("OtherLine").GetComponent<LineRenderer>();

            // Reading .material gives each instance its own material, so changing the offset does
            // not affect other users of the shared material.
            m_mainMaterial = GetComponent<Renderer>().material;
            m_otherMaterial = m_otherLine.GetComponent<Renderer>().material;

            // Gives the other line's scroll as a multiple of the main line's scroll. End values of
            // -10 and -20 give 2, so the other line scrolls twice as far.
            m_multiple = m_otherUvEndValue / m_mainUvEndValue;
        }

        public void InitializeLineRenderer(UnityEngine.Transform startTransform, UnityEngine.Transform endTransform, Character character, AddAoeBuffsTemplate.Buff buff)
        {
            m_character = character;
            m_buff = buff;

            m_startTransform = startTransform;
            m_endTransform = endTransform;

            // Scales the main end offset by the buff duration divided by 1000. A duration of 3000
            // with the default of -10 gives -30.
            var __endValue = m_mainUvEndValue* m_buff.BuffDuration / 1000f;

            // Calling Update here positions both lines right away, before the first frame renders.
            Update();

            // Each 2-second loop runs the offset linearly from 0 to the end value and then jumps
            // back to 0.
            m_tween = DOTween.To(() => 0, v =>
            {
                m_mainMaterial.mainTextureOffset = new Vector2(v, 0);
                m_otherMaterial.mainTextureOffset = new Vector2(v* m_multiple, 0);
            }, __endValue, 2).SetEase(Ease.Linear)
                        .SetLoops(-1);

            m_character.BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;
        }

        protected override void OnRelease()
        {
            m_character.BuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;
            // The tween is rewound first, so both materials return to a zero offset before the
            // tween is disposed.
            m_tween.Rewind();
            Dvm.DisposableObject.SafeDispose(ref m_tween);

            base.OnRelease();
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(ref m_tween);
            base.OnDispose();
        }

        private void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Buff buff)
        {
            // Matches on the buff template id, so removing any slot of that template releases the
            // effect.
            if (buffSlot.BuffTemplateId == m_buff.BuffTemplateId)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }

        private void Update()
        {
            m_line.SetPosition(0, m_startTransform.position);
            m_line.SetPosition(1, m_endTransform.position);
            m_otherLine.SetPosition(0, m_startTransform.position);
            m_otherLine.SetPosition(1, m_endTransform.position);

            // Releases the effect if the slot is already gone, even when the removal event was
            // never received.
            if (m_character.BuffManager.HasBuffSlot(m_buff.BuffTemplateId) == false)
            {
                this.LogWarning("'InspirationBuffEffect' has not received 'OnBuffRemoved' callback");
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }
    }
}
