// A stand-in for the Unity engine, written for this project: not Unity's code.
// A game object: a name, a transform, components and an active flag that its children inherit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;        // a prefab: never in the scene, never updated
        internal bool m_placeholder;    // stands for content that is not in this repository
        internal bool m_dontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = Runtime.s_assetMode > 0;
            m_placeholder = Runtime.s_building > 0;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects that are not UI.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Runtime.Register(this);
        }

        public Transform transform { get { return m_transform; } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            List<GameObject> before = Runtime.ActiveSubtree(this);
            m_activeSelf = value;
            Runtime.ActivityChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Runtime.Attach(this, c);
            return c;
        }

        internal Component Lookup(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)Runtime.GetOrMake(this, typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Runtime.CollectInChildren(m_transform, includeInactive, list);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            return Runtime.Find(name);
        }
    }
}
