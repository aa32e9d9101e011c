/*
 * Moves a projectile along m_MoveDir and removes it after m_Time seconds; any trigger contact
 * damages the player or lights a fire, spawns an explosion removed after its duration, and
 * destroys the ball.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {

	public Transform	m_ExplPar;
	public float		m_Time	= 2f;
	public float		m_Spd	= 6f;

	[HideInInspector]
	public Vector3		m_MoveDir	= Vector3.forward;
	// Use this for initialization
	void Start () {
		Destroy (gameObject, m_Time);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += m_MoveDir * m_Spd * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			other.GetComponent<CharaCon> ().GetDamage (transform.position, 1, false);
		}else if (other.tag == "Fire") {
			other.GetComponent<FireCon> ().FireOn ();
		}
		Transform t = Instantiate (m_ExplPar, transform.position, Quaternion.identity);
		Destroy (t.gameObject,t.GetComponent<ParticleSystem>().duration);
		Destroy (gameObject);
	}
}
