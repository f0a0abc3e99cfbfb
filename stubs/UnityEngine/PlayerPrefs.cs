// Stand-in for the Unity engine's API (UnityEngine.PlayerPrefs): key/value pairs kept in
// <Application.persistentDataPath>/PlayerPrefs.txt (one "key<TAB>type<TAB>value" per line, escaped), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[0]), v = Unescape(p[2]);
                        if (p[1] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
                        else if (p[1] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
                        else prefs[k] = v;
                    }
                return prefs;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        /// <summary>
        /// Each set, and each deletion at 68 and 69, writes the whole file at once, whereas Unity
        /// keeps changes in memory and writes them to disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in Prefs)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                lines.Add(Escape(p.Key) + "\t" + type + "\t" + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
