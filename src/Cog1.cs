/*
 * Marks switch m_ID of the linked Board1 as pressed on trigger enter and released on exit, so m_ID
 * must be 0 or 1.
 */
using UnityEngine;

public class Cog1 : MonoBehaviour {
    public int m_ID;
    public Transform m_board;
    void OnTriggerEnter(Collider other)
    {
        m_board.GetComponent<Board1>().m_Move[m_ID] = true;
    }
    void OnTriggerExit(Collider other)
    {
        m_board.GetComponent<Board1>().m_Move[m_ID] = false;
    }
}
