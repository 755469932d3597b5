// Stand-in for the Unity engine (UnityEngine): the player loop on a simulated clock, coroutines, Invoke, scenes,
// input, Application, Time, Debug, written for this project. StandIn is the one public entry a host or a test
// uses to drive frames, press keys, pause and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        // The simulated length of a frame, before Time.timeScale.
        public static float frameDeltaTime = 1f / 30f;

        // Exceptions thrown by the game's callbacks: logged and kept, as the player goes on.
        public static readonly List<Exception> exceptions = new List<Exception>();

        // Where Debug.Log writes; null keeps the log quiet.
        public static TextWriter log = Environment.GetEnvironmentVariable("STANDIN_LOG") == "1" ? Console.Out : null;

        public static bool hasQuit { get; internal set; }

        // A fresh world: every object gone, the clock at zero, the given persistentDataPath (null: the environment's).
        public static void Reset(string persistentDataPath)
        {
            PlayerLoop.Clear();
            Time.Reset();
            Input.Reset();
            Assets.Clear();
            Scenes.Clear();
            hasQuit = false;
            exceptions.Clear();
            Application.SetPersistentDataPath(persistentDataPath);
            PlayerPrefs.Reload();
        }

        // The views that make up a scene, instantiated at its roots in this order when the scene loads.
        public static void RegisterScene(string name, params string[] viewPaths) { Scenes.Register(name, viewPaths); }

        public static void RunFrame() { PlayerLoop.Frame(); }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !hasQuit; i++) PlayerLoop.Frame();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - frameDeltaTime / 2;
            while (Time.unscaledTime < end && !hasQuit) PlayerLoop.Frame();
        }

        // Runs frames until the condition holds or the time is up; answers whether it held.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end || hasQuit) return false;
                PlayerLoop.Frame();
            }
            return true;
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Pause(bool paused) { PlayerLoop.Broadcast("OnApplicationPause", paused); }

        public static void Quit() { Application.Quit(); }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        // The most derived method of that name and parameter count, whatever its access.
        public static MethodInfo Find(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[key] = found;
            return found;
        }
    }

    internal static class PlayerLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        // Hooks run once a frame after the coroutines (DOTween's update).
        internal static event Action afterUpdate;

        internal static void Clear()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            ClearHooks?.Invoke();
        }

        internal static event Action ClearHooks;

        internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator && target is MonoBehaviour mb) mb.StartCoroutine((IEnumerator)r);
            }
            catch (Exception e)
            {
                StandIn.Report(e);
            }
        }

        static void Message(Behaviour b, string name)
        {
            if (!(b is MonoBehaviour)) return;
            MethodInfo m = Lifecycle.Find(b.GetType(), name, 0);
            if (m != null) Call(b, m, null);
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !(b is MonoBehaviour)) continue;
                MethodInfo m = Lifecycle.Find(b.GetType(), name, arg == null ? 0 : 1);
                if (m != null) Call(b, m, arg == null ? null : new[] { arg });
            }
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Message(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Message(b, "OnDisable");
        }

        internal static void Attach(Behaviour b)
        {
            behaviours.Add(b);
            Wake(b);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Sleep(b);
        }

        static IEnumerable<GameObject> SelfActive(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                if (c.gameObject.m_active)
                    foreach (GameObject g in SelfActive(c.gameObject))
                        yield return g;
        }

        internal static void Activation(GameObject go, bool now)
        {
            foreach (GameObject g in SelfActive(go).ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null) continue;
                    if (now) Wake(b);
                    else
                    {
                        Sleep(b);
                        if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float time) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, time)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                GameObject[] all = go.transform.Walk().ToArray();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b) Sleep(b);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        Finish(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in all) g.destroyed = true;
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // A Transform is silently left in place here, whereas Unity also refuses to
                // destroy one but logs an error.
                if (comp is Transform) return;
                if (comp is Behaviour b) Sleep(b);
                Finish(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            var b = c as Behaviour;
            if (b != null)
            {
                if (b.awoken) Message(b, "OnDestroy");
                behaviours.Remove(b);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    CancelInvoke(mb, null);
                }
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.waiting != null)
                {
                    if (!c.waiting()) return;
                    c.waiting = null;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    StandIn.Report(e);
                    moved = false;
                    c.stack.Clear();
                }
                if (c.done) return;
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w)
                {
                    float until = Time.time + w.seconds;
                    c.waiting = () => Time.time >= until;
                    return;
                }
                if (current is Coroutine inner)
                {
                    c.waiting = () => inner.done;
                    return;
                }
                if (current is AsyncOperation op)
                {
                    c.waiting = () => op.isDone;
                    return;
                }
                if (current is CustomYieldInstruction y)
                {
                    c.waiting = () => !y.keepWaiting;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Frame()
        {
            Time.Advance();
            Scenes.Process();
            Input.BeginFrame();

            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Message(b, "Start");
            }
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "Update");

            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.time > Time.time || !invokes.Contains(e)) continue;
                if (e.repeat > 0) e.time += e.repeat;
                else invokes.Remove(e);
                if (e.owner.destroyed) continue;
                MethodInfo m = Lifecycle.Find(e.owner.GetType(), e.method, 0);
                if (m != null) Call(e.owner, m, null);
            }

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed) Step(c);

            afterUpdate?.Invoke();

            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");

            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
            {
                if (d.Value > Time.time) continue;
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This follows the simulated clock rather than the wall clock as in Unity, so it stands
        /// still between frames and does not count real waiting.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }

        /// <summary>
        /// Each frame moves the clock by exactly frameDeltaTime (1/30 s by default), scaled by
        /// timeScale, however much real time has passed, whereas Unity measures the real time
        /// between frames.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = StandIn.frameDeltaTime;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Escape has the value 1 here, where Unity's KeyCode.Escape is 27, so only the names match
        /// Unity and not the numbers.
        /// </summary>
        None, Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void Reset()
        {
            queued.Clear();
            down.Clear();
        }

        internal static void Press(KeyCode key) { queued.Add(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string persistentPath;

        internal static void SetPersistentDataPath(string path)
        {
            persistentPath = path ?? Environment.GetEnvironmentVariable("STANDIN_PERSISTENT_DATA_PATH")
                ?? Path.Combine(AppContext.BaseDirectory, "persistent");
            Directory.CreateDirectory(persistentPath);
        }

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null) SetPersistentDataPath(null);
                return persistentPath;
            }
        }

        // The game's assets copied beside the build, laid out as in src/.
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("STANDIN_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "GameAssets"); }
        }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// These answers are fixed: the platform is always LinuxPlayer and the version always
        /// "1.0", unlike Unity, which reports the running platform and the version set for the
        /// build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }

        public static void Quit()
        {
            if (StandIn.hasQuit) return;
            PlayerLoop.Broadcast("OnApplicationQuit", null);
            // As Unity quits: the scene's objects, then those kept across loads, are disabled and destroyed (OnDisable,
            // OnDestroy); then PlayerPrefs are saved.
            foreach (GameObject root in PlayerLoop.Roots().OrderBy(r => r.keepOnLoad)) PlayerLoop.DestroyNow(root);
            PlayerPrefs.Save();
            StandIn.hasQuit = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1920 by 1080 here, whereas Unity reports the current resolution.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Output goes only to StandIn.log, so when no writer is set every Debug message is
        /// dropped, whereas Unity always writes it to the console or player log; LogException also
        /// goes to standard error through StandIn.Report.
        /// </summary>
        static void Write(string kind, object message)
        {
            if (StandIn.log != null) StandIn.log.WriteLine(kind + message);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { StandIn.Report(e); }
    }

    internal static class Scenes
    {
        static readonly Dictionary<string, string[]> registered = new Dictionary<string, string[]>();
        static AsyncOperation pending;
        static string pendingName;
        internal static Scene ActiveScene = new Scene("");

        internal static void Clear()
        {
            pending = null;
            pendingName = null;
            ActiveScene = new Scene("");
        }

        internal static void Register(string name, string[] views)
        {
            registered[name] = views;
        }

        internal static AsyncOperation Request(string name)
        {
            var op = new AsyncOperation();
            if (name == null || !registered.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return op;
            }
            pending = op;
            pendingName = name;
            return op;
        }

        internal static void Process()
        {
            if (pending == null) return;
            AsyncOperation op = pending;
            string name = pendingName;
            pending = null;
            Load(name);
            op.Finish();
        }

        static void Load(string name)
        {
            Scene old = ActiveScene;
            foreach (GameObject root in PlayerLoop.Roots())
                if (!root.keepOnLoad) PlayerLoop.DestroyNow(root);
            ActiveScene = new Scene(name);
            foreach (string view in registered[name])
            {
                GameObject prefab = Views.Load(view);
                if (prefab == null)
                {
                    Debug.LogError("Missing view " + view + " for scene " + name);
                    continue;
                }
                Object.Instantiate(prefab).name = prefab.name;
            }
            SceneManager.RaiseLoaded(old, ActiveScene);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        internal void Finish()
        {
            progress = 1;
            isDone = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        internal static void Reload()
        {
            // Prefs are kept in a PlayerPrefs.json file under persistentDataPath rather than in
            // Unity's per-platform store; whole numbers are read back as int and other numbers as
            // float.
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            using (var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value;
                    if (v.ValueKind == System.Text.Json.JsonValueKind.String) values[p.Name] = v.GetString();
                    else if (v.TryGetInt32(out int i)) values[p.Name] = i;
                    else values[p.Name] = v.GetSingle();
                }
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || file != Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")) Reload();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file ?? Path.Combine(Application.persistentDataPath, "x")));
            File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_name;

        internal Scene(string name)
        {
            m_name = name;
        }

        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return Scenes.ActiveScene; }

        public static void LoadScene(string sceneName) { Scenes.Request(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Scenes.Request(sceneName); }

        internal static void RaiseLoaded(Scene old, Scene now)
        {
            activeSceneChanged?.Invoke(old, now);
        }
    }
}

namespace UnityEngine.Profiling
{
    // A script names this namespace in a using directive and calls nothing of it.
    public static class Profiler
    {
    }
}
