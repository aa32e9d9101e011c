/*
 * Slides the door vertically at eight units per second, down to m_OpenH while m_Open is set and
 * otherwise up to m_CloseH, clamping at each end.
 */
using UnityEngine;

public class Door0 : MonoBehaviour {
    public bool m_Open;

    public float m_OpenH = -5;
    public float m_CloseH = -2;

    [HideInInspector] public bool m_CanClose = true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    Vector3 trans = transform.position;
	    if (m_Open)
	    {
	        trans.y -= Time.deltaTime * 8;
	        if (trans.y < m_OpenH)
	            trans.y = m_OpenH;
	    }
	    else
	    {
	        // Clearing m_CanClose freezes a door that is not open at its current height instead of
	        // raising it.
	        if (m_CanClose)
	        {
	            trans.y += Time.deltaTime * 8;
	            if (trans.y > m_CloseH)
	                trans.y = m_CloseH;
	        }
	    }
	    transform.position = trans;
	}
}
