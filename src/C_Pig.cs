/*
 * Clears the parent animator flags that C_Parent sets, and reloads scene 1.
 */
using UnityEngine;
public class C_Pig : MonoBehaviour {
	private Animator ma_Animator;
	// Use this for initialization
	void Start() {
		ma_Animator = gameObject.GetComponent<Animator>();
	}
	/// <summary>
	/// Each method clears one of the "move", "speak" or "fall" flags on this object's animator.
	/// </summary>
	public void f_MoveOff() {
		ma_Animator.SetBool("move", false);
	}
	public void f_SpeakOff() {
		ma_Animator.SetBool("speak", false);
	}
	public void f_FallOff() {
		ma_Animator.SetBool("fall", false);
	}
	public void f_LoadLevel() {
		Application.LoadLevel(1);
	}
}
