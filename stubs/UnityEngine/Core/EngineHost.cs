// Stand-in for the Unity engine: the host side of the player loop (not Unity API). A program or test drives frames with
// RunFrame/RunFrames/RunUntil; each frame moves Time on by FrameDeltaTime and runs, in Unity's order: scene loads, Start,
// FixedUpdate, per-frame work, Update, Invoke, coroutines, LateUpdate, destroys, end-of-frame coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Seconds one frame moves Time on (unscaled).</summary>
        public static float FrameDeltaTime = 1f / 30f;

        /// <summary>Build settings: scene names in build order (index = buildIndex). Empty: any name loads, with buildIndex -1.</summary>
        public static readonly List<string> SceneNames = new List<string>();

        /// <summary>Raised by Reset after every object is gone, for stand-in parts that keep caches.</summary>
        internal static event Action Resetting;

        internal sealed class InvokeEntry { public MonoBehaviour owner; public MethodInfo method; public float due, rate; }

        internal sealed class SceneData
        {
            public string name, path;
            public int buildIndex = -1, handle;
            public bool loaded = true;
            public readonly List<Transform> roots = new List<Transform>();
        }

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
        static readonly List<Component> s_Updatables = new List<Component>();
        static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Func<bool>> s_EveryFrame = new List<Func<bool>>();
        static readonly List<KeyValuePair<AsyncOperation, int>> s_NextFrame = new List<KeyValuePair<AsyncOperation, int>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
        static int s_FixedSteps, s_NextID = 1 << 20;
        static bool s_InEndOfFrame;

        internal static int NewInstanceID() { return ++s_NextID; }

        // ---------------- frames ----------------

        public static void RunFrame()
        {
            Time.Advance(FrameDeltaTime);
            SceneManager.ProcessPending();
            for (int i = 0; i < s_NextFrame.Count; i++)
                if (s_NextFrame[i].Value < Time.frameCount) { var op = s_NextFrame[i].Key; s_NextFrame.RemoveAt(i--); op.SetDone(); }
            RunStarts();
            // Here at most 50 FixedUpdate steps run in one frame, however far fixed time lags.
            // Steps beyond that stay owed, because s_FixedTime is left behind, and they run in
            // later frames. Unity instead bounds this catch-up through Time.maximumDeltaTime.
            for (int guard = 0; guard < 50 && Time.s_TimeScale > 0f && Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-5f; guard++)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_FixedUnscaledTime += Time.s_FixedDeltaTime / Time.s_TimeScale;
                Time.s_InFixed = true;
                try { RunMessage("FixedUpdate"); s_FixedSteps++; RunCoroutines(2); }
                finally { Time.s_InFixed = false; }
            }
            foreach (var f in s_EveryFrame.ToArray())
            {
                bool done;
                try { done = f(); } catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) s_EveryFrame.Remove(f);
            }
            RunMessage("Update");
            RunInvokes();
            RunCoroutines(0);
            RunMessage("LateUpdate");
            Canvas.SendWillRenderCanvases();
            ProcessDestroys();
            s_InEndOfFrame = true;
            try { RunCoroutines(1); } finally { s_InEndOfFrame = false; }
            ProcessDestroys();
            s_Updatables.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokers.RemoveAll(m => m.m_Destroyed || m.m_Invokes.Count == 0);
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

        /// <summary>Runs frames until cond() is true (checked before each frame); false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> cond, int maxFrames = 10000)
        {
            for (int i = 0; ; i++)
            {
                if (cond()) return true;
                if (i >= maxFrames) return false;
                RunFrame();
            }
        }

        /// <summary>Destroys every object, forgets pending work and scenes, and sets Time back to zero (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToArray()) if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (var so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_GameObjects.Clear(); s_ScriptableObjects.Clear(); s_Coroutines.Clear(); s_Invokers.Clear(); s_Updatables.Clear();
            s_PendingStart.Clear(); s_Destroys.Clear(); s_EveryFrame.Clear(); s_NextFrame.Clear();
            s_FixedSteps = 0;
            Time.Reset();
            SceneManager.ResetScenes();
            QuitRequested = false;
            Resetting?.Invoke();
        }

        // ---------------- hooks for other stand-in parts ----------------

        /// <summary>Calls step once a frame (before Update) until it returns true.</summary>
        internal static void EveryFrame(Func<bool> step) { s_EveryFrame.Add(step); }

        /// <summary>Completes op at the start of the next frame.</summary>
        internal static void CompleteNextFrame(AsyncOperation op) { s_NextFrame.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount)); }

        internal static void CompleteNow(AsyncOperation op) { op?.SetDone(); }

        static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            s_GameObjects.Remove(go);
            foreach (var c in go.m_Components) Refresh(c);
            foreach (var ch in go.m_Transform.m_Children) MarkAsset(ch.m_GameObject);
        }

        // ---------------- the user's input ----------------

        /// <summary>The root objects of the loaded scenes, then of DontDestroyOnLoad, in hierarchy order.</summary>
        public static List<GameObject> RootObjects()
        {
            var list = new List<GameObject>();
            foreach (var s in SceneManager.Loaded) foreach (var t in s.roots) list.Add(t.m_GameObject);
            foreach (var t in SceneManager.DontDestroyScene.roots) list.Add(t.m_GameObject);
            return list;
        }

        /// <summary>Holds the key down from the next frame on (Input.GetKey; GetKeyDown on that frame).</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Lets the key go: from the next frame on it is up.</summary>
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        /// <summary>Types the text into the field as its keyboard would, then ends its edit (onValueChanged, onEndEdit); false if
        /// the field takes no input.</summary>
        public static bool TypeText(UI.InputField field, string text) { return field.Type(text); }

        // ---------------- objects and components ----------------

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
            go.m_Scene = SceneManager.Active;
            go.m_Scene.roots.Add(go.m_Transform);
        }

        internal static void Register(ScriptableObject so)
        {
            s_ScriptableObjects.Add(so);
            CallMessage(so, "Awake");
            CallMessage(so, "OnEnable");
        }

        // Puts a freshly copied hierarchy under parent (or at the root of the active scene) and registers its objects.
        internal static void Adopt(GameObject go, Transform parent)
        {
            if ((object)parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            else { go.m_Scene = SceneManager.Active; go.m_Scene.roots.Add(go.m_Transform); }
            bool asset = (object)parent != null && parent.m_GameObject.m_IsAsset;
            RegisterTree(go, asset);
        }

        static void RegisterTree(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            if (!asset) s_GameObjects.Add(go);
            foreach (var c in go.m_Components) Track(c);
            foreach (var ch in go.m_Transform.m_Children) RegisterTree(ch.m_GameObject, asset);
        }

        static readonly string[] FrameMessages = { "Update", "LateUpdate", "FixedUpdate" };

        static void Track(Component c)
        {
            if (c is Transform) return;
            foreach (var m in FrameMessages)
                if (FindMethod(c.GetType(), m, 0) != null) { s_Updatables.Add(c); return; }
        }

        internal static List<Transform> RootList(GameObject go)
        {
            return go.m_Scene?.roots ?? new List<Transform> { go.m_Transform };
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.m_GameObject;
            SceneData scene = go.Root().m_Scene;
            Transform old = t.m_Parent;
            if ((object)old != null) old.m_Children.Remove(t); else scene?.roots.Remove(t);
            t.m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(t);
                go.m_Scene = null;
                if (parent.m_GameObject.m_IsAsset && !go.m_IsAsset) MarkAsset(go);
            }
            else if (!go.m_IsAsset)
            {
                go.m_Scene = scene ?? SceneManager.Active;
                go.m_Scene.roots.Add(t);
            }
            if ((object)old != null) BroadcastEngineMessage(old.m_GameObject, "OnTransformChildrenChanged", false);
            if ((object)parent != null) BroadcastEngineMessage(parent.m_GameObject, "OnTransformChildrenChanged", false);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) return ToRect(go);
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + go.m_Name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && need != type && go.GetComponent(need) == null) AddComponent(go, need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            Track(c);
            Refresh(c);
            return c;
        }

        static RectTransform ToRect(GameObject go)
        {
            Transform old = go.m_Transform;
            var rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
            var siblings = (object)old.m_Parent != null ? old.m_Parent.m_Children : go.m_Scene?.roots;
            if (siblings != null) { int i = siblings.IndexOf(old); if (i >= 0) siblings[i] = rt; }
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            go.m_Transform = rt;
            go.m_Components[0] = rt;
            rt.LocalPos = old.m_LocalPosition;
            old.m_Destroyed = true;
            return rt;
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            if (c.m_Destroyed || c is Transform) return;
            GameObject go = c.m_GameObject;
            if (Live(go) && !c.m_Awoken)
            {
                c.m_Awoken = true;
                CallMessage(c, "Awake");
                if (c.m_Destroyed) return;
            }
            bool want = Live(go) && c.m_Awoken && (!(c is Behaviour b) || b.m_Enabled);
            if (want && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                CallMessage(c, "OnEnable");
                if (!c.m_Started && !s_PendingStart.Contains(c)) s_PendingStart.Add(c);
            }
            else if (!want && c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                CallMessage(c, "OnDisable");
            }
        }

        static bool Live(GameObject go) { return !go.m_Destroyed && !go.m_IsAsset && !go.m_Dying && go.activeInHierarchy; }

        internal static void RefreshHierarchy(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray()) Refresh(c);
            if (!Live(go))
                foreach (var c in go.m_Components)
                    if (c is MonoBehaviour mb && mb.m_Coroutines.Count > 0) mb.StopAllCoroutines();
            foreach (var ch in go.m_Transform.m_Children.ToArray()) RefreshHierarchy(ch.m_GameObject);
        }

        // ---------------- destroying ----------------

        internal static void QueueDestroy(Object obj, float delay) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_Destroys.FindAll(d => d.Value <= Time.time);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed. Destroy the game object '" + t.name + "' instead.");
                    break;
                case Component c:
                    if (c.m_EnabledCalled) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
                    Stop(c);
                    if (c.m_Awoken) CallMessage(c, "OnDestroy");
                    c.m_Destroyed = true;
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    CallMessage(so, "OnDisable");
                    CallMessage(so, "OnDestroy");
                    so.m_Destroyed = true;
                    s_ScriptableObjects.Remove(so);
                    break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all) g.m_Dying = true;
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c.m_EnabledCalled && !c.m_Destroyed) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                {
                    Stop(c);
                    if (c.m_Awoken && !c.m_Destroyed && !(c is Transform)) CallMessage(c, "OnDestroy");
                    c.m_Destroyed = true;
                }
            Transform t = go.m_Transform;
            if ((object)t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                BroadcastEngineMessage(t.m_Parent.m_GameObject, "OnTransformChildrenChanged", false);
            }
            else go.m_Scene?.roots.Remove(t);
            foreach (var g in all) { g.m_Destroyed = true; s_GameObjects.Remove(g); }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) Collect(ch.m_GameObject, into);
        }

        static void Stop(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            mb.StopAllCoroutines();
            mb.m_Invokes.Clear();
        }

        // ---------------- messages ----------------

        internal static IEnumerable<Type> SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        // A method named name on type or its bases (down to the engine's base classes) with paramCount parameters (-1: any).
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            MethodInfo[] all;
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue((type, name), out all))
                {
                    var list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                        foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                    s_Methods[(type, name)] = all = list.ToArray();
                }
            }
            foreach (var m in all) if (paramCount < 0 || m.GetParameters().Length == paramCount) return m;
            return null;
        }

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static object CallMessage(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            return m == null ? null : Call(target, m, null);
        }

        // Calls an engine message (no parameters) on the components of go, and of its children when recurse.
        internal static void BroadcastEngineMessage(GameObject go, string name, bool recurse = true)
        {
            if (go.m_Destroyed || go.m_IsAsset) return;
            foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && c.m_Awoken) CallMessage(c, name);
            if (recurse) foreach (var ch in go.m_Transform.m_Children.ToArray()) BroadcastEngineMessage(ch.m_GameObject, name, true);
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && s_PendingStart.Count > 0; guard++)
            {
                var list = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (var c in list)
                {
                    if (c.m_Destroyed || c.m_Started || !c.m_EnabledCalled) continue;
                    c.m_Started = true;
                    MethodInfo m = FindMethod(c.GetType(), "Start", 0);
                    if (m == null) continue;
                    object r = Call(c, m, null);
                    if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
                }
            }
        }

        static void RunMessage(string name)
        {
            foreach (var c in s_Updatables.ToArray())
            {
                if (c.m_Destroyed || !c.m_Started || !c.m_EnabledCalled) continue;
                MethodInfo m = FindMethod(c.GetType(), name, 0);
                if (m != null) Call(c, m, null);
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in s_Invokers.ToArray())
            {
                foreach (var e in mb.m_Invokes.ToArray())
                {
                    if (mb.m_Destroyed || e.due > Time.time || !mb.m_Invokes.Contains(e)) continue;
                    if (e.rate > 0f) e.due += e.rate; else mb.m_Invokes.Remove(e);
                    Call(mb, e.method, null);
                }
            }
        }

        // ---------------- coroutines ----------------

        // phase 0: after Update, 1: end of frame, 2: after a FixedUpdate step.
        static void RunCoroutines(int phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Running || !Ready(co, phase)) continue;
                co.m_Wait = null;
                Advance(co);
            }
        }

        static bool Ready(Coroutine co, int phase)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return phase == 1 && Time.frameCount > co.m_WaitFrame;
                case WaitForFixedUpdate _: return phase == 2 && s_FixedSteps > co.m_WaitFixed;
            }
            if (phase != 0) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.frameCount > co.m_WaitFrame && Time.time >= co.m_ResumeAt;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        // Runs the coroutine on to its next yield, descending into yielded IEnumerators as Unity does.
        internal static void Advance(Coroutine co)
        {
            if (co.m_Running) return;
            co.m_Running = true;
            try
            {
                while (!co.m_Done)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Finish(co); break; }
                    if (co.m_Done) break;
                    if (!moved)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0) Finish(co);
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
                    if (y is Coroutine other)
                    {
                        if (other.m_Done) continue;
                        other.m_Waiters.Add(co);
                    }
                    co.m_Wait = y;
                    co.m_WaitFrame = y is WaitForEndOfFrame && !s_InEndOfFrame ? Time.frameCount - 1 : Time.frameCount;
                    co.m_WaitFixed = s_FixedSteps;
                    if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                    break;
                }
            }
            finally { co.m_Running = false; }
            if (co.m_Done) ResumeWaiters(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        static void ResumeWaiters(Coroutine co)
        {
            var waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (var w in waiters)
                if (!w.m_Done && w.m_Wait == co) { w.m_Wait = null; Advance(w); }
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            Finish(co);
        }
    }
}
