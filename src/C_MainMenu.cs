/*
 * Runs the main menu. Start sets up analytics, the fade-in, the ad banner position and the locale,
 * and it records the time that the interstitial timer counts from. Each frame, Escape quits the
 * app. A mouse press ray-casts for a button tagged "menuItems" and starts its press animation. The
 * matching release finishes that animation and passes the returned button type to f_ButClick,
 * which plays a sound and performs the action. The static members let other scenes position the
 * banner and request an interstitial.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_MainMenu : MonoBehaviour
{
    public C_Zatemnenie mc_Dark;
    public C_ButtonOff mc_ButOff;
    public GameObject Clauds;
    private C_ButtonType mc_ButType;
    /// <summary>
    /// Time of the last interstitial, or of menu start. Used by f_StartInter to space the ads out.
    /// </summary>
    public static float m_Time = 0f;
    public static C_Enums.Local me_Locale;
    public AudioSource mas_Effects;

    private Dictionary<int, int> md_LoadScenes = new Dictionary<int, int>();
    /// <summary>
    /// Not read: the buttons play their sounds from Interface.AudioClips.
    /// </summary>
    public static Dictionary<C_Enums.Effects, AudioClip> md_Effects = new Dictionary<C_Enums.Effects, AudioClip>();
    // Use this for initialization
    void Start()
    {
        GoogleAnalytics.Instance.LogScreen("Menu");
        mc_Dark.f_StarScene();
        f_SetBanerUP(false);
        me_Locale = C_Locale.f_GetLang();
        m_Time = Time.time;
        md_LoadScenes.Add(0, 2);
        // Called by name as a string, so renaming f_ShowPush stops the call from running.
        Invoke("f_ShowPush", 4);
    }

    // Update is called once per frame
    void Update()
    {
        f_Click();
    }

    void f_Click()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetMouseButtonDown(0))
        {
            f_GetItem();
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Only a release after a hit on a menu button acts. A press that misses leaves
            // mc_ButType null.
            if (mc_ButType != null)
            {
                f_ButClick(mc_ButType.f_StartScaleUp());
                // Cleared only after f_ButClick returns, because the eSound case still reads
                // mc_ButType.
                mc_ButType = null;
            }
        }
    }
    void f_GetItem()
    {
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The ray only reaches 50 units, so buttons farther from the camera are ignored.
        if (Physics.Raycast(r, out hit, 50f))
        {
            if (hit.collider.CompareTag("menuItems"))
            {
                // Keeps the pressed button so that the release can complete its animation and
                // action.
                mc_ButType = hit.collider.GetComponent<C_ButtonType>().f_StartScaleDown();
            }
        }
    }
    private void f_ShowPush()
    {
        PsvPushService.Instance.PSInit("icon_app", "New Message!", string.Empty);
    }
    void f_ButClick(C_Enums.ButtonType me_But)
    {
        switch (me_But)
        {
            case C_Enums.ButtonType.eBack:
                print(C_Enums.ButtonType.eBack);
                break;
            case C_Enums.ButtonType.eExit:
                print(C_Enums.ButtonType.eExit);
                C_Sound.f_PlaySound(mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.otherButton]);
                Application.Quit();
                break;
            case C_Enums.ButtonType.eMenu:
                print(C_Enums.ButtonType.eMenu);
                break;
            case C_Enums.ButtonType.ePro:
                C_Sound.f_PlaySound(mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.startButton]);
                print(C_Enums.ButtonType.ePro);
                break;
            // Play hides the clouds, then hands off to C_ButtonOff, which performs the zoom and
            // loads the game scene.
            case C_Enums.ButtonType.ePlay:
                Clauds.SetActive(false);
                C_Sound.f_PlaySound(mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.startButton]);
                print(C_Enums.ButtonType.ePlay);
                mc_ButOff.f_ButtonOff();
                break;
            case C_Enums.ButtonType.eSite:
                C_Sound.f_PlaySound(mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.otherButton]);
                print(C_Enums.ButtonType.eSite);
                Application.OpenURL("market://search?q=pub:Example+Studio");
                break;
            case C_Enums.ButtonType.eRate:
                print(Assets.scripts.Menu.Interface.AudioClips.Count);
                C_Sound.f_PlaySound(mas_Effects, Assets.scripts.Menu.Interface.AudioClips[C_Enums.Effects.otherButton]);
                print(C_Enums.ButtonType.eRate);
                Application.OpenURL("market://details?id=com.example.app");
                break;
            case C_Enums.ButtonType.eSound:
                print(C_Enums.ButtonType.eSound);
                // Relies on mc_ButType still being set by f_Click when this runs.
                mc_ButType.GetComponent<C_SoundCheck>().f_soundCheck();
                break;

            default:
                print("default");
                break;
        }

    }
    public static void f_StartInter()
    {

        // Shows at most one interstitial per 90 seconds. With m_Time 10, a call at 100.5 shows the
        // ad and sets m_Time to 100.5. A call at 150 shows nothing.
        if ((m_Time + 90f) < Time.time)
        {
            print("Inter");
            m_Time = Time.time;
            ManagerGoogle.Instance.ShowFullscreenBanner();
        }
    }
    public static void f_SetBanerUP(bool b)
    {
        // true moves the banner to the top-right corner, and false moves it to the bottom centre.
        if (b)
        {
            print("up");
            ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Top_Right);
        }
        else
        {
            print("down");
            ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom_Centered);
        }
    }
}
