// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene holds no written content here: a loaded scene starts
// empty and the host program adds its objects on sceneLoaded. Loads happen at the start of the next frame, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly EngineHost.SceneData m_Data;
        internal Scene(EngineHost.SceneData data) { m_Data = data; }

        public int handle { get { return m_Data?.handle ?? 0; } }
        public string name { get { return m_Data?.name; } set { if (m_Data != null) m_Data.name = value; } }
        public bool isLoaded { get { return m_Data != null && m_Data.loaded; } }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Data == rhs.m_Data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Data != rhs.m_Data; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        static readonly List<EngineHost.SceneData> s_Loaded = new List<EngineHost.SceneData>();
        static readonly List<(EngineHost.SceneData scene, LoadSceneMode mode, AsyncOperation op, bool unload)> s_Pending
            = new List<(EngineHost.SceneData, LoadSceneMode, AsyncOperation, bool)>();
        static EngineHost.SceneData s_Active, s_DontDestroy;
        static int s_NextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static EngineHost.SceneData NewScene(string name)
        {
            int index = EngineHost.SceneNames.IndexOf(name);
            // A name missing from the scene list gets build index -1 and an empty path. A listed
            // one gets a path built directly under Assets, whereas Unity reports the scene's real
            // asset path.
            return new EngineHost.SceneData { name = name, handle = ++s_NextHandle, buildIndex = index, path = index >= 0 ? "Assets/" + name + ".unity" : "" };
        }

        internal static EngineHost.SceneData Active
        {
            get
            {
                if (s_Active == null) { s_Active = NewScene(EngineHost.SceneNames.Count > 0 ? EngineHost.SceneNames[0] : ""); s_Loaded.Add(s_Active); }
                return s_Active;
            }
        }

        internal static EngineHost.SceneData DontDestroyScene
        {
            get { return s_DontDestroy ??= new EngineHost.SceneData { name = "DontDestroyOnLoad", handle = ++s_NextHandle }; }
        }

        internal static void ResetScenes()
        {
            s_Loaded.Clear(); s_Pending.Clear();
            s_Active = null; s_DontDestroy = null;
        }

        internal static void MoveToScene(GameObject go, EngineHost.SceneData scene)
        {
            if (go.m_Scene == scene || go.m_IsAsset) return;
            go.m_Scene?.roots.Remove(go.m_Transform);
            go.m_Scene = scene;
            scene.roots.Add(go.m_Transform);
        }

        internal static List<EngineHost.SceneData> Loaded { get { _ = Active; return s_Loaded; } }

        public static int sceneCount { get { _ = Active; return s_Loaded.Count; } }

        public static Scene GetActiveScene() { return new Scene(Active); }

        public static Scene GetSceneByName(string name) { _ = Active; return new Scene(s_Loaded.Find(s => s.name == name || s.path == name)); }

        public static Scene CreateScene(string sceneName)
        {
            var s = NewScene(sceneName);
            s_Loaded.Add(s);
            return new Scene(s);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || scene.m_Data == null || (object)go.transform.parent != null) throw new ArgumentException("gameObject must be a root GameObject in a valid scene.");
            MoveToScene(go, scene.m_Data);
        }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null) return null;
            // With an empty scene list any name is queued. Unity refuses, with this error, every
            // scene not added to the build settings.
            if (EngineHost.SceneNames.Count > 0 && !EngineHost.SceneNames.Contains(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((NewScene(sceneName), mode, op, false));
            return op;
        }

        public static void LoadScene(string sceneName) { Queue(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode); }

        static EngineHost.SceneData Find(string nameOrPath) { _ = Active; return s_Loaded.Find(s => s.name == nameOrPath || s.path == nameOrPath); }

        [Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances. See Scripting reference for more details.")]
        public static bool UnloadScene(string sceneName) { return UnloadNow(Find(sceneName)); }

        static bool UnloadNow(EngineHost.SceneData s)
        {
            if (s == null || !s.loaded || s_Loaded.Count <= 1) return false;
            foreach (var t in s.roots.ToArray()) EngineHost.DestroyNow(t.m_GameObject);
            s.loaded = false;
            s_Loaded.Remove(s);
            if (s_Active == s)
            {
                s_Active = s_Loaded[0];
                activeSceneChanged?.Invoke(new Scene(s), new Scene(s_Active));
            }
            sceneUnloaded?.Invoke(new Scene(s));
            return true;
        }

        // Called at the start of each frame: carries out the loads and unloads asked for before it.
        internal static void ProcessPending()
        {
            _ = Active;
            var keep = new List<(EngineHost.SceneData, LoadSceneMode, AsyncOperation, bool)>();
            foreach (var p in s_Pending.ToArray())
            {
                s_Pending.Remove(p);
                if (p.unload) { UnloadNow(p.scene); p.op.SetDone(); continue; }
                if (!p.op.allowSceneActivation) { p.op.m_Progress = 0.9f; keep.Add(p); continue; }
                Load(p.scene, p.mode);
                p.op.SetDone();
            }
            s_Pending.InsertRange(0, keep);
        }

        static void Load(EngineHost.SceneData scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var old = s_Loaded.ToArray();
                foreach (var s in old)
                    foreach (var t in s.roots.ToArray()) EngineHost.DestroyNow(t.m_GameObject);
                s_Loaded.Clear();
                s_Loaded.Add(scene);
                var previous = s_Active;
                s_Active = scene;
                Time.s_LevelLoadTime = Time.s_Time;
                foreach (var s in old) { s.loaded = false; sceneUnloaded?.Invoke(new Scene(s)); }
                activeSceneChanged?.Invoke(new Scene(previous), new Scene(scene));
            }
            else s_Loaded.Add(scene);
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }
    }
}
