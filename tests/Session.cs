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

/// <summary>
/// Tests run one at a time because statics, the current directory, the culture and the preferences
/// are shared by the whole process.
/// </summary>
public sealed class Session : IDisposable
{
    /// <summary>
    /// Taken once, on first use, before any session has changed a static; consts and readonly
    /// fields are skipped as they cannot be set back.
    /// </summary>
    static readonly List<KeyValuePair<FieldInfo, object>> s_statics = SnapshotStatics();
    static readonly string s_src = Player.FindSourceFolder(AppContext.BaseDirectory);

    public readonly List<string> Output = new List<string>();
    public readonly string PrefsFile;
    readonly Player m_player;
    string m_levelFile;

    static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
    {
        var list = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in typeof(Game).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields of open generic types have no value to read without type arguments.
                if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters)
                {
                    list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                }
            }
        }
        return list;
    }

    // A new start of the program, at the given scene; prefs: the saved preferences to start with.
    public Session(string scene = "splash", string prefsFile = null, Action<Session> setup = null, int seed = 7)
    {
        foreach (var kv in s_statics)
        {
            kv.Key.SetValue(null, kv.Value);
        }
        // The invariant culture keeps number parsing alike on every machine; Play's setup may set
        // another culture after this.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.SetCurrentDirectory(s_src);
        // A fresh preferences file per session unless one is passed in, as StartTests does to
        // start again on saved progress.
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "electric-" + Guid.NewGuid().ToString("N") + ".prefs");
        Engine.Reset(PrefsFile, seed);
        Engine.Output = Output.Add;
        Scenes.Register();
        // Setup runs after the reset and before the first scene loads, so what it sets is seen by
        // the scene's start.
        if (null != setup)
        {
            setup(this);
        }
        Engine.LoadScene(scene);
        // One frame lets the scene start before any command runs.
        Engine.Frame();
        m_player = new Player(Output.Add);
    }

    public static string Src { get { return s_src; } }

    // The program started again on the progress saved so far, at the scene it is in.
    public Session Restart()
    {
        Engine.LoadScene(Engine.SceneName);
        Engine.Frame();
        return this;
    }

    // The game scene on a level of the test's own, with the statics the menu sets, in the player's culture;
    // battery taps are accepted 3 seconds after the start.
    public static Session Play(string levelText, int level = 1, int objective = 1, CultureInfo culture = null)
    {
        return new Session("game", null, s =>
        {
            // A unique name per session, so no two runs share a level file; Dispose deletes it.
            s.m_levelFile = "test_" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(s_src, "Assets/Resources/Levels", s.m_levelFile + ".txt"), levelText);
            Game.m_strLevelToPlay = s.m_levelFile;
            GameProgress.m_currentLocation = 1;
            GameProgress.m_currentLevel = level;
            GameProgress.m_currentObjective = objective;
            CultureInfo.CurrentCulture = culture ?? CultureInfo.InvariantCulture;
        }).Run("wait 3.5");
    }

    /// <summary>
    /// Found anew on each call, since a scene load replaces the object.
    /// </summary>
    public Game Game { get { return GameObject.Find("Game").GetComponent<Game>(); } }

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
        if (null != m_levelFile)
        {
            File.Delete(Path.Combine(s_src, "Assets/Resources/Levels", m_levelFile + ".txt"));
        }
        // Saved before the check so a later session given PrefsFile starts from them; any engine
        // error logged during the run fails the test.
        Engine.SavePrefs();
        Assert.Empty(Engine.Errors);
    }
}
