// A stand-in for the Unity engine, written for this project: not Unity's code.
// Immediate-mode GUI: buttons the host presses, text fields it types into, labels it can show.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperCenter = 1
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        readonly GUIStyleState m_normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyleState normal { get { return m_normal; } }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public class Event
    {
        internal KeyCode m_keyCode;

        public static Event current { get { return Runtime.s_event; } }

        public KeyCode keyCode { get { return m_keyCode; } }
    }

    public static class GUI
    {
        /// <summary>
        /// True only when the host has set s_guiPress to this text, and just once, since the press
        /// is then cleared. Unity instead reports a click inside position, which is ignored here.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Runtime.s_labels.Add("[" + text + "]");
            if (Runtime.s_guiPress == text)
            {
                Runtime.s_guiPress = null;
                return true;
            }
            return false;
        }

        public static void Label(Rect position, string text)
        {
            Runtime.s_labels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Runtime.s_labels.Add(text);
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            if (Runtime.s_guiText != null)
            {
                text = Runtime.s_guiText.Length > maxLength ? Runtime.s_guiText.Substring(0, maxLength) : Runtime.s_guiText;
                Runtime.s_guiText = null;
            }
            Runtime.s_labels.Add("{" + text + "}");
            return text;
        }
    }
}
