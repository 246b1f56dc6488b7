// Stand-in for the Unity engine's player loop: EngineHost lets a host (the Player, tests) register
// scenes and step frames in virtual time; it keeps the objects, runs the MonoBehaviour life cycle,
// coroutines, animators and the destroy queue, and dumps the hierarchy as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Virtual seconds one Step advances.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>
        /// This stub uses a fixed folder under the system temp path, while Unity gives a
        /// per-platform folder tied to the company and product names.
        /// </summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        /// <summary>
        /// This stub walks up from the working folder and the base folder to a folder with this
        /// name, falling back to the working folder; Unity reports the game's own data folder
        /// instead.
        /// </summary>
        public static string DataPath = FindDataPath();
        /// <summary>URLs given to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Application.isEditor: set by a host that runs scripts as Unity's editor does.</summary>
        public static bool IsEditor;

        internal static float time, levelLoadTime;
        internal static int frame;
        static int building;
        static int activeScene = -1, loadingScene = -1;
        static bool anySceneLoaded;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
        internal static readonly Dictionary<string, List<ClipEvent>> clipEvents = new Dictionary<string, List<ClipEvent>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool inEndOfFrame;

        class SceneLoad { public int index; public AsyncOperation op; }
        internal class ClipEvent { public float time; public string function; }

        static string FindDataPath()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "001_GooglePlayGames");
                    if (Directory.Exists(p)) return p;
                    if (d.Name == "001_GooglePlayGames") return d.FullName;
                }
            return Directory.GetCurrentDirectory();
        }

        // ---- scenes ----

        /// <summary>Scene index = order of registration.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

        internal static AsyncOperation QueueLoad(int index)
        {
            var load = new SceneLoad { index = index, op = new AsyncOperation() };
            pendingLoads.Add(load);
            return load.op;
        }

        static void LoadPending()
        {
            foreach (SceneLoad load in pendingLoads.ToArray())
            {
                if (!load.op.allowSceneActivation) { load.op.progress = 0.9f; continue; }
                pendingLoads.Remove(load);
                LoadNow(load.index);
                load.op.Finish();
            }
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.dontDestroy && !go.isAsset && !go.destroyed) DestroyNow(go);
            activeScene = loadingScene = index;
            levelLoadTime = time;
            building++;
            try { scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; loadingScene = -1; }
            foreach (GameObject go in roots.ToArray())
                if (go.sceneIndex == index) Validate(go);
            foreach (GameObject go in roots.ToArray())
                if (go.sceneIndex == index && go.IsLive) ActivateTree(go.transform);
            if (anySceneLoaded)
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.gameObject.IsLive && mb.awoken) Send(mb, "OnLevelWasLoaded", index);
            anySceneLoaded = true;
        }

        // ---- object registry ----

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
            if (go.sceneIndex < 0) go.sceneIndex = loadingScene >= 0 ? loadingScene : activeScene;
        }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static List<Transform> RootTransforms() { return roots.Select(r => r.transform).ToList(); }
        internal static void MoveRoot(GameObject go, int index) { roots.Remove(go); roots.Insert(Mathf.Clamp(index, 0, roots.Count), go); }
        internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed && !r.isAsset).ToArray(); }

        /// <summary>Takes an object out of the world as a prefab asset: it is not run, found or dumped,
        /// and Instantiate copies it as it is (an active prefab gives active copies).</summary>
        public static void MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            if (go.IsLive) DeactivateTree(go.transform);
            go.isAsset = true;
            Validate(go);
        }

        /// <summary>OnValidate, which the editor runs on the objects it saves into a scene or prefab.</summary>
        static void Validate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Send(c, "OnValidate");
        }

        // ---- life cycle ----

        /// <summary>The project's script execution order: a type's place among the behaviours (default 0, lower runs first).</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        static int Order(MonoBehaviour mb) { int order; return ExecutionOrder.TryGetValue(mb.GetType(), out order) ? order : 0; }

        internal static void Register(MonoBehaviour mb)
        {
            int before = behaviours.FindIndex(b => Order(b) > Order(mb));
            behaviours.Insert(before < 0 ? behaviours.Count : before, mb);
        }

        internal static void ActivateTree(Transform t)
        {
            if (building > 0) return;
            foreach (Transform x in t.SelfAndDescendants())
                foreach (Component c in x.gameObject.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && x.gameObject.IsLive) Activate((MonoBehaviour)c);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (building > 0) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.IsLive) return;
            }
            if (mb.enabled && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
            if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
        }

        internal static void DeactivateTree(Transform t)
        {
            foreach (Transform x in t.SelfAndDescendants())
                foreach (Component c in x.gameObject.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    StopCoroutines(mb);
                    if (mb.enableCalled) Disable(mb);
                }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void QueueDestroy(Object o, float delay) { destroyQueue.Add(new KeyValuePair<Object, float>(o, time + delay)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                var all = go.transform.SelfAndDescendants().ToList();
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
                go.transform.Detach();
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                }
                return;
            }
            Component comp = o as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (comp is MonoBehaviour) EndBehaviour((MonoBehaviour)comp);
            if (comp != null) comp.gameObject.components.Remove(comp);
            else if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
            o.destroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            StopCoroutines(mb);
            if (mb.enableCalled) Disable(mb);
            if (mb.awoken) Send(mb, "OnDestroy");
            mb.destroyed = true;
            behaviours.Remove(mb);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[key] = m;
        }

        /// <summary>Calls a message method found by name on target (any access, base classes too);
        /// an exception is logged as Unity does. An IEnumerator result runs as a coroutine.</summary>
        internal static bool Send(object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                MonoBehaviour mb = target as MonoBehaviour;
                // Here any message whose method returns an IEnumerator starts as a coroutine;
                // Unity allows this only for some messages such as Start and reports an error for
                // an Update written as a coroutine.
                if (r is IEnumerator && mb != null && !mb.destroyed) mb.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void SendTree(Transform t, string name, bool tree = true)
        {
            foreach (Transform x in tree ? t.SelfAndDescendants() : new[] { t })
                if (x.gameObject.IsLive)
                    foreach (Component c in x.gameObject.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Send(c, name);
        }

        internal static void Broadcast(string name, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.IsLive) Send(mb, name, arg);
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.wait = null;
            co.endOfFrame = false;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                if (y is WaitForSeconds) co.waitUntil = time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = inEndOfFrame ? frame + 1 : frame; }
                else co.resumeFrame = frame + 1;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co, bool endPhase)
        {
            if (co.done || co.owner.destroyed) return false;
            if (co.endOfFrame) return endPhase && frame >= co.resumeFrame;
            if (endPhase) return false;
            object w = co.wait;
            if (w is WaitForSeconds) return time >= co.waitUntil;
            if (w is Coroutine) return ((Coroutine)w).done && !((Coroutine)w).stopped;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return frame >= co.resumeFrame;
        }

        static void RunCoroutines(bool endPhase)
        {
            inEndOfFrame = endPhase;
            foreach (Coroutine co in coroutines.ToArray())
                if (Ready(co, endPhase)) Advance(co);
            inEndOfFrame = false;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.done) return;
            co.stopped = true;
            Finish(co);
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner) StopCoroutine(co);
        }

        // ---- the frame ----

        /// <summary>One frame in virtual time.</summary>
        public static void Step()
        {
            // A frame here sends only Update, LateUpdate and OnRenderObject to behaviours, with no
            // FixedUpdate, physics step or OnGUI call as Unity's player loop has.
            frame++;
            time += FrameTime;
            LoadPending();
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Send(mb, "Update");
            RunCoroutines(false);
            animators.RemoveAll(a => a.destroyed);
            foreach (Animator a in animators.ToArray())
                if (!a.destroyed && a.enabled && a.gameObject.IsLive) a.Tick();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Send(mb, "LateUpdate");
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Send(mb, "OnRenderObject");
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.started && mb.enabled && mb.gameObject.IsLive; }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.enabled || !mb.gameObject.IsLive) continue;
                    pendingStart.Remove(mb);
                    mb.startQueued = false;
                    mb.started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        public static void Run(float seconds)
        {
            float end = time + seconds - FrameTime / 2;
            do Step(); while (time < end);
        }

        /// <summary>Steps until condition holds (checked before each frame); false if maxSeconds pass first.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = time + maxSeconds;
            while (!condition())
            {
                if (time >= end) return false;
                Step();
            }
            return true;
        }

        /// <summary>Destroys every object and forgets scenes, timers and prefs; time back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); animators.Clear(); pendingStart.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingLoads.Clear(); scenes.Clear(); clipEvents.Clear(); OpenedUrls.Clear();
            time = levelLoadTime = 0; frame = 0;
            activeScene = loadingScene = -1; anySceneLoaded = false; QuitRequested = IsEditor = false;
            PlayerPrefs.Forget();
            Resources.Forget();
            AudioSource.Played.Clear();
        }

        /// <summary>When an Animator plays or enters the state clipOrState, function is sent to its
        /// GameObject time seconds later (an animation event of the clip).</summary>
        public static void AddClipEvent(string clipOrState, float time, string function)
        {
            List<ClipEvent> list;
            if (!clipEvents.TryGetValue(clipOrState, out list)) clipEvents[clipOrState] = list = new List<ClipEvent>();
            list.Add(new ClipEvent { time = time, function = function });
        }

        // ---- the renderer ----

        /// <summary>The active hierarchy as indented text: names, texts, toggle and input states, and
        /// "(off)" for interactable=false.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in Roots())
                if (root.activeInHierarchy) Dump(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.gameObject.components)
            {
                if (c.destroyed || (c is Behaviour && !((Behaviour)c).enabled)) continue;
                Type type = c.GetType();
                PropertyInfo text = type.GetProperty("text", typeof(string));
                if (text != null && type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace == "TMPro"))
                {
                    string s = text.GetValue(c) as string;
                    if (!string.IsNullOrEmpty(s)) sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
                }
                PropertyInfo isOn = type.GetProperty("isOn", typeof(bool));
                if (isOn != null) sb.Append((bool)isOn.GetValue(c) ? " [x]" : " [ ]");
                PropertyInfo inter = type.GetProperty("interactable", typeof(bool));
                if (inter != null && !(c is CanvasGroup) && !(bool)inter.GetValue(c)) sb.Append(" (off)");
            }
            sb.Append('\n');
            foreach (Transform child in t.children)
                if (child.gameObject.activeSelf) Dump(child, depth + 1, sb);
        }
    }

    public static class Time
    {
        public static float time { get { return EngineHost.time; } }
        /// <summary>
        /// This is always FrameTime here, with no time scale, while Unity measures each frame's
        /// real duration and scales it by Time.timeScale.
        /// </summary>
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        /// <summary>
        /// This stub uses the same virtual clock as Time.time; Unity's value is real wall-clock
        /// time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return EngineHost.time; } }
        public static float timeSinceLevelLoad { get { return EngineHost.time - EngineHost.levelLoadTime; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int index;
        internal Scene(int index) { this.index = index; }
        public string name { get { return EngineHost.SceneName(index); } }
    }

    /// <summary>Scenes are the builders registered with EngineHost.RegisterScene; a load happens at the
    /// start of the next frame.</summary>
    public static class SceneManager
    {
        /// <summary>
        /// This stub wraps any index, loaded or not, and the name is null for an index out of
        /// range; Unity returns a valid Scene only for a scene that is in the build settings and
        /// loaded.
        /// </summary>
        public static Scene GetSceneByBuildIndex(int index) { return new Scene(index); }
        public static void LoadScene(string name) { LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            int index = EngineHost.SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return EngineHost.QueueLoad(index);
        }
    }
}
