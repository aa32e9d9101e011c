using UnityEngine;

public class CharaDef : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Mirrors whether the defence animation state is active, for other scripts to read.
		animator.GetComponent<CharaCon> ().m_DefState = true;
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponent<CharaCon> ().m_DefState = false;
	}
}
