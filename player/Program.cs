using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. It loads the first scene, runs frames on the stand-in's simulated
/// time and reads the player's commands from standard input, one a line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.UseProjectFolder();
        LogCollector.Start(NetEngine.Config.LOGSERVERURL);
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line, Console.Out)) break;
        }
        Host.Quit();
        return 0;
    }

    /// <summary>
    /// Carries out one command; false after quit. PATH names an object by its path from a root, or
    /// by the end of that path; "(Clone)" may be left out of a name.
    /// </summary>
    public static bool Run(string line, System.IO.TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click":
                Act(rest, output, Host.Click);
                break;
            case "down":
                Act(rest, output, Host.Down);
                break;
            case "up":
                Act(rest, output, Host.Up);
                break;
            case "drag":
                Host.Drag(Number(words[1]), Number(words[2]));
                break;
            case "slide":
                string path = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                GameObject go = Find(path);
                Slider slider = go == null ? null : go.GetComponent<Slider>();
                if (slider == null) output.WriteLine("no slider " + path);
                else slider.value = Number(words[words.Length - 1]);
                Host.Step();
                break;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "screen":
                Screen(output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Act(string path, System.IO.TextWriter output, Func<GameObject, bool> act)
    {
        GameObject go = Find(path);
        if (go == null) output.WriteLine("no object " + path);
        else if (!act(go)) output.WriteLine("cannot reach " + path);
        Host.Step();
    }

    static IEnumerable<GameObject> Active()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            yield return t.gameObject;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static string Plain(string name) { return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name; }

    /// <summary>
    /// The active object whose path ends with the given one.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] want = path.Split('/');
        foreach (GameObject go in Active())
        {
            Transform t = go.transform;
            bool match = true;
            for (int i = want.Length - 1; i >= 0 && match; i--, t = t.parent)
                match = t != null && (t.name == want[i] || Plain(t.name) == want[i]);
            if (match) return go;
        }
        return null;
    }

    /// <summary>
    /// The renderer's stand-in: every active text on screen, with its path.
    /// </summary>
    public static void Screen(System.IO.TextWriter output)
    {
        foreach (GameObject go in Active())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0 && Shown(go.transform)) output.WriteLine(PathOf(go.transform) + ": " + text.text);
        }
    }

    /// <summary>
    /// A panel hidden by a CanvasGroup faded to nothing (as a closed panel is) is not drawn.
    /// </summary>
    static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0) return false;
        }
        return true;
    }
}
