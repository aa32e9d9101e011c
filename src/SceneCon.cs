/*
 * Ends the level once the player's CharaCon reports death or the spaceship reports m_GameOver,
 * then shows the game-over canvas after 0.8 seconds. The m_GameOver flag latches, so later frames
 * only run the countdown.
 */
using UnityEngine;

public class SceneCon : MonoBehaviour {
    public Canvas m_Canvas; //游戏结束ui

    private Transform m_Player;
    private Transform m_Ship;
    private bool m_GameOver;    
    private float m_WaitTime = 0.8f;

    void Awake()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player").transform;
        m_Ship = GameObject.FindGameObjectWithTag("Spaceship").transform;
    }
    void Start()
    {
    }

    void Update()
    {
        if (m_GameOver)
        {
            if (m_WaitTime > 0)
            {
                // Time.deltaTime is scaled, so the countdown stalls while the time scale is zero.
                m_WaitTime -= Time.deltaTime;
                if (m_WaitTime <= 0)
                {
                    m_Canvas.gameObject.SetActive(true);
                }
            }
            return;
        }
        if (m_Player.GetComponent<CharaCon>().m_Death)
        {
            m_GameOver = true;
            return;
        }
        if (m_Ship.GetComponent<Spaceship>().m_GameOver)
        {
            m_GameOver = true;
        }
    }

    public void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
