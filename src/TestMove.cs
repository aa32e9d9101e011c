using UnityEngine;

public class TestMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves along its own facing at 3.5 units per second, independent of frame rate.
		transform.position += transform.forward * 3.5f * Time.deltaTime;
	}
}
