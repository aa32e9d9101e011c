using UnityEngine;

/// <summary>
/// Other scripts read m_FireOn, so the flag and the active state of m_Fire are always set together.
/// </summary>
public class FireCon : MonoBehaviour {
    public bool m_FireOn;   //火焰开启标识
    public Transform m_Fire;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void FireOff()
    {
        m_FireOn = false;
        m_Fire.gameObject.SetActive(false);
    }
    public void FireOn()
    {
        m_FireOn = true;
        m_Fire.gameObject.SetActive(true);
    }
}
