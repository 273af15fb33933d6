using UnityEngine;

/// <summary>
/// A menu button's type; it shrinks while pressed and tells its type when released.
/// </summary>
public class C_ButtonType : MonoBehaviour
{
    public C_Enums.ButtonType me_Type;
    private Vector3 m_StartScale;

    void Start()
    {
        m_StartScale = transform.localScale;
    }

    public C_ButtonType f_StartScaleDown()
    {
        transform.localScale = m_StartScale * 0.9f;
        return this;
    }

    public C_Enums.ButtonType f_StartScaleUp()
    {
        transform.localScale = m_StartScale;
        return me_Type;
    }
}
