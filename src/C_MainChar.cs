/*
 * Drives the character Animator through bool parameters: Start maps C_Enums.Anim values to
 * parameter names, f_SetAnimation sets the mapped bool, and f_setSide mirrors the character by its
 * x scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_MainChar : MonoBehaviour
{
    public Animator ms_MainAnimator;
    private Dictionary<C_Enums.Anim, string> md_Animation = new Dictionary<C_Enums.Anim, string>();

    void Start()
    {
        md_Animation.Add(C_Enums.Anim.idle, "idle");
        md_Animation.Add(C_Enums.Anim.Move, "move");
        md_Animation.Add(C_Enums.Anim.peppaSpeak, "p_speak");
        md_Animation.Add(C_Enums.Anim.GjorgeSpeak, "g_speak");
        md_Animation.Add(C_Enums.Anim.PeppaSoHard, "p_SoHard");
    }
    
    void Update()
    {

    }

    public void f_SetAnimation(C_Enums.Anim _anim, bool b)
    {
        // A value not added in Start throws KeyNotFoundException, as does any call before Start
        // fills the map.
        ms_MainAnimator.SetBool(md_Animation[_anim], b);
    }

    public void f_setSide(int x)
    {
        // -1 mirrors horizontally and 1 restores; other values also stretch.
        transform.localScale = new Vector3(x, 1, 1);
    }
}
