/*
 * Movement and sensing shared by the enemy Animator state behaviours. IsNeedTrack sorts the hero's
 * position into attack range, chase or patrol, and the behaviours then call MovePatrol, MoveToHero
 * or RotateToHero. All stepping goes through MoveTo, which moves the body and then turns it. Start
 * reads the first two patrol points, so m_MovePos needs at least two.
 */
using UnityEngine;

public enum EnemyKind
{
    Wolf,
    Zombie,
    Ghost,
    Dragon
}

//AI含四种状态 1:Idle 2:Facing 3:Patrol 4:Walk
//Idle:站立  Facing:面向人物  Patrol：巡逻  Walk:靠近人
public class EnemyData : MonoBehaviour {
    public EnemyKind m_EnemyKind;

    [HideInInspector] public float m_PosDis;

    //攻击距离
    public float m_NearDis = 1.2f;
    
    private int m_CurrIdx;                  //巡逻路线中的当前索引
    public Vector3[] m_MovePos = new Vector3[2];    //巡逻路线

    public float m_MoveSpd = 1.2f;          //移动速度

    private Transform m_Hero;
    
    void Awake()
    {
        m_Hero = GameObject.FindGameObjectWithTag("Player").transform;
    }

	// Use this for initialization
	void Start () {
        m_CurrIdx = Random.Range(0, m_MovePos.Length); //随机获取一个路线起点
        m_PosDis = Vector3.Distance(m_MovePos[0], m_MovePos[1]);    //获取路点间的距离
	}

    /************* 动作函数 ********************/
    //转向英雄动作
    public bool RotateToHero(float turnSpd)
    {
        Vector3 dir = m_Hero.position - transform.position;
        dir = Vector3.Normalize(new Vector3(dir.x, 0, dir.z));
        RotateToDirection(dir, turnSpd);

        if (dir == transform.forward)
            return true;
        
        //夹角为15度时判定为转向结束
        float angle = Mathf.Acos(Vector3.Dot(dir, transform.forward));
        if (angle < 15 * Mathf.Deg2Rad)
            return true;

        return false;
    }

    //向指定方向旋转
    public void RotateToDirection(Vector3 lookDir, float turnSpeed)
    {
        //求出旋转前与旋转后的夹角
        lookDir.y = 0;
        if (lookDir == Vector3.zero)
            return;

        // turnSpeed times deltaTime caps the radians turned per frame, e.g. PI/4 at 60 frames per
        // second gives about 0.013.
        float angle = Mathf.Acos(Vector3.Dot(transform.forward, lookDir));


        //在规定时间内开始插值旋转角度
        transform.forward
            = Vector3.RotateTowards(transform.forward, lookDir, turnSpeed * Time.deltaTime, angle / 3);
    }

    //受到伤害
    public virtual void GetDamage(Vector3 pos)
    {
    }
    // 检测英雄存在
    public int IsNeedTrack()
    {
        //英雄高度与自身高度差过大会使敌人停止跟踪并开始巡逻
        if (Mathf.Abs(m_Hero.position.y - transform.position.y) > 3 ||
            m_Hero.position.y - transform.position.y > 0.3f)
            return 2;

        // Returns 2 for patrol, 1 for attack range and 0 for chase; the height test above means
        // patrol whenever the hero is over 0.3 above or over 3 below.
        float dis1 = Vector3.Distance(m_Hero.position, m_MovePos[0]);
        float dis2 = Vector3.Distance(m_Hero.position, m_MovePos[1]);
        Vector3 pos = new Vector3(m_Hero.position.x,transform.position.y, m_Hero.position.z);
        float dis = Vector3.Distance(pos, transform.position);
        if (m_EnemyKind == EnemyKind.Dragon && dis < 1.5f)
            return 2;

        if (dis < m_NearDis)
            return 1;
        // The hero must be within 5 units and inside the ellipse around the two patrol points
        // where the distance sum is under three times their separation, e.g. under 12 for points 4
        // apart.
        if (dis1 + dis2 < m_PosDis * 3 && dis < 5)
            return 0;
        return 2;
    }

    //朝向移动到目的地
    private void MoveTo(Vector3 target, float turnSpd)
    {
        if (m_EnemyKind != EnemyKind.Dragon)
            target.y = 0;

        // Ghosts move the transform directly, while other kinds need a CharacterController to
        // move.
        if (m_EnemyKind == EnemyKind.Ghost)
            transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.Normalize(target),
                                                     m_MoveSpd * Time.deltaTime);
        else
            GetComponent<CharacterController>().Move(Vector3.Normalize(target) * m_MoveSpd * Time.deltaTime);
        RotateToDirection(Vector3.Normalize(target), turnSpd);
    }

    //巡逻
    public void MovePatrol(float spd, float turnSpd)
    {
        m_MoveSpd = spd;
            
        MoveTo(m_MovePos[m_CurrIdx] - transform.position, turnSpd);

        float dis = Vector3.Distance(transform.position, m_MovePos[m_CurrIdx]);
        // Within 0.3 units the index wraps to the next point, e.g. from 1 back to 0 with two
        // points.
        if (dis <= 0.3f)
            m_CurrIdx = (m_CurrIdx + 1) % m_MovePos.Length;

    }

    //靠近主角移动
    public void MoveToHero(float spd)
    {
        m_MoveSpd = spd;

        MoveTo(m_Hero.position - transform.position, Mathf.PI / 2);
    }
}
