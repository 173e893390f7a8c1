/*
 * Works like MoveInDirection but with wider thresholds of 105 and 150 degrees, and it always sets
 * TurnClockWise whatever the sign of the difference.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public class VehicleMoveDirection : StateMachineBehaviour
    {
        const float StartTurnAngle = 105f;
        const float StartImmediateTurnAngle = 150f;
        const float MinTransitionDuration = 0.1f;

        [SerializeField] private float m_directionAngle = 0f;

        private float m_enterTime = 0f;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_enterTime = Time.time;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            float angle = animator.GetFloat("Angle");
            float diff = Mathf.DeltaAngle(m_directionAngle, angle);
            if (Mathf.Abs(diff) < StartTurnAngle)
            {
                return;
            }
            // For example, a difference of -120 is past 105 but under 150, so it waits 0.1 s after
            // entering, then sets TurnClockWise even though the difference is negative.
            if (Mathf.Abs(diff) < StartImmediateTurnAngle && Time.time - m_enterTime < MinTransitionDuration)
            {
                // 移動を始めてすぐにターンをするのは見た目が悪いので、最低限の時間は強制的に移動する
                return;
            }
            animator.SetTrigger("TurnClockWise");
        }
    }
}
