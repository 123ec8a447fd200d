using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the start runs it: a new process (the game's statics as they were at
/// launch), a clean engine, a save folder of its own, and the first scene loaded. Commands are the
/// start's own (Program.Run).
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string SaveFolder;

    public Play(string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "zd-test-" + Guid.NewGuid().ToString("N"));
        Scenes.UseProjectFolder();
        Launch();
    }

    void Launch()
    {
        Host.Reset();
        NewProcess();
        Host.DataPath = SaveFolder;
        Scenes.Start();
    }

    /// <summary>
    /// Quits (the save is written) and starts the game again on the same save.
    /// </summary>
    public void Restart()
    {
        Host.Quit();
        Launch();
    }

    /// <summary>
    /// The game's static fields as a new process has them: collections empty, the rest unset.
    /// </summary>
    static void NewProcess()
    {
        foreach (Type type in typeof(MyGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                object value = f.GetValue(null);
                bool collection = value is System.Collections.ICollection && f.FieldType.GetConstructor(Type.EmptyTypes) != null;
                f.SetValue(null, collection ? Activator.CreateInstance(value.GetType()) : null);
            }
    }

    /// <summary>
    /// Runs the start's commands, one a line, and returns what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Program.Run(command, output);
        return output.ToString();
    }

    public string Screen() { return Do("screen"); }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
