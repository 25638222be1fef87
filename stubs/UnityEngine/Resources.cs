// Stand-in for UnityEngine.Resources (Unity is not on this machine): loads the files under
// Host.DataPath/Resources by path (no extension, '/' separated, case-insensitive); the extension picks the
// asset: .prefab (a text outline, see Prefab below) -> GameObject asset, .asset (type name line + JSON)
// -> ScriptableObject, .csv/.txt -> TextAsset, .png -> Texture2D, .wav -> AudioClip, .ttf -> Font. A loaded asset is kept and the same object returned until unloaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only these extensions are indexed and loaded, so other files under Resources, such as
        /// .json, .bytes, .xml, .jpg or .mp3, give null here, where Unity imports them as text,
        /// textures or audio.
        /// </summary>
        static readonly string[] s_Kinds = { ".prefab", ".asset", ".png", ".wav", ".ttf", ".csv", ".txt" };
        static Dictionary<string, List<string>> s_Index;    // lower-case path without extension -> files
        static string s_IndexRoot;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string key = (path ?? "").Replace('\\', '/').Trim('/').ToLowerInvariant();
            List<string> files = Find(key);
            if (files == null)
            {
                s_Index = null;         // a file may have been added since the folder was read
                files = Find(key);
            }
            if (files == null)
                return null;
            foreach (string kind in s_Kinds)
                foreach (string file in files)
                    if (Path.GetExtension(file).ToLowerInvariant() == kind && Fits(kind, type))
                        return Get(file, kind, type);
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cached entry is dropped, so the next Load of that path builds a new object
            // while the old one stays in use; a GameObject is accepted here too, where Unity
            // refuses to unload GameObjects and components.
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_Loaded))
                if (ReferenceEquals(kv.Value, assetToUnload))
                    s_Loaded.Remove(kv.Key);
        }

        static List<string> Find(string key)
        {
            string root = Path.Combine(Host.DataPath ?? ".", "Resources");
            if (s_Index == null || s_IndexRoot != root)
            {
                s_IndexRoot = root;
                s_Index = new Dictionary<string, List<string>>();
                if (Directory.Exists(root))
                    foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                        string k = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
                        List<string> list;
                        if (!s_Index.TryGetValue(k, out list))
                            s_Index[k] = list = new List<string>();
                        list.Add(f);
                    }
            }
            List<string> found;
            return s_Index.TryGetValue(key, out found) ? found : null;
        }

        static bool Fits(string kind, Type t)
        {
            switch (kind)
            {
                case ".prefab": return t.IsAssignableFrom(typeof(GameObject));
                case ".asset": return t == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(t);
                case ".png": return t.IsAssignableFrom(typeof(Texture2D));
                case ".wav": return t.IsAssignableFrom(typeof(AudioClip));
                case ".ttf": return t.IsAssignableFrom(typeof(Font));
                default: return t.IsAssignableFrom(typeof(TextAsset));
            }
        }

        static Object Get(string file, string kind, Type type)
        {
            Object o;
            if (s_Loaded.TryGetValue(file, out o) && o != null)
                return type.IsInstanceOfType(o) ? o : null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (kind)
            {
                case ".prefab": o = Prefab.Build(file); break;
                case ".asset": o = ReadAsset(file, name); break;
                case ".png": o = Texture2D.FromPng(File.ReadAllBytes(file), name); break;
                case ".wav": o = AudioClip.FromWav(File.ReadAllBytes(file), name); break;
                // The font file's bytes are never read: the Font only carries the file's name,
                // where Unity imports the font data itself.
                case ".ttf": o = new Font(name); break;
                default: o = new TextAsset(File.ReadAllBytes(file)) { name = name }; break;
            }
            if (o == null || !type.IsInstanceOfType(o))
                return null;
            s_Loaded[file] = o;
            return o;
        }

        // First line: the ScriptableObject's type (simple name); the rest: its JSON.
        static Object ReadAsset(string file, string name)
        {
            string all = File.ReadAllText(file);
            int nl = all.IndexOf('\n');
            string typeName = (nl < 0 ? all : all.Substring(0, nl)).Trim();
            Type t = Prefab.FindType(typeName, typeof(ScriptableObject));
            if (t == null)
            {
                Debug.LogError("Resources: " + file + ": unknown ScriptableObject type " + typeName);
                return null;
            }
            ScriptableObject so = ScriptableObject.CreateInstance(t);
            so.name = name;
            if (nl >= 0 && all.Substring(nl).Trim().Length > 0)
                JsonUtility.FromJsonOverwrite(all.Substring(nl), so);
            return so;
        }
    }

    // The prefab outline: one object a line, indented 2 spaces a level; a line is the object's name, then
    // `key=value` settings of the GameObject (active, tag, layer), then component type names each followed
    // by `key=value` settings of that component's field or property. Double quotes keep spaces; '#' starts
    // a comment line.
    static class Prefab
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Build(string file)
        {
            GameObject root = null;
            var stack = new List<GameObject>();    // the last object at each depth
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd();
                string body = line.TrimStart(' ');
                if (body.Length == 0 || body.StartsWith("#"))
                    continue;
                string where = file + ":" + (n + 1);
                int depth = (line.Length - body.Length) / 2;
                if (depth > stack.Count || (depth == 0 && root != null))
                {
                    Debug.LogError("prefab " + where + ": bad indentation");
                    continue;
                }
                List<string> tokens = Tokens(body);
                GameObject go = GameObject.CreateAsset(tokens[0], depth == 0 ? null : stack[depth - 1].transform);
                if (depth == 0) root = go;
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                object target = go;
                for (int i = 1; i < tokens.Count; i++)
                {
                    string tok = tokens[i];
                    int eq = tok.IndexOf('=');
                    if (eq < 0)
                    {
                        Type t = FindType(tok, typeof(Component));
                        if (t == null)
                            Debug.LogError("prefab " + where + ": unknown component " + tok);
                        target = t == null ? null : go.AddComponent(t);
                    }
                    else if (target != null)
                        Set(target, tok.Substring(0, eq), tok.Substring(eq + 1), where);
                }
            }
            return root;
        }

        static List<string> Tokens(string s)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in s)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (c == ' ' && !quoted)
                {
                    if (any) list.Add(sb.ToString());
                    sb.Clear();
                    any = false;
                }
                else { sb.Append(c); any = true; }
            }
            if (any) list.Add(sb.ToString());
            return list;
        }

        static void Set(object target, string key, string value, string where)
        {
            try
            {
                if (target is GameObject go)
                {
                    if (key == "active") go.SetActive(bool.Parse(value));
                    else if (key == "tag") go.tag = value;
                    else if (key == "layer") go.layer = int.Parse(value);
                    else throw new ArgumentException("no GameObject setting " + key);
                    return;
                }
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    PropertyInfo p = t.GetProperty(key, Flags | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        p.SetValue(target, Convert(value, p.PropertyType));
                        return;
                    }
                    FieldInfo f = t.GetField(key, Flags | BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        f.SetValue(target, Convert(value, f.FieldType));
                        return;
                    }
                }
                throw new ArgumentException("no member " + key + " in " + target.GetType().Name);
            }
            catch (Exception e)
            {
                Debug.LogError("prefab " + where + ": " + key + "=" + value + ": " + (e.InnerException ?? e).Message);
            }
        }

        // bool, numbers, string, enum names, Vector2/3/4 "x,y[,z[,w]]", Color "r,g,b[,a]", and an asset
        // (Object) by its Resources path.
        static object Convert(string v, Type t)
        {
            if (t == typeof(string)) return v;
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v, t);
            var f = Array.ConvertAll(v.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
            float At(int i, float d) => i < f.Length ? f[i] : d;
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], At(2, 0f));
            if (t == typeof(Vector4)) return new Vector4(f[0], f[1], At(2, 0f), At(3, 0f));
            if (t == typeof(Color)) return new Color(f[0], f[1], f[2], At(3, 1f));
            throw new ArgumentException("cannot read a " + t.Name);
        }

        // A type by simple name, looked up in the loaded assemblies (the engine's first).
        internal static Type FindType(string name, Type baseType)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found) && found != null && baseType.IsAssignableFrom(found))
                return found;
            found = Scan(name, baseType);
            if (found == null)
            {
                foreach (string asm in new[] { "Game", "Plugins" })
                    try { Assembly.Load(asm); } catch (Exception) { }
                found = Scan(name, baseType);
            }
            s_Types[name] = found;
            return found;
        }

        static Type Scan(string name, Type baseType)
        {
            Assembly engine = typeof(Object).Assembly;
            var asms = new List<Assembly> { engine };
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (Array.Exists(a.GetReferencedAssemblies(), n => n.Name == engine.GetName().Name))
                    asms.Add(a);
            foreach (Assembly a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t))
                        return t;
            }
            return null;
        }
    }
}
