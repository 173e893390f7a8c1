/*
 * Flashes line renderers along a path and then shrinks them to nothing. Awake gathers every child
 * LineRenderer and builds one paused tween per line that takes its width multiplier from its
 * starting value down to m_endScale over m_duration. InitializeLineRenderer writes the path into
 * each line and restarts all the tweens. When the tween of the line named like this game object
 * finishes, the effect returns itself to the pool. OnRelease rewinds the tweens so a reused
 * instance starts at full width.
 */
using UnityEngine;

using DG.Tweening;

using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class FlashLineEffect : EffectPawn
    {
        [SerializeField]
        private float m_duration = 0.5f;
        [SerializeField]
        private float m_endScale = 0.1f;

        private LineRenderer[] m_lines;
        private CmTween[] m_tweens;

        protected override void Awake()
        {
            base.Awake();

            m_lines = GetComponentsInChildren<LineRenderer>();

            m_tweens = new CmTween[m_lines.Length];
            for (int i = 0; i < m_lines.Length; i++)
            {
                var __line = m_lines[i];

                // The starting width is read once here, so every later Restart grows back from
                // this original width.
                var __lineWidth = __line.widthMultiplier;
                var __tween = DOTween.To
                (
                    () => __lineWidth
                    , (__x) => __line.widthMultiplier = __x
                    , m_endScale
                    , m_duration
                );
                __tween.Pause();

                // Only a line whose name equals this game object's name ends the effect, so a
                // prefab with no such line is never released by this class.
                if (__line.name == gameObject.name)
                {
                    __tween.OnComplete(OnEnd);
                }

                m_tweens[i] = __tween;
            }
        }

        protected override void OnDispose()
        {
            for (int i = 0; i < m_tweens.Length; i++)
            {
                m_tweens[i].Dispose();
                m_tweens[i] = null;
            }

            base.OnDispose();
        }

        public void InitializeLineRenderer(global::System.Collections.Generic.IList<global::Brivabex.Physics.Vector2D> path, CharacterSkillPawn pawn)
        {
            for (int i = 0; i < m_lines.Length; i++)
            {
                var __line = m_lines[i];

                // Every line gets the same points, so all child lines trace the same path.
                __line.positionCount = path.Count;
                for (int __i = 0; __i < path.Count; __i++)
                {
                    // 当前点
                    var __position = __i == path.Count - 1
                        ? pawn.transform.position
                        : pawn.ScenePawn.Scene.Template.GetDynamicStuffPosition(path[__i].AsUnity(), 0);

                    // Points are stored in reverse order, and the last path point is swapped for
                    // the pawn's own position. With three points, path[0] goes to slot 2, path[1]
                    // to slot 1 and the pawn position to slot 0, so each line starts at the pawn.
                    __line.SetPosition(path.Count - __i - 1, __position);
                }

                m_tweens[i].Restart();
            }
        }

        protected override void OnRelease()
        {
            for (int i = 0; i < m_tweens.Length; i++)
            {
                // Rewinding sets each width back to its starting value while the instance waits in
                // the pool.
                m_tweens[i].Rewind();
            }

            base.OnRelease();
        }

        private void OnEnd()
        {
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }
    }
}
