/*
 * On entering a state named Front, Right, Back or Left, writes the matching
 * AnimationPawn.Direction value into the LastDirection integer parameter.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public class SetLastDirection : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            AnimationPawn.Direction d;

            if (stateInfo.IsName("Front"))
            {
                d = AnimationPawn.Direction.Front;
            }
            else if (stateInfo.IsName("Right"))
            {
                d = AnimationPawn.Direction.Right;
            }
            else if (stateInfo.IsName("Back"))
            {
                d = AnimationPawn.Direction.Back;
            }
            else if (stateInfo.IsName("Left"))
            {
                d = AnimationPawn.Direction.Left;
            }
            else
            {
                // Attached to a state with any other name, entering that state throws this
                // exception.
                throw new System.NotSupportedException("Invalid state name");
            }

            animator.SetInteger("LastDirection", (int)d);
        }
    }
}
