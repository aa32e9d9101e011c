/*
 * Once m_Leave is set, turns the ship to face world -Z at PI/3 radians per second, then moves it
 * at 8 units per second to the point 15 units along +Z from its start, and sets m_GameOver on
 * arrival.
 */
using UnityEngine;

public class Spaceship : MonoBehaviour {
    public bool m_Leave;
    public bool m_GameOver;

    private Vector3 m_Target = Vector3.zero;

    // Use this for initialization
    void Start () {
        m_GameOver = false;
        m_Target = transform.position + Vector3.forward * 15;
        m_Leave = false;
	}
	
	// Update is called once per frame
	void Update () {
	    if (m_Leave && !m_GameOver)
	    {
	        if (transform.position == m_Target) //过关
	        {
	            m_GameOver = true;
                return;
	        }
	        // Vector3 equality allows a tiny tolerance, so these checks still pass after float
	        // rounding.
	        if (transform.forward == -Vector3.forward)  //已对准方向
	        {
                //加速离去
	            transform.position = Vector3.MoveTowards(transform.position, m_Target, 8 * Time.deltaTime);
	        }
	        else
	        {
	            transform.forward = Vector3.RotateTowards(transform.forward, -Vector3.forward, Mathf.PI / 3 * Time.deltaTime,
	                                                      0.3f);
	        }
	    }
	}
}
