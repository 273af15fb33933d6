/*
 * Scrolls the row of rooms one room left or right, keeping C_Game's current room index within 0 to
 * 5.
 */
using UnityEngine;
using System.Collections;

public class C_Rooms : MonoBehaviour {
	public Transform ms_Rooms;
	public C_MainChar ms_Char;
	public BoxCollider ms_Block;
	public C_Game mc_Game;
	public AudioSource mas_Efeect;
	public void f_SetBlock(bool b) {
		ms_Block.enabled = b;
	}
	public void f_RoomsMove(C_Enums.Arrow m_side) {
		// Left moves the strip by +15 and right moves it by −15. The character is flipped by its x
		// scale to face the travel direction.
		int dest = 1;
			switch (m_side) {
			case C_Enums.Arrow.left:
				if (C_Game.m_CurentRoom > 0) {
					C_Game.m_CurentRoom--;
					dest = 1;
					f_CharSide(-1);
					StartCoroutine(c_RoomsMove(dest));
				}
				break;
			case C_Enums.Arrow.right:
				if (C_Game.m_CurentRoom < 5) {
					C_Game.m_CurentRoom++;
					dest = -1;
					f_CharSide(1);
					StartCoroutine(c_RoomsMove(dest));
				}
				break;
			default:
				
				break;
			}
		// Runs whether or not a move started, including at either end of the range.
		mc_Game.f_ArrowOff();
		}
	IEnumerator c_RoomsMove(int side) {
		mas_Efeect.Play();
		ms_Block.enabled = true;
		mc_Game.m_Move = true;
		ms_Char.f_SetAnimation(C_Enums.Anim.Move, true);
		mas_Efeect.Play();
		// Starting from x 0, moving right targets −15, which takes 3 seconds at 5 units per
		// second.
		Vector3 dest = new Vector3(ms_Rooms.position.x + 15 * side, ms_Rooms.position.y, ms_Rooms.position.z);
		// An exact comparison works because MoveTowards lands exactly on its target.
		while (ms_Rooms.position.x != dest.x) {
			ms_Rooms.position = Vector3.MoveTowards(ms_Rooms.position, dest, Time.deltaTime * 5f);
			yield return null;
		}
		print("stop");
		// Restarts C_Game's help timer and notifies f_ResetHelp by name after each completed move.
		mc_Game.m_CanStartHelp = true;
		mc_Game.m_time = Time.time;
		mas_Efeect.Stop();
		ms_Block.enabled = false;
		mc_Game.m_Move = false;
		ms_Char.f_SetAnimation(C_Enums.Anim.Move, false);
		SendMessage("f_ResetHelp");
	}
	public void f_CharSide(int side) {
		ms_Char.transform.localScale = new Vector3(side, 1, 1);
	}
}
