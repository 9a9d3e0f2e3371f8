// A stand-in for the Unity engine, written for this project: not Unity's code.
// Position, rotation about z and scale, relative to a parent; children move with their parent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        [NonSerialized] internal Vector3 m_localPosition;
        [NonSerialized] internal Vector3 m_localEuler;
        [NonSerialized] internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);

        internal static float Normalize(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
            {
                angle += 360f;
            }
            return angle >= 360f ? 0f : angle;
        }

        /// <summary>
        /// Sums the Euler angles per axis up the parent chain, whereas Unity composes rotations;
        /// the two agree only for rotation about z alone.
        /// </summary>
        Vector3 WorldEuler()
        {
            Vector3 e = m_localEuler;
            for (Transform p = m_parent; p != null; p = p.m_parent)
            {
                e = e + p.m_localEuler;
            }
            return e;
        }

        Vector3 LossyScale()
        {
            Vector3 s = m_localScale;
            for (Transform p = m_parent; p != null; p = p.m_parent)
            {
                s = new Vector3(s.x * p.m_localScale.x, s.y * p.m_localScale.y, s.z * p.m_localScale.z);
            }
            return s;
        }

        internal Vector3 lossyScale { get { return LossyScale(); } }

        static Vector3 RotateZ(Vector3 v, float degrees)
        {
            if (degrees == 0f)
            {
                return v;
            }
            double r = degrees * Math.PI / 180.0;
            double c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>
        /// Applies only the z angle, ignoring x and y, unlike Unity, which rotates points in full
        /// 3D.
        /// </summary>
        Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = LossyScale();
            Vector3 scaled = new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
            return position + RotateZ(scaled, WorldEuler().z);
        }

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = LossyScale();
            Vector3 v = RotateZ(world - position, -WorldEuler().z);
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 e = WorldEuler();
                return new Vector3(Normalize(e.x), Normalize(e.y), Normalize(e.z));
            }
            set
            {
                Vector3 parentEuler = m_parent == null ? Vector3.zero : m_parent.WorldEuler();
                Vector3 e = value - parentEuler;
                m_localEuler = new Vector3(Normalize(e.x), Normalize(e.y), Normalize(e.z));
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.m_euler; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        // The world position, rotation and scale stay as they are.
        public void SetParent(Transform newParent)
        {
            if (newParent == m_parent)
            {
                return;
            }
            Vector3 pos = position;
            Vector3 euler = WorldEuler();
            Vector3 scale = LossyScale();
            List<GameObject> before = Runtime.ActiveSubtree(m_gameObject);

            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.m_children.Add(this);
            }

            Vector3 parentScale = newParent == null ? new Vector3(1f, 1f, 1f) : newParent.LossyScale();
            m_localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            eulerAngles = euler;
            position = pos;
            Runtime.ActivityChanged(m_gameObject, before);
        }

        internal Transform FindDirect(string childName)
        {
            foreach (Transform child in m_children)
            {
                if (!child.m_destroyed && child.m_gameObject.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        // A placeholder makes up the child it is asked for.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.FindDirect(part);
                if (next == null)
                {
                    if (!t.m_gameObject.m_placeholder)
                    {
                        return null;
                    }
                    next = Runtime.MakeChild(t, part);
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public Transform GetChild(int index)
        {
            while (index >= m_children.Count && m_gameObject.m_placeholder)
            {
                Runtime.MakeChild(this, "child_" + m_children.Count);
            }
            return m_children[index];
        }

        /// <summary>
        /// Adds the angles to the local Euler angles instead of composing rotations as Unity does;
        /// results match Unity only when every rotation is about z.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            m_localEuler = new Vector3(Normalize(m_localEuler.x + eulers.x), Normalize(m_localEuler.y + eulers.y), Normalize(m_localEuler.z + eulers.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }
    }

    public class RectTransform : Transform
    {
        [NonSerialized] internal Vector2 m_anchoredPosition;
        [NonSerialized] internal Vector2 m_offsetMax;

        /// <summary>
        /// Kept apart from position here, unlike Unity, where setting it moves the rect within its
        /// parent.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector2 offsetMax
        {
            get { return m_offsetMax; }
            set { m_offsetMax = value; }
        }
    }
}
