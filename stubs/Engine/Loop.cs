// Stand-in for the Unity engine (UnityEngine): the player loop the host steps, messages, destruction. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FixedStep = 0.02f;
        public static List<Exception> Errors = new List<Exception>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Inv> invokes = new List<Inv>();
        internal static List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static int assetMode;
        internal class Inv { public MonoBehaviour mb; public string method; public float due, rate; public bool cancelled; }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Finds a method by name with that many parameters on the type or its bases (any access).
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
                m = t.GetMethods(Any).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.Error.WriteLine(e);
            Errors.Add(e);
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); } catch (Exception e) { Report(e); return null; }
        }
        internal static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }

        internal static void Message(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            var r = Call(c, m, null);
            if (r is IEnumerator e && c is MonoBehaviour mb && mb.host.activeInHierarchy) mb.StartCoroutine(e);
        }

        // Awake, then OnEnable for enabled behaviours, on a component of an object active in hierarchy.
        internal static void Wake(Component c)
        {
            if (c.gone || !c.host.activeInHierarchy) return;
            if (!c.didAwake) { c.didAwake = true; Message(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.isLive && !c.gone && c.host.activeInHierarchy) { c.isLive = true; Message(c, "OnEnable"); }
        }
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToList()) Wake(c);
            foreach (var ch in go.tr.children.ToList()) if (ch.host.activeInHierarchy) Activate(ch.host);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToList())
            {
                if (c.isLive) { c.isLive = false; Message(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var ch in go.tr.children.ToList()) if (ch.host.self) Deactivate(ch.host);
        }
        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true; }

        internal static void QueueDestroy(Object o, float due) => doomed.Add((o, due));
        internal static void DestroyNow(Object o)
        {
            if (o.gone || o.going) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                void Walk(GameObject g) { all.Add(g); foreach (var ch in g.tr.children) Walk(ch.host); }
                Walk(go);
                foreach (var g in all) g.going = true;
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in all) foreach (var c in g.comps.ToList()) Kill(c);
                go.tr.parentT?.children.Remove(go.tr);
                go.tr.parentT = null;
                foreach (var g in all) { g.gone = true; objects.Remove(g); }
            }
            else if (o is Component c && !(c is Transform)) { Kill(c); c.host.comps.Remove(c); }
            else if (!(o is Component)) o.gone = true;
        }
        static void Kill(Component c)
        {
            c.going = true;
            if (c.isLive) { c.isLive = false; Message(c, "OnDisable"); }
            if (c.didAwake) Message(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb); foreach (var i in invokes) if (i.mb == (object)mb) i.cancelled = true; }
            c.gone = true;
        }

        // Runs a coroutine until its next wait.
        internal static void Resume(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); } catch (Exception e) { Report(e); co.done = true; break; }
                if (co.done) break;
                if (!moved) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case WaitForSeconds w: co.until = Time.time + w.seconds; break;
                    case Coroutine other: co.waitFor = other; break;
                }
                co.afterFrame = Time.frameCount;
                return;
            }
            co.done = true;
        }
        static bool Ready(Coroutine co)
        {
            if (co.waitFor != null) { if (!co.waitFor.done) return false; co.waitFor = null; return true; }
            return Time.frameCount > co.afterFrame && Time.time >= co.until - 1e-5f;
        }

        static bool Runs(Component c) => c is Behaviour b && b.enabled && !c.gone && c.didAwake && c.host.activeInHierarchy;

        public static void Step()
        {
            float dt = FixedStep;
            // Each step counts as one frame of FixedStep seconds, so deltaTime is that fixed value
            // times timeScale. In Unity it is the measured frame duration times timeScale.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            // This advances by the unscaled fixed step, not by wall-clock time as in Unity, so 100
            // steps at 0.02 add 2 seconds however long they take to run.
            Time.realtimeSinceStartup += dt;
            Time.frameCount++;
            Input.NextFrame();

            components.RemoveAll(c => c.gone);
            var list = components.ToList();
            foreach (var c in list) if (!c.didStart && Runs(c)) { c.didStart = true; Message(c, "Start"); }
            // FixedUpdate runs exactly once per step, just before Update and with the same
            // deltaTime. Unity runs it zero or more times per frame, once for each fixed timestep
            // that fits.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var c in list) if (c.didStart && Runs(c)) Message(c, name);

            coroutines.RemoveAll(c => c.done);
            foreach (var co in coroutines.ToList())
                if (!co.done && co.owner && co.owner.host.activeInHierarchy && Ready(co)) Resume(co);

            invokes.RemoveAll(i => i.cancelled || !i.mb);
            foreach (var inv in invokes.ToList())
            {
                if (inv.cancelled || !inv.mb || !inv.mb.host.activeInHierarchy || Time.time < inv.due - 1e-5f) continue;
                if (inv.rate < 0) inv.cancelled = true; else inv.due += Math.Max(inv.rate, 1e-4f);
                var m = FindMethod(inv.mb.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.mb, m, null);
            }

            foreach (var c in list) if (c.didStart && Runs(c)) Message(c, "LateUpdate");

            var due = doomed.Where(d => Time.time >= d.due - 1e-5f).ToList();
            doomed.RemoveAll(d => Time.time >= d.due - 1e-5f);
            foreach (var d in due) DestroyNow(d.obj);

            SceneManager.PerformLoad();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FixedStep - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Reset()
        {
            foreach (var go in objects) go.gone = true;
            foreach (var c in components) c.gone = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); Errors.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1; Time.frameCount = 0;
            Input.Clear();
            SceneManager.Clear();
            Resources.ClearCache();
            PlayerPrefs.Reload();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only the letter keys exist, numbered as in Unity (A = 97 through Z = 122). Unity's
        /// KeyCode has many more members.
        /// </summary>
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void NextFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void Clear() { pressed.Clear(); down.Clear(); }
    }

    public static class Debug
    {
        public static bool Echo;
        /// <summary>
        /// This writes only when Echo is set, whereas Unity always logs the message.
        /// </summary>
        public static void Log(object message) { if (Echo) Console.Error.WriteLine(message); }
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        static string dataPath;
        public static List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// Always true here. In Unity it is false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "motorace");
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only. This setter also creates the folder and
            // calls PlayerPrefs.Reload.
            set { dataPath = value; System.IO.Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        /// <summary>
        /// This only records the URL in OpenedUrls, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => OpenedUrls.Add(url);
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "", pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>
        /// This runs at the end of the first Step after LoadScene. It destroys root objects not
        /// kept by DontDestroyOnLoad, renames the active scene and raises sceneLoaded. Unlike
        /// Unity, it loads no scene content.
        /// </summary>
        internal static void PerformLoad()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (var go in EngineLoop.objects.ToList())
                if (go && go.transform.parent == null && !go.kept) EngineLoop.DestroyNow(go);
            active = name;
            var scene = new Scene { name = name };
            foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                EngineLoop.Guard(() => h(scene, LoadSceneMode.Single));
        }
        internal static void Clear() { active = ""; pending = null; sceneLoaded = null; }
    }
}
