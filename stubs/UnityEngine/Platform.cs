// A stand-in for the Unity engine, written for this project: not Unity's code.
// The application, screen, input, time, logging, resources and the player's saved preferences.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable
    }

    public static class Application
    {
        // The Unity project folder is the working folder.
        public static string dataPath
        {
            get { return Directory.GetCurrentDirectory().Replace('\\', '/') + "/Assets"; }
        }

        /// <summary>
        /// Only stored here: frames always advance by one fixed step, whatever this is set to.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static string loadedLevelName { get { return Runtime.s_sceneName; } }

        // The stand-in has no network.
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            Runtime.s_pendingScene = name;
        }

        public static void Quit()
        {
            Runtime.s_quit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 1280 in this stub, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 1280; } }
        public static bool showCursor { get; set; }
        public static bool fullScreen { get; set; }
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        internal static Texture2D s_texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            // Only the texture is kept here, and the hotspot and mode are ignored. Nothing on
            // screen changes, unlike Unity, which sets the cursor image.
            s_texture = texture;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F11 = 292,
        F12 = 293
    }

    // The host says what the player does on each frame.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Runtime.s_mousePosition; } }

        public static bool multiTouchEnabled { get; set; }

        /// <summary>
        /// At most one key down and one key up per frame, as the host sets them, whereas Unity
        /// tracks every key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Runtime.s_keyDown == key && key != KeyCode.None; }

        public static bool GetKeyUp(KeyCode key) { return Runtime.s_keyUp == key && key != KeyCode.None; }

        public static bool GetMouseButtonDown(int button) { return Runtime.s_mouseDown == button; }

        public static bool GetMouseButtonUp(int button) { return Runtime.s_mouseUp == button; }
    }

    public static class Time
    {
        public static float time { get { return (float)Runtime.s_time; } }

        public static float deltaTime { get { return Runtime.FRAME_TIME; } }

        public static int frameCount { get { return Runtime.s_frameCount; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Runtime.Print(message == null ? "Null" : message.ToString());
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Runtime.Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Runtime.Load(path, typeof(T)) as T;
        }
    }

    // A download that is done at once: a picture is a blank texture.
    public class WWW
    {
        readonly string m_url;

        public WWW(string url)
        {
            m_url = url;
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D();
                t.name = Path.GetFileNameWithoutExtension(m_url);
                return t;
            }
        }

        public void Dispose()
        {
        }
    }

    // Kept in one file, written when asked to save and when the program ends.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory and read lazily from s_file, a text file with one typed entry per line,
        /// whereas Unity keeps preferences in a platform store.
        /// </summary>
        static Dictionary<string, object> s_values;
        internal static string s_file = "PlayerPrefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(s_file))
                    {
                        foreach (string line in File.ReadAllLines(s_file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab < 2)
                            {
                                continue;
                            }
                            string key = line.Substring(2, tab - 2);
                            string value = line.Substring(tab + 1);
                            s_values[key] = line[0] == 'i' ? (object)int.Parse(value) : value.Replace("\\n", "\n");
                        }
                    }
                }
                return s_values;
            }
        }

        internal static void Reset(string file)
        {
            s_file = file;
            s_values = null;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static int GetInt(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static string GetString(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string value = kv.Value is int ? kv.Value.ToString() : ((string)kv.Value).Replace("\n", "\\n");
                lines.Add((kv.Value is int ? "i " : "s ") + kv.Key + "\t" + value);
            }
            File.WriteAllLines(s_file, lines);
        }
    }
}
