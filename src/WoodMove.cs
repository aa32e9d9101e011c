/*
 * A moving platform that shuttles at one unit per second between points in m_MovePos and parents
 * the player to itself while the player is inside its trigger, so the player rides along.
 */
using UnityEngine;

public class WoodMove : MonoBehaviour {
    public Vector3[] m_MovePos;       //移动位置
    
    private int m_CurrPos;
    private Transform m_Player;

    void Awake()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player").transform;
    }
	// Use this for initialization
	void Start () {
        m_CurrPos = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_MovePos[m_CurrPos] == transform.position)
        {
            // The index wraps modulo 2, so only the first two points are used.
            m_CurrPos = (m_CurrPos + 1) % 2;
        }
        transform.position = Vector3.MoveTowards(transform.position, m_MovePos[m_CurrPos], Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform == m_Player)
            m_Player.parent = transform;
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform == m_Player)
            m_Player.parent = null;
    }
}
