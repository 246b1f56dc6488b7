/*
 * Whenever this state is entered, sets its animator layer's weight to one.
 */
using UnityEngine;

public class EnableAnimationLayer : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetLayerWeight(layerIndex, 1.0f);
    }
}
