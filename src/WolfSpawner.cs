using UnityEngine;

public class WolfSpawner : MonoBehaviour {
    public Transform m_wolf;
    public float m_WaitTime = 3;
    private float m_CreateTime = 3;

	// Use this for initialization
	void Start () {
        // The first spawn is randomised so spawners with the same wait time do not fire together.
        m_CreateTime = Random.Range(0, m_WaitTime);
	}
	
	// Update is called once per frame
	void Update () {
        if (m_CreateTime > 0)
        {
            m_CreateTime -= Time.deltaTime;
        }
        else
        {
            m_CreateTime = m_WaitTime;
            // Each wolf is created from the prefab's own transform values, with no parent.
            Instantiate(m_wolf);
        }
	}
}
