/*
 * A ghost enemy that dies on the first hit: GetDamage sets life to zero, plays the death animation
 * and effect, may drop a fruit and destroys the object. Walking into an active fire trigger
 * reveals the coin, if one is set, and applies that hit. Attack damages players in a sphere ahead,
 * and Update destroys the ghost once it sinks 8 units below its start height.
 */
using UnityEngine;

public class GhostData : MonoBehaviour {
    public Transform m_Coin;
    private bool m_Die;

    [Range(3,5)]public int m_Life = 4;
    public Transform m_DeathEffect;

    private CapsuleCollider m_Collider;
    public float m_AttDis = 0.5f;           //攻击距离
    private float m_InitHeight;

    //被击飞
    private float m_HitSpd = -1;
    private Vector3 m_HitDir = Vector3.zero;

	// Use this for initialization	
    void Awake()
    {
        m_Collider = GetComponent<CapsuleCollider>();
    }

	void Start () {
        m_InitHeight = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        
        //判定被击飞
        if (m_HitSpd > 0)
        {
            transform.position = Vector3.MoveTowards(transform.position,
                transform.position + m_HitDir, m_HitSpd * Time.deltaTime);
            m_HitSpd -= Time.deltaTime * 10;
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
        // The sphere sits m_AttDis ahead and its radius is twice the capsule radius.
        Collider[] cols = Physics.OverlapSphere(transform.position + transform.forward * m_AttDis, m_Collider.radius * 2);
        foreach (Collider col in cols)
        {
            if (col.tag != "Player")
                continue;
            // Ghost attacks use damage kind 0; whether the hit was blocked is not used.
            col.GetComponent<CharaCon>().GetDamage(transform.position, 0, false);
        }
    }

    //受到伤害
    public void GetDamage(Vector3 pos)
    {
        if (m_Die)
            return;
        Animator anim = GetComponent<Animator>();
        m_Life = 0;

        //生命值为零死亡
        if (m_Life == 0)
        {
            anim.SetInteger("HitKind", 1);
            Instantiate(m_DeathEffect, transform.position, Quaternion.identity);
            // The float overload makes the drop happen about half the time, and the integer
            // Range(0, 4) picks one of the first four fruit names.
            float prob = Random.Range(0, 100.0f);
            if(prob >= 50)
                Instantiate(Resources.Load(Fruits.m_fruits[Random.Range(0, 4)]), transform.position + Vector3.up * 2, Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            anim.SetInteger("HitKind", 0);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Enter");
        if (other.tag == "Fire" && other.GetComponent<FireCon>().m_FireOn)
        {
            if(m_Coin)
                m_Coin.gameObject.SetActive(true);
            GetDamage(Vector3.zero);
            // m_Die stops later calls from replaying the death.
            m_Die = true;
        }
    }
}
