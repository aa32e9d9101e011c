/*
 * While the fall state plays, fires the Landing trigger on the first frame the CharaCon's m_Jump
 * is false; m_state keeps it from firing again until the state is re-entered.
 */
using UnityEngine;

/********************
 * 英雄下落触地
 * ******************/

public class HeroFall : StateMachineBehaviour {
    private int m_state;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateinfo, int layerindex)
    {
        m_state = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(m_state == 1)
            return;
        CharaCon cc = animator.GetComponent<CharaCon>();
        if (!cc.m_Jump)
        {
            animator.SetTrigger("Landing");
            m_state = 1;
        }
    }
}
