/*
 * Plays water audio only while the object is visible to a camera and the static C_Game.Win flag is
 * false.
 */
using UnityEngine;

public class C_Water : MonoBehaviour
{
	public AudioSource mas_Water;
    void OnBecameInvisible()
    {
        print("visible");
        mas_Water.enabled = false;
    }

    void OnBecameVisible()
    {
        if (!C_Game.Win)
            mas_Water.enabled = true;
    }
}
