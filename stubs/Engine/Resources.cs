// Stand-in for the Unity engine (UnityEngine): Resources.Load of text assets and views, blank assets, Instantiate. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Sprite and Texture carry no image data or sizes here, unlike Unity's classes, which expose
    /// width, height and texture data.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Cubemap : Texture { }
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ClearCache() => views.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Assets are read from loose files in a Resources folder beside the executable: a
            // .prefab view first, then .xml, .txt, .json or .bytes for text. Unity reads them from
            // the player's packed resources instead.
            string file = Path.Combine(Root, path);
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                if (!views.TryGetValue(path, out var go)) views[path] = go = ViewParser.Parse(file + ".prefab");
                return go;
            }
            // A new TextAsset is made on every call here, whereas Unity returns the same loaded
            // object for repeated loads of one path.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                    if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
            return null;
        }
    }

    // Reads a view file (see the contract) into a prefab asset: parsed, then its reference fields bound.
    static class ViewParser
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Parse(string file)
        {
            EngineLoop.assetMode++;
            try
            {
                var stack = new List<(int indent, GameObject go)>();
                var given = new HashSet<(Component, FieldInfo)>();   // fields the view gives: arrays it sizes, references it keeps empty
                GameObject root = null;
                int n = 0;
                foreach (var raw in File.ReadAllLines(file, Encoding.UTF8))
                {
                    n++;
                    string line = raw.TrimEnd(), text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#")) continue;
                    int indent = (line.Length - line.TrimStart(' ').Length) / 2;
                    while (stack.Count > 0 && stack[^1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                    var owner = stack.Count > 0 ? stack[^1].go : null;
                    string where = file + ":" + n + ": ";
                    if (owner == null && root != null) throw new FormatException(where + "a second root");
                    var m = Regex.Match(text, @"^([A-Za-z_]\w*)\s*=\s*(.*)$");
                    if (m.Success && owner != null && m.Groups[2].Value == "none")
                    {
                        var kept = owner.comps.Select(c => (c, f: FieldOf(c.GetType(), m.Groups[1].Value))).FirstOrDefault(x => x.f != null);
                        if (kept.f == null) throw new FormatException(where + "no component of " + owner.name + " has " + m.Groups[1].Value);
                        given.Add((kept.c, kept.f));
                        continue;
                    }
                    if (m.Success && owner != null) { Set(owner, m.Groups[1].Value, m.Groups[2].Value, where); continue; }
                    m = Regex.Match(text, @"^([A-Za-z_]\w*)\[(\d+)\]$");
                    if (m.Success && owner != null)
                    {
                        var hit = owner.comps.Select(c => (c, f: FieldOf(c.GetType(), m.Groups[1].Value)))
                            .FirstOrDefault(x => x.f != null && x.f.FieldType.IsArray && !given.Contains((x.c, x.f)));
                        if (hit.f != null)
                        {
                            hit.f.SetValue(hit.c, Array.CreateInstance(hit.f.FieldType.GetElementType(), int.Parse(m.Groups[2].Value)));
                            given.Add((hit.c, hit.f));
                            continue;
                        }
                    }
                    int colon = text.IndexOf(':');
                    var go = new GameObject(colon < 0 ? text : text.Substring(0, colon).Trim()) { declared = true };
                    if (colon >= 0)
                        foreach (var tn in text.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                            go.AddRaw(FindType(tn) ?? throw new FormatException(where + "unknown component type " + tn));
                    if (owner != null) go.tr.SetParent(owner.tr, false);
                    root ??= go;
                    stack.Add((indent, go));
                }
                if (root == null) throw new FormatException(file + ": empty view");
                var all = Declared(root);
                foreach (var g in all) foreach (var c in g.comps.ToList()) Bind(c, all, given, 0);
                return root;
            }
            finally { EngineLoop.assetMode--; }
        }

        static FieldInfo FieldOf(Type t, string name)
        {
            for (; !Cloner.EngineType(t); t = t.BaseType) { var f = t.GetField(name, Inst | BindingFlags.DeclaredOnly); if (f != null) return f; }
            return null;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                t = ts.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            return types[name] = t;
        }

        static void Set(GameObject go, string key, string value, string where)
        {
            switch (key)
            {
                case "active": go.self = bool.Parse(value); return;
                case "tag": go.tag = value; return;
                case "layer": go.layer = int.Parse(value); return;
                case "onClick": ((ViewClick)go.AddRaw(typeof(ViewClick))).handler = value; return;
                case "onValueChanged": var bind = (ViewClick)go.AddRaw(typeof(ViewClick)); bind.handler = value; bind.toggle = true; return;
            }
            foreach (var c in go.comps)
            {
                var f = FieldOf(c.GetType(), key);
                var p = f == null ? c.GetType().GetProperty(key, Inst) : null;
                if (f == null && (p == null || !p.CanWrite)) continue;
                var v = Convert(value, f?.FieldType ?? p.PropertyType, where);
                if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
                return;
            }
            throw new FormatException(where + "no component of " + go.name + " has " + key);
        }

        static object Convert(string s, Type t, string where)
        {
            var inv = CultureInfo.InvariantCulture;
            float[] F() => s.Split(',').Select(x => float.Parse(x.Trim(), inv)).ToArray();
            if (t == typeof(string)) return s;
            if (t == typeof(int)) return int.Parse(s, inv);
            if (t == typeof(float)) return float.Parse(s, inv);
            if (t == typeof(double)) return double.Parse(s, inv);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Vector2)) { var a = F(); return new Vector2(a[0], a[1]); }
            if (t == typeof(Vector3)) { var a = F(); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0); }
            if (t == typeof(Vector4)) { var a = F(); return new Vector4(a[0], a[1], a[2], a[3]); }
            if (t == typeof(Color)) { var a = F(); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1); }
            if (t == typeof(LayerMask)) return (LayerMask)int.Parse(s, inv);
            foreach (var from in new[] { typeof(int), typeof(float), typeof(bool), typeof(string) })
            {
                var op = t.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, null, new[] { from }, null);
                if (op != null) return op.Invoke(null, new[] { Convert(s, from, where) });
            }
            throw new FormatException(where + "cannot read a " + t.Name + " from '" + s + "'");
        }

        static List<GameObject> Declared(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].tr.children.Select(c => c.host).Where(g => g.declared));
            return list;
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !Cloner.EngineType(f.DeclaringType);

        /// <summary>
        /// A Unity prefab leaves an unassigned reference null. Here each null serialized Object
        /// field is filled unless the view kept it empty with `= none`, and array elements are
        /// filled only where the view sized the array. A GameObject or component comes from the
        /// declared object of the field's name, searching the component's own descendants first, or
        /// from a new child of that name with the component added. Other asset types get a blank
        /// named instance, and abstract types stay null. Binding of added components stops after
        /// depth three.
        /// </summary>
        static void Bind(Component c, List<GameObject> all, HashSet<(Component, FieldInfo)> given, int depth)
        {
            if (depth > 3) return;
            for (var t = c.GetType(); !Cloner.EngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Inst | BindingFlags.DeclaredOnly).Where(Serialized))
                {
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (ReferenceEquals(f.GetValue(c), null) && !given.Contains((c, f))) f.SetValue(c, Resolve(c, f.Name, ft, all, given, depth));
                    }
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        var arr = (Array)f.GetValue(c);
                        if (arr == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (given.Contains((c, f)))
                            for (int i = 0; i < arr.Length; i++)
                                if (arr.GetValue(i) == null) arr.SetValue(Resolve(c, f.Name + "[" + i + "]", ft.GetElementType(), all, given, depth), i);
                    }
                    else if (ft == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                    else if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && f.GetValue(c) == null)
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                }
        }

        static Object Resolve(Component c, string name, Type t, List<GameObject> all, HashSet<(Component, FieldInfo)> given, int depth)
        {
            bool isGo = t == typeof(GameObject), isComp = typeof(Component).IsAssignableFrom(t);
            if (!isGo && !isComp)
                return t.IsAbstract ? null : Blank(t, name);
            var found = Declared(c.host).Skip(1).FirstOrDefault(g => g.name == name) ?? all.FirstOrDefault(g => g.name == name);
            if (found == null)
            {
                if (t.IsAbstract) return null;
                found = new GameObject(name);
                found.tr.SetParent(c.host.tr, false);
            }
            if (isGo) return found;
            var comp = found.GetComponent(t);
            if (comp == null && !t.IsAbstract)
            {
                comp = found.AddRaw(t);
                Bind(comp, all, given, depth + 1);
            }
            return comp;
        }

        static Object Blank(Type t, string name)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    // A view's `onClick = Method` or `onClick = Method(int)`: the object's Button calls the first component of
    // the object or its ancestors that has that method (a button bound to its handler in the editor).
    // `Component.Method` calls it on the first component of that name in the scene, active or not, and a
    // comma-separated list calls each handler in turn.
    // `onValueChanged = Method`: the object's Toggle calls it the same way with its new value, or with none.
    class ViewClick : MonoBehaviour
    {
        public string handler;
        public bool toggle;

        void Awake()
        {
            if (toggle) GetComponent<UI.Toggle>().onValueChanged.AddListener(v => Call(v));
            else GetComponent<UI.Button>().onClick.AddListener(() => Call(null));
        }

        void Call(object value)
        {
            foreach (var h in handler.Split(',')) Call(h.Trim(), value);
        }

        void Call(string one, object value)
        {
            var m = Regex.Match(one, @"^(?:(\w+)\.)?(\w+)(?:\((-?\d+)\))?$");
            object[] args = m.Groups[3].Success ? new object[] { int.Parse(m.Groups[3].Value) } : value != null ? new[] { value } : new object[0];
            var targets = m.Groups[1].Success
                ? EngineLoop.objects.SelectMany(g => g.comps).Where(c => c.GetType().Name == m.Groups[1].Value).Take(1)
                : Ancestors().SelectMany(g => g.comps);
            foreach (var c in targets.ToList())
                foreach (var a in value == null ? new[] { args } : new[] { args, new object[0] })
                {
                    var method = c.GetType().GetMethod(m.Groups[2].Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                        a.Select(x => x.GetType()).ToArray(), null);
                    if (method != null) { method.Invoke(c, a); return; }
                }
            throw new MissingMethodException(one);
        }

        IEnumerable<GameObject> Ancestors()
        {
            for (var t = transform; t != null; t = t.parent) yield return t.gameObject;
        }
    }

    // Instantiate: copies a hierarchy, remapping references that point inside it.
    static class Cloner
    {
        static readonly HashSet<Type> engine = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(object) };
        internal static bool EngineType(Type t) => t == null || engine.Contains(t);

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.host;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = Copy(srcGo, map);
            foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { self = src.self, tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.localPosition = src.tr.localPosition; go.tr.localRotation = src.tr.localRotation; go.tr.localScale = src.tr.localScale;
            go.tr.sizeDelta = src.tr.sizeDelta;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.gone) continue;
                var nc = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledRaw(b.enabled);
                map[c] = nc;
            }
            foreach (var ch in src.tr.children)
            {
                var cg = Copy(ch.host, map);
                cg.tr.parentT = go.tr;
                go.tr.children.Add(cg.tr);
            }
            return go;
        }

        /// <summary>
        /// Every instance field of the user types is copied here, private and non-serialized ones
        /// included, while Unity's Instantiate copies only serialized fields and leaves the rest at
        /// their defaults.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); !EngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when l.GetType().IsGenericType && l.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                // Values that are not engine Objects, events, arrays or List<T> are shared with
                // the original, whereas Unity gives the clone its own copy of serializable nested
                // classes.
                default: return v;
            }
        }
    }
}
