using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Menu;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a new run of the program would: the engine's state is one per
/// process, so each test starts the boot anew from scene 0.
/// </summary>
public static class C_Play
{
    private static int m_From;

    public static void f_New(string lang = "en_US.UTF-8", int seed = 3)
    {
        f_Reset(lang, seed);
        Engine.LoadScene(0);
        C_Host.f_Wait(2f);
        Assert.Equal(1, Engine.m_Scene);
    }

    // What a new process would have: the game's statics and the plugins' state as they start.
    public static void f_Reset(string lang = "en_US.UTF-8", int seed = 3)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        UnityEngine.Random.InitState(seed);
        Interface.AudioClips.Clear();
        AudioListener.volume = 1f;
        AdmobManager.Instance.isAdvertsDisabled = false;
        Engine.m_Quit = false;
        Input.ms_Held = false;
        C_Scenes.f_Register();
        m_From = Engine.ml_Log.Count;
    }

    public static void f_NewGame(string lang = "en_US.UTF-8", int seed = 3)
    {
        f_New(lang, seed);
        Engine.LoadScene(2);
        C_Host.f_Wait(0.1f);
    }

    // The log since the test began; no script may have thrown.
    public static List<string> f_Log()
    {
        var log = Engine.ml_Log.Skip(m_From).ToList();
        Assert.DoesNotContain(log, l => l.StartsWith("exception"));
        return log;
    }

    public static T f_Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }

    public static void f_Tap(string name) { f_Tap(Engine.Find(name)); }

    public static void f_Tap(GameObject go) { C_Host.f_Tap(go.transform.position.x, go.transform.position.y); }

    public static List<C_Item> f_Items() { return Engine.ml_Objects.Select(o => o.GetComponent<C_Item>()).Where(i => i != null).ToList(); }

    // Items the player can take in this room: on screen, in the room's strip, not yet set.
    public static List<C_Item> f_OnScreen()
    {
        return f_Items().Where(i => !i.m_SetInTrue && !i.s_InBug && Mathf.Abs(i.transform.position.x) < 8f).ToList();
    }

    public static C_Game f_Game() { return f_Get<C_Game>("Game"); }

    public static void f_Move(string arrow)
    {
        f_Tap(arrow);
        C_Host.f_Wait(3.2f);
    }

    // Visits rooms 4, 5, then 4 down to 0, then 1 up to 5. In each it taps the items in view (its
    // own are set on their places, the others go to a cart) and, from the open inventory, the items
    // it gathered for this room. Stops as soon as stop() holds after a tap.
    public static void f_Sweep(Func<bool> stop)
    {
        foreach (var arrow in new[] { "", "ArrowRight", "ArrowLeft", "ArrowLeft", "ArrowLeft", "ArrowLeft", "ArrowLeft", "ArrowRight", "ArrowRight", "ArrowRight", "ArrowRight", "ArrowRight" })
        {
            if (arrow != "") f_Move(arrow);
            if (f_OnScreen().Any(item => f_TapUntil(item, stop)) || f_PlaceGathered(stop)) return;
        }
    }

    // Sets this room's items from the inventory, opening it as needed.
    public static bool f_PlaceGathered(Func<bool> stop)
    {
        while (f_Items().Any(i => i.s_InBug && i.RoomId == C_Game.m_CurentRoom))
        {
            while (!f_Game().Inventar.IsOpen)
            {
                f_Tap("Handle");
                C_Host.f_Wait(1f);
            }
            if (f_TapUntil(f_Items().First(i => i.s_InBug && i.RoomId == C_Game.m_CurentRoom), stop)) return true;
        }
        return false;
    }

    // Taps the item, then waits while the parents' visit blocks the input.
    public static bool f_TapUntil(C_Item item, Func<bool> stop)
    {
        f_Tap(item.gameObject);
        if (stop()) return true;
        while (!C_Game.Win && f_Get<BoxCollider>("Block").enabled) C_Host.f_Wait(0.5f);
        return stop();
    }

    public static void f_GoTo(int room)
    {
        while (C_Game.m_CurentRoom != room) f_Move(C_Game.m_CurentRoom < room ? "ArrowRight" : "ArrowLeft");
    }
}
