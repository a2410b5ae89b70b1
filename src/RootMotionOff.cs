using UnityEngine;

public class RootMotionOff : StateMachineBehaviour
{
	public float ColliderTestTime;
    
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Root motion is off while this state is evaluated.
		animator.applyRootMotion=false;
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Exit always sets it back to true, whatever it was before the state was entered.
		animator.applyRootMotion=true;
	}
}
