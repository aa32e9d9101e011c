/*
 * On its first update in the idle state, fires Bite if IsNeedTrack reports the hero in attack
 * range and Patrol otherwise, then does nothing until re-entered.
 */
using UnityEngine;

public class WolfIdle : StateMachineBehaviour {
    private int m_state;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_state = 0;
    }

    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(m_state == 1)
            return;
        EnemyData ed = animator.GetComponent<EnemyData>();
        int track = ed.IsNeedTrack();
        if (track != 1)
        {
            animator.SetTrigger("Patrol");
            m_state = 1;
        }
        else
        {
            animator.SetTrigger("Bite");
            m_state = 1;
        }
    }
}
