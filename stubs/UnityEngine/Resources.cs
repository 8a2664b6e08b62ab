// Stand-in for the Unity engine (UnityEngine): Resources and the text prefab loader (format in README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
        internal static void Reset() => cache.Clear();

        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(f) != name) continue;
                if (Asset(f, typeof(T)) is T t) return t;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => Asset(f, typeof(T))).OfType<T>().ToArray();
        }

        /// <summary>
        /// Nothing is unloaded and the cache is kept, while Unity frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        static Object Asset(string file, Type want)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            bool sprite = want == typeof(Sprite);
            string key = file + (sprite ? "|sprite" : "");
            if (cache.TryGetValue(key, out var o)) return o;
            switch (ext)
            {
                case ".prefab": o = PrefabLoader.Load(file); break;
                // PNG textures are blank with width 0, while Unity imports the image's pixels and
                // real size.
                case ".png": o = sprite ? new Sprite { name = name } : new Texture2D(0, 0) { name = name }; break;
                case ".json": o = new TextAsset(File.ReadAllBytes(file)) { name = name }; break;
                case ".mp3": o = new AudioClip { name = name }; break;
                case ".mat": o = new Material { name = name }; break;
                default: return null;
            }
            return cache[key] = o;
        }
    }

    // 文本预制体：一行一个物体，缩进两格为一层
    internal static partial class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                lineNo++;
                string line = raw.TrimEnd();
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                try
                {
                    var tokens = Tokens(line.Trim());
                    var go = new GameObject(tokens[0]);
                    if (root == null) { root = go; go.asset = true; }
                    else
                    {
                        if (depth < 1 || depth > stack.Count) throw new FormatException("bad indentation");
                        go.transform.SetParent(stack[depth - 1].transform, false);
                    }
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    var pairs = new List<(string, string)>();
                    foreach (var tok in tokens.Skip(1))
                    {
                        int eq = tok.IndexOf('=');
                        if (tok == "inactive") go._active = false;
                        else if (eq > 0) pairs.Add((tok.Substring(0, eq), Unquote(tok.Substring(eq + 1))));
                        else go.AddComponent(FindType(tok));
                    }
                    foreach (var (k, v) in pairs) Apply(go, k, v);
                }
                catch (Exception e) when (!(e is InvalidDataException))
                {
                    throw new InvalidDataException(file + ":" + lineNo + ": " + e.Message, e);
                }
            }
            return root;
        }

        static List<string> Tokens(string line)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ' ' && !quoted) { if (sb.Length > 0) list.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            if (sb.Length > 0) list.Add(sb.ToString());
            return list;
        }

        static string Unquote(string v) => v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v;

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var own = typeof(Object).Assembly.GetTypes().Where(x => (x.Namespace ?? "").StartsWith("UnityEngine"));
            t = own.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))
                ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
            if (t == null) throw new FormatException("no component class " + name);
            return types[name] = t;
        }

        static void Apply(GameObject go, string key, string value)
        {
            var rt = (RectTransform)go.transform;
            switch (key)
            {
                case "tag": go.tag = value; return;
                case "layer": go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value); return;
                case "pos": rt.localPosition = (Vector3)Parse(typeof(Vector3), value); return;
                case "rot": rt.localEulerAngles = (Vector3)Parse(typeof(Vector3), value); return;
                case "scale": rt.localScale = (Vector3)Parse(typeof(Vector3), value); return;
                case "size": rt.sizeDelta = (Vector2)Parse(typeof(Vector2), value); return;
                case "text": Apply(go, "Text.text", value); return;
            }
            int dot = key.IndexOf('.');
            if (dot < 0) throw new FormatException("unknown key " + key);
            string comp = key.Substring(0, dot), member = key.Substring(dot + 1);
            var c = go.comps.FirstOrDefault(x => Chain(x.GetType()).Any(t => t.Name == comp)) ?? throw new FormatException("no component " + comp);
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in Chain(c.GetType()))
            {
                var p = t.GetProperty(member, all);
                if (p != null && p.CanWrite) { p.SetValue(c, Parse(p.PropertyType, value)); return; }
                var f = t.GetField(member, all);
                if (f != null) { f.SetValue(c, Parse(f.FieldType, value)); return; }
            }
            throw new FormatException("no member " + key);
        }

        static IEnumerable<Type> Chain(Type t) { for (; t != null; t = t.BaseType) yield return t; }

        internal static object Parse(Type type, string v)
        {
            var inv = CultureInfo.InvariantCulture;
            float[] F() => v.Split(',').Select(s => float.Parse(s.Trim(), inv)).ToArray();
            if (type == typeof(string)) return v;
            if (type == typeof(int)) return int.Parse(v, inv);
            if (type == typeof(float)) return float.Parse(v, inv);
            if (type == typeof(bool)) return bool.Parse(v);
            if (type == typeof(Vector2)) { var a = F(); return new Vector2(a[0], a[1]); }
            if (type == typeof(Vector3)) { var a = F(); return new Vector3(a[0], a[1], a[2]); }
            throw new FormatException("cannot parse " + type.Name);
        }
    }
}
