// One run of the program inside the test process: the game's statics as at start, a new world, its own
// saved preferences, the host's scenes, and the host's player commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> s_statics = SnapshotStatics();
    static readonly string s_src = Player.FindSourceFolder(AppContext.BaseDirectory);

    public readonly List<string> Output = new List<string>();
    public readonly string PrefsFile;
    readonly Player m_player;

    static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
    {
        var list = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in typeof(Game).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters)
                {
                    list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
        }
        return list;
    }

    // A new start of the program, at the given scene; prefs: the saved preferences to start with.
    public Session(string scene = "splash", string prefsFile = null)
    {
        foreach (var kv in s_statics)
        {
            kv.Key.SetValue(null, kv.Value);
        }
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.SetCurrentDirectory(s_src);
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "electric-" + Guid.NewGuid().ToString("N") + ".prefs");
        Engine.Reset(PrefsFile, 7);
        Engine.Output = Output.Add;
        Scenes.Register();
        Engine.LoadScene(scene);
        m_player = new Player(Output.Add);
    }

    public static string Src { get { return s_src; } }

    public Session Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            m_player.Run(command);
        }
        return this;
    }

    public T Get<T>(string objectName) where T : Component
    {
        GameObject go = Engine.FindAny(objectName);
        Assert.True(null != go, "no object " + objectName);
        return go.GetComponent<T>();
    }

    public bool Printed(string text)
    {
        return Output.Any(line => line.Contains(text));
    }

    public void Dispose()
    {
        Engine.SavePrefs();
        Assert.Empty(Engine.Errors);
    }
}
