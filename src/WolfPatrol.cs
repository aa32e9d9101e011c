/*
 * Walks the patrol route each frame through EnemyData.MovePatrol with m_WalkSpd and m_TurnSpd
 * until IsNeedTrack reports the hero in chase or attack range, then fires ToHero once.
 */
using UnityEngine;

public class WolfPatrol : StateMachineBehaviour {

	int m_state;
    public float m_WalkSpd = 1.2f;
    public float m_TurnSpd = Mathf.PI * 2;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_state = 0;
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(m_state == 1)
            return;
        EnemyData ed = animator.GetComponent<EnemyData>();
        //响应速度不能超过一帧
        int track = ed.IsNeedTrack();
        // Both 0 and 1 leave patrol; only 2 keeps walking.
        if (track != 2)
        {
            animator.SetTrigger("ToHero");
            m_state = 1;    //攻击模式
            return;
        }
        else
        {
            ed.MovePatrol(m_WalkSpd,m_TurnSpd);
        }
    }
}
