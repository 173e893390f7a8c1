/*
 * Draws a guide line from a start point to an end point with a LineRenderer, slides its texture
 * along the line, then fades it out. Refresh initializes on first use, stops any running coroutine
 * and tweens, and starts UpdateLine with a two-point path. UpdateStartPosition and
 * UpdateEndPosition then move the first and last vertices while the line is enabled. UpdateLine
 * limits the path length, leaves a gap point before the destination, and maps the points through
 * the scene template. It then runs the slide and fade tweens one after the other.
 */
using System.Collections;
using System.Collections.Generic;
using Brivabex.Battle;
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using DG.Tweening;
using Dvm;
using UnityEngine;

namespace Brivabex.Guide
{
    internal class NavPath : CmBehaviour
    {
        private LineRenderer m_line;
        private WaitForSeconds m_slideWaitSeconds;
        private WaitForSeconds m_fadeOutSeconds;
        private Coroutine m_coroutine;
        private CmTween m_offsetTween;
        private CmTween m_fadeOutTween;

        [SerializeField] private float m_pathMaxLength = 10f;
        [SerializeField] private float m_minDistanceToDest = 1.5f;
        [SerializeField] private float m_pathTextureScale = 1f;
        [SerializeField] private Color m_pathColor = Color.yellow;

        [SerializeField] private float m_slideTime = 1f;
        [SerializeField] private float m_fadeOutTime = 2f;

        private void Initialize()
        {
            m_line = GetComponent<LineRenderer>();
            m_slideWaitSeconds = new WaitForSeconds(m_slideTime);
            m_fadeOutSeconds = new WaitForSeconds(m_fadeOutTime);
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_offsetTween);
            DisposableObject.SafeDispose(ref m_fadeOutTween);
            base.OnDispose();
        }

        /// <summary>
        /// Refresh must run before UpdateStartPosition or UpdateEndPosition, since it is the only
        /// caller of Initialize, which sets m_line.
        /// </summary>
        public void Refresh(Vector2 startPosition, Vector2 endPosition, BattleScene scene)
        {
            if (!m_line)
            {
                Initialize();
            }

            // The previous animation is stopped and its tweens disposed so that a new refresh does
            // not overlap an earlier slide or fade.
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
                m_coroutine = null;
            }
            DisposableObject.SafeDispose(ref m_offsetTween);
            DisposableObject.SafeDispose(ref m_fadeOutTween);

            var path = new List<Vector2D> {startPosition.AsCm(), endPosition.AsCm()};
            m_coroutine = StartCoroutine(UpdateLine(path, scene.Template));
        }

        public void UpdateStartPosition(Vector2 pos, SceneTemplate sceneTemplate)
        {
            if (!m_line.enabled)
            {
                return;
            }

            // Uses the same ReferencePoint offset as UpdateLine, so a moved vertex lines up with
            // the ones drawn there.
            var unityPos = sceneTemplate.GetDynamicStuffPosition(pos, (int) DynamicPostionOffsetType.ReferencePoint);
            m_line.SetPosition(0, unityPos);
        }

        public void UpdateEndPosition(Vector2 pos, SceneTemplate sceneTemplate)
        {
            if (!m_line.enabled)
            {
                return;
            }

            var unityPos = sceneTemplate.GetDynamicStuffPosition(pos, (int) DynamicPostionOffsetType.ReferencePoint);
            m_line.SetPosition(m_line.positionCount - 1, unityPos);
        }

        private IEnumerator UpdateLine(IList<Vector2D> path, SceneTemplate sceneTemplate)
        {
            var points = new List<Vector2D>(path.Count);
            points.Add(path[0]);
            var pathLength = 0f;
            // Only interior points (1 to Count-2) are visited, stopping after the point that
            // pushes the length past m_pathMaxLength. The two-point path from Refresh has no
            // interior points, so only the start is kept.
            for (var i = 1; i < path.Count - 1; i++)
            {
                pathLength += Vector2D.Distance(path[i - 1], path[i]);
                points.Add(path[i]);
                if (pathLength > m_pathMaxLength)
                {
                    break;
                }
            }
            var dest = path[path.Count - 1];
            // Walks back from the last kept point, dropping points closer to dest than
            // m_minDistanceToDest. At the first farther point, it inserts a point that distance
            // before dest along the line. For example, start (0,0), dest (10,0) and a distance of
            // 1.5 give start, (8.5,0), dest. If the start itself is within 1.5 of dest, the loop
            // does not run and only start and dest remain.
            while (points.Count > 1)
            {
                var last = points[points.Count - 1];

                if (Vector2D.Distance(last, dest) < m_minDistanceToDest)
                {
                    points.RemoveAt(points.Count - 1);
                }
                else
                {
                    var offset = Vector2D.Normalize(last - dest) * m_minDistanceToDest;
                    points.Add(dest + offset);
                    break;
                }
            }
            points.Add(dest);

            pathLength = 0f;
            // The length is recomputed over the final points; in the example above it is 8.5 + 1.5
            // = 10.
            for (var i = 1; i < points.Count; i++)
            {
                pathLength += Vector2D.Distance(points[i - 1], points[i]);
            }

            m_line.enabled = points.Count >= 2;
            if (!m_line.enabled)
            {
                yield break;
            }

            m_line.positionCount = points.Count;
            for (var i = 0; i < points.Count; i++)
            {
                var pos = sceneTemplate.GetDynamicStuffPosition(points[i], (int) DynamicPostionOffsetType.ReferencePoint);
                m_line.SetPosition(i, pos);
            }

            m_line.startColor = m_pathColor;
            m_line.endColor = m_pathColor;
            m_line.material.mainTextureOffset = Vector2.zero;
            // The texture repeats pathLength / m_pathTextureScale times, and its offset tweens
            // from 0 to 1 - pathLength over m_slideTime. For example, a length of 10 at scale 1
            // gives 10 repeats and a final offset of -9.
            m_line.material.mainTextureScale = new Vector2(pathLength / m_pathTextureScale, 1f);
            m_offsetTween = m_line.material.DOOffset(new Vector2(-pathLength + 1f, 0f), m_slideTime).SetEase(Ease.InQuad);

            // The fade starts only after the slide time has passed. It tweens both line ends from
            // m_pathColor to the same color with alpha 0, and the line stays enabled, fully
            // transparent, afterwards.
            yield return m_slideWaitSeconds;

            var fadeColor = m_pathColor;
            fadeColor.a = 0f;
            m_fadeOutTween = DOTween.To(() => m_pathColor, c =>
            {
                m_line.startColor = c;
                m_line.endColor = c;
            }, fadeColor, m_fadeOutTime).SetEase(Ease.OutBack);
            yield return m_fadeOutSeconds;
        }
    }
}
