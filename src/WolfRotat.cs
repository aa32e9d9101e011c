/*
 * Turns the enemy toward the hero at up to m_turnSpd radians per second and fires ToHero once
 * RotateToHero reports the facing is within 15 degrees.
 */
using UnityEngine;

/********************
 * 野生动物转向英雄
 * ******************/

public class WolfRotat : StateMachineBehaviour
{

	int m_state;
    public float m_turnSpd =  Mathf.PI / 4;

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
        if (ed.RotateToHero(m_turnSpd))
        {
            // m_state then blocks further turning and triggers until the state is re-entered.
            m_state = 1;    //开始行走
            animator.SetTrigger("ToHero");
        }
    }

}
