/*
 * Sets EndTurn on each update while Angle is more than 90 degrees from this state's direction; for
 * example, a direction of 0 and an angle of 100 trigger it.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public class MoveInTurn : StateMachineBehaviour
    {
        const float EndTurnAngle = 90f;

        [SerializeField] private float m_directionAngle = 0f;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            float angle = animator.GetFloat("Angle");
            float diff = Mathf.DeltaAngle(m_directionAngle, angle);
            if (Mathf.Abs(diff) > EndTurnAngle)
            {
                animator.SetTrigger("EndTurn");
            }
        }
    }
}
