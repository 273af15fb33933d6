/*
 * Plays the transition from the menu into the game. When triggered, it fades out the menu buttons
 * while zooming and sliding the main camera toward a target point. The scene window fades in and
 * the house fades out at set zoom levels. After that it waits two seconds and loads scene 2. The
 * fades and the zoom all scale by Time.deltaTime, so the timing does not depend on frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_ButtonOff : MonoBehaviour
{
    public GameObject ms_Button;
    public GameObject ms_AppName;
    public SpriteRenderer ms_SceneWindow;
    public SpriteRenderer ms_House;
    public List<SpriteRenderer> ml_ButtonsMenu = new List<SpriteRenderer>();
    // Use this for initialization
    void Start()
    {

    }

    public void f_ButtonOff()
    {
        StartCoroutine(c_ButtonsOff());
    }

    IEnumerator c_ButtonsOff()
    {
        Vector3 camDest = new Vector3(0f, -0.5f, -10f);
        bool zoomed = false;
        // The loop stops one short of the end, so every button collider except the last one in the
        // list is disabled.
        for (int i = 0; i < ml_ButtonsMenu.Count - 1; i++)
        {
            ml_ButtonsMenu[i].GetComponent<BoxCollider>().enabled = false;
        }
        while (!zoomed)
        {
            for (int i = 0; i < ml_ButtonsMenu.Count; i++)
            {
                // At 0.9 alpha per second, a button at full opacity reaches zero in about 1.1
                // seconds.
                ml_ButtonsMenu[i].color -= new Color(0, 0, 0, 0.9f) * Time.deltaTime;
            }
            Camera.main.orthographicSize -= 0.75f * Time.deltaTime;
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, camDest, Time.deltaTime * 0.5f);
            if (Camera.main.orthographicSize <= 2f)
            {
                ms_SceneWindow.color += new Color(0, 0, 0, 0.9f) * Time.deltaTime * 1f;
            }
            // Past this size the house fades eight times faster, 7.2 alpha per second.
            if (Camera.main.orthographicSize <= 0.68f)
            {
                ms_House.color -= new Color(0, 0, 0, 0.9f) * Time.deltaTime * 8f;
            }
            // Reads element 1, so the list needs at least two buttons. Once that button is
            // transparent, all buttons are forced to zero alpha.
            if (ml_ButtonsMenu[1].color.a <= 0)
            {
                for (int i = 0; i < ml_ButtonsMenu.Count; i++)
                {
                    ml_ButtonsMenu[i].color = new Color(0, 0, 0, 0);
                }
                ms_Button.SetActive(false);
                ms_AppName.SetActive(false);
            }
            // The camera shrinks by 0.75 per second, and reaching 0.47 ends the loop. The size is
            // then set to 0.44.
            if (Camera.main.orthographicSize <= 0.47f)
            {
                zoomed = true;
                Camera.main.orthographicSize = 0.44f;
            }

            yield return null;
        }
        yield return new WaitForSeconds(2f);
        Application.LoadLevel(2);
        yield return null;
    }

}
