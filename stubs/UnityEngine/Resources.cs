// Stand-in for UnityEngine.Resources: loads from the Resources folder copied beside the build
// output (src/Resources in the source tree). A TextAsset is a ".txt" file. A prefab is a ".prefab"
// view file in this plain format:
//
//   # a comment; blank lines are skipped
//   UIIntro: UIPanel
//     label_version: UILabel
//     -progressbar_state
//
// One line per object: two spaces of indent per level of nesting, the object's name, then after a
// colon the names of its components (separated by spaces or commas). A name that starts with '-'
// is an object that starts inactive. Nothing else is kept: no art, positions or settings. Any
// other asset (sounds, atlases' art, textures) ships blank, so it is not found and null comes back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Type> s_dicTypes = new Dictionary<string, Type>();
        private static readonly Dictionary<string, GameObject> s_dicPrefabs = new Dictionary<string, GameObject>();

        /// <summary>The folder assets load from.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return (Object)Load<GameObject>(path) ?? Load<TextAsset>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject)) && File.Exists(FilePath(path, ".prefab")))
                return LoadPrefab(path) as T;
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(FilePath(path, ".txt")))
                return new TextAsset(File.ReadAllText(FilePath(path, ".txt"))) as T;
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return Load<TextAsset>(path);
            if (systemTypeInstance == typeof(GameObject)) return Load<GameObject>(path);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))))
                .Where(o => o != null).Distinct().ToArray();
        }

        private static string FilePath(string path, string ext) { return Path.Combine(Root, path + ext); }

        private static GameObject LoadPrefab(string path)
        {
            string file = FilePath(path, ".prefab");
            if (s_dicPrefabs.TryGetValue(file, out GameObject cached)) return cached;
            GameObject root = ParseView(File.ReadAllLines(file), file);
            s_dicPrefabs[file] = root;
            return root;
        }

        /// <summary>Builds a prefab (not in the scene: no Awake, not found by FindObjectOfType) from view lines.</summary>
        public static GameObject ParseView(IEnumerable<string> lines, string source)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            int nLine = 0;
            foreach (string raw in lines)
            {
                nLine++;
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int indent = line.Length - line.TrimStart().Length;
                if (indent % 2 != 0) throw new FormatException(source + ":" + nLine + ": indent by two spaces");
                int depth = indent / 2;
                string[] parts = line.Trim().Split(new[] { ':' }, 2);
                string name = parts[0].Trim();
                bool bInactive = name.StartsWith("-");
                if (bInactive) name = name.Substring(1);

                GameObject go = new GameObject(name, false);
                go.m_bActiveSelf = !bInactive;
                if (parts.Length > 1)
                    foreach (string comp in parts[1].Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        go.AddComponent(FindType(comp, source, nLine));

                if (depth == 0)
                {
                    if (root != null) throw new FormatException(source + ":" + nLine + ": a second root");
                    root = go;
                }
                else
                {
                    if (depth > stack.Count) throw new FormatException(source + ":" + nLine + ": nested too deep");
                    go.transform.SetParent(stack[depth - 1].transform, false);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            return root;
        }

        private static Type FindType(string name, string source, int nLine)
        {
            if (s_dicTypes.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            if (t == null) throw new FormatException(source + ":" + nLine + ": no component " + name);
            s_dicTypes[name] = t;
            return t;
        }
    }
}
