using UnityEngine;

/// <summary>
/// This component has no behaviour.
/// </summary>
public class UICon : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
	}
}
