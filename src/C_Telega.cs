/*
 * Holds items up to a limit. m_Curent counts the items held and f_IsFull compares it with
 * m_MaxItem.
 */
using UnityEngine;

public class C_Telega : MonoBehaviour {
	public int m_MaxItem;
	[HideInInspector]
	public int m_Curent = 0;
	private C_Item mc_Item;

	public bool f_IsFull() {
		// With m_MaxItem 3, a count of 3 or more returns full.
		if (m_Curent >= m_MaxItem) {
			return true;
		}
		return false;
	}
	public Vector3 f_getPos() {
		return transform.position;
	}
	public Transform f_getTrans() {
		return transform;
	}
	public void f_SetItem(C_Item _mc_Item) {
		mc_Item = _mc_Item;
	}
}
