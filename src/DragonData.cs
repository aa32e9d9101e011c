/*
 * Runs a dragon enemy: each frame it plays out hit knockback, sinks to its resting height and
 * hurts a hero standing on it. Attack launches a fireball at the hero; GetDamage picks a hit
 * animation by side, takes a life point and on the last one reveals the coin, spawns the death
 * effect, may drop fruit and destroys the dragon.
 */
using UnityEngine;

public class DragonData : MonoBehaviour {

	public	Transform	m_Coin;
	public	Transform	m_DeathEffect;
	public	Transform	m_Bullet;
	public	float		m_Height = 2f;
	public	int			m_Life = 4;

	float		m_HitSpd = -1f;
	Vector3		m_HitDir = Vector3.zero;

	bool		m_Die;
	CharacterController m_CharaCon;
	Transform	m_Hero;
	CharaCon m_Player;
	// Use this for initialization
	void Awake () {
		m_Hero = GameObject.FindGameObjectWithTag ("Player").transform;
		m_CharaCon = GetComponent<CharacterController> ();
		m_Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<CharaCon> ();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Knockback starts at 2.4 and loses 10 per second, lasting about a quarter second.
		if (m_HitSpd > 0f) {
			m_CharaCon.Move(m_HitDir * m_HitSpd * Time.deltaTime);
			m_HitSpd -= Time.deltaTime*10f;
		}
		if (transform.position.y > m_Height) {
			m_CharaCon.Move(Vector3.down*1f*Time.deltaTime);
			// Clamps so the descent stops exactly at m_Height.
			if(transform.position.y < m_Height){
				Vector3 pos = transform.position;
				pos.y=m_Height;
				transform.position = pos;
			}
		}

		Vector3 heroPos = m_Player.transform.position;
		float height = heroPos.y - transform.position.y; 
		heroPos.y = 0f;
		float dist = Vector3.Distance (heroPos, new Vector3(transform.position.x,0f,transform.position.z));
		// Hero within 0.5 horizontally and 0.5 to 1.3 above the dragon's origin counts as standing
		// on it.
		if (dist < 0.5f && height >= 0.5f && height <= 1.3f) {
			m_Player.GetDamage();
		}
		
	}

	public void Attack(){
		Transform bullet = Instantiate (m_Bullet, transform.position + transform.forward * 0.8f, Quaternion.identity);
		bullet.GetComponent<FireBall> ().m_MoveDir = m_Hero.position+Vector3.up/5f - transform.position;
	}

	public void GetDamage(Vector3 pos){
		if (m_Die) {
			return;
		}
		Animator anim = GetComponent<Animator> ();
		Vector3 dir = Vector3.Normalize (pos - transform.position);
		// Attacker within 45 degrees of right gives HitBlend 1, of left 0, of front 0.5; other
		// directions keep the previous value.
		if (Mathf.Acos (Vector3.Dot (transform.right, dir)) <= 45f*Mathf.Deg2Rad) {
			anim.SetFloat ("HitBlend", 1f);
		}else if (Mathf.Acos (Vector3.Dot (-transform.right, dir)) <= 45f*Mathf.Deg2Rad) {
			anim.SetFloat ("HitBlend", 0f);
		}else if (Mathf.Acos (Vector3.Dot (transform.forward, dir)) < 45f*Mathf.Deg2Rad) {
			anim.SetFloat ("HitBlend", 0.5f);
		}
		anim.SetTrigger("BeHit");
		m_Life--;
		if (m_Life == 0) {
			if(m_Coin){
				m_Coin.gameObject.SetActive(true);
			}
			anim.SetInteger("HitKind",1);
			Instantiate(m_DeathEffect,transform.position,Quaternion.identity);
			float prob = Random.Range(0f,100f);
			// Half of deaths drop one of Fruits entries 0 to 3, loaded from Resources two units
			// above.
			if(prob>=50f){
				Instantiate(Resources.Load(Fruits.m_fruits[Random.Range(0,4)]),transform.position+Vector3.up*2f,Quaternion.identity);
			}
			Destroy (gameObject);
		} else {
			anim.SetInteger("HitKind",0);
		}
		m_HitSpd = 2.4f;
		m_HitDir = Vector3.Normalize (-dir);
	}
}
