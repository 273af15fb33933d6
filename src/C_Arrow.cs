/*
 * Tags an object with an arrow type that other code reads through f_ArrowType.
 */
using UnityEngine;

public class C_Arrow : MonoBehaviour
{

    public C_Enums.Arrow m_ArrowType;

    public C_Enums.Arrow f_ArrowType()
    {
        return m_ArrowType;
    }
}
