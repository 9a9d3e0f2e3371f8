// A stand-in for the Unity engine, written for this project: not Unity's code.
// Components, behaviours and scripts, with their scheduling: Invoke, SendMessage and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [System.NonSerialized] internal GameObject m_gameObject;
        [System.NonSerialized] internal bool m_awoken;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.m_transform; } }

        public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }

        internal override string GetName() { return m_gameObject == null ? "" : m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            Runtime.SendMessage(m_gameObject, methodName, value, true);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool m_started;

        public void Invoke(string methodName, float time)
        {
            Runtime.Schedule(this, time, -1f, methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Runtime.Schedule(this, time, repeatRate, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Runtime.StartCoroutine(this, (IEnumerator)Runtime.CallByName(this, methodName, null, false), methodName);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Runtime.StartCoroutine(this, (IEnumerator)Runtime.CallByName(this, methodName, value, true), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Runtime.StopCoroutines(this, methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_resumeFrame;
        internal double m_resumeTime;
        internal bool m_endOfFrame;
        internal Coroutine m_waitFor;
    }
}
