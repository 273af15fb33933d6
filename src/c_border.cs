/*
 * At Awake, snaps this object to a screen edge using the bottom-left corner's world position. The
 * left and right sides take that x or its mirror, and center takes the corner itself. The
 * off-scene sides go past an edge by the object's starting x-distance from delta.
 */
using UnityEngine;

public class c_border : MonoBehaviour {

	public borderSide me_side; 
	public GameObject delta;
	public enum borderSide {left, right, center, leftOffScene, rightOffScene};
	
	private float deltaX;
	private float m_left;
	private float m_right;

	void Awake()
	{
		Vector3 corner = Camera.main.ScreenToWorldPoint(Vector3.zero);				
		m_left = corner.x;
		// Mirroring about x = 0 gives the right edge when the camera is centered on x = 0.
		m_right = - m_left;
		deltaX = Mathf.Abs (this.gameObject.transform.position.x - delta.transform.position.x);
		
		// Every side except left first gets the mirrored x here; center and the off-scene sides
		// then overwrite it.
		if(me_side == borderSide.left)
			this.transform.position = new Vector3(corner.x, this.transform.position.y, this.transform.position.z);
		else
			this.transform.position = new Vector3(corner.x*(-1), this.transform.position.y, this.transform.position.z);
		
		if(me_side == borderSide.center)
			this.transform.position = new Vector3(corner.x, corner.y, this.transform.position.z);
		
		if(me_side == borderSide.leftOffScene)
			this.transform.position = new Vector3(m_left - deltaX, this.transform.position.y, this.transform.position.z);
		if(me_side == borderSide.rightOffScene)
			this.transform.position = new Vector3(m_right + deltaX, this.transform.position.y, this.transform.position.z);
	}
}
