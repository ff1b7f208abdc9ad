// Engine stand-in: scenes. No scene files exist: the host registers, for each scene name and build index, a function that builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, int index, Action build)> registry = new List<(string, int, Action)>();
        static readonly List<(string name, int index, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, int, LoadSceneMode, AsyncOperation)>();
        static Scene active;
        static int handles;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(Lookup(sceneName, -1), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(Lookup(null, sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Lookup(sceneName, -1), mode);

        static (string name, int index, Action build)? Lookup(string name, int index)
        {
            foreach (var s in registry) if (name != null ? s.name == name : s.index == index) return s;
            Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        static AsyncOperation Queue((string name, int index, Action build)? scene, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // An unknown scene gives an operation that is never queued and so never completes,
            // where Unity's LoadSceneAsync returns null.
            if (scene != null) pending.Add((scene.Value.name, scene.Value.index, mode, op));
            return op;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                p.op.onComplete = () => Load(p.name, p.mode);
                p.op.Complete();
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            var s = registry.First(x => x.name == name);
            if (mode == LoadSceneMode.Single)
                foreach (var go in World.Live().Where(g => g.transform.parent == null && !g.keptAcrossLoads).ToArray()) World.DestroyNow(go);
            var scene = new Scene { handle = ++handles, name = s.name, buildIndex = s.index };
            if (mode == LoadSceneMode.Single) active = scene;
            var previous = active; active = scene;
            World.BeginDefer();
            try { s.build(); }
            finally { World.EndDefer(); }
            if (mode == LoadSceneMode.Additive) active = previous;
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset() { registry.Clear(); pending.Clear(); active = default; handles = 0; sceneLoaded = null; }
    }
}
