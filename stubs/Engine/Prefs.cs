// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events): PlayerPrefs in a file, UnityEvent/UnityAction. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // One "key<TAB>type<TAB>value" line per key (type i, f or s), rewritten on every change.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values persist in prefs.txt under Application.persistentDataPath and are reread whenever
        /// that path differs from the one last loaded; Unity keeps them in a per-platform store
        /// such as the registry or a plist.
        /// </summary>
        static Dictionary<string, (char type, string value)> prefs;
        static string loadedFrom;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        internal static void Reload() { prefs = null; loadedFrom = null; }
        static Dictionary<string, (char, string)> Data
        {
            get
            {
                string path = FilePath;
                if (prefs != null && loadedFrom == path) return prefs;
                prefs = new Dictionary<string, (char, string)>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
                    }
                return prefs;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity holds changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Data[key] = (type, value); Save(); }
        static bool Get(string key, char type, out string value)
        {
            value = null;
            if (!Data.TryGetValue(key, out var v) || v.Item1 != type) return false;
            value = v.Item2;
            return true;
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i', out var v) ? int.Parse(v, Inv) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f', out var v) ? float.Parse(v, Inv) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's', out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(Inv));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", Inv));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + kv.Value.Item1 + "\t" + Escape(kv.Value.Item2)));
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Runtime listeners, called in the order added; a listener's exception is reported and the rest still run.
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) => listeners.Add(d);
        protected void Each(Action<Delegate> call) { foreach (var d in listeners.ToList()) UnityEngine.EngineLoop.Guard(() => call(d)); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Each(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Each(d => ((UnityAction<T0>)d)(arg0));
    }
}
