// Stand-in for the Unity player loop. Not Unity: the console host calls Engine.Step once a frame;
// it runs Start (also IEnumerator Start as a coroutine) before a behaviour's first Update, then
// Update, the coroutines, OnGUI, and at the end of the frame the queued Destroy calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a frame loop in place of Unity's player loop. The host calls Step, which advances Time
    /// and calls Start once for each enabled, active behaviour that has not started, running an
    /// IEnumerator result as a coroutine. It then calls Update, resumes ready coroutines, calls
    /// OnGUI between GUI.BeginFrame and EndFrame, and finally performs the queued destroys. A
    /// coroutine keeps a stack of enumerators, so a yielded IEnumerator runs nested until it ends;
    /// its wait object decides when it resumes. Clone suppresses activation messages until every
    /// copied reference is remapped, then sends Awake and OnEnable as components are added.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_xOwner;
        internal IEnumerator m_xRoot;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_xWait;
        internal float m_fResumeTime;
        internal bool m_bDone;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Engine
    {
        private static readonly List<GameObject> s_listObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_listBehaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_listCoroutines = new List<Coroutine>();
        private static readonly List<Object> s_listDestroy = new List<Object>();
        private static bool s_bCloning;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_dicMethods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Where Debug writes: standard error unless the host or a test sets it.</summary>
        public static System.IO.TextWriter LogWriter = Console.Error;

        /// <summary>Set by Application.Quit; the host ends its loop when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Destroys every object and clears the frame state, so a new boot starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllObjects())
                if (go.transform.parent == null) DestroyNow(go);
            s_listObjects.Clear();
            s_listBehaviours.Clear();
            s_listCoroutines.Clear();
            s_listDestroy.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
        }

        public static IEnumerable<GameObject> AllObjects() { return s_listObjects.Where(g => !g.m_bDestroyed).ToArray(); }

        internal static void Register(GameObject go) { s_listObjects.Add(go); }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            s_listBehaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_bAwoken)
            {
                mb.m_bAwoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_bDestroyed) Call(mb, "OnEnable");
        }

        internal static void OnActivated(GameObject go)
        {
            if (s_bCloning) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false))
                if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void OnDeactivated(GameObject go)
        {
            if (s_bCloning) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.m_bAwoken && mb.enabled) Call(mb, "OnDisable");
        }

        // ---------------------------------------------------------------- messages
        internal static MethodInfo FindMethod(Type type, string name, int nArgs)
        {
            var key = (type, name, nArgs);
            if (s_dicMethods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == nArgs && !x.IsGenericMethod);
            s_dicMethods[key] = m;
            return m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            // A message that no behaviour declares is skipped silently here, unlike Unity's
            // SendMessage, which by default logs an error when nothing receives it.
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (value == null) Call(mb, name); else Call(mb, name, value);
        }

        /// <summary>Sends OnApplicationPause(bPause) to every live behaviour, as the player does.</summary>
        public static void Pause(bool bPause)
        {
            foreach (MonoBehaviour mb in s_listBehaviours.ToArray())
                if (!mb.m_bDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationPause", bPause);
        }

        /// <summary>Sends OnApplicationQuit, then destroys every object (OnDestroy runs).</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in s_listBehaviours.ToArray())
                if (!mb.m_bDestroyed) Call(mb, "OnApplicationQuit");
            foreach (GameObject go in AllObjects())
                if (go.transform.parent == null) DestroyNow(go);
        }

        // ---------------------------------------------------------------- frame
        /// <summary>Runs one frame of fSeconds of real time.</summary>
        public static void Step(float fSeconds)
        {
            Time.Advance(fSeconds);

            foreach (MonoBehaviour mb in s_listBehaviours.ToArray())
            {
                if (mb.m_bDestroyed || mb.m_bStarted || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.m_bStarted = true;
                object ret = Call(mb, "Start");
                if (ret is IEnumerator routine) StartCoroutine(mb, routine);
            }

            foreach (MonoBehaviour mb in s_listBehaviours.ToArray())
                if (!mb.m_bDestroyed && mb.m_bStarted && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");

            foreach (Coroutine co in s_listCoroutines.ToArray())
                if (!co.m_bDone && IsReady(co)) Resume(co);
            s_listCoroutines.RemoveAll(c => c.m_bDone);

            GUI.BeginFrame();
            // OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI
            // event, at least for layout and again for repaint.
            foreach (MonoBehaviour mb in s_listBehaviours.ToArray())
                if (!mb.m_bDestroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnGUI");
            GUI.EndFrame();

            foreach (Object o in s_listDestroy.ToArray()) DestroyNow(o);
            s_listDestroy.Clear();
            s_listBehaviours.RemoveAll(b => b.m_bDestroyed);
            s_listObjects.RemoveAll(g => g.m_bDestroyed);
            Input.EndFrame();
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { m_xOwner = owner, m_xRoot = routine };
            co.m_stack.Push(routine);
            s_listCoroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co) { if (co != null) co.m_bDone = true; }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_listCoroutines)
                if (co.m_xOwner == owner && co.m_xRoot == routine) co.m_bDone = true;
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_listCoroutines)
                if (ReferenceEquals(co.m_xOwner, owner)) co.m_bDone = true;
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.m_xOwner.m_bDestroyed || (co.m_xOwner.gameObject != null && !co.m_xOwner.gameObject.activeInHierarchy))
            {
                co.m_bDone = true;
                return false;
            }
            switch (co.m_xWait)
            {
                case WaitForSeconds _: return Time.time >= co.m_fResumeTime;
                case WWW www: return www.isDone;
                case Coroutine inner: return inner.m_bDone;
                // WaitForEndOfFrame falls to this case, so it resumes in the next Step's coroutine
                // pass, unlike Unity, which resumes it at the end of the same frame after
                // rendering.
                default: return true;
            }
        }

        private static void Resume(Coroutine co)
        {
            while (co.m_stack.Count > 0 && !co.m_bDone)
            {
                IEnumerator top = co.m_stack.Peek();
                bool bMoved;
                try
                {
                    bMoved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_bDone = true;
                    return;
                }
                if (!bMoved)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_xWait = cur;
                if (cur is WaitForSeconds w) co.m_fResumeTime = Time.time + w.m_fSeconds;
                return;
            }
            co.m_bDone = true;
        }

        // ---------------------------------------------------------------- destroy and clone
        internal static void QueueDestroy(Object obj)
        {
            if (!s_listDestroy.Contains(obj)) s_listDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_bDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_listChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_listComponents.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.m_listChildren.Remove(go.transform);
                go.m_bDestroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else DestroyComponent(c);
            }
            else obj.m_bDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.m_bAwoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.m_bDestroyed = true;
            if (!(c is Transform)) c.gameObject.m_listComponents.Remove(c);
        }

        /// <summary>
        /// Copies a hierarchy with its components. Component fields are copied member by member; lists and
        /// arrays get copies of their own, and references into the copied hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            s_bCloning = true;
            GameObject copy = CopyTree(src, map);
            var added = new List<Component>();
            foreach (var kv in map)
                if (kv.Value is Component c && !(c is Transform)) { Remap(c, map); added.Add(c); }
            if (parent != null) copy.transform.SetParent(parent, false);
            s_bCloning = false;
            foreach (Component c in added) OnComponentAdded(c);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_bActiveSelf = src.m_bActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_listComponents)
            {
                if (c is Transform || c.m_bDestroyed) continue;
                // Every field is copied, private and non-serialized ones included, unlike Unity's
                // Instantiate, which copies only serialized fields. Remap later replaces only
                // Unity objects, arrays and generic lists, so any other reference, such as a
                // dictionary, stays shared with the original.
                Component cc = (Component)MemberwiseCopy(c);
                cc.m_xGameObject = go;
                if (cc is MonoBehaviour mb) { mb.m_bAwoken = false; mb.m_bStarted = false; }
                go.m_listComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.m_listChildren)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static object MemberwiseCopy(object o) { return s_memberwise.Invoke(o, null); }

        private static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(target);
                    if (v == null || v is string || f.FieldType.IsValueType) continue;
                    if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(target, mapped);
                    else if (v is Array arr) f.SetValue(target, CopyArray(arr, map));
                    else if (v is IList list && v.GetType().IsGenericType) f.SetValue(target, CopyList(list, map));
                }
            }
        }

        private static Array CopyArray(Array arr, Dictionary<object, object> map)
        {
            Array copy = (Array)arr.Clone();
            for (int i = 0; i < copy.Length; i++)
            {
                object v = copy.GetValue(i);
                if (v != null && map.TryGetValue(v, out object mapped)) copy.SetValue(mapped, i);
            }
            return copy;
        }

        private static IList CopyList(IList list, Dictionary<object, object> map)
        {
            IList copy = (IList)Activator.CreateInstance(list.GetType());
            foreach (object v in list)
                copy.Add(v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
            return copy;
        }
    }
}
