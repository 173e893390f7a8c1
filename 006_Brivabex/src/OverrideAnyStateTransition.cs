/*
 * Keeps a count, in the animator integer parameter named by m_stateName, of how many states
 * carrying this behaviour are active. Entering a state adds one, and exiting it subtracts one.
 */
using UnityEngine;

public class OverrideAnyStateTransition : StateMachineBehaviour
{
    [SerializeField] private string m_stateName = "OverrideAnyStateTransition";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        var value = animator.GetInteger(m_stateName);
        animator.SetInteger(m_stateName, value + 1);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var value = animator.GetInteger(m_stateName);
        animator.SetInteger(m_stateName, value - 1);
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
