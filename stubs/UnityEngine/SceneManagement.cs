// Stand-in for Unity's SceneManager, Scene, LoadSceneMode and AsyncOperation: scenes are builders
// the host registers by name; loads requested inside a frame run at the end of that frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Ignored here, because ProcessLoads handles operations in the order they were requested;
        /// Unity uses priority to order pending async operations.
        /// </summary>
        public int priority { get; set; }
        /// <summary>
        /// A handler added after Complete has run is never called here; Unity calls a handler added
        /// to an already finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode)> queued = new List<(string, LoadSceneMode)>();
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Host: the builder creates the scene's GameObjects; they are awoken after it returns.
        public static void Register(string name, Action builder) => builders[name] = builder;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.inFrame) queued.Add((sceneName, mode));
            else Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = sceneName, mode = mode };
            asyncOps.Add(op);
            return op;
        }

        // End of frame: queued loads, then async loads (progress 0.9 until activation is allowed).
        internal static void ProcessLoads()
        {
            while (queued.Count > 0)
            {
                var (n, m) = queued[0];
                queued.RemoveAt(0);
                Load(n, m);
            }
            foreach (var op in asyncOps.ToArray())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                asyncOps.Remove(op);
                Load(op.sceneName, op.mode);
                try { op.Complete(); } catch (Exception e) { Engine.ReportException(e); }
            }
            while (queued.Count > 0) { var (n, m) = queued[0]; queued.RemoveAt(0); Load(n, m); }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (name == null || !builders.TryGetValue(name, out var builder))
            {
                Console.Error.WriteLine($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Engine.LiveRoots())
                    if (!root.dontDestroy) Engine.DestroyNow(root);
                active = new Scene(name);
            }
            Engine.BeginDefer();
            try { builder(); }
            catch (Exception e) { Engine.ReportException(e); }
            finally { Engine.EndDefer(); }
            foreach (var h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                try { ((UnityAction<Scene, LoadSceneMode>)h)(new Scene(name), mode); }
                catch (Exception e) { Engine.ReportException(e); }
        }
    }
}
