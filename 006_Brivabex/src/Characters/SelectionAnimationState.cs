/*
 * Picks the next selection loop each time the state is entered, alternating between index 0 and a
 * random loop from 1 to SelectionLoopsCount.
 */
using UnityEngine;

namespace Brivabex.Characters
{
	internal class SelectionAnimationState: StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			int loppsCount = animator.GetInteger("SelectionLoopsCount");
			int prevIndex = animator.GetInteger("SelectionLoopIndex");
			int index;
			if (loppsCount == 0 || prevIndex != 0)
			{
				index = 0;
			}
			else
			{
				do
				{
					// Random.Range excludes its upper int bound.
					index = Random.Range(1, loppsCount + 1);
				}
				while (index == prevIndex);
			}
			animator.SetInteger("SelectionLoopIndex", index);
		}
	}
}
