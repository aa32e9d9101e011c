/*
 * Health, knockback and attacks for a zombie using a CharacterController. GetDamage picks a
 * hit-reaction blend from the hit direction, lowers life, and either starts a knockback of 3.4
 * units per second away from the hit or kills the zombie at once. Update applies the knockback and
 * gravity, hurts a player standing on top, and destroys it once it falls 8 units below its start.
 */
using UnityEngine;

public class ZombData : MonoBehaviour {
    private bool m_Die;
	
    public Transform m_DeathEffect;
    public int m_Life = 4;


    private CharacterController m_CharaCon;
    private CharaCon m_Player;
    private float m_InitHeight;

    //被击飞
    private float m_HitSpd = -1;
    private Vector3 m_HitDir = Vector3.zero;

	// Use this for initialization	
    void Awake()
    {
        m_CharaCon = GetComponent<CharacterController>();
        m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharaCon>();
    }

	void Start () {
        m_InitHeight = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {

        //判定被击飞
        if (m_HitSpd > 0)
        {
            m_CharaCon.Move(m_HitDir * m_HitSpd * Time.deltaTime);
            // Speed drops by 10 per second, so a 3.4 start lasts about 0.34 seconds and covers
            // about 0.58 units.
            m_HitSpd -= Time.deltaTime * 10;
        }

        //添加重力
        if (!m_CharaCon.isGrounded)
            m_CharaCon.Move(Physics.gravity * Time.deltaTime);

        //检测碰撞
        Vector3 playerPos = m_Player.transform.position;
        // The gravity step above moves at the speed of Physics.gravity each frame; that speed does
        // not build up between frames.
        float offY = playerPos.y - transform.position.y;
        playerPos.y = 0;
        float dis = Vector3.Distance(playerPos,
                                   new Vector3(transform.position.x, 0, transform.position.z));
        // True when the player is within 0.5 units horizontally and between 0.5 and 1.3 units
        // above the zombie.
        if (dis < 0.5f  && offY >= 0.5f && offY <= 1.3f)
        {
            m_Player.GetDamage();
        }

        //限制上升高度
        if (m_InitHeight - transform.position.y >= 8)
        {
            Destroy(gameObject);
        }
	}

    //攻击逻辑
    public void Attack()
    {
        bool hurt = true;
        Collider[] cols = Physics.OverlapSphere(transform.position + transform.forward * 0.5f, m_CharaCon.radius);
        foreach (Collider col in cols)
        {
            if (col.tag != "Player")
                continue;
            // Zombie attacks pass damage kind 1; a false return makes the zombie dizzy, and hurt
            // stays true when no player is in the sphere.
            hurt = col.GetComponent<CharaCon>().GetDamage(transform.position, 1, false);
        }
        //防御无效果则Hit
        if (!hurt)
        {
            GetComponent<Animator>().SetTrigger("Dizzy");
        }
    }

    //受到伤害
    public void GetDamage(Vector3 pos)
    {
        if (m_Die)
            return;
        Animator anim = GetComponent<Animator>();

        //计算击中方向
        Vector3 lookAt = Vector3.Normalize(pos - transform.position);
        // HitBlend is 1 for hits within 45 degrees of the right side, 0 for the left and 0.5 for
        // the front, while hits from behind keep the previous value.
        if (Mathf.Acos(Vector3.Dot(transform.right, lookAt)) <= Mathf.PI / 4)
            anim.SetFloat("HitBlend", 1.0f);
        else if (Mathf.Acos(Vector3.Dot(-transform.right, lookAt)) <= Mathf.PI / 4)
            anim.SetFloat("HitBlend", 0.0f);
        else if (Mathf.Acos(Vector3.Dot(transform.forward, lookAt)) < Mathf.PI / 4)
            anim.SetFloat("HitBlend", 0.5f);
        anim.SetTrigger("BeHit");
        m_Life--;

        //生命值为零死亡
        if (m_Life == 0)
        {
            anim.SetInteger("HitKind", 1);
            Instantiate(m_DeathEffect, transform.position, Quaternion.identity);
            float prob = Random.Range(0, 100.0f);
            if (prob >= 50)
                Instantiate(Resources.Load(Fruits.m_fruits[Random.Range(0, 4)]), transform.position + Vector3.up * 2, Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            anim.SetInteger("HitKind", 0);
        }

        //设置击飞initial speed和飞行方向
        m_HitSpd = 34.0f / 10;        //min 3.4
        m_HitDir = Vector3.Normalize(-lookAt);
    }

}
