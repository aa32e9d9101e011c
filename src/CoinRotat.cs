using UnityEngine;

public class CoinRotat : MonoBehaviour {

	public	int				m_CurrLv;
	public RectTransform	m_SuccessUI;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.up, Time.deltaTime * 180f,Space.Self);
	}

	void OnTriggerEnter(Collider other){
		// Only the hero reaching the coin ends the level.
		if(other.tag!="Player"){
			return;
		}
		LoadScene.isGameOver = true;
		m_SuccessUI.gameObject.SetActive (true);
		int currlv = PlayerPrefs.GetInt ("GotLv");
		// Unlocks the next level only when clearing the newest one; replaying an earlier level
		// leaves progress alone.
		if(m_CurrLv+1==currlv){
			PlayerPrefs.SetInt ("GotLv", currlv+1);
		}
		Destroy (gameObject);
	}
}
