using UnityEngine;

public class StartCon : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void GameStart()
    {
        // Build index 1 is the first scene loaded from the start menu.
        Application.LoadLevel(1);
    }
}
