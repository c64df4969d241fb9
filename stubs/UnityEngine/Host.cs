// Stand-in for the Unity engine's player loop. Host is the host's part, not an engine member: a
// frame loop in simulated game time with a fixed step, scenes registered by name as builders, and
// prefabs kept outside every scene. The engine's calls into the scripts (Awake, OnEnable, Start,
// FixedUpdate, Update, Invoke, coroutines, OnGUI) are made here by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public static float FixedStep = 0.02f;
        public static bool QuitRequested;
        public static event Action OnFrame;
        public static event Action OnReset;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, MethodInfo method, float at, float rate)> invokes = new List<(MonoBehaviour, MethodInfo, float, float)>();
        static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> deferred;
        static string pendingScene;
        internal static AsyncOperation pendingAsync;
        internal static string loadedScene = "";

        public static string LoadedScene => loadedScene;

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.prefab).ToList();

        /// <summary>Makes an object outside every scene: never updated nor found; its copies live in the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds objects as a scene load does: Awake and OnEnable run once all are made.</summary>
        public static void Build(Action build)
        {
            List<Component> outer = deferred;
            deferred = new List<Component>();
            try { build(); }
            finally
            {
                List<Component> made = deferred;
                deferred = outer;
                foreach (Component c in made) if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        /// <summary>Ends everything: objects (kept ones too), coroutines, invokes, tweens; time starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingScene = null; pendingAsync = null; loadedScene = ""; QuitRequested = false;
            Time.Reset();
            OnReset?.Invoke();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        // As in the engine, an exception thrown by a script is logged and the frame goes on.
        internal static object Call(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
        internal static void Call(Action call) => Call(() => { call(); return null; });

        static object Message(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null || m.GetParameters().Length > 0) return null;
            return Call(() => m.Invoke(b, null));
        }

        internal static void Awaken(GameObject g)
        {
            foreach (GameObject x in g.Tree().ToList())
                if (x.activeInHierarchy)
                    foreach (Component c in x.components.ToList()) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (deferred != null) { if (!deferred.Contains(c)) deferred.Add(c); return; }
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }

        static List<MonoBehaviour> Running() => LiveObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (!b.destroyed && b.isActiveAndEnabled) Message(b, message);
        }

        /// <summary>Runs one frame of FixedStep seconds of real time, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            // Every frame counts exactly FixedStep of real time, and FixedUpdate below runs at
            // most once per frame. Unity's frames vary in length and may run FixedUpdate zero or
            // several times each.
            Time.Advance(FixedStep);
            foreach (MonoBehaviour b in Running())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Message(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            RunInvokes();
            RunCoroutines();
            OnFrame?.Invoke();
            Each("LateUpdate");
            // OnGUI is sent once per frame here, while Unity may send it several times a frame,
            // once for each GUI event such as layout, repaint or input.
            Each("OnGUI");
            RunDestroys();
            RunSceneLoads();
        }

        /// <summary>Runs the frame loop for that many seconds of real (unscaled) time, or until Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FixedStep);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds, pausing a moment between frames so that
        /// downloads can finish; false when it did not hold within the given real seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float realSeconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(realSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        // Invoke
        internal static void Invoke(MonoBehaviour b, string name, float delay, float rate)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null || m.GetParameters().Length > 0)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add((b, m, Time.time + delay, rate));
        }

        static void RunInvokes()
        {
            invokes.RemoveAll(i => i.target.destroyed);
            foreach (var i in invokes.Where(i => i.at <= Time.time + 1e-4f).OrderBy(i => i.at).ToList())
            {
                int index = invokes.IndexOf(i);
                if (index < 0) continue;
                if (i.rate > 0) invokes[index] = (i.target, i.method, i.at + i.rate, i.rate);
                else invokes.RemoveAt(index);
                if (!i.target.destroyed) Call(() => i.method.Invoke(i.target, null));
            }
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f < co.resumeAt;
                case Coroutine inner: return !inner.done;
                case AsyncOperation op: return !op.isDone;
                case WWW www: return !www.isDone;
                case CustomYieldInstruction c: return c.keepWaiting;
                case YieldInstruction y: return y.Waiting;
                default: return false;
            }
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.waitFor = y ?? "frame";
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (!Waiting(co)) Step(co);
            }
        }

        // Destroy
        internal static void ScheduleDestroy(Object o, float delay) => destroys.Add((o, Time.time + delay));

        static void RunDestroys()
        {
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to the scripts of what is destroyed here,
        /// whereas Unity sends both.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (GameObject x in g.Tree().ToList())
                {
                    x.destroyed = true;
                    foreach (Component c in x.components) c.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        // Scenes
        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            if (!scenes.ContainsKey(name)) { LoadScene(name); return op; }
            pendingAsync = op;
            asyncName = name;
            return op;
        }
        static string asyncName;

        static void RunSceneLoads()
        {
            if (pendingAsync != null)
            {
                // Progress climbs by 0.3 a pass up to 0.9 whatever the scene holds, unlike Unity,
                // where it follows the real load. It reads 0.3, 0.6, then 0.9 on the third pass,
                // which builds the scene if allowSceneActivation is true.
                pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.3f);
                if (pendingAsync.progress >= 0.9f && pendingAsync.allowSceneActivation)
                {
                    AsyncOperation op = pendingAsync;
                    pendingAsync = null;
                    BuildScene(asyncName);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                BuildScene(name);
            }
        }

        static void BuildScene(string name)
        {
            foreach (GameObject g in LiveObjects().Where(g => g.transform.parentT == null && !g.keepOnLoad).ToList()) DestroyNow(g);
            loadedScene = name;
            Build(scenes[name]);
        }

        /// <summary>Loads the named scene at once, as the host's start does.</summary>
        public static void Load(string name)
        {
            LoadScene(name);
            RunSceneLoads();
        }
    }
}
