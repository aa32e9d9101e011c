using UnityEngine;

public class StarRotat : MonoBehaviour {
    private float m_ShowTime = 2;   //展示时间
	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        // The timer resets on every activation, so the stars show for 2 seconds each time.
        m_ShowTime = 2;
    }
	
	// Update is called once per frame
	void Update () {
        // The stars spin one full turn per second.
        transform.Rotate(Vector3.up, Time.deltaTime * 360, Space.Self);
        if (m_ShowTime > 0)
            m_ShowTime -= Time.deltaTime;
        else
            gameObject.SetActive(false);
	}
}
