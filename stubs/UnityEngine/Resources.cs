// Stand-in for the Unity engine's API: Resources, TextAsset, AssetBundle. Text assets come from files under
// Application.dataPath/Resources; anything else is a blank placeholder prefab carrying the script of the same name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", "" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            o = LoadAsset(Path.Combine(Application.dataPath, "Resources"), path, systemTypeInstance);
            cache[key] = o;
            return o;
        }
        /// <summary>
        /// Returns an operation already marked done and frees nothing, unlike Unity, which unloads
        /// the assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progress = 1f }; }

        internal static Object LoadAsset(string folder, string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                }
            if (type == typeof(TextAsset)) return null;
            // A path with no asset yields a placeholder prefab here, unlike Unity, where
            // Resources.Load gives null for a missing asset.
            if (type == typeof(Object) || type == typeof(GameObject)) return MakePlaceholder(name);
            if (typeof(Component).IsAssignableFrom(type)) return MakePlaceholder(name).GetComponent(type);
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // A prefab asset named `name` (inactive until instantiated), carrying the script of that name (or the ones registered for it) if the code has them.
        internal static GameObject MakePlaceholder(string name)
        {
            GameObject go = new GameObject(name, true);
            string[] scripts;
            if (!Engine.prefabScripts.TryGetValue(name, out scripts)) scripts = new[] { name };
            foreach (string script in scripts)
            {
                // "<child>/<Script>": the script sits on a child of that name
                int slash = script.LastIndexOf('/');
                Transform host = slash < 0 ? go.transform : go.transform.Find(script.Substring(0, slash));
                if (host == null)
                {
                    host = new GameObject(script.Substring(0, slash), true).transform;
                    host.SetParent(go.transform, false);
                }
                Type t = Engine.FindType(script.Substring(slash + 1));
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t))
                    Fill(Engine.AddComponent(host.gameObject, t), 0, new List<Type> { t });
            }
            Action<GameObject> build;
            if (Engine.prefabBuilders.TryGetValue(name, out build))
            {
                build(go);
                foreach (Transform part in go.tr.Subtree())
                    foreach (MonoBehaviour mb in part.go.GetComponents<MonoBehaviour>())
                        Fill(mb, 0, new List<Type> { mb.GetType() });
            }
            return go;
        }

        // Null serialized fields as Unity's deserializer leaves them: strings "", empty arrays/lists, new serializable objects,
        // and GameObject/Component references pointing at blank children named after the field.
        static void Fill(Component c, int depth, List<Type> chain)
        {
            foreach (FieldInfo f in Engine.SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (Object.Alive(v as Object) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component))) continue;
                    GameObject child = ft == typeof(GameObject) && Engine.prefabScripts.ContainsKey(f.Name) ? MakePlaceholder(f.Name) : new GameObject(f.Name, true);
                    child.transform.SetParent(c.transform, false);
                    if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                    Component part = Engine.AddComponent(child, ft);
                    f.SetValue(c, part);
                    if (part is MonoBehaviour && depth < 3 && !chain.Contains(ft))
                        Fill(part, depth + 1, new List<Type>(chain) { ft });
                }
                else if (v != null) continue;
                else if (ft == typeof(string)) f.SetValue(c, "");
                // (a hidden array is one the inspector never set: the prefab held it empty)
                else if (ft.IsArray && !f.IsDefined(typeof(HideInInspector), true) && (ft.GetElementType() == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft.GetElementType()) && !ft.GetElementType().IsAbstract)))
                    f.SetValue(c, Widgets(c, f.Name, ft.GetElementType(), depth, chain));
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (!ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        // an array of widgets left empty: a row of blank children <field>0..<field>9 (the prefab's rows are not known)
        static Array Widgets(Component c, string field, Type type, int depth, List<Type> chain)
        {
            Array a = Array.CreateInstance(type, 10);
            for (int i = 0; i < a.Length; i++)
            {
                GameObject child = new GameObject(field + i, true);
                child.transform.SetParent(c.transform, false);
                Component part = type == typeof(GameObject) ? null : Engine.AddComponent(child, type);
                a.SetValue(part == null ? (object)child : part, i);
                if (part is MonoBehaviour && depth < 3 && !chain.Contains(type))
                    Fill(part, depth + 1, new List<Type>(chain) { type });
            }
            return a;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object obj;
        public Object asset { get { return obj; } }
    }

    // A bundle named after its file: its assets are the text files beside it (folder <file without extension>/) or placeholders.
    public class AssetBundle : Object
    {
        internal string folder;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static AssetBundle Open(string file)
        {
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(file), folder = Path.Combine(Path.GetDirectoryName(file) ?? "", Path.GetFileNameWithoutExtension(file)) };
        }
        public static AssetBundle CreateFromFile(string path) { return Open(path); }
        public static AssetBundle LoadFromFile(string path) { return Open(path); }

        public Object mainAsset { get { return Load(name); } }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            string key = name + "|" + type.FullName;
            Object o;
            if (loaded.TryGetValue(key, out o) && o) return o;
            o = Resources.LoadAsset(folder ?? "", name, type);
            loaded[key] = o;
            return o;
        }
        /// <summary>
        /// The asset is loaded before the request is returned and the request is already done,
        /// whereas Unity's LoadAsync finishes over later frames.
        /// </summary>
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { obj = Load(name, type), done = true, progress = 1f }; }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) if (o) Engine.DestroyNow(o);
            loaded.Clear();
        }
    }
}
