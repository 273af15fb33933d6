/*
 * Keeps this object alive across scene loads and, when isStart is set, loads build index 1 at
 * once.
 */
using UnityEngine;
using Assets.scripts.Menu;

public class C_StartManagerGoogle : MonoBehaviour
{
	public bool isStart;

	private void Awake()
	{
		DontDestroyOnLoad(this);
	    if (isStart)
	        Application.LoadLevel(1);
	}
}
