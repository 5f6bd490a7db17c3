// Stand-in for Unity's engine API (UnityEngine.SceneManagement): scenes built by host-registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => name != null;
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static string active;
        static string deferred;
        static (string name, AsyncOperation op)? async;

        // (host) The builder that makes a scene's objects, as its scene file would hold them.
        public static void Register(string name, Action build)
        {
            if (!order.Contains(name)) order.Add(name);
            builders[name] = build;
        }

        public static Scene GetActiveScene() => new Scene { name = active, buildIndex = active == null ? -1 : order.IndexOf(active) };

        // From a script during a frame: at the end of that frame; from the host between frames: at once.
        public static void LoadScene(string sceneName)
        {
            if (World.inStep) deferred = sceneName;
            else Load(sceneName);
        }

        // At the start of the next frame (once allowSceneActivation is true).
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { progress = 0.9f };
            async = (sceneName, op);
            return op;
        }

        internal static void RunAsync()
        {
            if (async == null || !async.Value.op.allowSceneActivation) return;
            var (name, op) = async.Value;
            async = null;
            Load(name);
            op.progress = 1f;
            op.isDone = true;
        }

        internal static void RunDeferred()
        {
            if (deferred == null) return;
            string name = deferred;
            deferred = null;
            Load(name);
        }

        static void Load(string name)
        {
            if (name == null || !builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            active = name;
            World.LoadScene(build);
        }

        internal static void ResetAll()
        {
            builders.Clear();
            order.Clear();
            active = null;
            deferred = null;
            async = null;
        }
    }
}
