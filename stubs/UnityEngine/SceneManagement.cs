// Stand-in for the Unity engine (UnityEngine.SceneManagement): the list of loaded scenes and asynchronous loading.
// Scene files are not shipped: a scene loads as an empty scene (filled by EngineHost.SceneBuilders when one is
// registered under its name; otherwise the load logs that the scene is unknown, as Unity logs a scene missing from the build).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneManager.SceneData m_data;

        internal Scene(SceneManager.SceneData data) { m_data = data; }

        public string name => m_data?.name;
        public int handle => m_data?.handle ?? 0;
        public bool isLoaded => m_data != null && m_data.isLoaded;
        public bool IsValid() { return m_data != null; }

        public GameObject[] GetRootGameObjects()
        {
            var data = m_data;
            return GameObject.s_all.Where(go => go.transform.parent == null && go.m_scene == data && data != null).ToArray();
        }

        public bool Equals(Scene other) { return m_data == other.m_data; }
        public override bool Equals(object obj) { return obj is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_data != b.m_data; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            static int s_nextHandle;
            public readonly string name;
            public readonly int buildIndex;
            public readonly int handle = ++s_nextHandle;
            public bool isLoaded = true;
            public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        }

        sealed class LoadOperation : AsyncOperation
        {
            public string sceneName;
            public LoadSceneMode mode;
        }

        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<LoadOperation> s_ops = new List<LoadOperation>();
        static SceneData s_active;
        internal static SceneData DontDestroyScene { get; private set; }

        static SceneManager() { Reset(); }

        internal static SceneData ActiveSceneData => s_active;

        internal static void Reset()
        {
            s_loaded.Clear();
            s_ops.Clear();
            s_active = new SceneData(EngineHost.InitialSceneName, 0);
            s_loaded.Add(s_active);
            DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        }

        public static int sceneCount => s_loaded.Count;

        public static Scene GetSceneAt(int index) { return new Scene(s_loaded[index]); }

        public static Scene GetActiveScene() { return new Scene(s_active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !s_loaded.Contains(scene.m_data)) return false;
            s_active = scene.m_data;
            return true;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new LoadOperation { sceneName = sceneName, mode = mode };
            s_ops.Add(op);
            return op;
        }

        // Called once at the start of every frame: loading takes two frames to reach 0.9; the first operation in the
        // queue then activates on the next frame if allowSceneActivation, and later ones wait for it (as in Unity).
        internal static void StepLoads()
        {
            for (int i = 0; i < s_ops.Count; i++)
            {
                var op = s_ops[i];
                // Progress grows by a fixed 0.45 per frame whatever the scene holds, unlike Unity,
                // where it follows the real loading: 0 becomes 0.45, then 0.9.
                if (op.m_progress < 0.9f) op.m_progress = Math.Min(0.9f, op.m_progress + 0.45f);
                else if (i == 0 && op.allowSceneActivation)
                {
                    s_ops.RemoveAt(0);
                    i--;
                    Activate(op);
                    op.m_progress = 1f;
                    op.m_done = true;
                }
            }
        }

        static void Activate(LoadOperation op)
        {
            if (op.mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.s_all.ToArray())
                    if (!go.m_destroyed && go.transform.parent == null && go.m_scene != null && s_loaded.Contains(go.m_scene))
                        Object.DestroyImmediate(go);
                foreach (var s in s_loaded) s.isLoaded = false;
                s_loaded.Clear();
            }
            var data = new SceneData(op.sceneName, -1);
            s_loaded.Add(data);
            if (op.mode == LoadSceneMode.Single || s_active == null) s_active = data;

            if (EngineHost.SceneBuilders.TryGetValue(op.sceneName, out var build))
            {
                var previous = s_active;
                s_active = data;
                try { build(new Scene(data)); }
                catch (Exception ex) { Debug.LogException(ex); }
                if (s_loaded.Contains(previous)) s_active = previous;
            }
            else
            {
                Debug.LogError("Scene '" + op.sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded. (No scene file is shipped: loaded as an empty scene.)");
            }
        }
    }
}
