/*
 * Moves the board up and down at one unit per second between heights -4 and 2.5, but only in
 * frames where both switch flags in m_Move are true. Cog1 triggers set and clear those flags, so
 * stepping off either switch stops the board where it is.
 */
using UnityEngine;

public class Board1 : MonoBehaviour
{
    /***************
 * 2个开关都踩到时开启
******************/
    [HideInInspector]
    public bool[] m_Move = new bool[2];
    private bool m_MoveUp = true;
    // Use this for initialization
    void Start()
    {
        m_Move[0] = false;
        m_Move[1] = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_Move[0] || !m_Move[1])
            return;

        Vector3 trans = transform.position;
        if (m_MoveUp)
        {
            trans.y += Time.deltaTime * 1;
            if (trans.y > 2.5f)
            {
                trans.y = 2.5f;
                m_MoveUp = false;
            }
        }
        else
        {
            trans.y -= Time.deltaTime * 1;
            if (trans.y < -4)
            {
                trans.y = -4;
                m_MoveUp = true;
            }
        }
        transform.position = trans;
    }
}
