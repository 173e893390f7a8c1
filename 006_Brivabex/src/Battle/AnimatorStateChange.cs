/*
 * When the animator leaves the state this behaviour sits on, passes m_state to the
 * CharacterAnimationPawn reached through the animator's AvatarPawn and its EntityPawn.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public class AnimatorStateChange : StateMachineBehaviour
    {
        [SerializeField] private string m_state = null;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var pawn = animator.GetComponent<AvatarPawn>();
            var pawn2 = pawn.EntityPawn.GetComponent<CharacterAnimationPawn>();
            pawn2.OnAnimationEnd(m_state);
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
