// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, coroutines, attributes. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objName = "";
        internal bool gone, going;

        public string name { get => this is Component c && c.host != null ? c.host.objName : objName; set { if (this is Component c && c.host != null) c.host.objName = value; else objName = value; } }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && gone;
        public override int GetHashCode() => id;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.gone;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj) && !obj.going) EngineLoop.QueueDestroy(obj, Time.time + t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // This marks the root of the given object's hierarchy, so passing a child keeps the
            // whole hierarchy alive. Unity only honours root objects and logs a warning when given
            // a child.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();
        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in EngineLoop.objects.ToList())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.comps) if (type.IsInstanceOfType(c) && c) yield return c;
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal RectTransform tr;
        internal bool self = true, kept, asset, declared;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = EngineLoop.assetMode > 0;
            tr = (RectTransform)AddRaw(typeof(RectTransform));
            if (!asset) EngineLoop.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here. Unity throws when you set a tag that is not defined in the
        /// Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// No range check is made. Unity only accepts layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !asset && !gone && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        internal Component AddRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.host = this;
            comps.Add(c);
            if (!asset) EngineLoop.components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            var c = AddRaw(componentType);
            if (activeInHierarchy) EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.gone) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.gone);
        public T[] GetComponents<T>() => comps.Where(c => !c.gone).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var ch in g.tr.children.ToList()) Collect(ch.gameObject, inactive, list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            foreach (var c in comps.ToList())
            {
                if (c.gone) continue;
                var m = EngineLoop.FindMethod(c.GetType(), methodName, value != null ? 1 : 0) ?? EngineLoop.FindMethod(c.GetType(), methodName, value != null ? 0 : 1);
                if (m == null) continue;
                got = true;
                EngineLoop.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in EngineLoop.objects.ToList())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (name.StartsWith("/") && go.tr.parentT != null) continue;
                var t = (Transform)go.tr;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
                if (t != null) return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// An unknown tag gives null here, where Unity throws for a tag that is not defined. Like
        /// Unity, it skips inactive objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject host;
        internal bool didAwake, isLive, didStart;

        public GameObject gameObject => host;
        public Transform transform => host.tr;
        public T GetComponent<T>() => host.GetComponent<T>();
        public T[] GetComponents<T>() => host.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => host.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => host.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => host.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!didAwake || !host.activeInHierarchy) return;
                if (value && !isLive) { isLive = true; EngineLoop.Message(this, "OnEnable"); }
                else if (!value && isLive) { isLive = false; EngineLoop.Message(this, "OnDisable"); }
            }
        }
        internal void SetEnabledRaw(bool value) => on = value;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int afterFrame;
        internal float until = float.NegativeInfinity;
        internal Coroutine waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!host.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Resume(co);
            return co;
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.Inv { mb = this, method = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) { foreach (var i in EngineLoop.invokes) if (i.mb == (object)this && i.method == methodName) i.cancelled = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
