// A stand-in for the Unity engine, written for this project: not Unity's code.
// The UI components keep what the scripts set on them; nothing is drawn.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseRaycaster : UIBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Has no members here, unlike Unity's SceneManager, which loads and tracks scenes.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        internal Color m_color = Color.white;

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        internal string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        internal Sprite m_sprite;
        internal Sprite m_overrideSprite;
        internal float m_fillAmount = 1f;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Sprite overrideSprite
        {
            get { return m_overrideSprite; }
            set { m_overrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        internal Texture m_texture;

        public Texture texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        internal bool m_interactable = true;

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }
    }

    /// <summary>
    /// Has no onClick event here, unlike Unity's Button, so no click can be handled.
    /// </summary>
    public class Button : Selectable
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
