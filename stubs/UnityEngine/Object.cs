// A stand-in for the Unity engine, written for this project: not Unity's code.
// The base of every engine object: a destroyed object compares equal to null.
namespace UnityEngine
{
    public class Object
    {
        string m_name = "";

        [System.NonSerialized] internal bool m_destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null || other is Object)
            {
                return this == (Object)other;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns only the name, unlike Unity, which also appends the object's type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        // At the end of the frame, or t seconds from now.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Runtime.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Runtime.DestroyNow(obj);
        }

        /// <summary>
        /// Marks the root of the target's hierarchy, even for a child object, whereas Unity only
        /// accepts root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (!IsNull(go))
            {
                go.transform.root.gameObject.m_dontDestroy = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Runtime.Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Runtime.Instantiate(original, new Pose { position = position, rotation = rotation });
        }
    }

    internal class Pose
    {
        public Vector3 position;
        public Quaternion rotation;
    }
}
