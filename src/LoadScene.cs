/*
 * Level and time helpers for UI callbacks: a negative index reloads the current level, LoadGame
 * shifts its index by two, and Pause and Resume set the time scale.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {
    [HideInInspector]
    public static bool isGameOver = false;

    void Start()
    {
        isGameOver = false;
    }

	public void LoadScn(int i=-1) {
        Application.LoadLevel(i < 0 ? Application.loadedLevel : i);
	}

    public void LoadGame(int i)
    {
        Application.LoadLevel(i + 2);
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }
}
