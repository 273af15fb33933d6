/*
 * Startup scene. It fades in, fills the shared sound table, then after one second asks the fader
 * to end the level and move to scene 1.
 */
using UnityEngine;

public class C_Start : MonoBehaviour {
	public C_Zatemnenie mc_Dark;
	// Use this for initialization
	void Start() {
		mc_Dark.f_StarScene();
		f_LoadSound();
		// Called by name as a string, so renaming f_LoadGame stops the call from running.
		Invoke("f_LoadGame", 1f);
	}
	private void f_InitGame() {

	}
	private void f_LoadGame() {
		mc_Dark.f_EndLvl(1);
	}
	private void f_LoadSound() {
		C_Sound.f_LoasOtherSound("Other");
		for (int i = 0; i < C_Sound.ml_OtherSounds.Count; i++)
		{
			// The list index is cast to an Effects value, so the clip order must match the enum
			// order. Add throws on a key that already exists, so this fill must run only once per
			// process.
			Assets.scripts.Menu.Interface.AudioClips.Add((C_Enums.Effects)i, C_Sound.ml_OtherSounds[i]);
		}
	}
}
