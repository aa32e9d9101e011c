/*
 * Animator behaviour for the walking state. Each frame it asks EnemyData.IsNeedTrack where the
 * hero is, then keeps walking toward the hero, fires Bite when in attack range, or fires Patrol
 * when tracking is lost.
 */
using UnityEngine;

/********************
 * 野生动物发现英雄后向英雄行走
 * ******************/

public class WalkToPlayer : StateMachineBehaviour
{

	int m_state;
    public float m_WalkSpd = 1.2f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_state = 0;
        Debug.Log("WalkToPlayer::StateEnter");
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // After either trigger, m_state stops further updates until the state is entered again, so
        // each entry fires at most one trigger.
        if(m_state == 1)
            return;
        EnemyData ed = animator.GetComponent<EnemyData>();
        //响应速度不能超过一帧
        int track = ed.IsNeedTrack();
        if (track == 1)
        {
            animator.SetTrigger("Bite");
            m_state = 1;    //攻击模式
            return;
        }
        if (track == 0)
        {
            ed.MoveToHero(m_WalkSpd);
        }
        else
        {
            animator.SetTrigger("Patrol");
            m_state = 1;    //巡逻模式
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("WalkToPlayer::StateExit");
    }

}
