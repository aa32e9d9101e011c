/*
 * Keeps the camera ten units above the hero, easing toward that point each frame with a step that
 * grows with distance, and takes its height from the maze floor below the hero.
 */
using UnityEngine;

public class CameraCon : MonoBehaviour {

	public bool	m_FollowSpaceship;

	private float m_CamY;
	private Vector3 m_TargetPos = Vector3.zero;
	private Transform	m_Hero;

	Vector3 m_FinalPos;

	// Use this for initialization
	void Start () {
		m_FollowSpaceship=false;
		m_Hero = GameObject.FindGameObjectWithTag ("Player").transform;
		m_CamY=m_Hero.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_Hero.GetComponent<CharaCon>().m_Death){
			return;
		}
		Ray ray = new Ray(m_Hero.position+Vector3.up*0.5f,-Vector3.up);
		Debug.DrawRay(ray.origin,ray.direction*100f,Color.blue);
		RaycastHit hit;
		Vector3 temppos = m_Hero.position;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("Maze"))) {
			// The floor height is adopted only when the hero is less than one unit above it, so
			// during a jump the old height is kept and the camera does not bob.
			if(temppos.y-hit.point.y<1f){
				m_CamY = hit.point.y;
			}
		}
		temppos.y = m_CamY;
		m_TargetPos = temppos + Vector3.up*10f;
		float distance = Vector3.Distance(transform.position,m_TargetPos);
		transform.position = Vector3.MoveTowards (transform.position, m_TargetPos, distance * 5f * Time.deltaTime);
	}
}
