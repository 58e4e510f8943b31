// Stand-in for Unity (not Unity's code): the frame loop that the host steps, and the host's side of the stand-in
// (scenes, prefabs, resources, keys and mouse, a reset between tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real seconds one Step lasts.</summary>
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<(string name, Action fill)> scenes = new List<(string, Action)>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static double time, realtime, fixedDebt;
        internal static long frame;
        internal static bool building = true;
        internal static int activeScene = -1, pendingScene = -1;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear();
            scenes.Clear(); resources.Clear(); PlayerPrefs.values.Clear(); Physics2D.contacts.Clear();
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.mousePosition = Vector3.zero;
            time = realtime = fixedDebt = 0; frame = 0; building = true;
            activeScene = pendingScene = -1;
            Time.timeScale = 1; Time.deltaTime = 0; QuitRequested = false;
            Random.InitState(0);
        }

        // ---- host: scenes, prefabs, resources ----
        public static void AddScene(string name, Action fill) => scenes.Add((name, fill));
        public static T Prefab<T>(T obj) where T : Object
        {
            // Unity prefabs are assets outside any scene. Here the object stays in the object list
            // but is flagged, so frames, tag searches and scene loads skip it.
            foreach (GameObject g in Tree(obj as GameObject ?? ((Component)(Object)obj).gameObject)) g.prefab = true;
            return obj;
        }
        public static void AddResource(string path, Object prefab) => resources[path] = Prefab(prefab);

        // ---- host: keys and mouse ----
        public static void Press(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        public static void Release(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }
        /// <summary>Presses the key for one frame and releases it.</summary>
        public static void Tap(KeyCode key) { Press(key); Step(); Release(key); }
        public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        /// <summary>Steps frames until the given real seconds have passed.</summary>
        public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            building = false;
            frame++;
            AwakeAll();
            double scaled = FrameTime * Time.timeScale;
            realtime += FrameTime;
            time += scaled;
            foreach (MonoBehaviour b in Running()) Start(b);
            fixedDebt += scaled;
            while (fixedDebt >= Time.fixedDeltaTime - 1e-9)
            {
                fixedDebt -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Running()) { Start(b); if (Runs(b)) Call(b, "FixedUpdate"); }
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = (float)scaled;
            foreach (MonoBehaviour b in Running()) { Start(b); if (Runs(b)) Call(b, "Update"); }
            coroutines.RemoveAll(c => !c.owner);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.stopped && (c.realtime ? realtime + 1e-6 >= c.until : c.until > 0 ? time + 1e-6 >= c.until : frame > c.frame))
                    Advance(c);
            for (var due = NextInvoke(); due.owner is not null; due = NextInvoke())
            {
                invokes.Remove(due);
                // A missing method throws MissingMethodException here, where Unity's Invoke logs
                // an error and goes on.
                if (due.owner) Call(due.owner, due.name, true);
            }
            // Only the oldest pending async load advances each frame, and here by a fixed step.
            // Progress goes 0.3, 0.6, 0.9, and with activation allowed the fourth frame queues the
            // scene, which LoadNow builds in that same frame.
            loads.FirstOrDefault()?.Tick();
            for (var d = destroys.FirstOrDefault(x => x.due <= time + 1e-6); d.obj is not null; d = destroys.FirstOrDefault(x => x.due <= time + 1e-6))
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) LoadNow();
            Input.down.Clear(); Input.up.Clear();
            building = true;
        }

        static (MonoBehaviour owner, string name, double due) NextInvoke() =>
            invokes.Where(x => x.due <= time + 1e-6).OrderBy(x => x.due).FirstOrDefault();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.prefab && !g.dead && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Running() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => !b.dead && b.enabled && b.gameObject.activeInHierarchy;

        static void Start(MonoBehaviour b)
        {
            if (b.started || !Runs(b)) return;
            b.started = true;
            Call(b, "Start");
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject g in Tree(root).Where(g => g.activeInHierarchy && !g.prefab))
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken && !b.dead && g.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
        }

        static void AwakeAll()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.prefab && !g.dead).ToList()) AwakeTree(g);
        }

        internal static void StopCoroutinesIn(GameObject root)
        {
            var tree = Tree(root).ToHashSet();
            coroutines.RemoveAll(c => tree.Contains(c.owner.gameObject) && (c.stopped = true));
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                c.dead = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                return;
            }
            var g = (GameObject)o;
            List<GameObject> tree = Tree(g).ToList();
            foreach (GameObject x in tree)
            {
                x.dead = true;
                foreach (Component c2 in x.components) c2.dead = true;
            }
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject x in tree)
            {
                objects.Remove(x);
                foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>())
                    if (m.awoken) Call(m, "OnDestroy");
            }
        }

        static void LoadNow()
        {
            foreach (GameObject g in objects.Where(g => !g.prefab && g.transform.parent == null).ToList()) DestroyNow(g);
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear(); Physics2D.contacts.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            scenes[activeScene].fill();
            building = false;
            AwakeAll();
        }

        // ---- messages and coroutines ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour b, string name, bool required = false, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
                return required ? throw new MissingMethodException(b.GetType().Name, name) : null;
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>Sends a message to every script on the object, enabled or not, as physics does.</summary>
        internal static void Send(GameObject g, string name, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.dead && !g.dead) Call(b, name, false, arg);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch { coroutines.Remove(c); throw; }
            if (!more || c.stopped) { coroutines.Remove(c); return; }
            c.frame = frame;
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            c.until = c.routine.Current switch
            {
                WaitForSeconds w => time + w.seconds,
                WaitForSecondsRealtime r => realtime + r.seconds,
                _ => 0
            };
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here; Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { A, D, E, F, P, Q, S, W, Space, Escape, Tab, F3, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only Jump, mapped to Space, is known here, and any other name gives false. Unity throws
        /// for a button not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);
        public static bool GetButtonUp(string button) => button == "Jump" && GetKeyUp(KeyCode.Space);
        /// <summary>
        /// Returns only -1, 0 or 1 at once, where Unity smooths Horizontal and Vertical over time.
        /// Any name other than Horizontal reads the vertical keys, where Unity throws for an
        /// unknown axis.
        /// </summary>
        public static float GetAxis(string axis)
        {
            (KeyCode, KeyCode, KeyCode, KeyCode) k = axis == "Horizontal"
                ? (KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow)
                : (KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);
            return (GetKey(k.Item3) || GetKey(k.Item4) ? 1 : 0) - (GetKey(k.Item1) || GetKey(k.Item2) ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.scenes.Exists(s => s.name == levelName);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Engine.resources.TryGetValue(path, out Object o);
            return o as T ?? (o as GameObject)?.GetComponent<T>();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here and Engine.Reset clears them; Unity saves them to disk
        /// between runs.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here, whatever the window; Unity reports the real size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene
        {
            buildIndex = Engine.activeScene,
            name = Engine.activeScene >= 0 ? Engine.scenes[Engine.activeScene].name : ""
        };
        static int Index(string name)
        {
            int i = Engine.scenes.FindIndex(s => s.name == name);
            return i >= 0 ? i : throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
        }
        public static void LoadScene(string name) => Engine.pendingScene = Index(name);
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count) throw new ArgumentException($"Scene with build index {index} couldn't be loaded.");
            Engine.pendingScene = index;
        }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = Index(name) };
            Engine.loads.Add(op);
            return op;
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int index) =>
            index >= 0 && index < Engine.scenes.Count ? $"Assets/Scenes/{Engine.scenes[index].name}.unity" : "";
    }
}

namespace UnityEngine
{
    /// <summary>A scene loading over frames, one at a time in the order asked: progress rises to 0.9 and holds there
    /// until activation is allowed, and later loads wait behind it.</summary>
    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Tick()
        {
            if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.3f);
            else if (allowSceneActivation)
            {
                Engine.loads.Remove(this);
                progress = 1;
                isDone = true;
                Engine.pendingScene = scene;
            }
        }
    }
}
