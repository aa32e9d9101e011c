/*
 * Tells the linked door it may not close while the player stands inside this trigger, and allows
 * closing again once the player leaves.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

	public	Transform	m_Door;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		if(other.tag=="Player"){
			Debug.Log("Enter DoorTrigger");
			m_Door.GetComponent<Door0>().m_CanClose=false;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag=="Player"){
			Debug.Log("Exit DoorTrigger");
			m_Door.GetComponent<Door0>().m_CanClose=true;
		}
	}

	void LateUpdate () {
	
	}
}
