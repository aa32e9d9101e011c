/*
 * Locks level-select child buttons beyond the unlocked level count stored in PlayerPrefs under
 * GotLv.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSetImg : MonoBehaviour {

	public	Sprite	m_LockImg;

	int		m_GotLv;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("GotLv")) {
			m_GotLv=PlayerPrefs.GetInt("GotLv");
		} else {
			PlayerPrefs.SetInt("GotLv",1);
			m_GotLv=1;
		}

		for (int i = 0; i < transform.childCount; i++) {
			// Indices are zero-based: with GotLv 3, children 0 to 2 stay usable and child 3 onward
			// is locked.
			if (i >= m_GotLv){
				transform.GetChild(i).GetComponent<Image>().sprite = m_LockImg;
				transform.GetChild(i).GetComponent<Button>().interactable = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
