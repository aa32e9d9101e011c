/*
 * Makes a skinned mesh pulse by ramping material alpha one unit per second between 0 and 0.8,
 * darkening its color in step.
 */
using UnityEngine;

public class Cloaking : MonoBehaviour {

	SkinnedMeshRenderer	m_Renderer;
	bool		m_Appear=true;
	// Use this for initialization
	void Awake () {
		m_Renderer = GetComponent<SkinnedMeshRenderer> ();
	}

	void Start(){
	}
	
	// Update is called once per frame
	void Update () {
		Color c = m_Renderer.material.color;
		if (m_Appear) {
			c.a-=1f*Time.deltaTime;
			if(c.a<0f){
				m_Appear=false;
				c.a=0f;
			}
		} else {
			c.a+=1f*Time.deltaTime;
			if(c.a>0.8f){
				m_Appear=true;
				c.a=0.8f;
			}
		}
		
		c.r = c.g = c.b = c.a;
		m_Renderer.material.color = c;
	}
}
