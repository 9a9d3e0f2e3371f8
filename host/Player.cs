// The player's commands: wait, tap, key, click, gui, type, show and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each command sets input through Engine and then runs frames so the scripts see it. All text goes
/// to the delegate given to the constructor, never straight to the console.
/// </summary>
public class Player
{
    /// <summary>
    /// wait turns seconds into frames at this rate, rounded: "wait 0.5" runs 30 frames and "wait
    /// 0.01" runs 1.
    /// </summary>
    const int FRAMES_PER_SECOND = 60;
    readonly Action<string> m_output;

    public Player(Action<string> output)
    {
        m_output = output;
    }

    // src/, the Unity project folder, found from a folder inside or above it.
    public static string FindSourceFolder(string from)
    {
        // Tests `from` and then each parent up to the root. From root/src/bin it checks
        // root/src/bin/src, then root/src/src, then root/src, and returns the first that holds the
        // project file.
        for (DirectoryInfo dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
        {
            string src = Path.Combine(dir.FullName, "src");
            if (File.Exists(Path.Combine(src, "ElectricGame.csproj")))
            {
                return src;
            }
        }
        return null;
    }

    /// <summary>
    /// Words are separated by whitespace. A word that starts with a quote runs to the next quote
    /// and keeps its spaces, so `type "a b"` gives ["type", "a b"]. An unclosed quote runs to the
    /// end of the line.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
                continue;
            }
            int start = line[i] == '"' ? i + 1 : i;
            int end = line[i] == '"' ? line.IndexOf('"', start) : line.IndexOfAny(new[] { ' ', '\t' }, start);
            end = end < 0 ? line.Length : end;
            words.Add(line.Substring(start, end - start));
            // Skips the separator or closing quote that ended the word.
            i = end + 1;
        }
        return words;
    }

    /// <summary>
    /// Stops early once the game asks to quit; a count of zero or less runs no frames.
    /// </summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    // Runs one command; false when the player quits.
    public bool Run(string line)
    {
        List<string> words = Split(line);
        // Blank lines and lines whose first word starts with # are skipped without running a
        // frame.
        if (words.Count == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        string[] a = words.ToArray();
        try
        {
            switch (a[0])
            {
                case "wait":
                    // A negative time gives a negative count, which runs no frames.
                    Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) * FRAMES_PER_SECOND));
                    break;

                case "tap":
                    Vector3 pos = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0f);
                    // Only "right" picks button 1; any other fourth word, or none, picks button 0.
                    int button = a.Length > 3 && a[3] == "right" ? 1 : 0;
                    // The button goes first in the second argument and then in the third, with one
                    // frame after each, so a tap spans two frames at the same position.
                    Engine.SetMouse(pos, button, -1);
                    Frames(1);
                    Engine.SetMouse(pos, -1, button);
                    Frames(1);
                    break;

                case "key":
                    KeyCode key;
                    // Key names are matched ignoring case, so "escape" and "Escape" both work. An
                    // unknown name runs no frames.
                    if (!Enum.TryParse(a[1], true, out key))
                    {
                        m_output("no key " + a[1]);
                        break;
                    }
                    Engine.SetKey(key, KeyCode.None);
                    Frames(1);
                    Engine.SetKey(KeyCode.None, key);
                    Frames(1);
                    break;

                case "click":
                    // The optional fourth word becomes the single argument of the called method.
                    Click(a[1], a[2], a.Length > 3 ? a[3] : null);
                    Frames(1);
                    break;

                case "gui":
                    Engine.PressGui(a[1]);
                    Frames(1);
                    break;

                case "type":
                    Engine.TypeText(a.Length > 1 ? a[1] : "");
                    Frames(1);
                    break;

                case "show":
                    Show(a.Length > 1 ? a[1] : null);
                    break;

                case "quit":
                    return false;

                default:
                    m_output("unknown command " + a[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            m_output("bad command " + line + ": " + e.Message);
        }
        // Returns false after any command that made the game ask to quit, not only after "quit".
        return !Engine.QuitRequested;
    }

    // What a UI button does: calls the public method on the active object.
    void Click(string objectName, string method, string arg)
    {
        // Looks for an object with this name first. Failing that, it takes the first script, in
        // root order, whose type name matches.
        GameObject go = GameObject.Find(objectName);
        // An empty list skips the search when the name was found.
        foreach (GameObject root in null == go ? Engine.Roots() : new List<GameObject>())
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>())
            {
                if (null == go && script.GetType().Name == objectName)
                {
                    go = script.gameObject;
                }
            }
        }
        if (null == go)
        {
            m_output("no active object " + objectName);
            return;
        }
        // Inactive children are included, but only scripts on the object itself are used.
        foreach (MonoBehaviour script in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (script.gameObject != go)
            {
                continue;
            }
            foreach (MethodInfo mi in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = mi.GetParameters();
                // Matched by name and by count: no argument needs a method with no parameters, and
                // an argument needs exactly one.
                if (mi.Name != method || ps.Length != (arg == null ? 0 : 1))
                {
                    continue;
                }
                // The text is converted to the parameter type, so "3" becomes 3 for an int. Text
                // that does not parse raises FormatException, which Run reports as a bad command.
                object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                // If no button for this call can be pressed, nothing is invoked.
                if (!Engine.CanPress(script, method, arg == null ? null : args[0]))
                {
                    m_output("the button that calls " + method + " is hidden or not interactable");
                    return;
                }
                try
                {
                    mi.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    m_output("Exception in " + method + ": " + e.InnerException);
                    Engine.Errors.Add(method + ": " + e.InnerException.Message);
                }
                // Only the first matching method of the first matching script is called.
                return;
            }
        }
        m_output(objectName + " has no method " + method);
    }

    void Show(string objectName)
    {
        // With no name, it prints the root objects, marking inactive ones, and the GUI labels.
        if (null == objectName)
        {
            List<string> roots = new List<string>();
            foreach (GameObject go in Engine.Roots())
            {
                roots.Add(go.name + (go.activeSelf ? "" : " (inactive)"));
            }
            m_output("scene " + Engine.SceneName + ": " + string.Join(", ", roots));
            m_output("gui: " + string.Join(" ", Engine.Labels));
            return;
        }
        GameObject found = Engine.FindAny(objectName);
        m_output(null == found ? "no object " + objectName : Engine.Describe(found));
    }
}
