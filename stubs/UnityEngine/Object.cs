// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
// Not Unity: a plain C# model with the behaviour the game relies on. AddComponent runs Awake at once,
// Start runs before the first Update, Destroy takes effect at the end of the frame and afterwards the
// object compares equal to null. Objects made with `new` stay non-null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal bool m_bDestroyed;
        private string m_strName = string.Empty;

        public virtual string name { get { return m_strName; } set { m_strName = value; } }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = ReferenceEquals(a, null) || a.m_bDestroyed;
            bool bNullB = ReferenceEquals(b, null) || b.m_bDestroyed;
            if (bNullA || bNullB) return bNullA && bNullB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object x ? this == x : (o == null && this == null); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            // The delay t is ignored and the object is queued for the end of the current frame,
            // while Unity waits t seconds before destroying it.
            Engine.QueueDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
        /// <summary>
        /// Empty in this stub; in Unity the target is kept alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllObjects())
                foreach (Component c in go.m_listComponents)
                    if (!c.m_bDestroyed && type.IsInstanceOfType(c) && go.activeInHierarchy)
                        return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T xClone = (T)Engine.Clone(original, null);
            GameObject go = xClone as GameObject ?? (xClone as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return xClone;
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_listComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bPrefab;
        private Transform m_xTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool bRegister)
        {
            this.name = name;
            m_xTransform = new Transform();
            m_xTransform.m_xGameObject = this;
            m_listComponents.Add(m_xTransform);
            m_bPrefab = !bRegister;
            if (bRegister) Engine.Register(this);
        }

        public Transform transform { get { return m_xTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, while Unity throws when set to a tag that is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_bActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_bDestroyed || m_bPrefab) return false;
                for (Transform t = m_xTransform; t != null; t = t.parent)
                    if (!t.gameObject.m_bActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value) return;
            bool bWasActive = activeInHierarchy;
            m_bActiveSelf = value;
            if (!bWasActive && activeInHierarchy) Engine.OnActivated(this);
            else if (bWasActive && !activeInHierarchy) Engine.OnDeactivated(this);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_xTransform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_xGameObject = this;
            m_listComponents.Add(c);
            if (!m_bPrefab) Engine.OnComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_listComponents)
                if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            return m_listComponents.FirstOrDefault(c => !c.m_bDestroyed && c.GetType().Name == type);
        }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        public T[] GetComponents<T>() { return m_listComponents.Where(c => !c.m_bDestroyed).OfType<T>().ToArray(); }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_bActiveSelf) return;
            list.AddRange(go.m_listComponents.Where(c => !c.m_bDestroyed).OfType<T>());
            foreach (Transform child in go.transform.m_listChildren)
                Collect(child.gameObject, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also takes a '/'-separated path to search down
            // the hierarchy, which here finds only an object whose name holds that exact string.
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value); }
    }

    public class Component : Object
    {
        internal GameObject m_xGameObject;

        public GameObject gameObject { get { return m_xGameObject; } }
        public Transform transform { get { return m_xGameObject == null ? null : m_xGameObject.transform; } }
        public override string name
        {
            get { return m_xGameObject == null ? base.name : m_xGameObject.name; }
            set { if (m_xGameObject == null) base.name = value; else m_xGameObject.name = value; }
        }
        public string tag { get { return m_xGameObject.tag; } set { m_xGameObject.tag = value; } }

        public Component GetComponent(Type type) { return m_xGameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_xGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_xGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_xGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_xGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return m_xGameObject.GetComponents<T>(); }
        public void SendMessage(string methodName) { m_xGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_xGameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        private bool m_bEnabled = true;
        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value) return;
                m_bEnabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_bEnabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken;
        internal bool m_bStarted;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }
}
