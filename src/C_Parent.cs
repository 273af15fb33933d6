/*
 * Plays the parents' scene after a room event. It blocks room navigation and walks both parents in
 * from the sides. The first parent speaks a clip chosen by index, then both fall while a laugh
 * plays. If C_Game reports all rooms cleared, it marks a win and fades the house in. It then zooms
 * the camera far out while fading the background, knocks over the outer parents, fades to black,
 * clears the game and loads scene 1. Otherwise it fades to black, puts the parents back where
 * Start found them, fades back in and unblocks navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class C_Parent : MonoBehaviour {
	public List<Animator> ml_ParentAnimator = new List<Animator>();
	public List<Animator> ml_ParentAnimatorHouseOut = new List<Animator>();
	public C_Rooms mc_Rooms;
	public C_Game mc_Game;
	public AudioSource mas_Source;
	public SpriteRenderer msr_ZTm;
	/// <summary>
	/// Start positions of the two parents, saved so that the non-win branch can reset them.
	/// </summary>
	private Vector3 m_p0;
	private Vector3 m_p1;
	public SpriteRenderer msr_House;
	public SpriteRenderer msr_Bg;
	void Start() {
		m_p0 = ml_ParentAnimator[0].GetComponent<Transform>().position;
		m_p1 = ml_ParentAnimator[1].GetComponent<Transform>().position;
	}
	public void f_ParentMove(int index) {
		StartCoroutine(C_ParentMove(index));
	}
	IEnumerator C_ParentMove(int index) {
		// Blocks room input for the whole sequence, and the final line releases the block.
		mc_Rooms.f_SetBlock(true);
		for (int i = 0; i < ml_ParentAnimator.Count; i++)
		{
			ml_ParentAnimator[i].SetBool("move", true);
		}

		AudioClip clip = C_Sound.f_GetClip(index.ToString(), index);
		Transform p0 = ml_ParentAnimator[0].GetComponent<Transform>();
		Transform p1 = ml_ParentAnimator[1].GetComponent<Transform>();
		// Only the first parent's position ends the walk. The second parent moves toward the x
		// value mirrored around 0 at the same speed of 3 units per second.
		while(p0.position.x < Camera.main.ScreenToWorldPoint(Vector3.zero).x + 1.5f) {
			p0.position = Vector3.MoveTowards(p0.position, new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x + 1.5f, p0.position.y, p0.position.z), Time.deltaTime * 3f);
			p1.position = Vector3.MoveTowards(p1.position, new Vector3(-Camera.main.ScreenToWorldPoint(Vector3.zero).x - 1.5f, p1.position.y, p1.position.z), Time.deltaTime * 3f);
			yield return null;
		}
		for (int i = 0; i < ml_ParentAnimator.Count; i++)
		{
			ml_ParentAnimator[i].SetBool("move", false);
		}
		yield return new WaitForSeconds(2f);
		print("Mama_Say");
		ml_ParentAnimator[0].SetBool("speak", true);

		if(mas_Source.isPlaying) {
			mas_Source.Stop();
		}
		mas_Source.clip = clip;
		mas_Source.Play();

		// Waits exactly the clip's length, so the fall starts when the speech ends.
		yield return new WaitForSeconds(mas_Source.clip.length);
		mas_Source.clip = null;

		print("Mama_Fall");
		C_Sound.f_PlaySound(mc_Game.mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.parentsHAHA]);
		for (int i = 0; i < ml_ParentAnimator.Count; i++)
		{
			ml_ParentAnimator[i].SetBool("fall", true);
		}
		yield return new WaitForSeconds(1f);
		bool zoomedOut = false;
		bool pepaSay = false;
		// The win branch needs f_RoomsClear to be true right after the fall.
		if (mc_Game.f_RoomsClear())
		{
			C_Game.Win = true;
			SendMessage("HideMenu");
			AudioSource.PlayClipAtPoint(C_Sound.ml_OtherVoise[2], new Vector3(0f, 0f, 0f));
			// Colour does not clamp here, so the loop runs until alpha passes 1.
			while (msr_House.color.a <= 1f)
			{
				msr_House.color += new Color(0f, 0f, 0f, 4f * Time.deltaTime);
				yield return null;
			}
			while (!zoomedOut)
			{
				// Grows the camera size by 3.75 units per second. The background starts fading
				// from size 6.
				Camera.main.orthographicSize += 0.75f * Time.deltaTime * 5f;
				if (Camera.main.orthographicSize >= 6f)
				{
					Assets._Scripts.All.Feature.RecursiveColorSet(msr_Bg.transform, msr_Bg.color + new Color(0f, 0f, 0f, 0.9f) * Time.deltaTime * 2f);
				}
				// The flag makes the voice line play only once, even though the size stays above
				// 20.5 for many frames.
				if (Camera.main.orthographicSize >= 20.5f && !pepaSay)
				{
					pepaSay = true;
					AudioSource.PlayClipAtPoint(C_Sound.ml_OtherVoise[3], new Vector3(0f, 0f, 0f));
					print("пепа говорит");
				}
				if (Camera.main.orthographicSize >= 35.5f)
				{
					zoomedOut = true;
				}
				yield return null;
			}
			
			for (int i = 0; i < ml_ParentAnimatorHouseOut.Count; i++)
			{
				ml_ParentAnimatorHouseOut[i].SetBool("fall", true);
			}
			C_Sound.f_PlaySound(mc_Game.mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.parentsHAHA]);
			yield return new WaitForSeconds(1f);
			while (msr_ZTm.color.a <= 1f)
			{
				msr_ZTm.color += new Color(0f, 0f, 0f, 2f * Time.deltaTime);
				yield return null;
			}
			mc_Game.f_Erase();
			Assets.scripts.Menu.MenuController.StartInter();
			Application.LoadLevel(1);
		}
		else
		{
			while (msr_ZTm.color.a <= 1f)
			{
				msr_ZTm.color += new Color(0f, 0f, 0f, 2f * Time.deltaTime);
				yield return null;
			}
			// Positions and fall flags are reset while the overlay is opaque, so the jump is
			// hidden.
			p0.position = m_p0;
			for (int i = 0; i < ml_ParentAnimator.Count; i++)
			{
				ml_ParentAnimator[i].SetBool("fall", false);
			}
			p1.position = m_p1;
			while (msr_ZTm.color.a >= 0f)
			{
				msr_ZTm.color += new Color(0f, 0f, 0f, -2f * Time.deltaTime);
				yield return null;
			}
		}
		mc_Rooms.f_SetBlock(false);
	}
}
