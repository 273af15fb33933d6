/*
 * Marks a spot by id, with a readiness flag and access to its transform.
 */
using UnityEngine;

public class C_Place : MonoBehaviour {
	public int m_IDPlace;
	private bool m_IsReady;
	public bool s_isReady {
		get { return m_IsReady; }
		set { m_IsReady = value; }
	}
	public Vector3 f_GetPos() {
		return transform.position;
	}
	public Transform f_getTrans() {
		return transform;
	}
}
