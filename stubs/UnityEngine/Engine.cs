// A stand-in for the Unity engine, written for this project: not Unity's code.
// The driver: the few members with which the host plays Unity's part. It registers the scenes and the
// prefabs, runs frames, feeds the player's input, declares animation events and shows what is there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        // A new world: no objects, time 0, the saved preferences read from prefsFile.
        public static void Reset(string prefsFile, int seed)
        {
            Runtime.Reset();
            PlayerPrefs.Reset(prefsFile);
            Random.s_random = new System.Random(seed);
        }

        public static Action<string> Output
        {
            set { Runtime.s_print = value; }
        }

        // The builder makes the scene's objects; the engine then fills their unassigned fields and wakes them.
        public static void RegisterScene(string name, Action build)
        {
            Runtime.s_scenes[name] = build;
        }

        // What Resources.Load(path) returns: the builder gives the prefab its components and children.
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            Runtime.s_prefabBuilders[path] = build;
        }

        public static void LoadScene(string name)
        {
            Runtime.LoadNow(name);
        }

        public static string SceneName { get { return Runtime.s_sceneName; } }

        public static bool QuitRequested { get { return Runtime.s_quit; } }

        public static IList<string> Errors { get { return Runtime.s_errors; } }

        // What the IMGUI pass of the last frame drew: labels, [buttons] and {text fields}.
        public static IList<string> Labels { get { return Runtime.s_lastLabels; } }

        public static void Frame()
        {
            Runtime.Frame();
        }

        // Input for the next frame: the mouse buttons pressed and released there (-1: none).
        public static void SetMouse(Vector3 position, int buttonDown, int buttonUp)
        {
            Runtime.s_mousePosition = position;
            Runtime.s_mouseDown = buttonDown;
            Runtime.s_mouseUp = buttonUp;
        }

        public static void SetKey(KeyCode down, KeyCode up)
        {
            Runtime.s_keyDown = down;
            Runtime.s_keyUp = up;
        }

        // GUI.Button(label) is true in the next frame's IMGUI pass.
        public static void PressGui(string label)
        {
            Runtime.s_guiPress = label;
        }

        // The next GUI.TextField returns this text.
        public static void TypeText(string text)
        {
            Runtime.s_guiText = text;
        }

        // The method is sent to the animator's object, delay seconds after a trigger is set on the animator,
        // or after the animator's object is enabled.
        public static void AddAnimationEvent(Animator animator, string method, float delay, bool onEnable)
        {
            animator.m_events.Add(new AnimationEvent { method = method, delay = delay, onEnable = onEnable });
        }

        // What a button calls when it is pressed, as the scene declares it, with the argument it passes if any.
        public static void OnClick(UnityEngine.UI.Selectable button, MonoBehaviour target, string method, object argument = null)
        {
            Runtime.s_clicks.Add(Tuple.Create(button, target, method, argument));
        }

        // A press reaches target.method when no button calls it, or when one that does, with that argument if it
        // passes one, is there, active and interactable.
        public static bool CanPress(MonoBehaviour target, string method, object argument = null)
        {
            List<Tuple<UnityEngine.UI.Selectable, MonoBehaviour, string, object>> buttons = Runtime.s_clicks.FindAll(
                c => c.Item2 == target && c.Item3 == method && (null == c.Item4 || c.Item4.Equals(argument)));
            return buttons.Count == 0 || buttons.Exists(c => !Object.IsNull(c.Item1) && c.Item1.m_interactable && c.Item1.gameObject.activeInHierarchy);
        }

        public static void SavePrefs()
        {
            PlayerPrefs.Save();
        }

        public static List<GameObject> Roots()
        {
            return Runtime.s_objects.FindAll(go => go.m_transform.m_parent == null);
        }

        // An object by name or path, active or not.
        public static GameObject FindAny(string path)
        {
            foreach (GameObject go in Runtime.s_objects)
            {
                string full = go.name;
                for (Transform t = go.m_transform.m_parent; t != null; t = t.m_parent)
                {
                    full = t.m_gameObject.name + "/" + full;
                }
                if (full == path || full.EndsWith("/" + path) || go.name == path)
                {
                    return go;
                }
            }
            return null;
        }

        // The object's state: active, position, children, and its components' public fields.
        public static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            Transform t = go.m_transform;
            sb.Append(go.name).Append(go.activeInHierarchy ? " (active)" : " (inactive)")
              .Append(" position ").Append(t.position).Append(" rotation ").Append(Format(t.eulerAngles.z))
              .Append(" scale ").Append(t.localScale).Append('\n');
            if (t.m_children.Count > 0)
            {
                List<string> names = new List<string>();
                foreach (Transform child in t.m_children)
                {
                    names.Add(child.m_gameObject.name + (child.m_gameObject.m_activeSelf ? "" : " (inactive)"));
                }
                sb.Append("  children: ").Append(string.Join(", ", names)).Append('\n');
            }
            foreach (Component c in go.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                sb.Append("  ").Append(c.GetType().Name).Append(':');
                if (c.GetType().Assembly == typeof(Object).Assembly)
                {
                    for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        {
                            if (p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "isActiveAndEnabled")
                            {
                                sb.Append(' ').Append(p.Name).Append('=').Append(Format(p.GetValue(c)));
                            }
                        }
                    }
                    if (c is Animator)
                    {
                        sb.Append(" triggers=").Append(Format(((Animator)c).m_triggers));
                    }
                    if (c is AudioSource)
                    {
                        sb.Append(" plays=").Append(((AudioSource)c).m_playCount);
                    }
                }
                else
                {
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        sb.Append(' ').Append(f.Name).Append('=').Append(Format(f.GetValue(c)));
                    }
                }
                sb.Append('\n');
            }
            return sb.ToString().TrimEnd('\n');
        }

        static string Format(object value)
        {
            if (value is UnityEngine.UI.Text && !Object.IsNull((Object)value))
            {
                return "\"" + ((UnityEngine.UI.Text)value).text + "\"";
            }
            if (value is Object)
            {
                Object o = (Object)value;
                if (Object.IsNull(o))
                {
                    return "null";
                }
                GameObject go = o is Component ? ((Component)o).m_gameObject : o as GameObject;
                return go == null ? o.name : go.name + (go.activeInHierarchy ? "" : " (inactive)");
            }
            if (value == null)
            {
                return "null";
            }
            if (value is string)
            {
                return "\"" + value + "\"";
            }
            if (value is float)
            {
                return ((float)value).ToString("0.##", CultureInfo.InvariantCulture);
            }
            if (value is IList)
            {
                List<string> items = new List<string>();
                foreach (object item in (IList)value)
                {
                    items.Add(Format(item));
                }
                return "[" + string.Join(", ", items) + "]";
            }
            return value.ToString();
        }
    }
}
