/*
 * For the hero's hit state, entering blocks input; at 90 percent through the clip it clears
 * m_Hitting and restores input once, and leaving before that point still restores input.
 */
using UnityEngine;

public class HeroHit : StateMachineBehaviour {

	int m_state;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		m_state = 0;
		CharaCon cCon = animator.GetComponent<CharaCon> ();
		cCon.m_StopInput = true;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (m_state == 1) {
			return;
		}
		if (stateInfo.normalizedTime > 0.9f) {
			m_state = 1;
			CharaCon cCon = animator.GetComponent<CharaCon> ();
			cCon.m_Hitting = false;
			cCon.m_StopInput = false;
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (m_state == 0) {
			CharaCon cCon = animator.GetComponent<CharaCon> ();
			cCon.m_StopInput = false;
		}
	}
}
