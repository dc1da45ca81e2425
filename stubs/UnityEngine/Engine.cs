// Stand-in for Unity's player loop, driven by the host: Engine.Frame() runs one 1/60 s frame
// (Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, Destroy, scene loads), sends
// messages by reflection, keeps the live objects, and builds inert prefab assets. Also Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const double FrameTime = 1.0 / 60.0;
        internal static double time, unscaledTime;
        internal static int frameCount;
        internal static bool inFrame;
        internal static GameObject constructingFor;

        static readonly List<GameObject> objects = new List<GameObject>();      // live, creation order
        static readonly List<Component> components = new List<Component>();    // live, creation order
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static int assetDepth, deferDepth;
        static List<GameObject> deferred = new List<GameObject>();

        public static bool QuitRequested { get; internal set; }

        // ---- host API ----
        public static void RunBeforeSceneLoad(params Assembly[] asms)
        {
            foreach (var asm in asms)
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { loadType: RuntimeInitializeLoadType.BeforeSceneLoad }
                            && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                            Invoke(m, null, null);
            }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60.0 - 1e-4);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static T Asset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); } finally { assetDepth--; }
        }

        public static Component[] FindAll(Type t, bool includeInactive) =>
            components.Where(c => !c.destroyed && !c.go.destroyed && t.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy)).ToArray();

        public static void Frame()
        {
            inFrame = true;
            try
            {
                frameCount++;
                Time.unscaledDeltaTime = (float)FrameTime;
                // Each frame here advances exactly 1/60 s of unscaled time, while Unity measures
                // deltaTime from the real frame time, capped by Time.maximumDeltaTime.
                Time.deltaTime = (float)(FrameTime * Time.timeScale);
                time += FrameTime * Time.timeScale; unscaledTime += FrameTime;
                Input.NextFrame();
                ProcessDestroys();  // those asked for outside a frame (e.g. in Awake during a host-started load)
                foreach (var c in components.ToArray()) if (Runnable(c) && !c.started) DoStart(c);
                // FixedUpdate runs exactly once per frame here whatever the timeScale; Unity runs
                // it zero or more times per frame, once for each fixed step of Time.fixedDeltaTime
                // that scaled time has passed.
                foreach (var c in components.ToArray()) if (Runnable(c) && c.started) Send(c, "FixedUpdate");
                Scheduler.RunFixed();
                foreach (var c in components.ToArray())
                    if (Runnable(c)) { if (!c.started) DoStart(c); if (Runnable(c) && c.started) Send(c, "Update"); }
                Scheduler.RunNormal();
                foreach (var c in components.ToArray()) if (Runnable(c) && c.started) Send(c, "LateUpdate");
                Scheduler.RunEndOfFrame();
                ProcessDestroys();
                SceneManager.ProcessLoads();
                ProcessDestroys();
            }
            finally { inFrame = false; }
        }

        // ---- registry ----
        internal static void RegisterObject(GameObject g)
        {
            g.isAsset = assetDepth > 0;
            if (g.isAsset) return;
            objects.Add(g);
            if (deferDepth > 0) { g.pending = true; deferred.Add(g); }
        }
        internal static void RegisterComponent(Component c)
        {
            if (c.go.isAsset) return;
            components.Add(c);
            if (deferDepth > 0 && !c.go.pending) { c.go.pending = true; deferred.Add(c.go); }
        }
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToArray();
        internal static IEnumerable<GameObject> LiveRoots() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        // Objects made between BeginDefer and the outermost EndDefer get Awake/OnEnable only at the end.
        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = deferred; deferred = new List<GameObject>();
            foreach (var g in list) g.pending = false;
            foreach (var g in list) Refresh(g);
        }

        static bool Runnable(Component c) => c.onEnabled && !c.destroyed && !c.go.isAsset;

        static void DoStart(Component c)
        {
            if (c.destroyQueued || c.go.destroyQueued) return; // destroyed before its first frame
            c.started = true;
            if (Send(c, "Start") is IEnumerator e && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
        }

        // Brings the components of g in line with its state: Awake once when active in hierarchy,
        // OnEnable / OnDisable as (active && enabled) changes; coroutines stop when inactive.
        internal static void Refresh(GameObject g)
        {
            if (g.isAsset || g.pending || g.destroyed || g.dying) return;
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed || c.go != g) continue;
                if (g.activeInHierarchy && !c.awoken) { c.awoken = true; Send(c, "Awake"); }
                bool want = g.activeInHierarchy && c.IsEnabledFlag && !c.destroyed && c.awoken;
                if (want && !c.onEnabled) { c.onEnabled = true; Send(c, "OnEnable"); }
                else if (!want && c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
                if (!g.activeInHierarchy && c is MonoBehaviour mb) Scheduler.StopAll(mb);
            }
        }
        internal static void RefreshTree(GameObject g)
        {
            Refresh(g);
            foreach (var child in g.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t) => destroys.Add((o, time + Math.Max(0, t)));

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroys.Where(d => d.at <= time + 1e-5).ToList();
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.at <= time + 1e-5);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g) DestroyGameObject(g);
            else if (o is Transform t) Console.Error.WriteLine($"Destroying the transform component is not permitted ({t.name}).");
            else if (o is Component c)
            {
                if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                if (c.awoken && !c.go.isAsset) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
                components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject g)
        {
            if (g.destroyed || g.dying) return;
            var all = new List<GameObject>();
            void Collect(GameObject x) { if (x.dying || x.destroyed) return; x.dying = true; all.Add(x); foreach (var ch in x.transform.children.ToArray()) Collect(ch.gameObject); }
            Collect(g);
            foreach (var x in all)
                foreach (var c in x.comps.ToArray())
                {
                    if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
                    if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                }
            foreach (var x in all)
                foreach (var c in x.comps.ToArray()) if (c.awoken && !x.isAsset) Send(c, "OnDestroy");
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Scheduler.StopAll(mb); } // also any started in OnDestroy
            }
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(x => x.destroyed);
            g.transform.Detach();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static object Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                var sig = args.Select(a => a.GetType()).ToArray();
                for (var t = c.GetType(); t != null && t != typeof(Component) && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
                methods[key] = m;
            }
            return m == null ? null : Invoke(m, c, args.Length == 0 ? null : args);
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { ReportException(e); return null; }
        }

        internal static void ReportException(Exception e) => Console.Error.WriteLine(e.ToString());

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (var c in FindAll(typeof(Component), true)) Send(c, message, args);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity rejects values outside 0 to 100 with an error; this setter accepts any float, and
        /// a negative one makes Time.time run backward in Engine.Frame.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        /// <summary>
        /// Unity returns real wall-clock time since startup; this stub returns the simulated
        /// unscaled time, so it only moves when Engine.Frame runs.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static int frameCount => Engine.frameCount;
    }
}
