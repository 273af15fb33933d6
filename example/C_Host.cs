/*
 * Runs the stub engine from typed commands. Main optionally seeds Random, registers the scene
 * builders, loads scene 0 and passes the console streams to f_Run. Each input line is turned into
 * frames: tap, drag and key make mouse or key frames, wait makes timed frames, and send, list and
 * show act on objects by name. After each command, the log lines added since the previous command
 * are printed. The static m_Printed holds that position across commands.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: loads scene 0, then runs frames on typed commands and prints the log. Positions
/// are world units: the screen shows x -8.9..8.9 and y -5..5 around the camera.
/// </summary>
public static class C_Host
{
    public const string ms_Usage = "commands: tap X Y | drag X1 Y1 X2 Y2 | key escape | wait SECONDS | send NAME METHOD | list | show NAME | quit";
    /// <summary>
    /// Count of Engine.ml_Log lines already written out; being static, it also carries over between
    /// separate f_Run calls.
    /// </summary>
    private static int m_Printed;

    public static void Main(string[] args)
    {
        // The optional first argument must be an integer, since int.Parse throws otherwise;
        // without it Random keeps its default seed.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        C_Scenes.f_Register();
        Engine.LoadScene(0);
        Console.WriteLine(ms_Usage);
        f_Run(Console.In, Console.Out);
    }

    public static void f_Run(TextReader input, TextWriter output)
    {
        string line;
        // m_Quit is tested before reading, so a quit set during the last command's frames ends the
        // loop without waiting for another line.
        while (!Engine.m_Quit && (line = input.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Parsing uses the invariant culture, so "1.5" reads the same on any system locale; a
            // word that does not parse becomes NaN and still counts toward the argument counts
            // tested below.
            var n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
            if (w[0] == "quit") break;
            else if (w[0] == "tap" && n.Length == 2) f_Tap(n[0], n[1]);
            else if (w[0] == "drag" && n.Length == 4) f_Drag(n[0], n[1], n[2], n[3]);
            else if (w[0] == "key" && w.Length == 2 && w[1] == "escape") f_Escape();
            else if (w[0] == "wait" && n.Length == 1) f_Wait(n[0]);
            else if (w[0] == "send" && w.Length == 3 && Engine.Find(w[1]) != null) Engine.Find(w[1]).transform.SendMessage(w[2]);
            else if (w[0] == "list") f_List(output);
            else if (w[0] == "show" && w.Length == 2 && Engine.Find(w[1]) != null) f_Show(Engine.Find(w[1]), output);
            else output.WriteLine(ms_Usage);
            // Printing follows every command, usage replies included, so messages from frames run
            // by any handler appear right after it.
            foreach (var l in Engine.ml_Log.Skip(m_Printed)) output.WriteLine(l);
            m_Printed = Engine.ml_Log.Count;
        }
    }

    public static void f_Tap(float x, float y)
    {
        f_Press(x, y, true);
        // A tap takes two frames at one point: the held frame records the pressed collider, and
        // the released frame delivers OnMouseUp to it.
        f_Press(x, y, false);
    }

    // Held for 0.6 s: 15 frames to the end point, 15 frames there, then the release.
    public static void f_Drag(float x1, float y1, float x2, float y2)
    {
        f_Press(x1, y1, true);
        for (int i = 1; i <= 30; i++)
            f_Press(x1 + (x2 - x1) * Math.Min(i, 15) / 15f, y1 + (y2 - y1) * Math.Min(i, 15) / 15f, true);
        f_Press(x2, y2, false);
    }

    public static void f_Escape()
    {
        // Engine.Frame clears ml_Keys at its end, so the key is down for this one frame only.
        Input.ml_Keys.Add(KeyCode.Escape);
        Engine.Frame();
    }

    public static void f_Wait(float seconds)
    {
        // This runs about seconds / Time.deltaTime frames; zero or a negative value runs none, and
        // a quit stops it early.
        for (float t = 0f; t < seconds && !Engine.m_Quit; t += Time.deltaTime) Engine.Frame();
    }

    // One frame with the mouse at (x, y), its button held or not.
    public static void f_Press(float x, float y, bool held)
    {
        // Points lie on the z = 0 plane and go through the main camera, so each scene needs one.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        Input.ms_Held = held;
        Engine.Frame();
    }

    private static void f_List(TextWriter output)
    {
        // Only active objects with a BoxCollider are listed, since those are the only ones a tap
        // can reach.
        foreach (var go in Engine.ml_Objects.Where(o => o.activeInHierarchy && o.GetComponent<BoxCollider>() != null))
            output.WriteLine("{0,-12} {1,-10} {2}{3}", go.name, go.tag, go.transform.position, go.GetComponent<BoxCollider>().enabled ? "" : " (collider off)");
    }

    // The object's place and every field and property of its components.
    private static void f_Show(GameObject go, TextWriter output)
    {
        output.WriteLine("{0}: {1}, position {2}, scale {3}", go.name, go.activeInHierarchy ? "active" : "inactive", go.transform.position, go.transform.localScale);
        // Skips the first component, the Transform, whose place and scale the header line already
        // gives.
        foreach (var c in go.GetComponents<Component>().Skip(1))
        {
            // Members declared on UnityEngine.Object or Component are left out, and so are
            // indexers, which GetValue cannot read without index arguments.
            var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .Where(f => f.DeclaringType != typeof(UnityEngine.Object)).Select(f => f.Name + "=" + f_Text(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + "=" + f_Text(p.GetValue(c))));
            output.WriteLine("  {0}: {1}", c.GetType().Name, string.Join(", ", values));
        }
    }

    private static string f_Text(object value)
    {
        // Strings are excluded because they enumerate as characters; nested collections are
        // printed recursively in brackets.
        if (value is IEnumerable list && !(value is string))
            return "[" + string.Join(" ", list.Cast<object>().Select(f_Text)) + "]";
        // A destroyed engine object tests false, so it prints as "none", just like null.
        return value is UnityEngine.Object o && !o ? "none" : value?.ToString() ?? "none";
    }
}
