// Stand-in for UnityEngine.SceneManagement: scenes are built by the start's registered builders;
// not the real Unity library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
        public int buildIndex => SceneManager.BuildIndex(name);
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects() { var n = name; return Engine.AllObjects.Where(g => g.transform.parent == null && g.scene.name == n).ToArray(); }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        static string active, pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The start registers one builder per scene, in build order.</summary>
        public static void Register(string name, Action build) { builders.RemoveAll(b => b.name == name); builders.Add((name, build)); }
        internal static int BuildIndex(string name) => builders.FindIndex(b => b.name == name);
        public static int sceneCount => active == null ? 0 : 1;
        public static Scene GetActiveScene() => new Scene(active);
        /// <summary>
        /// The index is ignored and the active scene comes back, unlike Unity, which returns the
        /// loaded scene at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) => new Scene(active);

        public static void LoadScene(int buildIndex) => LoadScene(builders[buildIndex].name);
        /// <summary>
        /// The mode is ignored: every load replaces the scene as Single does, even when Additive is
        /// passed.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (BuildIndex(sceneName) < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending; pending = null;
            foreach (var g in Engine.AllObjects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) Engine.DestroyNow(g);
            active = name;
            System.Console.WriteLine("[Scene] " + name);
            var before = new HashSet<GameObject>(Engine.AllObjects);
            Engine.BeginBuild();
            try { builders[BuildIndex(name)].build(); }
            finally { Engine.EndBuild(Engine.AllObjects.Where(g => !before.Contains(g)).ToList()); }
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
