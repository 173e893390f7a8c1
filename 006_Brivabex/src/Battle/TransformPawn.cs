/*
 * Mirrors a Protocol.Battle.Transform's simulated position onto this GameObject. Move and teleport
 * events from the model arm a per-frame update. Update then does one of three things: it
 * smooth-damps toward the simulator position, blends from smoothing to exact tracking during a
 * transition after smoothing is turned off, or snaps straight to the target. Updating stops once
 * the object has settled on the target and a time window taken from the ClientSimulator's
 * processed sync frames has run out.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class TransformPawn : EntityPawn
    {
        private bool m_smoothEnabled;

        private Protocol.Battle.Transform m_transform;

        /// <summary>
        /// The last position this pawn wrote, which SmoothDamp starts from instead of
        /// transform.position.
        /// </summary>
        private Vector3 m_lastPostion;

        private Vector3 m_currentVelocity;

        private ClientSimulator m_simulator;

        private bool m_updatePosition;

        /// <summary>
        /// A countdown that keeps Update running after a move, so sync frames that arrive later are
        /// still followed.
        /// </summary>
        private float m_updateTime;

        [SerializeField]
        private float m_smoothTransitionTime = 1f;

        /// <summary>
        /// Counts down from m_smoothTransitionTime after smoothing is turned off and sets the blend
        /// weight in Update.
        /// </summary>
        private float m_remainingTransitionTime;

        public bool SmoothEnabled
        {
            get
            {
                return m_smoothEnabled;
            }
            set
            {
                if(value == m_smoothEnabled)
                {
                    return;
                }

                m_smoothEnabled = value;
                // Turning smoothing off starts a blended transition and forces updates for at
                // least the transition time plus 0.1. Turning it on resets the damping velocity so
                // old motion does not carry over.
                if(!m_smoothEnabled)
                {
                    m_remainingTransitionTime = m_smoothTransitionTime;
                    m_updatePosition = true;
                    m_updateTime = m_smoothTransitionTime + 0.1f;
                }
                else
                {
                    m_currentVelocity = Vector3.zero;
                }
            }
        }

        #region EntityPawn
        /// <inheritdoc />
        public override void Initialize(
            ScenePawn scenePawn,
            Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            m_transform = entity.FindComponent<Protocol.Battle.Transform>();
            m_transform.Context = this;

            m_transform.OnMoved += OnMoved;
            m_transform.OnTeleported += OnTeleported;

            // This is null when the simulator is not a ClientSimulator, and SetUpdatePosition then
            // leaves m_updateTime unchanged.
            m_simulator = m_transform.Simulator as ClientSimulator;

            var position = m_transform.GetDynamicStuffPosition();
            transform.position = position;
            m_lastPostion = position;
        }

        /// <inheritdoc />
        protected override void OnRelease()
        {
            m_transform.OnMoved -= OnMoved;
            m_transform.OnTeleported -= OnTeleported;
            m_transform.Context = null;
            m_transform = null;

            m_lastPostion = Vector3.zero;
            m_currentVelocity = Vector3.zero;
            m_updatePosition = false;
            m_updateTime = 0f;

            base.OnRelease();
        }

        private void OnMoved(
            Protocol.Battle.Transform sender,
            Vector2D lastPosition, 
            float lastRotationAngle)
        {
            SetUpdatePosition();
        }

        private void OnTeleported(
            Protocol.Battle.Transform sender,
            Vector2D lastPosition, 
            float lastRotationAngle)
        {
            var position = m_transform.GetDynamicStuffPosition();
            transform.position = position;
            m_lastPostion = position;
            // A teleport jumps straight to the new position and clears the velocity, so SmoothDamp
            // does not drift from the old spot.
            m_currentVelocity = Vector3.zero;

            SetUpdatePosition();
        }

        private void Update()
        {
            if(m_transform == null)
            {
                return;
            }

            // Static transforms skip all per-frame work.
            if(m_transform.IsStatic)
            {
                return;
            }

            if(!m_updatePosition)
            {
                return;
            }

            var simulatorPosition = m_transform.GetDynamicStuffPosition();
            if(SmoothEnabled)
            {
                var position = Vector3.SmoothDamp(
                    m_lastPostion,
                    simulatorPosition,
                    ref m_currentVelocity,
                    ScenePawn.TransformSmoothTime,
                    float.MaxValue,
                    Time.deltaTime);
                transform.position = position;
                m_lastPostion = position;
            }
            else if(m_remainingTransitionTime > 0)
            {
                var newPosition = Vector3.SmoothDamp(
                    m_lastPostion,
                    simulatorPosition,
                    ref m_currentVelocity,
                    ScenePawn.TransformSmoothTime,
                    float.MaxValue,
                    Time.deltaTime);

                // Blends the damped position toward the exact target by how much of the transition
                // has elapsed. With a transition time of 1 and 0.75 remaining the weight is 0.25,
                // and at 0 remaining the result is the target itself.
                newPosition = Vector3.Lerp(newPosition, simulatorPosition, 1f - m_remainingTransitionTime / m_smoothTransitionTime);
                var position = newPosition;
                transform.position = position;
                m_lastPostion = position;

                m_remainingTransitionTime -= Time.deltaTime;
            }
            else
            {
                var position = simulatorPosition;
                transform.position = position;
                m_lastPostion = position;
            }

            var delta = transform.position - simulatorPosition;
            // Updating stops only when the pawn is within about 0.003 of the target (squared
            // distance under 0.00001) and the update window has expired. Otherwise the window
            // keeps counting down.
            if(delta.sqrMagnitude < 0.00001f
                && m_updateTime <= 0)
            {
                m_updatePosition = false;
            }
            else
            {
                m_updateTime -= Time.deltaTime;
            }
        }
        #endregion

        private void SetUpdatePosition()
        {
            m_updatePosition = true;
            if(m_simulator != null)
            {
                // The window is the gap between the newest processed sync frame time and the
                // simulator's current time, plus 0.1. For example, 2.4 and 2.2 give 0.3.
                m_updateTime = (float)(m_simulator.MaxProcessedSyncFrameTime - m_simulator.Time) + 0.1f;
            }
        }
    }
}
