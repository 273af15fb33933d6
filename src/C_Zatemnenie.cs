using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen cover: it fades out when a scene opens, and fades in before a level loads.
/// </summary>
public class C_Zatemnenie : MonoBehaviour
{
    public SpriteRenderer msr_Dark;

    public void f_StarScene()
    {
        StartCoroutine(c_FadeOut());
    }

    public void f_EndLvl(int lvl)
    {
        StartCoroutine(c_FadeIn(lvl));
    }

    IEnumerator c_FadeOut()
    {
        while (msr_Dark.color.a > 0f)
        {
            msr_Dark.color -= new Color(0f, 0f, 0f, 2f * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator c_FadeIn(int lvl)
    {
        while (msr_Dark.color.a < 1f)
        {
            msr_Dark.color += new Color(0f, 0f, 0f, 2f * Time.deltaTime);
            yield return null;
        }
        Application.LoadLevel(lvl);
    }
}
