using UnityEngine;

public class C_SoundCheck : MonoBehaviour {

	public SpriteRenderer ms_SpriteRenderer;

	public Sprite ms_On;
	public Sprite ms_Off;
	private bool sound = true;

	void Start () {
		// Sound stays muted across scenes, so the button takes its state from the listener.
		sound = AudioListener.volume > 0;
		ms_SpriteRenderer.sprite = sound ? ms_On : ms_Off;
	}
	
	public void f_soundCheck()
	{
		// Flips the state; volume 1 or 0 mutes every source through the global listener.
		sound = sound? false : true;
		
		if(sound)
		{
			AudioListener.volume = 1;
			ms_SpriteRenderer.sprite = ms_On;
		}
		if(!sound)
		{
			ms_SpriteRenderer.sprite = ms_Off;
			AudioListener.volume = 0;
		}
	}
}
