// A stand-in for the Unity engine, written for this project: not Unity's code.
// What the engine does behind the scripts: the scene's objects, their lifecycle, the frame loop, scheduled
// calls and coroutines, destruction, scene loading, copies of prefabs and the blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal class Scheduled
    {
        public MonoBehaviour owner;
        public GameObject target;
        public double due;
        public float repeat;
        public string method;
        public bool done;
    }

    internal static class Runtime
    {
        /// <summary>
        /// Every frame advances the clock by exactly this step, so Time.deltaTime is constant here,
        /// unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        internal const float FRAME_TIME = 1f / 60f;
        const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static int s_frameCount;
        internal static double s_time;
        internal static string s_sceneName = "";
        internal static string s_pendingScene;
        internal static bool s_quit;
        internal static int s_building;
        internal static int s_assetMode;

        internal static Vector3 s_mousePosition;
        internal static int s_mouseDown = -1;
        internal static int s_mouseUp = -1;
        internal static KeyCode s_keyDown;
        internal static KeyCode s_keyUp;
        internal static Event s_event = new Event();
        internal static string s_guiPress;
        internal static string s_guiText;
        internal static List<string> s_labels = new List<string>();
        internal static List<string> s_lastLabels = new List<string>();

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Tuple<UnityEngine.UI.Selectable, MonoBehaviour, string, object>> s_clicks = new List<Tuple<UnityEngine.UI.Selectable, MonoBehaviour, string, object>>();
        internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Action<GameObject>> s_prefabBuilders = new Dictionary<string, Action<GameObject>>();
        static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static List<Scheduled> s_scheduled = new List<Scheduled>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        static List<Component> s_pendingAwake = new List<Component>();
        static int s_suspendAwake;
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static Action<string> s_print = Console.WriteLine;
        internal static List<string> s_errors = new List<string>();

        internal static void Reset()
        {
            s_frameCount = 0;
            s_time = 0;
            s_sceneName = "";
            s_pendingScene = null;
            s_quit = false;
            s_building = 0;
            s_assetMode = 0;
            s_mouseDown = s_mouseUp = -1;
            s_keyDown = s_keyUp = KeyCode.None;
            s_guiPress = s_guiText = null;
            s_labels.Clear();
            s_lastLabels.Clear();
            s_objects.Clear();
            s_clicks.Clear();
            s_scenes.Clear();
            s_prefabBuilders.Clear();
            s_prefabs.Clear();
            s_scheduled.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_pendingAwake.Clear();
            s_suspendAwake = 0;
            s_errors.Clear();
        }

        internal static void Print(string text)
        {
            s_print(text);
        }

        internal static void Report(Exception e, string where)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // An exception is logged with at most four lines of its stack trace, whereas Unity
            // logs the whole trace.
            string[] stack = (e.StackTrace ?? "").Split('\n');
            string text = "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message;
            for (int i = 0; i < stack.Length && i < 4; i++)
            {
                text += "\n  " + stack[i].Trim();
            }
            s_errors.Add(text);
            Print(text);
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            if (!go.m_isAsset)
            {
                s_objects.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (go.m_isAsset)
            {
                return;
            }
            if (s_suspendAwake > 0)
            {
                s_pendingAwake.Add(c);
            }
            else if (go.activeInHierarchy)
            {
                Activate(c);
            }
        }

        static List<Component> BeginSuspend()
        {
            List<Component> saved = s_pendingAwake;
            s_pendingAwake = new List<Component>();
            s_suspendAwake++;
            return saved;
        }

        static void EndSuspend(List<Component> saved)
        {
            s_suspendAwake--;
            List<Component> mine = s_pendingAwake;
            s_pendingAwake = saved;
            foreach (Component c in mine)
            {
                if (s_suspendAwake > 0)
                {
                    s_pendingAwake.Add(c);
                }
                else if (!c.m_destroyed && c.m_gameObject.activeInHierarchy)
                {
                    Activate(c);
                }
            }
        }

        static void Activate(Component c)
        {
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, "Awake");
            }
            if (c.m_destroyed || (c is Behaviour && !((Behaviour)c).m_enabled))
            {
                return;
            }
            Call(c, "OnEnable");
            if (c is Animator)
            {
                FireAnimationEvents((Animator)c, true);
            }
        }

        static void Deactivate(Component c)
        {
            if (c.m_awoken && !(c is Behaviour && !((Behaviour)c).m_enabled))
            {
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c, null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_gameObject == null || b.m_gameObject.m_isAsset || !b.m_awoken || !b.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_enabled)
            {
                Call(b, "OnEnable");
                if (b is Animator)
                {
                    FireAnimationEvents((Animator)b, true);
                }
            }
            else
            {
                Call(b, "OnDisable");
            }
        }

        static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_gameObject);
            foreach (Transform child in t.m_children.ToArray())
            {
                Subtree(child, list);
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(go.m_transform, all);
            return all.FindAll(x => x.activeInHierarchy);
        }

        internal static void ActivityChanged(GameObject go, List<GameObject> activeBefore)
        {
            if (go.m_isAsset)
            {
                return;
            }
            HashSet<GameObject> before = new HashSet<GameObject>(activeBefore, ReferenceEqualityComparer.Instance);
            List<GameObject> all = new List<GameObject>();
            Subtree(go.m_transform, all);
            foreach (GameObject x in all)
            {
                bool now = x.activeInHierarchy;
                if (now == before.Contains(x))
                {
                    continue;
                }
                foreach (Component c in x.m_components.ToArray())
                {
                    if (c.m_destroyed)
                    {
                        continue;
                    }
                    if (now)
                    {
                        if (s_suspendAwake > 0)
                        {
                            s_pendingAwake.Add(c);
                        }
                        else
                        {
                            Activate(c);
                        }
                    }
                    else
                    {
                        Deactivate(c);
                    }
                }
            }
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            int savedAsset = s_assetMode;
            s_assetMode = parent.m_gameObject.m_isAsset ? 1 : 0;
            GameObject child = new GameObject(name);
            s_assetMode = savedAsset;
            child.m_placeholder = true;
            child.m_transform.m_parent = parent;
            parent.m_children.Add(child.m_transform);
            return child.m_transform;
        }

        // A placeholder answers with a new component of the type it is asked for.
        internal static Component GetOrMake(GameObject go, Type type)
        {
            // Unity's GetComponent gives null when no component of the type is attached. Here a
            // placeholder object instead gets one made, filled and woken on the spot.
            Component c = go.Lookup(type);
            if (c != null || !go.m_placeholder || go.m_destroyed)
            {
                return c;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            List<Component> saved = BeginSuspend();
            c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            Fill(c, go.m_isAsset ? null : s_objects);
            EndSuspend(saved);
            return c;
        }

        internal static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_gameObject.activeInHierarchy && !t.m_gameObject.m_isAsset)
            {
                return;
            }
            foreach (Component c in t.m_gameObject.m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in t.m_children)
            {
                CollectInChildren(child, includeInactive, list);
            }
        }

        internal static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.m_gameObject.name == parts[i])
                {
                    t = t.m_parent;
                    i--;
                }
                if (i < 0 && (!rooted || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.m_enabled && !col.m_destroyed && col.Contains(point)
                        && (best == null || go.m_transform.position.z < best.transform.position.z))
                    {
                        best = col;
                    }
                }
            }
            return best;
        }

        internal static Camera MainCamera()
        {
            // Camera.main here is the first enabled camera on an active object, regardless of
            // tags, whereas Unity looks for an enabled camera tagged MainCamera.
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed && go.activeInHierarchy)
                {
                    Camera cam = go.Lookup(typeof(Camera)) as Camera;
                    if (cam != null && cam.m_enabled)
                    {
                        return cam;
                    }
                }
            }
            return null;
        }

        // ---- calls by name ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(ALL))
                {
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethod)
                    {
                        found = mi;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        static object Invoke(MethodInfo mi, object target, object[] args, string where)
        {
            try
            {
                return mi.Invoke(target, args);
            }
            catch (Exception e)
            {
                Report(e, where);
                return null;
            }
        }

        static void Call(Component c, string lifecycle)
        {
            MethodInfo mi = FindMethod(c.GetType(), lifecycle, 0);
            if (mi == null || mi.DeclaringType.Assembly == s_engine)
            {
                return;
            }
            object result = Invoke(mi, c, null, c.GetType().Name + "." + lifecycle);
            if (result is IEnumerator && c is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
            }
        }

        static bool TryCall(MonoBehaviour target, string method, object value, bool hasArg, out object result)
        {
            result = null;
            MethodInfo mi = hasArg ? FindMethod(target.GetType(), method, 1) : null;
            if (mi != null)
            {
                result = Invoke(mi, target, new object[] { value }, target.GetType().Name + "." + method);
                return true;
            }
            mi = FindMethod(target.GetType(), method, 0);
            if (mi != null)
            {
                result = Invoke(mi, target, null, target.GetType().Name + "." + method);
                return true;
            }
            return false;
        }

        internal static object CallByName(MonoBehaviour target, string method, object value, bool hasArg)
        {
            object result;
            if (!TryCall(target, method, value, hasArg, out result))
            {
                Print("Trying to call " + method + ", which " + target.GetType().Name + " does not have");
            }
            return result;
        }

        internal static void SendMessage(GameObject go, string method, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                object ignored;
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && !m.m_destroyed && TryCall(m, method, value, true, out ignored))
                {
                    received = true;
                }
            }
            if (!received && requireReceiver)
            {
                Print("SendMessage " + method + " has no receiver on " + go.name);
            }
        }

        // ---- Invoke and animation events ----

        internal static void Schedule(MonoBehaviour owner, float time, float repeat, string method)
        {
            s_scheduled.Add(new Scheduled { owner = owner, due = s_time + time, repeat = repeat, method = method });
        }

        /// <summary>
        /// No clip is played here: each declared event only becomes a one-shot message after a
        /// fixed delay, whereas Unity fires animation events as the playing clip's time passes
        /// them.
        /// </summary>
        internal static void FireAnimationEvents(Animator animator, bool onEnable)
        {
            GameObject go = animator.m_gameObject;
            if (go == null || go.m_isAsset)
            {
                return;
            }
            foreach (AnimationEvent ev in animator.m_events)
            {
                if (ev.onEnable == onEnable)
                {
                    s_scheduled.Add(new Scheduled { target = go, due = s_time + ev.delay, repeat = -1f, method = ev.method });
                }
            }
        }

        static void RunScheduled()
        {
            foreach (Scheduled s in s_scheduled.ToArray())
            {
                if (s.done || s.due > s_time + 1e-6)
                {
                    continue;
                }
                if (s.target != null)
                {
                    s.done = true;
                    if (!s.target.m_destroyed && s.target.activeInHierarchy)
                    {
                        // An event method with no receiver is dropped silently here, while Unity
                        // logs an error that the AnimationEvent has no receiver.
                        SendMessage(s.target, s.method, null, false);
                    }
                    continue;
                }
                if (s.owner.m_destroyed)
                {
                    s.done = true;
                    continue;
                }
                if (s.repeat > 0f)
                {
                    s.due += s.repeat;
                }
                else
                {
                    s.done = true;
                }
                CallByName(s.owner, s.method, null, false);
            }
            s_scheduled.RemoveAll(s => s.done);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = owner, m_name = name };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.m_endOfFrame = false;
            c.m_waitFor = null;
            c.m_resumeTime = 0;
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0)
                {
                    c.m_done = true;
                    return;
                }
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, "coroutine of " + c.m_owner.GetType().Name);
                    c.m_done = true;
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                c.m_resumeFrame = s_frameCount + 1;
                if (y is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    c.m_resumeTime = s_time + ((WaitForSeconds)y).m_seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.m_endOfFrame = true;
                }
                else if (y is Coroutine)
                {
                    c.m_waitFor = (Coroutine)y;
                }
                // Any other yielded value, such as null or a WWW, waits just one frame. That
                // matches Unity for null, and for WWW only because downloads here finish at once.
                return;
            }
        }

        static bool Dead(Coroutine c)
        {
            if (!c.m_done && (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy))
            {
                c.m_done = true;
            }
            return c.m_done;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (Dead(c) || c.m_endOfFrame != endOfFrame)
                {
                    continue;
                }
                if (!endOfFrame && (s_frameCount < c.m_resumeFrame || s_time + 1e-6 < c.m_resumeTime
                                    || (c.m_waitFor != null && !c.m_waitFor.m_done)))
                {
                    continue;
                }
                Step(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == (object)owner && (name == null || c.m_name == name))
                {
                    c.m_done = true;
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroys.Add(new KeyValuePair<Object, double>(obj, s_time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyGameObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Print("Destroying the transform component is not allowed");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                if (c.m_gameObject.activeInHierarchy)
                {
                    Deactivate(c);
                }
                if (c.m_awoken)
                {
                    Call(c, "OnDestroy");
                }
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(go.m_transform, all);
            foreach (GameObject x in all)
            {
                if (x.activeInHierarchy && !x.m_isAsset)
                {
                    foreach (Component c in x.m_components.ToArray())
                    {
                        Deactivate(c);
                    }
                }
            }
            foreach (GameObject x in all)
            {
                foreach (Component c in x.m_components.ToArray())
                {
                    if (c.m_awoken && !c.m_destroyed)
                    {
                        Call(c, "OnDestroy");
                    }
                    c.m_destroyed = true;
                }
            }
            foreach (GameObject x in all)
            {
                x.m_destroyed = true;
            }
            if (go.m_transform.m_parent != null)
            {
                go.m_transform.m_parent.m_children.Remove(go.m_transform);
            }
            s_objects.RemoveAll(x => x.m_destroyed);
        }

        static void RunDestroys()
        {
            KeyValuePair<Object, double>[] due = s_destroys.FindAll(d => d.Value <= s_time + 1e-6).ToArray();
            s_destroys.RemoveAll(d => d.Value <= s_time + 1e-6);
            foreach (KeyValuePair<Object, double> d in due)
            {
                DestroyNow(d.Key);
            }
        }

        // ---- the frame ----

        static void ForEachBehaviour(string method, bool started)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.m_started == started && m.m_awoken && m.isActiveAndEnabled)
                    {
                        if (!started)
                        {
                            m.m_started = true;
                        }
                        Call(m, method);
                    }
                }
            }
        }

        internal static void Frame()
        {
            s_frameCount++;
            s_time = s_frameCount * (double)FRAME_TIME;
            s_event.m_keyCode = s_keyDown;

            // Unity also runs FixedUpdate and physics steps each frame, but this loop calls no
            // FixedUpdate.
            ForEachBehaviour("Start", false);
            ForEachBehaviour("Update", true);
            RunScheduled();
            ResumeCoroutines(false);
            ForEachBehaviour("LateUpdate", true);
            s_labels = new List<string>();
            // OnGUI runs once per frame here, whereas Unity calls it several times a frame, for
            // layout, repaint and each input event.
            ForEachBehaviour("OnGUI", true);
            s_lastLabels = s_labels;
            ResumeCoroutines(true);
            // Timed destroys fall due only after OnGUI and the end-of-frame coroutines, whereas
            // Unity carries out destruction after the update loop and before rendering, so here
            // those later steps still see the objects.
            RunDestroys();

            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadNow(scene);
            }

            s_mouseDown = s_mouseUp = -1;
            s_keyDown = s_keyUp = KeyCode.None;
            s_event.m_keyCode = KeyCode.None;
            s_guiPress = null;
        }

        // ---- scenes ----

        internal static void LoadNow(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Print("Scene '" + name + "' couldn't be loaded: the host has no such scene");
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy)
                {
                    DestroyGameObject(go);
                }
            }
            s_sceneName = name;
            Print("scene: " + name);

            int first = s_objects.Count;
            List<Component> saved = BeginSuspend();
            s_building++;
            try
            {
                build();
                List<GameObject> built = s_objects.GetRange(first, s_objects.Count - first);
                foreach (GameObject go in built)
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        Fill(c, built);
                    }
                }
            }
            finally
            {
                s_building--;
                EndSuspend(saved);
            }
        }

        // ---- blank fill of a built scene's or prefab's unassigned public fields ----

        // A field of a script's type gets the one component of that type among the scene's objects; a field
        // that Unity does not serialize is never filled.
        internal static void Fill(Component c, List<GameObject> scene)
        {
            Type type = c.GetType();
            if (type.Assembly == s_engine)
            {
                return;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.DeclaringType.Assembly == s_engine || f.IsDefined(typeof(NonSerializedAttribute)))
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    Array array = f.GetValue(c) as Array;
                    for (int i = 0; array != null && i < array.Length; i++)
                    {
                        object element = array.GetValue(i);
                        if (element == null)
                        {
                            array.SetValue(MakeFill(f.FieldType.GetElementType(), f.Name, c, scene), i);
                        }
                    }
                }
                else if (f.GetValue(c) == null)
                {
                    object value = MakeFill(f.FieldType, f.Name, c, scene);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
        }

        /// <summary>
        /// Unity leaves an unassigned reference null. Here an engine object or component becomes a
        /// new child placeholder named after the field, a script reference becomes the scene's sole
        /// instance of its type, and any other engine asset except a TextAsset becomes a blank new
        /// one.
        /// </summary>
        static object MakeFill(Type type, string name, Component owner, List<GameObject> scene)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            if (type.Assembly != s_engine)
            {
                if (scene == null)
                {
                    return null;
                }
                Component only = null;
                int count = 0;
                foreach (GameObject go in scene)
                {
                    foreach (Component c in go.m_components)
                    {
                        if (!c.m_destroyed && type.IsInstanceOfType(c))
                        {
                            only = c;
                            count++;
                        }
                    }
                }
                return count == 1 ? only : null;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return MakeChild(owner.transform, name).m_gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Transform child = MakeChild(owner.transform, name);
                return typeof(Transform).IsAssignableFrom(type) ? child : child.m_gameObject.AddComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---- resources and prefabs ----

        internal static Object Load(string path, Type type)
        {
            string file = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources", path + ".txt");
            // Unity's Resources.Load gives null for a path with no asset. Here only a TextAsset
            // request does so; any other asset type gets a blank new object named after the path,
            // and a GameObject path with no registered builder gets an empty prefab.
            if ((type == typeof(Object) || type == typeof(TextAsset)) && File.Exists(file))
            {
                return new TextAsset(File.ReadAllText(file));
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (type != typeof(Object) && type != typeof(GameObject))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                return asset;
            }
            GameObject prefab;
            if (s_prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            Action<GameObject> build;
            s_prefabBuilders.TryGetValue(path, out build);
            s_assetMode++;
            s_building++;
            try
            {
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                if (build != null)
                {
                    build(prefab);
                    List<GameObject> all = new List<GameObject>();
                    Subtree(prefab.m_transform, all);
                    foreach (GameObject go in all)
                    {
                        foreach (Component c in go.m_components.ToArray())
                        {
                            Fill(c, null);
                        }
                    }
                }
            }
            finally
            {
                s_building--;
                s_assetMode--;
            }
            s_prefabs[path] = prefab;
            return prefab;
        }

        internal static Object Instantiate(Object original, Pose pose)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).m_gameObject;
            }
            if (source == null)
            {
                // An asset that is neither a GameObject nor a component comes back as the original
                // itself, whereas Unity's Instantiate returns a new copy of it.
                return original;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            List<Component> saved = BeginSuspend();
            int savedAsset = s_assetMode;
            s_assetMode = 0;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map, pairs);
                foreach (Component[] pair in pairs)
                {
                    CopyFields(pair[0], pair[1], map);
                }
                copy.name = source.name + "(Clone)";
                copy.m_transform.m_localScale = source.m_transform.lossyScale;
                if (pose != null)
                {
                    copy.m_transform.m_localPosition = pose.position;
                    copy.m_transform.m_localEuler = pose.rotation.m_euler;
                }
                else
                {
                    copy.m_transform.m_localPosition = source.m_transform.position;
                    copy.m_transform.m_localEuler = source.m_transform.eulerAngles;
                }
            }
            finally
            {
                s_assetMode = savedAsset;
                EndSuspend(saved);
            }
            object result;
            return map.TryGetValue(original, out result) ? (Object)result : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_placeholder = source.m_placeholder;
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.m_transform] = copy.m_transform;

            Transform st = source.m_transform, ct = copy.m_transform;
            ct.m_localPosition = st.m_localPosition;
            ct.m_localEuler = st.m_localEuler;
            ct.m_localScale = st.m_localScale;
            ((RectTransform)ct).m_anchoredPosition = ((RectTransform)st).m_anchoredPosition;
            ((RectTransform)ct).m_offsetMax = ((RectTransform)st).m_offsetMax;
            if (parent != null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }

            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = nc;
                pairs.Add(new Component[] { c, nc });
                Attach(copy, nc);
            }
            foreach (Transform child in st.m_children)
            {
                if (!child.m_destroyed)
                {
                    CloneTree(child.m_gameObject, ct, map, pairs);
                }
            }
            return copy;
        }

        // Unity copies what it serializes: the public fields of scripts, and the engine components' state.
        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool engine = t.Assembly == s_engine;
                foreach (FieldInfo f in t.GetFields(ALL))
                {
                    // Private fields of scripts are skipped even when marked SerializeField, which
                    // Unity does copy.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && !f.IsPublic))
                    {
                        continue;
                    }
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length && !array.GetType().GetElementType().IsValueType; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), map), i);
                }
                return array;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Other values are kept as they are, so a class instance or dictionary in a public
            // field ends up shared by the original and the copy. Unity instead gives the copy its
            // own instance of a serializable class and does not copy a dictionary at all.
            return value;
        }
    }
}
