/*
 * Whenever this state is entered, sets its animator layer's weight to zero.
 */
using UnityEngine;

public class DisableAnimationLayer : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetLayerWeight(layerIndex, 0.0f);
    }
}
