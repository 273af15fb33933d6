/*
 * Language picker driven by two arrow colliders. f_Start maps locale indices 0 to 11 to flag-strip
 * heights, places the strip on the current locale and copies that index into LangCount. An arrow
 * click steps LangCount and starts a slide. The slide disables both buttons, then writes the new
 * locale to MenuController.Locale on arrival. f_GetLang maps the system language to a locale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Locale : MonoBehaviour
{
	public Transform ms_lang;

	/// <summary>
	/// Stays -1 until f_Start runs, so both arrow checks in f_Click fail before then.
	/// </summary>
	private int LangCount = -1;
	public List<BoxCollider> ml_Button = new List<BoxCollider>();
	public Dictionary<C_Enums.Local, float> md_FlagPos = new Dictionary<C_Enums.Local, float>();

	public void f_Start()
	{
		for (int i = 0; i < 12; i++)
		{
			// Index i sits at y = -1.8 × i; for example, index 3 is at -5.4.
			md_FlagPos.Add((C_Enums.Local) i, i*-1.8f);
		}
		f_SetLangFlag();
		LangCount = (int)Assets.scripts.Menu.MenuController.Locale;
	}


	void Update () {
	
		f_Click();
	}

	private void f_Click()
	{
		if (Input.GetMouseButtonDown(0)) {	
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 50)) {
	
				if (hit.collider.CompareTag("arrowUp") && LangCount >= 1) {
						print(LangCount);
						// The decrement happens before the call, so the coroutine gets the new
						// index; stepping from 1 reaches 0, the lowest allowed.
						StartCoroutine (c_Up(LangCount -= 1));
				}				
				if (hit.collider.CompareTag("arrowDown") && LangCount >= 0 && LangCount < 11) {
					StartCoroutine (c_Up(LangCount += 1));
				}
			} 
		}
	}
	
	public static C_Enums.Local f_GetLang()
	{
        print(Application.systemLanguage);
        // Listed languages without their own locale, and any unlisted language, get English.
        if (Application.systemLanguage == SystemLanguage.French)
            return C_Enums.Local.FRA;
        else if (Application.systemLanguage == SystemLanguage.German)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Polish)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
            return C_Enums.Local.PORT;

        else if (Application.systemLanguage == SystemLanguage.Russian)
            return C_Enums.Local.RUS;
        else if (Application.systemLanguage == SystemLanguage.Ukrainian)
            return C_Enums.Local.RUS;
        else if (Application.systemLanguage == SystemLanguage.Belarusian)
            return C_Enums.Local.RUS;
        else if (Application.systemLanguage == SystemLanguage.Spanish)
            return C_Enums.Local.ISP;


        else if (Application.systemLanguage == SystemLanguage.Italian)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Greek)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Chinese)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Czech)
            return C_Enums.Local.ENG;
        else if (Application.systemLanguage == SystemLanguage.Dutch)
            return C_Enums.Local.ENG;
        return C_Enums.Local.ENG;
    }

    void f_SetLangFlag()
	{
		Vector3 newPos = new Vector3(0, md_FlagPos[Assets.scripts.Menu.MenuController.Locale], ms_lang.position.z);
		ms_lang.localPosition = newPos;
	}

	IEnumerator c_Up(int i)
	{
		print("starCur");
		Vector3 dest = new Vector3(ms_lang.localPosition.x, md_FlagPos[(C_Enums.Local)i], ms_lang.localPosition.z);
		// With both colliders off, raycasts miss the arrows, so no second step starts mid-slide.
		ml_Button[0].enabled = false;
		ml_Button[1].enabled = false;
		// MoveTowards lands exactly on dest, so the float equality ends the loop.
		while (ms_lang.localPosition.y != md_FlagPos[(C_Enums.Local)i])
		{	
			ms_lang.localPosition = Vector3.MoveTowards(ms_lang.localPosition, dest, Time.deltaTime*5);			

			yield return null;
		}

		Assets.scripts.Menu.MenuController.Locale = (C_Enums.Local) i;

		ml_Button[0].enabled = true;
		ml_Button[1].enabled = true;
	}
}
