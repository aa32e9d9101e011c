/*
 * Counts colliders inside this trigger and drives the Door0 on m_door from that count. The door is
 * told to open while at least one collider is inside and to close when the count drops back to
 * zero, and m_Open makes each change get sent only once.
 */
using UnityEngine;

public class Cog0 : MonoBehaviour
{
    public Transform m_door;
    private int triggerCnt;
    private bool m_Open;


    // Use this for initialization
    void Start()
    {
        m_Open = false;
        triggerCnt = 0;
    }

    void OnTriggerEnter(Collider other)
    {
        triggerCnt++;
    }

    void OnTriggerStay(Collider other)
    {
    }

    void OnTriggerExit(Collider other)
    {
        triggerCnt--;
    }
	// Update is called once per frame
	void Update () {
	    if (triggerCnt > 0 && !m_Open)
	    {
	        //开启
	        m_Open = true;
	        m_door.GetComponent<Door0>().m_Open = true;
	    }
	    else if(triggerCnt <= 0 && m_Open)
	    {
	        //关闭
            m_Open = false;
            m_door.GetComponent<Door0>().m_Open = false;
	    }
	}
}
