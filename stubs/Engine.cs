// Stand-in for Unity's player loop: scenes, lifecycle messages, simulated frames, coroutines, invokes,
// Destroy, 2D trigger physics and touch/key input. The start (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of real time, scaled by Time.timeScale for game time.
        /// This is unlike Unity, where frame length varies; the fixed step matches Unity's default
        /// of 0.02 s.
        /// </summary>
        const float FrameStep = 1f / 60, FixedStep = 0.02f;

        /// <summary>Scene builders by name; a name matches without regard to case.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static string SceneName { get; private set; }

        /// <summary>Where PlayerPrefs and Player.log live: PLAYER_DATA_DIR, else Unity's place under the home folder.</summary>
        public static string DataFolder = Environment.GetEnvironmentVariable("PLAYER_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "BallGame");

        internal static List<GameObject> roots = new List<GameObject>();
        internal static double time, realtime;
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public double until; public long frame; public bool done; }
        class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled; }

        static List<Routine> routines = new List<Routine>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static (string name, AsyncOperation op) pending;
        static bool loading;
        static long frameCount;
        static double fixedTime;

        /// <summary>Launches the player at a scene: time, input, the log and the services start afresh; the scene loads in the first frame.</summary>
        public static void Boot(string scene)
        {
            Directory.CreateDirectory(DataFolder);
            File.Delete(Path.Combine(DataFolder, "Player.log"));
            time = realtime = fixedTime = 0;
            Time.timeScale = 1;
            // Seeded with 1 on every boot, so runs repeat exactly; Unity seeds its Random
            // differently at each launch.
            Random.source = new System.Random(1);
            touches.Clear();
            keys.Clear();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Instance = null;
            Advertisements.Advertisement.initialized = false;
            Purchasing.UnityPurchasing.paid = false;
            LoadScene(scene);
            Frame();
        }

        internal static AsyncOperation LoadScene(string name)
        {
            var op = new AsyncOperation();
            if (Scenes.ContainsKey(name)) pending = (name, op);
            else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            return op;
        }

        static void Load()
        {
            foreach (var go in roots.ToList()) Kill(go);
            roots = new List<GameObject>();
            routines = new List<Routine>();
            invokes = new List<Invocation>();
            doomed = new List<(Object, double)>();
            overlaps = new HashSet<(Collider2D, Collider2D)>();
            var (name, op) = pending;
            pending = default;
            loading = true;
            Scenes[name]();
            loading = false;
            SceneName = Scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            op.isDone = true;
            foreach (var go in roots.Where(g => g.activeSelf).ToList()) Activation(go, true);
        }

        /// <summary>A prefab stays out of the scene: no find sees it and none of its scripts run.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        /// <summary>The scene's active objects in hierarchy order.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => roots.ToList().Where(g => g.activeSelf).SelectMany(Lit);

        static IEnumerable<GameObject> Lit(GameObject go)
            => new[] { go }.Concat(go.transform.children.ToList().Where(c => c.activeSelf).SelectMany(Lit));

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) => go.components.OfType<MonoBehaviour>().ToList();

        static bool InScene(GameObject go)
        {
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return !loading && !go.destroyed && roots.Contains(go);
        }

        /// <summary>Awake (once) and OnEnable, or OnDisable and the end of its coroutines, for the object and its lit children.</summary>
        internal static void Activation(GameObject go, bool on)
        {
            if (!InScene(go)) return;
            foreach (var mb in Lit(go).ToList().SelectMany(Behaviours))
            {
                if (on && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.enabled) Call(mb, on ? "OnEnable" : "OnDisable");
                if (!on) StopCoroutines(mb, r => true);
            }
        }

        public static void Frame()
        {
            if (pending.name != null) Load();
            foreach (var mb in ActiveObjects().SelectMany(Behaviours).ToList())
            {
                if (mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy || mb.destroyed) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            frameCount++;
            float dt = FrameStep * Time.timeScale;
            realtime += FrameStep;
            time += dt;
            while (fixedTime + FixedStep <= time)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Send("FixedUpdate");
                Physics();
            }
            Time.deltaTime = dt;
            Send("Update");
            RunRoutines();
            RunInvokes();
            foreach (var d in doomed.Where(d => d.due <= time).ToList())
            {
                doomed.Remove(d);
                if (d.obj is GameObject go) Kill(go);
                else d.obj.destroyed = true;
            }
            touches.Clear();
            keys.Clear();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameStep); i > 0; i--) Frame();
        }

        /// <summary>Presses the Button on the topmost active object of that name, if interactable; then a frame runs.</summary>
        public static bool Tap(string name)
        {
            // Unlike a tap through Unity's EventSystem, no raycast is made. The button is found by
            // name, so a panel drawn over it doesn't block the tap.
            var button = ActiveObjects().LastOrDefault(g => g.name == name && g.GetComponent<UI.Button>() != null)?.GetComponent<UI.Button>();
            if (button == null || !button.interactable) return false;
            foreach (var call in button.onClick.calls.ToList())
            {
                try { call(); }
                catch (Exception e) { Debug.LogError(e); }
            }
            Frame();
            return true;
        }

        public static void Key(KeyCode key)
        {
            keys.Add(key);
            Frame();
        }

        /// <summary>A touch that begins, and ends 0.2 s later dy pixels up (or down, below 0) the screen.</summary>
        public static void Swipe(float dy)
        {
            var start = new Vector2(540, 960);
            touches.Add(new Touch { phase = TouchPhase.Began, position = start });
            Frame();
            Wait(0.2f - FrameStep);
            touches.Add(new Touch { phase = TouchPhase.Ended, position = start + new Vector2(0, dy) });
            Frame();
        }

        static void Send(string message)
        {
            foreach (var mb in ActiveObjects().SelectMany(Behaviours).ToList())
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, message);
        }

        /// <summary>Calls a script's method by name, as Unity sends its messages; an exception goes to the log.</summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour mb, IEnumerator body, string name)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.gameObject.name}' is inactive!");
                return;
            }
            var routine = new Routine { owner = mb, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Routine, bool> which)
        {
            foreach (var r in routines.Where(r => r.owner == mb && which(r))) r.done = true;
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                r.done = true;
                return;
            }
            r.frame = frameCount;
            // Only WaitForSeconds delays a routine. Any other yielded value, including a nested
            // IEnumerator, resumes it next frame, whereas Unity waits for a yielded IEnumerator to
            // run to its end.
            r.until = r.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        static void RunRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (r.done || r.owner.destroyed || r.frame == frameCount || r.until > time) continue;
                (r.body.Current as WWW)?.Wait();
                Step(r);
            }
            routines.RemoveAll(r => r.done || r.owner.destroyed);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
            => invokes.Add(new Invocation { owner = mb, method = method, due = time + delay, rate = rate });

        internal static void CancelInvokes(MonoBehaviour mb)
        {
            foreach (var i in invokes.Where(i => i.owner == mb)) i.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.cancelled || i.owner.destroyed || i.due > time) continue;
                if (i.rate > 0) i.due += i.rate;
                else i.cancelled = true;
                Call(i.owner, i.method);
            }
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) doomed.Add((obj, time + delay));
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Activation(go, false);
            (go.transform.parent?.children ?? roots).Remove(go);
            foreach (var g in Descendants(go)) foreach (var c in g.components) c.destroyed = g.destroyed = true;
        }

        static IEnumerable<GameObject> Descendants(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(Descendants));

        /// <summary>Copies the object and its children with their components and field values; an active copy wakes.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (copy.activeSelf) Activation(copy, true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.components.Clear();
            map[source] = copy;
            foreach (var c in source.components)
            {
                var cc = (Component)c.Copy();
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
                if (cc is Transform t)
                {
                    copy.transform = t;
                    t.parent = null;
                    t.children = new List<GameObject>();
                }
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = Copy(child, map);
                roots.Remove(cc);
                cc.transform.parent = copy.transform;
                copy.transform.children.Add(cc);
            }
            return copy;
        }

        /// <summary>Moves each Rigidbody2D by its velocity, then sends OnTriggerEnter2D for circles that overlap now and didn't before.</summary>
        static void Physics()
        {
            // Unlike Unity's 2D physics, this has no gravity, no collision response and no
            // collider shapes other than circles. It sends only OnTriggerEnter2D, never Stay, Exit
            // or collision messages, whether or not either collider is a trigger. A pair counts
            // only when one side has a Rigidbody2D.
            var lit = ActiveObjects().ToList();
            foreach (var body in lit.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.position = body.transform.position + (Vector3)(body.velocity * FixedStep);
            var circles = lit.SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D, Collider2D)>();
            foreach (var a in circles.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (var b in circles.Where(b => b.gameObject != a.gameObject && ((Vector2)(a.transform.position - b.transform.position)).magnitude < a.radius + b.radius))
                {
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (now.Add(pair) && !overlaps.Contains(pair)) enters.Add(pair);
                }
            overlaps = now;
            foreach (var (a, b) in enters)
            {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                foreach (var mb in Behaviours(a.gameObject)) Call(mb, "OnTriggerEnter2D", b);
                foreach (var mb in Behaviours(b.gameObject)) Call(mb, "OnTriggerEnter2D", a);
            }
        }
    }
}
