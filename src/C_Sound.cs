/*
 * Static audio loading from Resources. Two loaders replace shared lists with every clip under a
 * path. f_GetClip loads clips from a locale/Mama/folder/index path and returns the first.
 * f_PlaySound plays a clip once on a source.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class C_Sound : MonoBehaviour
{
	public static List<AudioClip> ml_OtherSounds { get; private set; }
    public static List<AudioClip> ml_OtherVoise { get; private set; }
    
    public static void f_LoasOtherSound(string path)
	{
		// Each call makes a new list, so clips from earlier calls are dropped rather than kept.
		ml_OtherSounds = new List<AudioClip>();
		print(path);
        AudioClip[] clips = Resources.LoadAll<AudioClip>(path);
        ml_OtherSounds.AddRange(clips);
		print(ml_OtherSounds.Count);
    }

    public static void f_LoadOtherVoise(string path)
    {
        ml_OtherVoise = new List<AudioClip>();
        print(path);
        AudioClip[] clips = Resources.LoadAll<AudioClip>(path);
        for (int i = 0; i < clips.Length; i++)
            ml_OtherVoise.Add(clips[i]);
        print(ml_OtherVoise.Count);
    }

    public static AudioClip f_GetClip(string folder, int index)
    {
        // Any request for folder "0" ignores its index and loads folder "2", index 2.
        if (folder == "0")
        {
            folder = "2";
            index = 2;
        }
        print("123");
		print(Assets.scripts.Menu.MenuController.Locale + "/" + folder + "/" + index);
        // With locale RUS, folder "3" and index 5, the path is "RUS/Mama/3/5".
        AudioClip[] clips = Resources.LoadAll<AudioClip>(Assets.scripts.Menu.MenuController.Locale + "/Mama/" + folder + "/" + index);
		print(clips.Length);
		return clips[0];
    }


	
	public static void f_PlaySound(AudioSource A_sourse, AudioClip clip)
	{
		A_sourse.PlayOneShot(clip);
	}
}
