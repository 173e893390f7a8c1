/*
 * Fires a turn trigger when the animator's Angle parameter drifts far enough from this state's
 * direction, choosing clockwise or counterclockwise by the sign of the difference.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public class MoveInDirection : StateMachineBehaviour
    {
        const float StartTurnAngle = 60f;
        const float StartImmediateTurnAngle = 120f;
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
            // DeltaAngle gives the signed shortest difference in the range -180 to 180; for
            // example, a direction of 0 and an angle of 270 give -90.
            float diff = Mathf.DeltaAngle(m_directionAngle, angle);
            if (Mathf.Abs(diff) < StartTurnAngle)
            {
                return;
            }
            // Between 60 and 120 degrees, the turn waits until 0.1 s after entering the state; 120
            // degrees or more turns at once.
            if (Mathf.Abs(diff) < StartImmediateTurnAngle && Time.time - m_enterTime < MinTransitionDuration)
            {
                // 移動を始めてすぐにターンをするのは見た目が悪いので、最低限の時間は強制的に移動する
                return;
            }
            // For example, a direction of 0 and an angle of 90 give +90, which sets
            // TurnCounterClockWise.
            if (diff > 0f)
            {
                animator.SetTrigger("TurnCounterClockWise");
            }
            else
            {
                animator.SetTrigger("TurnClockWise");
            }
        }
    }
}
