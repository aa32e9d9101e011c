/*
 * Drives the player character: each frame it sums knockback, defensive push-back, gravity and
 * walking input into one CharacterController move, then re-tests grounding with a short downward
 * ray. Enemies and projectiles call GetDamage, which decides from the attack angle and the Defence
 * animator flag whether a blow lands; each landing hit lowers the life count shown by SetLife, and
 * at zero the hero is parked far below the level, the fail UI appears and LoadScene.isGameOver is
 * set. Animator state behaviours clear m_Hitting and toggle m_StopInput and m_DefState.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (CharacterController))]
public class CharaCon : MonoBehaviour {

	public RectTransform	m_FailUI;
	public AudioClip[]		m_audios;
	public Image[]			m_LifeImg;
	public Text				m_Text;
	public Transform		m_DeathEff;

	Vector3 m_TargetPos;

	[HideInInspector]
	public CharacterController	m_CharaCon;
	Animator					m_Anim;
	[HideInInspector]
	public bool					m_Jump;
	[HideInInspector]
	public bool					m_DefState;
	[HideInInspector]
	public bool					m_Hitting;
	[HideInInspector]
	public bool					m_StopInput;
	[HideInInspector]
	public bool					m_Death;
	bool						m_IsGrounded;
	bool						m_InShip;

	AudioSource					m_audioSrc;

	int		m_Life=5;

	Vector3	m_SpeedY = Vector3.zero;
	/// <summary>
	/// Sign applied to transform.forward in MoveBack; GetDamage pairs it with the facing it sets so
	/// the push carries the hero away from the enemy.
	/// </summary>
	int		m_HitFront	= 1;
	/// <summary>
	/// Speed of the slide after a blocked hit: GetDamage sets 3 and Update subtracts 12 per second,
	/// so it lasts a quarter second; zero or below means idle.
	/// </summary>
	float	m_DefBackSpd	= -1f;
	/// <summary>
	/// Scales MoveBack's knockback: 1 for angle-based hits, 0.5 from the parameterless GetDamage.
	/// </summary>
	float	m_Damage	= 1f;
	
	Vector3	m_FinalMove	= Vector3.zero;

	void Awake(){
		m_Anim = GetComponent<Animator> ();
		m_CharaCon = GetComponent<CharacterController>();
		m_audioSrc = GetComponent<AudioSource> ();
	}
	void PlaySound(int i){
		// Clip 0 is not restarted while it is already playing; any other index always restarts its
		// clip.
		if(i==0 && m_audioSrc.clip == m_audios[0] && m_audioSrc.isPlaying){
			return;
		}
		m_audioSrc.clip = m_audios[i];
		m_audioSrc.Play();
	}
	void SetLife(){
		if (m_LifeImg == null) {
			return;
		}
		// Shows the first m_Life icons and hides the rest of five slots; a null slot ends the
		// loop. With m_Life 3, slots 0 to 2 show and 3 to 4 hide.
		for (int i = 0; i < 5; i++) {
			if (m_LifeImg [i] == null) {
				return;
			}
			if(i < m_Life){
				m_LifeImg [i].gameObject.SetActive (true);
			} else {
				m_LifeImg[i].gameObject.SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start () {
		m_InShip = false;
		m_Death = false;
		// Starts with three lives whatever the field initializer says; fruit can raise this to the
		// cap of five.
		m_Life = 3;
		SetLife ();
		m_StopInput = false;
		m_TargetPos = transform.position;
	}

	void InputCon(){
		// m_TargetPos holds this frame's input direction and is reset first, so blocked input
		// yields no walking.
		m_TargetPos = Vector3.zero;
		if (m_StopInput) {
			return;
		}

		// Walking is read only while animator layer 2 is in Action.Empty; any other state on that
		// layer freezes movement keys.
		AnimatorStateInfo otherstate = m_Anim.GetCurrentAnimatorStateInfo(2);
		if (Input.GetKeyDown (KeyCode.X) && !LoadScene.isGameOver && m_IsGrounded) {
			m_Anim.SetTrigger("Jump");
			m_Jump = true;
			m_SpeedY = Vector3.up*10f;
		}

		if (otherstate.IsName ("Action.Empty") && !LoadScene.isGameOver) {
			// 行走
			if (Input.GetKey (KeyCode.UpArrow)||Input.GetKey(KeyCode.W)) {
				m_TargetPos += Vector3.forward;
			}
			if (Input.GetKey (KeyCode.DownArrow)||Input.GetKey(KeyCode.S)) {
				m_TargetPos += Vector3.back;
			}
			if (Input.GetKey (KeyCode.LeftArrow)||Input.GetKey(KeyCode.A)) {
				m_TargetPos += Vector3.left;
			}
			if (Input.GetKey (KeyCode.RightArrow)||Input.GetKey(KeyCode.D)) {
				m_TargetPos += Vector3.right;
			}
			// Normalizing keeps diagonal walking at the same speed as straight walking; opposite
			// keys cancel to zero.
			m_TargetPos = Vector3.Normalize(m_TargetPos);
		}
		
		m_Anim.SetBool ("Moving",m_TargetPos!=Vector3.zero);

		if (LoadScene.isGameOver) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.C)) {
			m_Anim.SetTrigger("Attack");
		}
		m_Anim.SetBool ("Defence",Input.GetKey(KeyCode.Z));
	}

	void MoveBack(){
		// Per-frame knockback is the animator's HitSpd value times 10, scaled by m_Damage, so the
		// hit animation shapes how the push fades.
		float hitspd = m_Anim.GetFloat ("HitSpd") * 10f * Time.deltaTime*m_Damage;
		m_FinalMove += transform.forward * m_HitFront * hitspd;
	}
	void OnControllerColliderHit(ControllerColliderHit hit){
		if (hit.collider.tag == "Fruit") {
			Debug.Log("GetFruit");
			if(m_Life<5){
				m_Life++;
				SetLife();
				PlaySound(2);
			}
			Destroy(hit.collider.gameObject);
		}
		// While airborne, touching objects on layers 9 or 10 pushes the hero horizontally away
		// from the contact point at one unit per second.
		if (!m_IsGrounded) {
			if (hit.gameObject.layer == 9
			    || hit.gameObject.layer == 10) {
				Vector3 v = transform.position - hit.point;
				v.y=0f;
				m_CharaCon.Move(Vector3.Normalize(v) * Time.deltaTime);
			}
		}

		if (hit.collider.tag == "Spaceship") {
			m_InShip=true;
			hit.collider.GetComponent<Spaceship>().m_Leave=true;
			// Parking the hero far below removes it from play; m_InShip makes Update return before
			// the fall-death check can fire.
			transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
			Camera.main.GetComponent<CameraCon>().m_FollowSpaceship=true;
		}
	}
	// Update is called once per frame
	void Update () {
		if (m_InShip) {
			return;
		}
		if (m_Death) {
			return;
		}
		// Falling below -25 runs the same death sequence as a lethal hit.
		if (transform.position.y < -25f) {
			Instantiate(m_DeathEff,transform.position,Quaternion.identity);
			transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
			m_Death = true;
			m_FailUI.gameObject.SetActive(true);
			LoadScene.isGameOver = true;
			return;
		}
		m_FinalMove = Vector3.zero;
		if (m_Hitting) {
			MoveBack();
		} else if (m_DefBackSpd > 0f) {
			m_FinalMove += m_DefBackSpd * Time.deltaTime * -1f * transform.forward;
			m_DefBackSpd -= Time.deltaTime*12f;
		}
		// Gravity at 2.8 times strength is added only while vertical speed is at most 15 in size,
		// so falling speed levels off just past 15.
		if (Mathf.Abs(m_SpeedY.y) <= 15f) {
			m_SpeedY += Physics.gravity*Time.deltaTime*2.8f;
		}
		m_FinalMove += m_SpeedY * Time.deltaTime;

		if (m_IsGrounded) {
			if (m_Jump) {
				m_Jump = false;
			}
		} else {
			// Leaving the ground without jumping fires Fall once; m_Jump doubles as an airborne
			// flag until grounded again.
			if(!m_Jump){
				m_Jump=true;
				m_Anim.SetTrigger("Fall");
			}
		}
		// Input is read after gravity and knockback are summed, and walking at 3 units per second
		// is added before the single Move call.
		InputCon ();
		m_FinalMove += m_TargetPos * 3f * Time.deltaTime;
		m_CharaCon.Move (m_FinalMove);
		
		// Grounded needs a 0.3-unit ray from just above the feet to hit while not rising, so a
		// jump's first frames don't count as landing; the result feeds next frame's jump check.
		m_IsGrounded = false;
		RaycastHit hit;
		if (Physics.Raycast (transform.position+Vector3.up*0.1f, Vector3.down, out hit, 0.3f)&&m_SpeedY.y<=0f) {
			m_IsGrounded = true;
		}
		// Turns toward the input direction at up to 720 degrees per second.
		transform.forward = Vector3.RotateTowards (transform.forward, m_TargetPos, 720f*Mathf.Deg2Rad * Time.deltaTime,0.5f);
	}

	/// <summary>
	/// DragonData calls this when the hero stands on it; it sets a backward half-strength knockback
	/// and, with life set to zero, runs the death sequence.
	/// </summary>
	public	void	GetDamage(){
		Debug.Log("UpDamage");
		m_Anim.SetTrigger("Any2Hit");
		m_Hitting = true;
		m_Anim.SetFloat("HitBlend", 0f);
		m_HitFront = -1;
		m_Damage	= 0.5f;
		m_Life	= 0;
		SetLife();
		if(m_Life <= 0){
			Instantiate(m_DeathEff,transform.position,Quaternion.identity);
			transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
			m_Death = true;
			m_FailUI.gameObject.SetActive(true);
			LoadScene.isGameOver = true;
		}
	}

	/// <summary>
	/// Returns true when the blow lands, false when blocked. Kind 1, sent by fireballs, ignores
	/// facing and blocking and just takes a life.
	/// </summary>
	public bool	GetDamage(Vector3 enemyPos, int kind,bool UpDown=false){
		if (kind == 1) {
			m_Life--;
			SetLife ();
			if (m_Life <= 0) {
				Instantiate(m_DeathEff,transform.position,Quaternion.identity);
				transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
				m_Death = true;
				m_FailUI.gameObject.SetActive(true);
				LoadScene.isGameOver = true;
			}
			return true;
		}

		m_Damage = 1f;
		bool defstate = m_Anim.GetBool ("Defence");

		// Direction to the enemy flattened to the hero's height; angle is between facing and that
		// direction, in radians.
		Vector3 t = Vector3.Normalize (new Vector3(enemyPos.x,transform.position.y,enemyPos.z) - transform.position);
		float angle = Mathf.Acos (Vector3.Dot (transform.forward, t));
		// Blows from beyond 60 degrees of facing can't be blocked: the hero turns away and is
		// knocked forward, away from the enemy. An enemy directly behind gives 180 degrees.
		if (angle > 60f*Mathf.Deg2Rad) {
			m_Anim.SetTrigger("Any2Hit");
			m_Hitting = true;
			m_Anim.SetFloat("HitBlend", 1f);
			transform.forward = t*-1f;
			m_HitFront = 1;
			m_Life--;
			SetLife();
			if(m_Life <= 0){
				Instantiate(m_DeathEff,transform.position,Quaternion.identity);
				transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
				m_Death = true;
				m_FailUI.gameObject.SetActive(true);
				LoadScene.isGameOver = true;
			}
			return true;
		}

		// Within the front 60 degrees a blow lands only if Defence is off; otherwise the hero
		// slides back through m_DefBackSpd and keeps its life.
		if (!defstate) {
			m_Life--;
			SetLife();
			if(m_Life <= 0){
				Instantiate(m_DeathEff,transform.position,Quaternion.identity);
				transform.position = new Vector3(transform.position.x,-1000f,transform.position.z);
				m_Death = true;
				m_FailUI.gameObject.SetActive(true);
				LoadScene.isGameOver = true;
				return true;
			}
			m_Anim.SetTrigger("BeHit");
			m_Hitting = true;
			if (angle < 120*Mathf.Deg2Rad) {
				m_Anim.SetFloat("HitBlend", 0f);
				transform.forward = t;
				m_HitFront	= -1;
				return true;
			}
			m_Anim.SetFloat("HitBlend", 1f);
			transform.forward = t*-1f;
			m_HitFront = 1;
			return true;
		}
		m_DefBackSpd = 3f;
		return false;
	}

	void OnDrawGizmos ()
	{
		if (m_CharaCon == null) {
			return;
		}
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position+transform.forward * 0.8f+transform.up*0.6f, m_CharaCon.radius);
	}

	public void Attack(){
		// The sphere matches the red gizmo: 0.8 ahead, 0.6 up, controller radius. Fires are put
		// out; an Enemy-tagged collider must carry EnemyData and the component matching its kind,
		// whose GetDamage gets the hero's position.
		Collider[] colliders = Physics.OverlapSphere(transform.position+transform.forward * 0.8f+transform.up*0.6f,m_CharaCon.radius);
		foreach(Collider v in colliders){
			if(v.tag=="Fire"){
				v.GetComponent<FireCon>().FireOff();
			}else if(v.tag=="Enemy"){
				EnemyKind kind = v.GetComponent<EnemyData>().m_EnemyKind;
				switch(kind){
				case EnemyKind.Wolf:
					v.GetComponent<WolfData>().GetDamage(transform.position);
					break;
				case EnemyKind.Zombie:
					v.GetComponent<ZombData>().GetDamage(transform.position);
					break;
				case EnemyKind.Ghost:
					v.GetComponent<GhostData>().GetDamage(transform.position);
					break;
				case EnemyKind.Dragon:
					v.GetComponent<DragonData>().GetDamage(transform.position);
					break;
				}
			}
		}
	}
}
