// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass / AndroidJavaProxy. No Java runs
// here: each call is logged with its class, method and arguments and returns the type's default.
// AndroidJavaProxy.Invoke calls the proxy's C# method of that name, as the Java side would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every object made so far, with the arguments it was made with (proxies among them).</summary>
        public static readonly List<AndroidJavaObject> Created = new List<AndroidJavaObject>();

        public string ClassName { get; }
        public object[] Arguments { get; }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Arguments = args;
            Created.Add(this);
            Debug.Log(string.Format("AndroidJava new {0}({1})", className, Format(args)));
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(string.Format("AndroidJava {0}.{1}", ClassName, fieldName));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(ClassName + "." + fieldName, true) : default(T);
        }

        /// <summary>An object the Java side already holds (a static field's value): not logged as made.</summary>
        private AndroidJavaObject(string className, bool bExisting)
        {
            ClassName = className;
            Arguments = new object[0];
        }

        private void Log(string methodName, object[] args)
        {
            Debug.Log(string.Format("AndroidJava {0}.{1}({2})", ClassName, methodName, Format(args)));
        }

        private static string Format(object[] args)
        {
            return string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a is AndroidJavaObject j ? j.ClassName : a is AndroidJavaProxy p ? p.javaInterface : a.ToString()));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Calls this proxy's method named methodName with args, as a Java callback does.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (args?.Length ?? 0));
            if (m == null)
            {
                Debug.LogError("AndroidJavaProxy: no method " + methodName + " on " + javaInterface);
                return null;
            }
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
