using UnityEngine;

/// <summary>
/// Destroys the fruit after five seconds if it is not collected.
/// </summary>
public class Fruit : MonoBehaviour {
    private float m_ExistTime = 5;
	// Use this for initialization
	void Start () {
        m_ExistTime = 5;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_ExistTime > 0)
            m_ExistTime -= Time.deltaTime;
        else
            Destroy(gameObject);
	}
}
