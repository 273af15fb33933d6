/*
 * Places a hint marker and, while m_Go is set, makes it bob diagonally: m_time ramps between 0 and
 * 1 at 5 per second, and the direction flips at each end.
 */
using UnityEngine;

public class C_Help : MonoBehaviour
{
    private float m_time;
    private float m_mult;
    public bool m_Go;

    public void f_Start(Vector3 pos, bool b)
    {
        transform.position = pos;
        m_Go = b;
    }

    private void Update()
    {
        if (m_Go)
        {
            if (m_time >= 1)
            {
                m_mult = -1;
            }
            else if (m_time <= 0)
            {
                m_mult = 1;
            }
            m_time += Time.deltaTime * m_mult * 5;

            // At 0.5 units per second over a 0.2 second half-swing, each swing covers 0.1 units on
            // each axis.
            transform.position += new Vector3(0.5f * m_mult * Time.deltaTime, 0.5f * m_mult * Time.deltaTime);
        }
    }

    public void f_SetPosition(Vector3 dest)
    {
        transform.position = new Vector3(dest.x + 1.3f, dest.y + 1.3f, dest.z);
    }

    public void f_SetStartPos()
    {
        transform.position = new Vector3(-30, -30, 0);
    }
}
