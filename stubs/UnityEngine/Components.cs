// A stand-in for the Unity engine, written for this project: not Unity's code.
// Renderers, particles, the animator, colliders, the camera and sound: they keep the values the scripts
// set and read back; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    // A placeholder movie: always ready, it plays nothing.
    public class MovieTexture : Texture
    {
        public bool isReadyToPlay { get { return true; } }

        public void Play()
        {
        }
    }

    public class TextAsset : Object
    {
        readonly string m_text;

        internal TextAsset(string text)
        {
            m_text = text;
        }

        public string text { get { return m_text; } }
    }

    public class Material : Object
    {
        internal Texture m_mainTexture;
        internal Vector2 m_mainTextureOffset;
        internal Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Texture mainTexture
        {
            get { return m_mainTexture; }
            set { m_mainTexture = value; }
        }

        public Vector2 mainTextureOffset
        {
            set { m_mainTextureOffset = value; }
        }

        public void SetColor(string propertyName, Color color)
        {
            m_colors[propertyName] = color;
        }
    }

    public class Renderer : Component
    {
        internal bool m_enabled = true;
        internal Material m_material;
        internal string m_sortingLayerName = "Default";

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// The first read makes a new blank Material, unlike Unity, which gives the renderer its
        /// own copy of its shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
        }

        public string sortingLayerName
        {
            set { m_sortingLayerName = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        internal Sprite m_sprite;
        internal Color m_color = Color.white;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] m_positions = new Vector3[2];
        internal Color m_startColor = Color.white;
        internal Color m_endColor = Color.white;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref m_positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            m_startColor = start;
            m_endColor = end;
        }
    }

    public class ParticleSystem : Component
    {
        internal float m_startSize = 1f;
        internal Color m_startColor = Color.white;
        internal int m_playCount;

        public float startSize
        {
            set { m_startSize = value; }
        }

        public Color startColor
        {
            set { m_startColor = value; }
        }

        /// <summary>
        /// Only counts the call and emits no particles, unlike Unity.
        /// </summary>
        public void Play()
        {
            m_playCount++;
        }
    }

    public struct AnimatorStateInfo
    {
        // No animation clip runs here, so no state is ever the named one.
        public bool IsName(string name)
        {
            return false;
        }
    }

    // Keeps the triggers it is given; the events the host declares are sent to its object after their delay.
    public class Animator : Behaviour
    {
        internal float m_speed = 1f;
        internal List<string> m_triggers = new List<string>();
        internal List<AnimationEvent> m_events = new List<AnimationEvent>();

        public float speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
            Runtime.FireAnimationEvents(this, false);
        }

        /// <summary>
        /// Always false here, unlike Unity, where it is true while a transition runs on that layer.
        /// </summary>
        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    internal class AnimationEvent
    {
        public string method;
        public float delay;
        public bool onEnable;
    }

    // A box of one unit, scaled with its object, around the object's position.
    public class Collider2D : Behaviour
    {
        internal bool Contains(Vector2 point)
        {
            Vector3 center = transform.position;
            Vector3 scale = transform.lossyScale;
            return System.Math.Abs(point.x - center.x) <= System.Math.Abs(scale.x) / 2f
                && System.Math.Abs(point.y - center.y) <= System.Math.Abs(scale.y) / 2f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Runtime.OverlapPoint(point);
        }
    }

    public class Camera : Behaviour
    {
        internal float m_orthographicSize = 5f;

        public static Camera main
        {
            get { return Runtime.MainCamera(); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public float orthographicSize
        {
            get { return m_orthographicSize; }
            set { m_orthographicSize = value; }
        }

        // The screen is the world plane.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        internal bool m_playing;
        internal float m_volume = 1f;
        internal bool m_mute;
        internal bool m_loop;
        internal int m_playCount;

        public void Play()
        {
            m_playing = true;
            m_playCount++;
        }

        public void Stop()
        {
            m_playing = false;
        }

        /// <summary>
        /// Play leaves this true until Stop, even for a clip that is not looping; in Unity it turns
        /// false once the clip ends.
        /// </summary>
        public bool isPlaying { get { return m_playing; } }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return m_mute; }
            set { m_mute = value; }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }
    }
}
